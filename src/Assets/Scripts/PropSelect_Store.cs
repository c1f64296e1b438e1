/*
 * Drives one selectable prop button on a prop store screen. It reads the prop's unlock flag and
 * count from usedGameData.mangoHeroPrefer and keeps a visual SlotState, from which it picks the
 * button sprite, info text, price and buy or unlock action. Clicking a slot selects it and demotes
 * the selection on every other active object tagged PropStoreSlot. If the prop is unlocked and not
 * yet carried, the click also places it into the first blank PropSelect_Slot of three. InitValue
 * has to run before a click, because it fills _thisStoreSlotName, which the click path and
 * RefreshPropPreferData use as the preference key.
 */
using UnityEngine;

public class PropSelect_Store : MonoBehaviour
{
    public GameData usedGameData;

    public UILabel _propInfoLabel;
    /// <summary>
    /// Text copied into _propInfoLabel each time SwitchInfoText runs for this slot.
    /// </summary>
    public string _thisPropSlotInfo;
    public UISprite _thisStoreSlotSprite;
    /// <summary>
    /// Which prop this button stands for; every switch in this class branches on it, and
    /// Props.disable marks a placeholder with no prop behind it.
    /// </summary>
    public Props _thisStoreSlot;
    /// <summary>
    /// Current visual state; RefreshSprite turns it into a sprite name, and DeselectOthers on other
    /// slots rewrites it from outside this object.
    /// </summary>
    public SlotState _thisSpriteState;

    public ScreenInfoBoard screenInfoBoard;
    /// <summary>
    /// Set by RefreshPropPreferData from the prop's availability flag; it decides between the buy
    /// and unlock branches in OnThisClick and SwitchInfoText.
    /// </summary>
    public bool isThisSlotLocked = false;

    public UILabel _thisPropCountLabel;
    public UILabel costLabel;
    public UILabel buttonLabel;
    public UIButtonMessage buttonMessage;
    /// <summary>
    /// Price table: RefreshSprite reads propCost by a fixed index per prop, and SwitchInfoText uses
    /// propUnlockCost as the one unlock price for every prop.
    /// </summary>
    public GameCostList gameCostList;

    /// <summary>
    /// The three carry slots that FindBlankPropSlot searches in array order; each element must be
    /// assigned, since its state is read directly.
    /// </summary>
    public PropSelect_Slot[] _usedPropSlot = new PropSelect_Slot[3];
    /// <summary>
    /// Preference key for this prop, filled only by InitValue, so the click path depends on
    /// InitValue having run first.
    /// </summary>
    public string _thisStoreSlotName;

    //粒子效果
    public ParticleSystem unlockEffectParticle;
    public RandomInCricle randInCircle;
    public AudioClip unlockSound;

    /// <summary>
    /// Length of the RandomInCricle jitter started by ShowUnlockEffect, read straight from its
    /// durun field.
    /// </summary>
    public float moveTime
    {
        get
        {
            return randInCircle.durun;
        }
    }

    /// <summary>
    /// Count cached by RefreshPropPreferData for InitValue's label; RefreshSprite reads the count
    /// from the preferences again instead of using this field.
    /// </summary>
    private int _thisPropCount;
    /// <summary>
    /// RefreshSprite sets this to the purchase price, and SwitchInfoText replaces it with the
    /// unlock price for a locked prop; the cost label shows whichever value was written last.
    /// </summary>
    private int _thisPropCost;

    /// <summary>
    /// Prop kinds in order, lighting at position 0 through bellow at 8; RefreshSprite indexes
    /// gameCostList.propCost with literals that match these positions, so propCost needs at least
    /// nine entries in this order.
    /// </summary>
    public enum Props
    {
        lighting,
        shovel,
        snow,
        mangoFall,
        quake,
        level2,
        secret,
        level3,
        bellow,
        disable
    }

    /// <summary>
    /// The base states COLOR, GREY and LOCKED each have a _SELECT twin; SelectThis moves a base
    /// state to its twin and DeselectOthers moves it back. GREY marks a prop already listed in
    /// usedGameData._inGameProps or just placed into a carry slot.
    /// </summary>
    public enum SlotState
    {
        COLOR,
        GREY,
        COLOR_SELECT,
        GREY_SELECT,
        LOCKED,
        LOCKED_SELECT
    }

