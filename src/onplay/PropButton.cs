/*
 * Displays one prop slot during play: its icon, its remaining count or a Buy prompt, a cooldown
 * overlay and a seconds countdown. PropFunction sets propState and calls Refresh, which picks the
 * sprites and reads the stored count. StartCoolingProp and ShowReverseTime each disable the
 * collider until their timer ends. Update drains the cooldown each frame, while Invoke ticks the
 * countdown once per second. When the stage-end event fires, both timers are cut short and the
 * display is refreshed.
 */
using UnityEngine;

public class PropButton : MonoBehaviour {
	
	
	public GameData usedGameData;
	public OnPlayData usedOnPlayData;
	
	public UISprite propIcon;
	public UISprite darkPropIcon;
	
	public UISprite wordBack;
	public UILabel propCount;
	
	public UILabel timeLabel;
	public ParticleSystem timeEffect;
	
	public PropSelect_Slot.PropSlotState propState;
	
	
	/// <summary>
	/// Seconds left in the countdown; it is above zero only while a countdown is pending.
	/// </summary>
	private float reverseTime;
	
	/// <summary>
	/// Counts down from coolingUsedTime, which keeps the starting value so the overlay fill can be
	/// computed as their ratio.
	/// </summary>
	private float coolingTime;
	private float coolingUsedTime;
	private bool isCooling;
	
	/// <summary>
	/// True when the Buy background is shown, which RefreshPropCount sets for a count of zero or
	/// less. PropFunction reads it to choose between buying and using the prop.
	/// </summary>
	[HideInInspector]
	public bool isZeroCount{
		get{return wordBack.enabled;}
	}
	
	// Use this for initialization
	void Start () {
		usedOnPlayData.EdnStage+=OnStageEnd;
	}
	
	void Update(){
		if(isCooling){
			if(coolingTime>0f){
				// Example: StartCoolingProp(10) gives a fill of 1.0 at first and 0.5 after five
				// scaled seconds. Time.deltaTime follows Time.timeScale, so at 2x speed the real
				// wait is halved.
				darkPropIcon.fillAmount=coolingTime/coolingUsedTime;
				coolingTime-=Time.deltaTime;
			}
			else{
				EndCoolingProp();
			}
		}
	}
	
	public void Refresh(){
		RefreshPropSprite();
		RefreshPropCount();
	}
	
	public void RefreshPropSprite(){
		// Both icons get the same sprite, so the dark copy covers the icon while Update shrinks
		// its fill. A state with no case keeps the previous sprites.
		switch(propState)
		{
			case PropSelect_Slot.PropSlotState.LIGHTING:
				propIcon.spriteName="common_btn_lightning1";
				darkPropIcon.spriteName="common_btn_lightning1";
				break;
			case PropSelect_Slot.PropSlotState.MANGOFALL:
				propIcon.spriteName="common_btn_addmango1";
				darkPropIcon.spriteName="common_btn_addmango1";
				break;
			case PropSelect_Slot.PropSlotState.QUAKE:
				propIcon.spriteName="common_btn_eartquake1";
				darkPropIcon.spriteName="common_btn_eartquake1";
				break;
			case PropSelect_Slot.PropSlotState.SHOVEL:
				propIcon.spriteName="common_btn_clear1";
				darkPropIcon.spriteName="common_btn_clear1";
				break;
			case PropSelect_Slot.PropSlotState.SNOW:
				propIcon.spriteName="common_btn_blizzard1";
				darkPropIcon.spriteName="common_btn_blizzard1";
				break;
			
			case PropSelect_Slot.PropSlotState.LEVEL2:
				propIcon.spriteName="common_btn_level_up21";
				darkPropIcon.spriteName="common_btn_level_up21";
				break;
			case PropSelect_Slot.PropSlotState.SECRET:
				propIcon.spriteName="common_btn_lsos1";
				darkPropIcon.spriteName="common_btn_lsos1";
				break;
			case PropSelect_Slot.PropSlotState.LEVEL3:
				propIcon.spriteName="common_btn_level_up31";
				darkPropIcon.spriteName="common_btn_level_up31";
				break;
			case PropSelect_Slot.PropSlotState.BELLOW:
				propIcon.spriteName="common_btn_strenfthup1";
				darkPropIcon.spriteName="common_btn_strenfthup1";
				break;
		}
	}
	
