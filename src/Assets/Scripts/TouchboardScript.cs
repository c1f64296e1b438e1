/*
 * Handles presses on the battle grid for placing heroes. A press converts the screen point to a
 * cell, shows a preview sprite with the chosen hero's cover and attack range, and pre-creates the
 * hero. Releasing in the same cell confirms it; releasing elsewhere abolishes it. Range markers
 * are drawn from two pools of transforms. The counters sIndex and aIndex track how many markers
 * are in use, and HideStatusRange parks them off screen and resets both counters. Stage and
 * hero-level events from OnPlayData resize the board and switch the preview sprites.
 */
using UnityEngine;

public class TouchboardScript : MonoBehaviour {

	public OnPlayData usedOnPlayData;

	/// <summary>
	/// Pool of cover markers, parked at local y 3000 when not in use.
	/// </summary>
	public Transform[] StatusCover;

	public Transform[] StatusAttack;

	public Transform UnvaliableCursor;
	public bool isUnvaliableShow{get{return UnvaliableCursor.gameObject.activeSelf;}}
	public UISprite WillPlaceHero;

	public GameObject locater;

	/// <summary>
	/// Cell type under the last press; the release reuses it because it is set only on press.
	/// </summary>
	public PosArray.PosType touchAim;

	/// <summary>
	/// Next free index into StatusCover; reset to 0 by HideStatusRange.
	/// </summary>
	int sIndex;

	/// <summary>
	/// Next free index into StatusAttack; reset to 0 by HideStatusRange.
	/// </summary>
	int aIndex;

	Vector2 _pressedInArray;

	/// <summary>
	/// Hero pre-created on press; kept until the release confirms or abolishes it.
	/// </summary>
	GameObject _tempPreHero;

	string tankSpriteName;
	string fsSpriteName;
	string msSpriteName;

	/// <summary>
	/// Screen rectangle that still takes new presses while isNewUserState is set.
	/// </summary>
	public Rect enableTouch;

	private void OnPress(bool _isPress)
	{
		Vector2 currentTouchPos = UICamera.currentTouch.pos;
		if(usedOnPlayData.isNewUserState)
		{
			if(_isPress && !enableTouch.Contains(currentTouchPos))	//只限制按下，已按下的松开照常处理
			{
				return;
			}
		}
		if(_isPress)
		{
			// Cell and area types are read only on press, so the release is handled against the
			// cell that was first touched.
			_pressedInArray = usedOnPlayData.OnPlayPosArray.ConverScreenToArrayPos(new Vector2(currentTouchPos.x,currentTouchPos.y));
			touchAim = usedOnPlayData.OnPlayPosArray.GetAreaType (new Vector2 (currentTouchPos.x, currentTouchPos.y), true);
			barrierAim = usedOnPlayData.OnPlayBarrierArray.GetAreaType(new Vector2(currentTouchPos.x,currentTouchPos.y),true);
		}
		
		// A STONEMAN in the barrier array blocks both the press and the release handling.
		if(barrierAim != PosArray.PosType.STONEMAN)
		{
			switch(touchAim)
			{
			case PosArray.PosType.STONEMAN:
				if(_isPress)
				{
					UnvaliableCursor.gameObject.SetActive(true);
					SetStatusPos (UnvaliableCursor,(int)_pressedInArray.x,(int)_pressedInArray.y);
				}
				else
				{
					RestoreStatusPos (UnvaliableCursor);
				}
				break;
			case PosArray.PosType.BLANK:
				// Blank cells react only while isCoastHero is set.
				if(!usedOnPlayData.isCoastHero)
				{
					return;
				}
				if(_isPress)
				{
					switch(usedOnPlayData.selectHero)
					{
					case HeroSelect_HeroSlot.heroSlotState.FIGHTER:
						WillPlaceHero.gameObject.SetActive(true);
						WillPlaceHero.spriteName = tankSpriteName;
						ShowStatusRange("fighter",_pressedInArray,false,true);
						break;
					case HeroSelect_HeroSlot.heroSlotState.RABBI:
						WillPlaceHero.gameObject.SetActive(true);
						WillPlaceHero.spriteName = fsSpriteName;
						ShowStatusRange("rabbi",_pressedInArray,false,true);
						break;
					case HeroSelect_HeroSlot.heroSlotState.BLACKCOAT:
						WillPlaceHero.gameObject.SetActive(true);
						WillPlaceHero.spriteName = msSpriteName;
						ShowStatusRange("blackCoat",_pressedInArray,false,true);
						break;
					}
					SetStatusPos(WillPlaceHero.transform,(int)_pressedInArray.x,(int)_pressedInArray.y);
					// The hero exists from the press on; the release must either accept or abolish
					// it.
					_tempPreHero = usedOnPlayData.PreCreatHeroInArry(_pressedInArray);
				}
				else
				{
					switch(usedOnPlayData.selectHero)
					{
					case HeroSelect_HeroSlot.heroSlotState.FIGHTER:
						HideStatusRange("fighter",true);
						break;
					case HeroSelect_HeroSlot.heroSlotState.RABBI:
						HideStatusRange("rabbi",true);
						break;
					case HeroSelect_HeroSlot.heroSlotState.BLACKCOAT:
						HideStatusRange("blackCoat",true);
						break;
					}
					WillPlaceHero.gameObject.SetActive(false);
					
					// Comparing the release cell with the press cell decides whether the placement
					// is kept.
					Vector2 _releaseInArrayPos = usedOnPlayData.OnPlayPosArray.ConverScreenToArrayPos(new Vector2(currentTouchPos.x,currentTouchPos.y));
					if(_pressedInArray.Equals(_releaseInArrayPos) && barrierAim != PosArray.PosType.STONEMAN) //原地释放
					{
						usedOnPlayData.AcceptCreatHeroInArry(_tempPreHero,_pressedInArray);
						_tempPreHero = null;
					}else //有所偏移
					{
						usedOnPlayData.AbolishHero(_tempPreHero);
						_tempPreHero = null;
					}
				}
				break;
			}
		}
	} 