    /// <summary>
    /// The first set-up is deferred by 0.25 seconds. Whichever slot runs InitValue, the lighting
    /// slot's SelectThis demotes any other slot that is selected at that moment.
    /// </summary>
    void Start()
    {
        Invoke("InitValue", 0.25f);
    }

    /// <summary>
    /// OnEnable also runs at scene start, before Start. The Time.time check stops it from
    /// initialising then, so the first set-up comes from the delayed Start call. A re-enable after
    /// three seconds of play refreshes the slot at once.
    /// </summary>
    void OnEnable()
    {
        if (Time.time > 3)
        {
            InitValue();
        }
    }

    /// <summary>
    /// Three paths: a disabled slot shows a notice on the screen board; an unlocked slot tries to
    /// place its prop in a carry slot and then selects itself; a locked slot only selects itself,
    /// so SwitchInfoText offers the unlock action.
    /// </summary>
    public void OnThisClick()
    {
        if (_thisStoreSlot == Props.disable)
        {
            screenInfoBoard.gameObject.SetActive(true);
            screenInfoBoard.ShowLabel("新道具即将上线");
        }
        else if (!isThisSlotLocked)
        {
            // The result is null when the prop is already carried or no carry slot is blank; then
            // the state is left alone and SelectThis only highlights it.
            PropSelect_Slot findSlot = FindBlankPropSlot(_thisStoreSlotName);
            if (findSlot != null)
            {
                findSlot.UseThisSlot(_thisStoreSlot, usedGameData.mangoHeroPrefer.GetPropsCounts(_thisStoreSlotName));
                // This is set before SelectThis, which turns GREY into GREY_SELECT, so a freshly
                // placed prop shows the grey selected sprite. Example: COLOR, then a blank slot is
                // found, then GREY, then GREY_SELECT.
                _thisSpriteState = SlotState.GREY;
            }
            SelectThis();
        }
        else
        {
            SelectThis();
        }
    }

    /// <summary>
    /// Rebuilds the slot from the stored preferences. It resets the state to COLOR and sets the
    /// preference key, then lets RefreshPropPreferData mark the slot LOCKED if the prop is
    /// unavailable. Finally it fills the count and redraws with the in-game check on.
    /// </summary>
    public void InitValue()
    {
        // The reset has to come before RefreshPropPreferData, because that method can set LOCKED
        // but never clears it.
        _thisSpriteState = SlotState.COLOR;
        switch (_thisStoreSlot)
        {
            // The placeholder skips the preference reads entirely and shows no count.
            case Props.disable:
                _thisStoreSlotName = "DISABLE";
                _thisPropCountLabel.text = string.Empty;
                break;
            case Props.lighting:
                _thisStoreSlotName = "lighting";
                RefreshPropPreferData();
                _thisPropCountLabel.text = _thisPropCount.ToString();
                // Only the lighting slot selects itself during set-up. That also demotes every
                // other tagged slot and writes this slot's info text, price and button action, and
                // it runs before the RefreshSprite(true) call below.
                SelectThis();
                break;
            case Props.mangoFall:
                _thisStoreSlotName = "mangoFall";
                RefreshPropPreferData();
                _thisPropCountLabel.text = _thisPropCount.ToString();
                break;
            case Props.quake:
                _thisStoreSlotName = "quake";
                RefreshPropPreferData();
                _thisPropCountLabel.text = _thisPropCount.ToString();
                break;
            case Props.shovel:
                _thisStoreSlotName = "shovel";
                RefreshPropPreferData();
                _thisPropCountLabel.text = _thisPropCount.ToString();
                break;
            case Props.snow:
                _thisStoreSlotName = "snow";
                RefreshPropPreferData();
                _thisPropCountLabel.text = _thisPropCount.ToString();
                break;
            case Props.level2:
                _thisStoreSlotName = "level2";
                RefreshPropPreferData();
                _thisPropCountLabel.text = _thisPropCount.ToString();
                break;
            case Props.secret:
                _thisStoreSlotName = "secret";
                RefreshPropPreferData();
                _thisPropCountLabel.text = _thisPropCount.ToString();
                break;
            case Props.level3:
                _thisStoreSlotName = "level3";
                RefreshPropPreferData();
                _thisPropCountLabel.text = _thisPropCount.ToString();
                break;
            case Props.bellow:
                _thisStoreSlotName = "bellow";
                RefreshPropPreferData();
                _thisPropCountLabel.text = _thisPropCount.ToString();
                break;
        }

        // Passing true lets RefreshSprite grey out a prop that is already listed in
        // usedGameData._inGameProps.
        RefreshSprite(true);
    }

