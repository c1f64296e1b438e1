/*
 * Handles clicks on one prop button. On each new stage it reads the prop name at index
 * propButtonNumber of the in-game prop list and sets the sibling PropButton's state from it. A
 * click buys through buyControl when the count is zero, and otherwise runs the prop. Lightning,
 * quake and snow first slow time to 0.01 and open a cut-in panel; after 1.85 real seconds they
 * restore the speed, apply the effect and consume a prop. Each consumed use is written to
 * PlayerPrefs, and the button then starts a 10-second cooldown or countdown.
 */
using UnityEngine;

[RequireComponent(typeof(PropButton))]
public class PropFunction : MonoBehaviour {
	
	
	/// <summary>
	/// Index into usedGameData._inGameProps that picks which prop this button shows.
	/// </summary>
	public int propButtonNumber;
	
	
	public OnPlayData usedOnPlayData;
	
	public BuyControl buyControl;
	
	public TweenPosition mangoTweenPos;
	
	public AudioClip addmango;
	
	public AudioClip useProp;
	
	public GameObjectPool shovelEffectPool;
	
	public Vector3 mangoIconPos;
	
	private PropButton propButton;
	
	// Use this for initialization
	void Start () {
		propButton=GetComponent<PropButton>();
		
		// The button's state is set only when NewStage fires, not here.
		usedOnPlayData.NewStage+=RefreshPropButton;
		
	}
	
	public void RefreshPropButton(){
		
		

		// "None" hides the button. A name with no case leaves the button's state and visibility as
		// they were.
		switch(usedOnPlayData.usedGameData._inGameProps[propButtonNumber]){
			case "None":
				propButton.gameObject.SetActive(false);
				break;
			case "lighting":
				propButton.gameObject.SetActive(true);
				propButton.propState=PropSelect_Slot.PropSlotState.LIGHTING;
				propButton.Refresh();
				break;
			case "mangoFall":
				propButton.gameObject.SetActive(true);
				propButton.propState=PropSelect_Slot.PropSlotState.MANGOFALL;
				propButton.Refresh();
				break;
			case "quake":
				propButton.gameObject.SetActive(true);
				propButton.propState=PropSelect_Slot.PropSlotState.QUAKE;
				propButton.Refresh();
				break;
			case "shovel":
				propButton.gameObject.SetActive(true);
				propButton.propState=PropSelect_Slot.PropSlotState.SHOVEL;
				propButton.Refresh();
				break;
			case "snow":
				propButton.gameObject.SetActive(true);
				propButton.propState=PropSelect_Slot.PropSlotState.SNOW;
				propButton.Refresh();
				break;
		
			case "level2":
				propButton.gameObject.SetActive(true);
				propButton.propState=PropSelect_Slot.PropSlotState.LEVEL2;
				propButton.Refresh();
				break;
			case "secret":
				propButton.gameObject.SetActive(true);
				propButton.propState=PropSelect_Slot.PropSlotState.SECRET;
				propButton.Refresh();
				break;
			case "level3":
				propButton.gameObject.SetActive(true);
				propButton.propState=PropSelect_Slot.PropSlotState.LEVEL3;
				propButton.Refresh();
				break;
			case "bellow":
				propButton.gameObject.SetActive(true);
				propButton.propState=PropSelect_Slot.PropSlotState.BELLOW;
				propButton.Refresh();
				break;
		}
			
	}
	
	void OnClick(){
		if(propButton.isZeroCount){
			BuyProp();
		}
		else{
			RunProp();
		}
		
	}
	
	void BuyProp(){
		switch(propButton.propState)
		{
			case PropSelect_Slot.PropSlotState.LIGHTING:
				// Every buy case first hands buyControl this button, then calls the matching Buy
				// method.
				buyControl.propButton=propButton;
				buyControl.BuyLighting();
				break;
			case PropSelect_Slot.PropSlotState.MANGOFALL:
				buyControl.propButton=propButton;
				buyControl.BuyMangoFall();
				break;
			case PropSelect_Slot.PropSlotState.QUAKE:
				buyControl.propButton=propButton;
				buyControl.BuyQuake();
				break;
			case PropSelect_Slot.PropSlotState.SHOVEL:
				buyControl.propButton=propButton;
				buyControl.BuyShovel();
				break;
			case PropSelect_Slot.PropSlotState.SNOW:
				buyControl.propButton=propButton;
				buyControl.BuySnow();
				break;
			
			case PropSelect_Slot.PropSlotState.LEVEL2:
				buyControl.propButton=propButton;
				buyControl.BuyLevel2();
				break;
			case PropSelect_Slot.PropSlotState.SECRET:
				buyControl.propButton=propButton;
				buyControl.BuySecret();
				break;
			case PropSelect_Slot.PropSlotState.LEVEL3:
				buyControl.propButton=propButton;
				buyControl.BuyLevel3();
				break;
			case PropSelect_Slot.PropSlotState.BELLOW:
				buyControl.propButton=propButton;
				buyControl.BuyBellow();
				break;
			
		}
	}
	