	// Use this for initialization
	void Start () {
		InitalStatusPos ();
		usedOnPlayData.NewStage += NewStageChanged;
		usedOnPlayData.defaultHeroLevelChange += OnDefaultLevelChange;
		SetHeroSpriteName(1);
	}

	/// <summary>
	/// Path counts 1, 3 and 5 give Y scales 82, 258 and 440; any other count sets the Y scale to 0.
	/// </summary>
	void NewStageChanged()
	{
		float pathHight = 0.0f;
		switch(usedOnPlayData.currentStageData.pathNum)
		{
		case 1:
			pathHight = usedOnPlayData.currentStageData.pathNum * 82;
			break;
		case 3:
			pathHight = usedOnPlayData.currentStageData.pathNum * 86;
			break;
		case 5:
			pathHight = usedOnPlayData.currentStageData.pathNum * 88;
			break;
		}
		transform.localScale = new Vector3(transform.localScale.x,pathHight,transform.localScale.z);
	}

	//Carful the Stonman's location type
	public void ShowStatusRange(string _heroName,Vector2 _inArrayPos,bool _isUnavailable,bool isFadeShow)
	{
		// Clears earlier markers so both counters start from 0.
		HideStatusRange(_heroName,false);
		if(isFadeShow)
		{
			ShowStatusRangePanel();
		}
		switch(_heroName)
		{
		case "fighter":
			// Fighter at (3,2): cover goes to x 1,0 and 4..6 on row 2, and to y 1,0 and 3,4 in
			// column 3, making 9 markers; x 2 gets the single attack marker.
			int sxLow = (int)_inArrayPos.x - 2;
			int sxHight = (int)_inArrayPos.x + 1;
			// Raising the upper bound to 7 or lowering the lower one to -1 makes those loops run
			// zero times at the board edge.
			if(sxHight > 6)
			{
				sxHight = 7;
			}
			int syLow =(int) _inArrayPos.y - 1;
			if(syLow < 0)
			{
				syLow = -1;
			}
			int syHight = (int)_inArrayPos.y + 1;
			if(syHight > 4)
			{
				syHight = 5;
			}
			// The grid is 7 columns (0..6) by 5 rows (0..4).
			for(int _x = sxLow;_x >= 0;_x--)
			{
				SetStatusPos(StatusCover[sIndex++],_x,(int)_inArrayPos.y);
			}
			for(int _x = sxHight;_x < 7;_x++)
			{
				SetStatusPos(StatusCover[sIndex++],_x,(int)_inArrayPos.y);
			}
			for(int _y = syLow;_y >= 0;_y--)
			{
				SetStatusPos(StatusCover[sIndex++],(int)_inArrayPos.x,_y);
			}
			for(int _y = syHight;_y < 5;_y++)
			{
				SetStatusPos(StatusCover[sIndex++],(int)_inArrayPos.x,_y);
			}

			SetStatusPos(StatusAttack[0],(int)_inArrayPos.x - 1,(int)_inArrayPos.y);
			break;
		case "rabbi":
			// Rabbi: every cell left of the hero on its row is attack; right side and column cells
			// are cover.
			int axLow = (int)_inArrayPos.x - 1;
			int axHight = (int)_inArrayPos.x + 1;
			if(axHight > 6)
			{
				axHight = 7;
			}
			int ayLow =(int) _inArrayPos.y - 1;
			if(ayLow < 0)
			{
				ayLow = -1;
			}
			int ayHight = (int)_inArrayPos.y + 1;
			if(ayHight > 4)
			{
				ayHight = 5;
			}
			for(int _x = axLow;_x >= 0;_x--)
			{
				SetStatusPos(StatusAttack[aIndex++],_x,(int)_inArrayPos.y);
			}
			for(int _x = axHight;_x < 7;_x++)
			{
				SetStatusPos(StatusCover[sIndex++],_x,(int)_inArrayPos.y);
			}
			for(int _y = ayLow;_y >= 0;_y--)
			{
				SetStatusPos(StatusCover[sIndex++],(int)_inArrayPos.x,_y);
			}
			for(int _y = ayHight;_y < 5;_y++)
			{
				SetStatusPos(StatusCover[sIndex++],(int)_inArrayPos.x,_y);
			}
			break;
		case "blackCoat":
			// BlackCoat attacks a block from x-2 to x+1 and y-1 to y+1, clamped to the grid and
			// skipping its own cell; at (3,2) that is 4×3−1 = 11 markers.
			int xLow = (int)_inArrayPos.x - 2;
			if(xLow < 0)
			{
				xLow = 0;
			}
			int xHight = (int)_inArrayPos.x + 1;
			if(xHight > 6)
			{
				xHight = 6;
			}
			int yLow =(int) _inArrayPos.y - 1;
			if(yLow < 0)
			{
				yLow = 0;
			}
			int yHight = (int)_inArrayPos.y + 1;
			if(yHight > 4)
			{
				yHight = 4;
			}

			for(int _x = xLow;_x <= xHight;_x++)
			{
				for(int _y = yLow; _y <= yHight; _y++)
				{
					if(_x == (int)_inArrayPos.x && _y == (int)_inArrayPos.y)
					{
						continue;
					}
					SetStatusPos(StatusAttack[aIndex++],_x,_y);
				}
			}
			break;
		}

		// Either the unavailable cursor or the locater marks the hero's own cell.
		if(_isUnavailable)
		{
			UnvaliableCursor.gameObject.SetActive(true);
			SetStatusPos(UnvaliableCursor,(int)_inArrayPos.x,(int)_inArrayPos.y);
		}
		else
		{
			locater.SetActive(true);
			SetStatusPos(locater.transform,(int)_inArrayPos.x,(int)_inArrayPos.y);
		}
	}