    /// <summary>
    /// For each prop, reads its purchase price and current count, greys it if asked and it is
    /// already carried, then maps the state to a sprite. The suffix is 1 for COLOR, 3 for
    /// COLOR_SELECT, 4 for GREY and 2 for GREY_SELECT; both locked states use shared lock sprites
    /// and an empty count. Only InitValue passes true; SelectThis and DeselectOthers pass false, so
    /// a state chosen by a click is kept.
    /// </summary>
    public void RefreshSprite(bool isOnEnable)
    {
        switch (_thisStoreSlot)
        {
            case Props.lighting:

                // Lighting uses propCost index 0; the other props use 1 to 8 in enum order.
                _thisPropCost = gameCostList.propCost[0];
                _thisPropCountLabel.text = usedGameData.mangoHeroPrefer.GetPropsCounts("lighting").ToString();

                if (isOnEnable)
                {
                    // Unlike the other props, a carried lighting prop becomes GREY_SELECT here,
                    // matching the selection InitValue has just given it.
                    foreach (string _thisPropName in usedGameData._inGameProps)
                    {
                        if (_thisPropName == "lighting")
                        {
                            _thisSpriteState = SlotState.GREY_SELECT;
                        }
                    }
                }

                switch (_thisSpriteState)
                {
                    case SlotState.COLOR:
                        _thisStoreSlotSprite.spriteName = "common_btn_lightning1";
                        break;
                    case SlotState.COLOR_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lightning3";

                        break;
                    case SlotState.GREY:
                        _thisStoreSlotSprite.spriteName = "common_btn_lightning4";
                        break;
                    case SlotState.GREY_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lightning2";
                        break;
                    case SlotState.LOCKED:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock2";
                        // The count written a few lines above is cleared again, so locked slots
                        // show no number.
                        _thisPropCountLabel.text = string.Empty;
                        break;
                    case SlotState.LOCKED_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock3";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                }
                break;
            case Props.mangoFall:

                _thisPropCost = gameCostList.propCost[3];
                _thisPropCountLabel.text = usedGameData.mangoHeroPrefer.GetPropsCounts("mangoFall").ToString();

                if (isOnEnable)
                {
                    foreach (string _thisPropName in usedGameData._inGameProps)
                    {
                        if (_thisPropName == "mangoFall")
                        {
                            // A carried prop other than lighting becomes plain GREY, not a
                            // selected state.
                            _thisSpriteState = SlotState.GREY;
                        }
                    }
                }

                switch (_thisSpriteState)
                {
                    case SlotState.COLOR:
                        _thisStoreSlotSprite.spriteName = "common_btn_addmango1";
                        break;
                    case SlotState.COLOR_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_addmango3";
                        break;
                    case SlotState.GREY:
                        _thisStoreSlotSprite.spriteName = "common_btn_addmango4";
                        break;
                    case SlotState.GREY_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_addmango2";
                        break;
                    case SlotState.LOCKED:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock2";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                    case SlotState.LOCKED_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock3";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                }

                break;
            case Props.quake:

                _thisPropCost = gameCostList.propCost[4];
                _thisPropCountLabel.text = usedGameData.mangoHeroPrefer.GetPropsCounts("quake").ToString();

                if (isOnEnable)
                {
                    foreach (string _thisPropName in usedGameData._inGameProps)
                    {
                        if (_thisPropName == "quake")
                        {
                            _thisSpriteState = SlotState.GREY;
                        }
                    }
                }

                switch (_thisSpriteState)
                {
                    case SlotState.COLOR:
                        _thisStoreSlotSprite.spriteName = "common_btn_eartquake1";
                        break;
                    case SlotState.COLOR_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_eartquake3";
                        break;
                    case SlotState.GREY:
                        _thisStoreSlotSprite.spriteName = "common_btn_eartquake4";
                        break;
                    case SlotState.GREY_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_eartquake2";
                        break;
                    case SlotState.LOCKED:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock2";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                    case SlotState.LOCKED_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock3";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                }
                break;
            case Props.shovel:

                _thisPropCost = gameCostList.propCost[1];
                _thisPropCountLabel.text = usedGameData.mangoHeroPrefer.GetPropsCounts("shovel").ToString();

                if (isOnEnable)
                {
                    foreach (string _thisPropName in usedGameData._inGameProps)
                    {
                        if (_thisPropName == "shovel")
                        {
                            _thisSpriteState = SlotState.GREY;
                        }
                    }
                }

                switch (_thisSpriteState)
                {
                    case SlotState.COLOR:
                        _thisStoreSlotSprite.spriteName = "common_btn_clear1";
                        break;
                    case SlotState.COLOR_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_clear3";
                        break;
                    case SlotState.GREY:
                        _thisStoreSlotSprite.spriteName = "common_btn_clear4";
                        break;
                    case SlotState.GREY_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_clear2";
                        break;
                    case SlotState.LOCKED:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock2";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                    case SlotState.LOCKED_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock3";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                }
                break;
            case Props.snow:

                _thisPropCost = gameCostList.propCost[2];
                _thisPropCountLabel.text = usedGameData.mangoHeroPrefer.GetPropsCounts("snow").ToString();

                if (isOnEnable)
                {
                    foreach (string _thisPropName in usedGameData._inGameProps)
                    {
                        if (_thisPropName == "snow")
                        {
                            _thisSpriteState = SlotState.GREY;
                        }
                    }
                }

                switch (_thisSpriteState)
                {
                    case SlotState.COLOR:
                        _thisStoreSlotSprite.spriteName = "common_btn_blizzard1";
                        break;
                    case SlotState.COLOR_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_blizzard3";
                        break;
                    case SlotState.GREY:
                        _thisStoreSlotSprite.spriteName = "common_btn_blizzard4";
                        break;
                    case SlotState.GREY_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_blizzard2";
                        break;
                    case SlotState.LOCKED:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock2";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                    case SlotState.LOCKED_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock3";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                }
                break;
            case Props.level2:

                _thisPropCost = gameCostList.propCost[5];
                _thisPropCountLabel.text = usedGameData.mangoHeroPrefer.GetPropsCounts("level2").ToString();

                if (isOnEnable)
                {
                    foreach (string _thisPropName in usedGameData._inGameProps)
                    {
                        if (_thisPropName == "level2")
                        {
                            _thisSpriteState = SlotState.GREY;
                        }
                    }
                }

                switch (_thisSpriteState)
                {
                    case SlotState.COLOR:
                        _thisStoreSlotSprite.spriteName = "common_btn_level_up21";
                        break;
                    case SlotState.COLOR_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_level_up23";
                        break;
                    case SlotState.GREY:
                        _thisStoreSlotSprite.spriteName = "common_btn_level_up24";
                        break;
                    case SlotState.GREY_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_level_up22";
                        break;
                    case SlotState.LOCKED:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock2";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                    case SlotState.LOCKED_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock3";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                }
                break;
            case Props.secret:

                _thisPropCost = gameCostList.propCost[6];
                _thisPropCountLabel.text = usedGameData.mangoHeroPrefer.GetPropsCounts("secret").ToString();

                if (isOnEnable)
                {
                    foreach (string _thisPropName in usedGameData._inGameProps)
                    {
                        if (_thisPropName == "secret")
                        {
                            _thisSpriteState = SlotState.GREY;
                        }
                    }
                }

                switch (_thisSpriteState)
                {
                    case SlotState.COLOR:
                        _thisStoreSlotSprite.spriteName = "common_btn_lsos1";
                        break;
                    case SlotState.COLOR_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lsos3";
                        break;
                    case SlotState.GREY:
                        _thisStoreSlotSprite.spriteName = "common_btn_lsos4";
                        break;
                    case SlotState.GREY_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lsos2";
                        break;
                    case SlotState.LOCKED:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock2";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                    case SlotState.LOCKED_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock3";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                }
                break;
            case Props.level3:

                _thisPropCost = gameCostList.propCost[7];
                _thisPropCountLabel.text = usedGameData.mangoHeroPrefer.GetPropsCounts("level3").ToString();

                if (isOnEnable)
                {
                    foreach (string _thisPropName in usedGameData._inGameProps)
                    {
                        if (_thisPropName == "level3")
                        {
                            _thisSpriteState = SlotState.GREY;
                        }
                    }
                }

                switch (_thisSpriteState)
                {
                    case SlotState.COLOR:
                        _thisStoreSlotSprite.spriteName = "common_btn_level_up31";
                        break;
                    case SlotState.COLOR_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_level_up33";
                        break;
                    case SlotState.GREY:
                        _thisStoreSlotSprite.spriteName = "common_btn_level_up34";
                        break;
                    case SlotState.GREY_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_level_up32";
                        break;
                    case SlotState.LOCKED:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock2";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                    case SlotState.LOCKED_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock3";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                }

                break;
            case Props.bellow:


                _thisPropCost = gameCostList.propCost[8];
                _thisPropCountLabel.text = usedGameData.mangoHeroPrefer.GetPropsCounts("bellow").ToString();

                if (isOnEnable)
                {
                    foreach (string _thisPropName in usedGameData._inGameProps)
                    {
                        if (_thisPropName == "bellow")
                        {
                            _thisSpriteState = SlotState.GREY;
                        }
                    }
                }

                switch (_thisSpriteState)
                {
                    case SlotState.COLOR:
                        _thisStoreSlotSprite.spriteName = "common_btn_strenfthup1";
                        break;
                    case SlotState.COLOR_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_strenfthup3";
                        break;
                    case SlotState.GREY:
                        _thisStoreSlotSprite.spriteName = "common_btn_strenfthup4";
                        break;
                    case SlotState.GREY_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_strenfthup2";
                        break;
                    case SlotState.LOCKED:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock2";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                    case SlotState.LOCKED_SELECT:
                        _thisStoreSlotSprite.spriteName = "common_btn_lock3";
                        _thisPropCountLabel.text = string.Empty;
                        break;
                }

                break;
            // The placeholder draws the lock sprite at half alpha and disables its count label; it
            // reads no price and has no state mapping.
            case Props.disable:
                _thisStoreSlotSprite.spriteName = "common_btn_lock2";
                _thisStoreSlotSprite.alpha = 0.5f;
                _thisPropCountLabel.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Demotes any selected state on every other active object tagged PropStoreSlot and redraws it
    /// without the in-game check, leaving this slot as the only selected one among them. Every
    /// tagged object needs a PropSelect_Store component, since the GetComponent result is used
    /// directly.
    /// </summary>
    public void DeselectOthers()
    {
        GameObject[] slots = GameObject.FindGameObjectsWithTag("PropStoreSlot");
        foreach (GameObject slot in slots)
        {
            if (slot != this.gameObject)
            {
                PropSelect_Store thisScript = slot.GetComponent<PropSelect_Store>();
                if (thisScript._thisSpriteState == SlotState.COLOR_SELECT)
                {
                    thisScript._thisSpriteState = SlotState.COLOR;
                }
                else if (thisScript._thisSpriteState == SlotState.GREY_SELECT)
                {
                    thisScript._thisSpriteState = SlotState.GREY;
                }
                else if (thisScript._thisSpriteState == SlotState.LOCKED_SELECT)
                {
                    thisScript._thisSpriteState = SlotState.LOCKED;
                }
                // Each other slot is redrawn, even when its state did not change.
                thisScript.RefreshSprite(false);
            }
        }
    }

    /// <summary>
    /// Reads the availability flag and count for _thisStoreSlotName. It can only move the state to
    /// LOCKED, never back, so the caller has to reset the state first, as InitValue does.
    /// </summary>
    void RefreshPropPreferData()
    {
        isThisSlotLocked = !usedGameData.mangoHeroPrefer.GetPropsIsAvailable(_thisStoreSlotName);
        _thisPropCount = usedGameData.mangoHeroPrefer.GetPropsCounts(_thisStoreSlotName);
        if (isThisSlotLocked)
        {
            _thisSpriteState = SlotState.LOCKED;
        }
    }

    /// <summary>
    /// Moves a base state to its _SELECT twin; a state that is already selected stays as it is. The
    /// order of the calls matters. Other slots are demoted first, then this sprite is redrawn,
    /// which writes the purchase price. SwitchInfoText runs last, so it can replace that price with
    /// the unlock price.
    /// </summary>
    void SelectThis()
    {
        if (_thisSpriteState == SlotState.COLOR)
        {
            _thisSpriteState = SlotState.COLOR_SELECT;
        }
        else if (_thisSpriteState == SlotState.GREY)
        {
            _thisSpriteState = SlotState.GREY_SELECT;
        }
        else if (_thisSpriteState == SlotState.LOCKED)
        {
            _thisSpriteState = SlotState.LOCKED_SELECT;
        }
        DeselectOthers();
        RefreshSprite(false);
        SwitchInfoText();
    }

    /// <summary>
    /// Returns null if _propName is already listed in usedGameData._inGameProps, so a listed prop
    /// is not placed again. Otherwise it returns the first BLANK slot in _usedPropSlot order, or
    /// null when none is blank. Example: with the first slot taken and the other two blank, the
    /// second slot is returned.
    /// </summary>
    PropSelect_Slot FindBlankPropSlot(string _propName)
    {
        foreach (string prop in usedGameData._inGameProps)
        {
            if (prop == _propName)
            {
                return null;
            }
        }

        foreach (PropSelect_Slot thisSlot in _usedPropSlot)
        {
            if (thisSlot._thisSlotState == PropSelect_Slot.PropSlotState.BLANK)
            {
                return thisSlot;
            }

        }
        return null;
    }

    /// <summary>
    /// Shows this slot's info text. For a real prop it then sets the button caption, the function
    /// name the UIButtonMessage sends when pressed, and the displayed price. A locked prop gets the
    /// unlock price and an Unlock function; an unlocked one keeps the purchase price from
    /// RefreshSprite and gets a Buy function.
    /// </summary>
    public void SwitchInfoText()
    {
        _propInfoLabel.text = _thisPropSlotInfo;
        // For the placeholder only the info text changes; the caption, button function and price
        // keep whatever the last selected slot set.
        if (_thisStoreSlot != Props.disable)
        {
            if (isThisSlotLocked)
            {
                _thisPropCost = gameCostList.propUnlockCost;
                buttonLabel.text = "解锁";

                switch (_thisStoreSlot)
                {
                    case Props.lighting:
                        buttonMessage.functionName = "UnlockLighting";
                        break;
                    case Props.mangoFall:
                        buttonMessage.functionName = "UnlockMangoFall";

                        break;
                    case Props.quake:
                        buttonMessage.functionName = "UnlockQuake";

                        break;
                    case Props.shovel:
                        buttonMessage.functionName = "UnlockShovel";

                        break;
                    case Props.snow:
                        buttonMessage.functionName = "UnlockSnow";

                        break;
                    case Props.level2:
                        buttonMessage.functionName = "UnlockLevel2";

                        break;
                    case Props.secret:
                        buttonMessage.functionName = "UnlockSecret";

                        break;
                    case Props.level3:
                        buttonMessage.functionName = "UnlockLevel3";

                        break;
                    case Props.bellow:
                        buttonMessage.functionName = "UnlockBellow";

                        break;
                }
            }
            else
            {
                buttonLabel.text = "购买";


                switch (_thisStoreSlot)
                {
                    case Props.lighting:
                        buttonMessage.functionName = "BuyLighting";
                        break;
                    case Props.mangoFall:
                        buttonMessage.functionName = "BuyMangoFall";
                        break;
                    case Props.quake:
                        buttonMessage.functionName = "BuyQuake";
                        break;
                    case Props.shovel:
                        buttonMessage.functionName = "BuyShovel";
                        break;
                    case Props.snow:
                        buttonMessage.functionName = "BuySnow";
                        break;
                    case Props.level2:
                        buttonMessage.functionName = "BuyLevel2";
                        break;
                    case Props.secret:
                        buttonMessage.functionName = "BuySecret";
                        break;
                    case Props.level3:
                        buttonMessage.functionName = "BuyLevel3";
                        break;
                    case Props.bellow:
                        buttonMessage.functionName = "BuyBellow";
                        break;
                }
            }
            // Shows the price last written to _thisPropCost, so for an unlocked prop RefreshSprite
            // must already have run for this slot.
            costLabel.text = _thisPropCost.ToString();
        }
    }

    /// <summary>
    /// Starts the jitter and schedules the particle burst 0.1 seconds before the jitter ends; the
    /// unlock sound plays only when usedGameData._soundState is true. Example: with durun at 1.0
    /// the burst starts at 0.9 seconds.
    /// </summary>
    public void ShowUnlockEffect()
    {
        randInCircle.StartMove();
        Invoke("ShowParticle", randInCircle.durun - 0.1f);
        if (usedGameData._soundState)
        {
            NGUITools.PlaySound(unlockSound);
        }
    }

    /// <summary>
    /// Places the shared particle object on this slot's sprite, shows and plays it, then hides it
    /// again two seconds later.
    /// </summary>
    void ShowParticle()
    {
        unlockEffectParticle.transform.position = _thisStoreSlotSprite.transform.position;
        unlockEffectParticle.gameObject.SetActive(true);
        unlockEffectParticle.Play();
        Invoke("HideParticle", 2);
    }

    void HideParticle()
    {
        unlockEffectParticle.gameObject.SetActive(false);
    }

}
