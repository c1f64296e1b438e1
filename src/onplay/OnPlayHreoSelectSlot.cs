/*
 * Shows one hero slot during play. It tracks whether the hero named _slotHeroName is in the
 * in-game hero list, and which sprite marks the slot as selected, affordable or too costly for the
 * current mango. Start subscribes to the level-change and hero-added events. A level change swaps
 * the three sprite names for the new level, restarts the scale tween and redraws the slot; an
 * added hero reruns the OnEnable check. Pressing the slot passes _slotHoer to SetHeroSelect.
 */
using UnityEngine;

public class OnPlayHreoSelectSlot : MonoBehaviour {
	
	
	public OnPlayData usedOnPlayData;
	
	public UISprite _showHeroSprite;
	public string _slotHeroName;
	public int _slotHeroCoast;
	
	public bool _isSlotAvaliable;
	
	public GameObject _setectSlotLight;
	
	public string _slotAvaliableSpriteName;
	public string[] _avaliableSN;
	
	public string _slotUnvaliableSpriteName;
	public string[] _unvaliableSN;
	
	public string _slotSelectedSpriteName;
	public string[] _selectSN;
	
	public bool _isSlotSeleted;
	
	public HeroSelect_HeroSlot.heroSlotState _slotHoer;

	public TweenScale _scale;
	
	private int preDefaultLevel;
	
	
	// Use this for initialization
	void Start () {
		usedOnPlayData.defaultHeroLevelChange+=OnDefaultLevelChange;
		preDefaultLevel=usedOnPlayData.defaultHeroLevel;
		usedOnPlayData.HeroAddIn+=OnHeroAddIn;
	}
	
	void OnPress(bool _isPressed){
		
		if(_isPressed)
		{
			usedOnPlayData.SetHeroSelect(_slotHoer);
		}
	}
	
	public void OnEnable()
	{
		_isSlotAvaliable=false;
		
		
		
		// Each match calls RefereshSlot, so a name listed twice redraws twice. No match leaves the
		// slot unavailable, and RefereshSlot then changes nothing.
		foreach(string _hero in usedOnPlayData.usedGameData._inGameHeros)
		{
			if(_hero==_slotHeroName){
				_isSlotAvaliable=true;
				RefereshSlot();
			}
		}
		
		// During the first half second of game time, the sprite's active state is left as it
		// already is.
		if(Time.time>0.5f)
		{
		
			if(_isSlotAvaliable){
				_showHeroSprite.gameObject.SetActive(true);
			}
			else{
				_showHeroSprite.gameObject.SetActive(false);
			}
		}
	}
	
	public void RefereshSlot(){
		
		if(_isSlotAvaliable){
			// The selected sprite and light appear only if the hero is also affordable. A selected
			// hero that costs more than useableMango falls through to the unavailable sprite.
			if(_isSlotSeleted&&usedOnPlayData.useableMango>=_slotHeroCoast){
				_showHeroSprite.spriteName=_slotSelectedSpriteName;
				
				_setectSlotLight.SetActive(true);
				// Places the light at the sprite's position, moved −30 along z.
				_setectSlotLight.transform.localPosition=_showHeroSprite.transform.localPosition+Vector3.forward*-30f;
			}
			else {
				if(usedOnPlayData.useableMango>=_slotHeroCoast){
					_showHeroSprite.spriteName=_slotAvaliableSpriteName;
				}
				else{
					_showHeroSprite.spriteName=_slotUnvaliableSpriteName;
				}
			}
		}
	}
	
	
	void OnDefaultLevelChange(){
		// Level n reads index n−1, so level 1 reads index 0 and level 3 reads index 2. Each of the
		// three arrays needs an entry for every level that can be set.
		_slotAvaliableSpriteName=_avaliableSN[usedOnPlayData.defaultHeroLevel-1];
		_slotUnvaliableSpriteName=_unvaliableSN[usedOnPlayData.defaultHeroLevel-1];
		_slotSelectedSpriteName=_selectSN[usedOnPlayData.defaultHeroLevel-1];
		
	
		ScaleSprite();
		
		RefereshSlot();
	}
	
	void OnHeroAddIn(){
		
		OnEnable();
		
	}
	
	void ScaleSprite(){
		_scale.enabled=true;
		_scale.Reset();
	}
	
}