	/// <summary>
	/// Must be given the same hero name used to show the range, since each name parks different
	/// pools.
	/// </summary>
	public void HideStatusRange(string _heroName,bool isFadeShow)
	{
		switch(_heroName)
		{
		case "fighter":
			RestoreStatusPos(StatusAttack[0]);
			// Walks from the current counter down to 0, parking each marker.
			for(int _index = sIndex;_index > -1;_index--)
			{
				RestoreStatusPos(StatusCover[_index]);
			}
			sIndex = 0;
			break;
		case "rabbi":
			for(int _index = sIndex;_index > -1;_index--)
			{
				RestoreStatusPos(StatusCover[_index]);
			}
			sIndex = 0;

			for(int _index = aIndex;_index > - 1;_index--)
			{
				RestoreStatusPos(StatusAttack[_index]);
			}
			aIndex = 0;
		break;

		case "blackCoat":
			for(int _index = sIndex;_index > -1;_index--)
			{
				RestoreStatusPos(StatusCover[_index]);
			}
			sIndex = 0;
			
			for(int _index = aIndex;_index > - 1;_index--)
			{
				RestoreStatusPos(StatusAttack[_index]);
			}	
			aIndex = 0;
			break;
		}
		if(UnvaliableCursor.gameObject.activeSelf)
		{
			UnvaliableCursor.gameObject.SetActive(false);
		}
		if(locater.activeSelf)
		{
			locater.SetActive(false);
		}
		if(isFadeShow)
		{
			HideStatusRangePanle();
		}
	}