	public void RefreshPropCount(){
		int propCounts=0;
		
		// These keys must match the names PropFunction passes to SetPropDecrease. A state with no
		// case leaves the count at 0, which shows Buy.
		switch(propState)
		{
			case PropSelect_Slot.PropSlotState.LIGHTING:
				propCounts=usedGameData.mangoHeroPrefer.GetPropsCounts("lighting");
				break;
			case PropSelect_Slot.PropSlotState.MANGOFALL:
				propCounts=usedGameData.mangoHeroPrefer.GetPropsCounts("mangoFall");
				break;
			case PropSelect_Slot.PropSlotState.QUAKE:
				propCounts=usedGameData.mangoHeroPrefer.GetPropsCounts("quake");
				break;
			case PropSelect_Slot.PropSlotState.SHOVEL:
				propCounts=usedGameData.mangoHeroPrefer.GetPropsCounts("shovel");
				break;
			case PropSelect_Slot.PropSlotState.SNOW:
				propCounts=usedGameData.mangoHeroPrefer.GetPropsCounts("snow");
				break;
			
			case PropSelect_Slot.PropSlotState.LEVEL2:
				propCounts=usedGameData.mangoHeroPrefer.GetPropsCounts("level2");
				break;
			case PropSelect_Slot.PropSlotState.SECRET:
				propCounts=usedGameData.mangoHeroPrefer.GetPropsCounts("secret");
				break;
			case PropSelect_Slot.PropSlotState.LEVEL3:
				propCounts=usedGameData.mangoHeroPrefer.GetPropsCounts("level3");
				break;
			case PropSelect_Slot.PropSlotState.BELLOW:
				propCounts=usedGameData.mangoHeroPrefer.GetPropsCounts("bellow");
				break;
			
		}
		
		if(propCounts>0){
			wordBack.enabled=false;
			propCount.text=propCounts.ToString();
		}
		else{
			wordBack.enabled=true;
			propCount.text="Buy";
		}
		
	}
	
	/// <summary>
	/// Example: a count of 10 shows 10, 9, … 1 at one-second steps, and the eleventh call restores
	/// the button. A count below 1 restores it at once.
	/// </summary>
	public void ShowReverseTime(int count){
		reverseTime=count;
		timeLabel.enabled=true;
		
		collider.enabled=false;
		
		timeEffect.gameObject.SetActive(true);
		timeEffect.Play();
		
		ShowTime();
	}
	
	void ShowTime(){
		if(reverseTime<1f){
			timeLabel.enabled=false;
			collider.enabled=true;
			
			timeEffect.Stop();
			timeEffect.gameObject.SetActive(false);
			
			return;
		}
		
		timeLabel.text=((int)reverseTime).ToString();
		reverseTime-=1f;
		// Invoke runs on scaled time, so at 2x speed each tick takes half a real second.
		Invoke("ShowTime",1f);
	}
	
	/// <summary>
	/// This only disables the collider, shows the overlay and sets the timer; Update does the
	/// countdown and calls EndCoolingProp.
	/// </summary>
	public void StartCoolingProp(int startTime){
		darkPropIcon.enabled=true;
		isCooling=true;
		collider.enabled=false;
		
		coolingTime=startTime;
		coolingUsedTime=startTime;
	}
	
	void EndCoolingProp(){
		darkPropIcon.enabled=false;
		isCooling=false;
		collider.enabled=true;
	}
	
	void OnStageEnd(){
		if(isCooling){
			EndCoolingProp();
		}
		// CancelInvoke drops the pending tick. Zeroing reverseTime then sends ShowTime straight to
		// its branch that hides the label and effect and re-enables the collider.
		if(reverseTime>0f){
			CancelInvoke("ShowTime");
			reverseTime=0f;
			ShowTime();
		}
		
		// Rereads the count, since props may have been used or bought during the stage.
		Refresh();
	}
	
}