	void RunProp(){
		
		switch(propButton.propState)
		{
			case PropSelect_Slot.PropSlotState.LIGHTING:
				PreLightingEffect();
				break;
			case PropSelect_Slot.PropSlotState.MANGOFALL:
				MangoFallFunction();
				SetPropDecrease("mangoFall");
				propButton.StartCoolingProp(10);
				break;
			case PropSelect_Slot.PropSlotState.QUAKE:
				PreQuakeEffect();
				break;
			case PropSelect_Slot.PropSlotState.SHOVEL:
				ShovelFunction();
				SetPropDecrease("shovel");
				propButton.StartCoolingProp(10);
				break;
			case PropSelect_Slot.PropSlotState.SNOW:
				PreSnowEffect();
				break;
			
			case PropSelect_Slot.PropSlotState.LEVEL2:
				usedOnPlayData.PlaySound(useProp);
				
				// A level prop is spent only while defaultHeroLevel is still 1. Otherwise only the
				// sound plays and nothing is consumed.
				if(usedOnPlayData.defaultHeroLevel==1){
					usedOnPlayData.SetDefaultLevel(2,10f);
					SetPropDecrease("level2");
					propButton.ShowReverseTime(10);
				}
				break;
			case PropSelect_Slot.PropSlotState.SECRET:
				SecretFunction();
				break;
			case PropSelect_Slot.PropSlotState.LEVEL3:
				usedOnPlayData.PlaySound(useProp);
				
				if(usedOnPlayData.defaultHeroLevel==1){
					usedOnPlayData.SetDefaultLevel(3,10f);
					SetPropDecrease("level3");
					propButton.ShowReverseTime(10);
				}
				break;
			case PropSelect_Slot.PropSlotState.BELLOW:
				BellowFunction();
				SetPropDecrease("bellow");
				propButton.ShowReverseTime(10);
				break;
			
		}
	}
	
	
	void SecretFunction(){
	
		usedOnPlayData.PlaySound(useProp);
		
		usedOnPlayData.RunSecret();
		
		SetPropDecrease("secret");
		propButton.StartCoolingProp(10);
	}
	
	void PreQuakeEffect(){
		usedOnPlayData.PlaySound(useProp);
	
		// At a 0.01 time scale, the Invoke below fires after 0.0185 / 0.01 = 1.85 real seconds.
		// That is just after the quake panel's own chain closes it at about 1.8 real seconds.
		Time.timeScale=0.01f;
		propButton.collider.enabled=false;		//慢动作期间不能再次点击
		
		usedOnPlayData.quakeScript.OpenPanel();
		
		Invoke("QuakeFunction",0.0185f);
	}
	
	void QuakeFunction(){
		// Restores whichever speed mode is active. The collider stays off because StartCoolingProp
		// disables it again until the cooldown ends.
		if(usedOnPlayData.is2xSpeed){
			Time.timeScale=2f;
		}
		else{
			Time.timeScale=1f;
		}
		
		
		usedOnPlayData.QuakeRun();
		
		SetPropDecrease("quake");
		propButton.StartCoolingProp(10);
	}
	
	void PreLightingEffect(){
		usedOnPlayData.PlaySound(useProp);
		
		// Same timing as the quake: about 1.85 real seconds until LightingFunction restores the
		// speed.
		Time.timeScale=0.01f;
		propButton.collider.enabled=false;		//慢动作期间不能再次点击
		
		usedOnPlayData.lightingScript.OpenPanel();
		
		Invoke("LightingFunction",0.0185f);
	}
	
	void LightingFunction(){
		if(usedOnPlayData.is2xSpeed){
			Time.timeScale=2f;
		}
		else{
			Time.timeScale=1f;
		}
		
		
		
		usedOnPlayData.LightingRun();
		
		SetPropDecrease("lighting");
		propButton.StartCoolingProp(10);
	}
	