	public GameObject StatusRangePanelObj;

	public TweenAlpha StatusRangePanelAlpha;

	/// <summary>
	/// Reset then Play restarts the fade-in each time the panel is shown.
	/// </summary>
	void ShowStatusRangePanel()
	{
		StatusRangePanelObj.SetActive(true);
		StatusRangePanelAlpha.enabled = true;
		StatusRangePanelAlpha.Reset();
		StatusRangePanelAlpha.Play(true);
	}

	void HideStatusRangePanle()
	{
		StatusRangePanelObj.SetActive(false);
	}

	/// <summary>
	/// Levels other than 1, 2 or 3 keep the previous sprite names.
	/// </summary>
	public void SetHeroSpriteName(int heroLevel)
	{
		switch(heroLevel)
		{
		case 1:
			tankSpriteName = "level_btn_zsl1_3";
			fsSpriteName = "level_btn_fsl1_3";
			msSpriteName = "level_btn_msl1_3";
			break;
		case 2:
			tankSpriteName = "level_btn_zsl2_3";
			fsSpriteName = "level_btn_fsl2_3";
			msSpriteName = "level_btn_msl2_3";
			break;
		case 3:
			tankSpriteName = "level_btn_zsl3_3";
			fsSpriteName = "level_btn_fsl3_3";
			msSpriteName = "level_btn_msl3_3";

			break;
		}
	}

	PosArray.PosType barrierAim;

	bool isPressed;

	private void OnDefaultLevelChange()
	{
		SetHeroSpriteName(usedOnPlayData.defaultHeroLevel);
	}

	/// <summary>
	/// Parks every marker off screen and hides the preview and locater before any press.
	/// </summary>
	void InitalStatusPos()
	{
		for(int _index = 0; _index< StatusCover.Length; _index++)
		{
			StatusCover[_index].localPosition = Vector3.up * 3000.0f;
		}
		for(int _index = 0; _index < StatusAttack.Length; _index++)
		{
			StatusAttack[_index].localPosition = Vector3.up * 3000.0f;
		}

		UnvaliableCursor.localPosition = Vector3.up * 3000.0f;
		WillPlaceHero.transform.localPosition = Vector3.up * 3000.0f;
		WillPlaceHero.gameObject.SetActive(false);
		locater.SetActive(false);
	}

	/// <summary>
	/// Cell to local position: 100 units per column and 90 per row, so (2,1) maps to (-131, -148).
	/// </summary>
	void SetStatusPos(Transform _tempPos,int _x,int _y)
	{
		_tempPos.localPosition = new Vector3(-331.0f + 100.0f * _x,-238.0f + 90.0f * _y,0.0f);
	}

	/// <summary>
	/// Local y 3000 is the parked position used for every hidden marker.
	/// </summary>
	void RestoreStatusPos(Transform _tempPos)
	{
		_tempPos.localPosition = Vector3.up * 3000.0f;
	}


}