	void PreSnowEffect(){
		usedOnPlayData.PlaySound(useProp);
		
		// Same timing as the quake: about 1.85 real seconds until SnowFunction restores the speed.
		Time.timeScale=0.01f;
		propButton.collider.enabled=false;		//慢动作期间不能再次点击
		
		usedOnPlayData.snowScript.OpenPanel();
		
		Invoke("SnowFunction",0.0185f);
	}
	
	void SnowFunction(){
		if(usedOnPlayData.is2xSpeed){
			Time.timeScale=2f;
		}
		else{
			Time.timeScale=1f;
		}
		
		usedOnPlayData.SetIceBoss();

		SetPropDecrease("snow");
		propButton.StartCoolingProp(10);
	}
	
	void ShovelFunction(){
		usedOnPlayData.PlaySound(useProp);
		
		// Barriers are destroyed 0.4 seconds in, and all pooled particles are released at 0.85
		// seconds. These are scaled seconds, measured from the click.
		Invoke("DestoryBarrier",0.4f);
		
		Invoke("DestoryParticle",0.85f);
		
		// Takes one pooled particle per barrier found at click time and places it at the barrier's
		// x and y, keeping the particle's own z. DestoryBarrier searches for barriers again at 0.4
		// seconds.
		GameObject[] _barriers=GameObject.FindGameObjectsWithTag("barrier");

		
		foreach(GameObject _barrier in _barriers){
			ParticleSystem _paticle=shovelEffectPool.GetObject().GetComponent<ParticleSystem>();
			
			_paticle.transform.localPosition=new Vector3(_barrier.transform.localPosition.x,_barrier.transform.localPosition.y,_paticle.transform.localPosition.z);
			
			
			_paticle.Play();
		}
		

	}
	
	void DestoryParticle(){
			
		shovelEffectPool.DelAllObject();
	}
	
	void DestoryBarrier(){
		GameObject[] _barriers=GameObject.FindGameObjectsWithTag("barrier");
		foreach(GameObject _barrier in _barriers){
			_barrier.GetComponent<BarrierScript>().DestoryBarrier();
		}
		
	}
	
	void BellowFunction(){
		usedOnPlayData.PlaySound(useProp);
		
		usedOnPlayData.BellowRun();
	}
	
	void MangoFallFunction(){

		usedOnPlayData.PlaySound(useProp);
		usedOnPlayData.PlaySound(addmango);
		
		// Adds 200 mango at once; the tweens below are only visual.
		usedOnPlayData.useableMango+=200;

		// Each MangoTweenPosion call restarts the same tween, from 20 units right and up of the
		// button to mangoIconPos. One icon therefore flies five times, at 0.25, 0.45, 0.85, 1.05
		// and 1.25 seconds, and is hidden at 1.35 seconds.
		mangoTweenPos.from=transform.localPosition+new Vector3(20f,20f,-1f);
		mangoTweenPos.to=mangoIconPos;
		
		Invoke("MangoTweenPosion",0.25f);
		Invoke("MangoTweenPosion",0.45f);
		
		Invoke("MangoTweenPosion",0.85f);
		Invoke("MangoTweenPosion",1.05f);
		
		Invoke("MangoTweenPosion",1.25f);
		Invoke("SetMangoTweenObjOff",1.35f);
	}
	
	void MangoTweenPosion(){
		mangoTweenPos.gameObject.SetActive(true);
		mangoTweenPos.enabled=true;
		mangoTweenPos.Reset();
	}
	
	void SetMangoTweenObjOff(){
		mangoTweenPos.gameObject.SetActive(false);
	}
	

	
	void SetPropDecrease(string propName){
		// Example: a stored count of 3 becomes 2, is stored, saved by PlayerPrefs.Save and shown.
		// From 1 it becomes 0, the label turns to Buy, and the next click buys instead.
		usedOnPlayData.usedGameData.mangoHeroPrefer.SetPropsCounts(propName,usedOnPlayData.usedGameData.mangoHeroPrefer.GetPropsCounts(propName)-1);
		usedOnPlayData.usedGameData.mangoHeroPrefer.StoreSingleProp(propName);
		PlayerPrefs.Save();
		
		propButton.RefreshPropCount();
	
	}
}
