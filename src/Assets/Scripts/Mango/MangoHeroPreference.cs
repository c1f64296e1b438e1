/*
 * Keeps the player's mango count, slot counts, props, level progress and heroes in memory and
 * mirrors them to PlayerPrefs. Props, levels and heroes sit in three lists searched linearly by
 * name, while the fixed name arrays decide which entries get built, saved and loaded.
 * CreatPreferenceStruct fills the lists with defaults, the Refresh methods then overwrite them
 * from PlayerPrefs, and the Store methods write them back under keys made of a prefix, the name
 * and a field suffix. The three flag properties skip the lists and read or write PlayerPrefs
 * directly on every access.
 */
using UnityEngine;
using System.Collections.Generic;

public class MangoHeroPreference
{
    /// <summary>
    /// In-memory mango balance; only RefreshMangos and StoreMangos move it to or from the "mangos"
    /// key.
    /// </summary>
    public int mango;
    /// <summary>
    /// Persisted under "heroSlot" and "propSlot"; CreatNewPreference starts both at 2.
    /// </summary>
    public int availableHeroSlot;
    public int availablePropSlot;

    /// <summary>
    /// Every lookup scans these lists by name and stops at the first match.
    /// </summary>
    private List<Props> ownProps = new List<Props>();
    private List<LevelAuthority> ownLevelAuthority = new List<LevelAuthority>();
    private List<Heros> ownHeros = new List<Heros>();

    /// <summary>
    /// These arrays drive building, storing and refreshing; an entry whose name is not listed here
    /// can live in the lists but is never persisted.
    /// </summary>
    public string[] standardProps = {"lighting", "shovel", "snow", "mangoFall", "quake", "level2", "secret", "level3", "bellow"};
    private string[] standardLevels = {"grassland", "glacier", "forest"};
    private string[] standardHeros = {"fighter", "rabbi", "blackcoat"};

    #region 设置和是否首次获得芒果树
    /// <summary>
    /// Reads "isFirstGMT"; a missing key is created as 0 and saved, so the first read returns
    /// false. The setter stores 1 or 0 and saves at once.
    /// </summary>
    public bool isFirstGetMangoTree
    {
        get
        {
            if (PlayerPrefs.HasKey("isFirstGMT"))
            {
                return PlayerPrefs.GetInt("isFirstGMT") == 1 ? true : false;
            }
            else
            {
                PlayerPrefs.SetInt("isFirstGMT", 0);
                PlayerPrefs.Save();
                return false;
            }
        }
        set
        {
            PlayerPrefs.SetInt("isFirstGMT", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    #endregion

    #region 设置和是否新用户
    /// <summary>
    /// Same pattern as isFirstGetMangoTree under "isNew": a missing key reads as false and is
    /// written back as 0.
    /// </summary>
    public bool isNewUser
    {
        get
        {
            if (PlayerPrefs.HasKey("isNew"))
            {
                return PlayerPrefs.GetInt("isNew") == 1 ? true : false;
            }
            else
            {
                PlayerPrefs.SetInt("isNew", 0);
                PlayerPrefs.Save();
                return false;
            }
            
        }
        set
        {
            PlayerPrefs.SetInt("isNew", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    #endregion

    #region 设置和获得用户新手引导过程
    /// <summary>
    /// A missing "NewUserStep" key is seeded with 0 and 0 is returned; the setter stores any int as
    /// given, with no range check.
    /// </summary>
    public int newUserStep
    {
        get
        {
            if (PlayerPrefs.HasKey("NewUserStep"))
            {
                return PlayerPrefs.GetInt("NewUserStep");
            }
            else
            {
                PlayerPrefs.SetInt("NewUserStep", 0);
                PlayerPrefs.Save();
                return 0;
            }
            
        }
        set
        {
            PlayerPrefs.SetInt("NewUserStep", value);
            PlayerPrefs.Save();
        }
    }
    #endregion

    #region 建立初始偏好
    /// <summary>
    /// Builds default entries in the three lists without touching PlayerPrefs. Every prop gets
    /// count 0 and is marked unavailable; the count call comes first because SetPropsIsAvailable
    /// only changes entries that already exist.
    /// </summary>
    public void CreatPreferenceStruct()
    {
        foreach (string s in standardProps)
        {
            SetPropsCounts(s, 0);
            SetPropsIsAvailable(s, false);
        }

        foreach (string l in standardLevels)
        {
            // dt is taken fresh for each level, so the offsets do not add up: at a current time of
            // 10:00, grassland's gift time is 14:00, glacier's 18:00 and forest's 22:00.
            System.DateTime dt = GameData.currentTime();
            if (l == "grassland")
            {
                dt = dt.AddHours(4);
                // Only grassland starts unlocked, with 1 available level; glacier and forest start
                // locked with 0 levels and 0 stars.
                CreatLevelAuthority(l, true, 1, 1, dt);
            }
            else if (l == "glacier")
            {
                dt = dt.AddHours(8);
                CreatLevelAuthority(l, false, 0, 0, dt);
            }
            else if (l == "forest")
            {
                dt = dt.AddHours(12);
                CreatLevelAuthority(l, false, 0, 0, dt);
            }
        }

        foreach (string h in standardHeros)
        {
            // Every hero starts at max level 1; only fighter starts available.
            if (h == "fighter")
            {
                CreatHero(h, true, 1);
            }
            else
            {
                CreatHero(h, false, 1);
            }
        }
    }
    /// <summary>
    /// Resets the in-memory values to a fresh profile and persists it. The two flag setters save
    /// immediately, then StoreAll writes everything else, including the entries
    /// CreatPreferenceStruct has just built.
    /// </summary>
    public void CreatNewPreference()
    {
        mango = 0;
        availableHeroSlot = 2;
        availablePropSlot = 2;
        isFirstGetMangoTree = false;
        isNewUser = true;

        CreatPreferenceStruct();
        StoreAll();
    }


    /// <summary>
    /// The key checked is the one StoreSingleHero writes for blackcoat ("Heros" + "blackcoat" +
    /// "Available"), so any earlier StoreAll or StoreHeros makes this return false.
    /// </summary>
    public bool isFirstRun()
    {
        return !PlayerPrefs.HasKey("HerosblackcoatAvailable");
    }
    #endregion

    #region Prop相关接口
    /// <summary>
    /// 获得玩家是否拥有道具的接口
    /// </summary>
    /// <param name="_propName">道具名</param>
    /// <returns>true / false</returns>
    public bool IsOwnProps(string _propName)
    {
        foreach (Props p in ownProps)
        {
            if (p.propName == _propName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获得玩家拥有的某一道具的数量
    /// </summary>
    /// <param name="_propName">道具名</param>
    /// <returns>数量</returns>
    public int GetPropsCounts(string _propName)
    {
        foreach(Props p in ownProps)
        {
            if (p.propName == _propName)
            {
                return p.propCounts;
            }
        }
        return 0;
    }

    /// <summary>
    /// 设置玩家拥有的某一道具的数量
    /// </summary>
    /// <param name="_propName">道具名</param>
    /// <param name="_propCounts">数量</param>
    public void SetPropsCounts(string _propName, int _propCounts)
    {
        // The new record is only added when no entry has this name; otherwise the first matching
        // entry's count is overwritten and the method returns.
        Props p = new Props();
        p.propName = _propName;
        p.propCounts = _propCounts;
        if (IsOwnProps(_propName))
        {
            foreach(Props s in ownProps)
            {
                if (s.propName == _propName)
                {
                    s.propCounts = _propCounts;
                    return;
                }
            }
        }
        else
        {
            ownProps.Add(p);
        }
    }

    /// <summary>
    /// 获得某道具是否可以使用
    /// </summary>
    /// <returns>可以使用返回true，否者返回false</returns>
    public bool GetPropsIsAvailable(string _propName)
    {
        foreach(Props p in ownProps)
        {
            if (p.propName == _propName)
            {
                return p.isAvailable;
            }
        }
        return false;
    }

    /// <summary>
    /// 设置某道具是否可以使用
    /// </summary>
    public void SetPropsIsAvailable(string _propName, bool _isAvailable)
    {
        // Only existing entries change, and an unknown name adds nothing, so SetPropsCounts must
        // run first for a new prop. Unlike the count setter, this updates every matching entry.
        foreach(Props p in ownProps)
        {
            if (p.propName == _propName)
            {
                p.isAvailable = _isAvailable;
            }
        }
    }

    /// <summary>
    /// 删除某道具的所有信息
    /// </summary>
    public void DeleteProps(string _propName)
    {
        // The removal is followed straight away by break, so the enumerator is never advanced
        // after the list changes; only the first match is removed.
        foreach(Props p in ownProps)
        {
            if (p.propName == _propName)
            {
                ownProps.Remove(p);
                break;
            }
        }
    }
    #endregion

    #region 关卡进度相关
    /// <summary>
    /// 判断是否拥有关卡进度
    /// </summary>
    public bool IsOwnLevelAuthority(string _levelName)
    {
        foreach(LevelAuthority l in ownLevelAuthority)
        {
            if (l.levelName == _levelName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 生成一条新的LevelAuthority信息，旧的会被覆盖
    /// </summary>
    public void CreatLevelAuthority(string _levelName, bool _isAvailable, int _availableLevels, int _stars, System.DateTime _dateTime)
    {
        // Replaces rather than updates: a record is built from the arguments, any existing record
        // with the same name is removed, and the new one is appended at the end.
        LevelAuthority l = new LevelAuthority();
        l.levelName = _levelName;
        l.isAvailable = _isAvailable;
        l.availableLevels = _availableLevels;
        l.levelStars = _stars;
        l.giftTime = System.DateTime.SpecifyKind(l.giftTime, System.DateTimeKind.Local);
        l.giftTime = _dateTime;
        LevelAuthority temp = null;
        // The loop keeps the last match, and removal waits until after the loop so the list is not
        // changed while it is being enumerated.
        foreach (LevelAuthority s in ownLevelAuthority)
        {
            if (s.levelName == _levelName)
            {
                temp = s;
            }
        }
        if (temp != null)
        {
            ownLevelAuthority.Remove(temp);
        }
        ownLevelAuthority.Add(l);
    }

    /// <summary>
    /// An unknown name only logs. Otherwise the first match is removed, with break right after the
    /// removal so the loop never continues on the changed list.
    /// </summary>
    public void DeleteLevelAuthority(string _levelName)
    {
        if (IsOwnLevelAuthority(_levelName))
        {
            foreach (LevelAuthority l in ownLevelAuthority)
            {
                if (l.levelName == _levelName)
                {
                    ownLevelAuthority.Remove(l);
                    break;
                }
            }
        }
        else
        {
            Debug.Log("error level " + _levelName + " not find in LevelAuthority!!!!!");
        }
    }

    /// <summary>
    /// A missing level logs and returns 0, which GetLevelStars turns into 0 stars.
    /// </summary>
    public int GetAvailableLevels(string _levelName)
    {
        foreach (LevelAuthority l in ownLevelAuthority)
        {
            if (l.levelName == _levelName)
            {
                return l.availableLevels;
            }
        }
        Debug.Log("error not find " + _levelName + " in function GetAvailableLevels!!!!!");
        return 0;
    }

    /// <summary>
    /// Updates the first match only; an unknown name logs and adds nothing, which is why RefreshAll
    /// rebuilds the default entries before loading.
    /// </summary>
    public void SetAvailableLevels(string _levelName, int _levelCount)
    {
        foreach (LevelAuthority l in ownLevelAuthority)
        {
            if (l.levelName == _levelName)
            {
                l.availableLevels = _levelCount;
                return;
            }
        }
        Debug.Log("error not find " + _levelName + " in function SetAvailableLevels!!!");
    }

    /// <summary>
    /// Stars are derived from the level count, one star per 20 levels rounded up: 1 to 20 give 1,
    /// 21 gives floor(20/20)+1 = 2, 40 gives 2, 41 gives 3, and 0 gives floor(-0.05)+1 = 0.
    /// </summary>
    public int GetLevelStars(string _levelName)
    {
        return Mathf.FloorToInt((GetAvailableLevels(_levelName) - 1) / 20f) + 1;
    }

    /// <summary>
    /// Falls through to the log and returns false when no record matches.
    /// </summary>
    public bool GetLevelIsAvailable(string _levelName)
    {
        if (IsOwnLevelAuthority(_levelName))
        {
            foreach (LevelAuthority l in ownLevelAuthority)
            {
                if (l.levelName == _levelName)
                {
                    return l.isAvailable;
                }
            }
        }
        Debug.Log("error level " + _levelName + " not find in LevelAuthority!!!!!");
        return false;
    }

    public void SetLevelIsAvailable(string _levelName, bool _isAvailable)
    {
        if (IsOwnLevelAuthority(_levelName))
        {
            foreach (LevelAuthority l in ownLevelAuthority)
            {
                if (l.levelName == _levelName)
                {
                    l.isAvailable = _isAvailable;
                }
            }
        }
        else
        {
            Debug.Log("error level " + _levelName + " not find in LevelAuthority!!!!!");
        }
    }

    /// <summary>
    /// Shifts the gift time by whole hours; a negative value moves it earlier.
    /// </summary>
    public void AddTimeNextLevelGift(string _levelName, int _giftTime)
    {
        if (IsOwnLevelAuthority(_levelName))
        {
            foreach (LevelAuthority l in ownLevelAuthority)
            {
                if (l.levelName == _levelName)
                {
                    l.giftTime = l.giftTime.AddHours(_giftTime);
                }
            }
        }
        else
        {
            Debug.Log("error level " + _levelName + " not find in LevelAuthority!!!!!");
        }
    }

    /// <summary>
    /// Parses the invariant-culture text that StoreSingleLevel writes, so the value reads back the
    /// same whatever the device locale. That format keeps whole seconds only.
    /// </summary>
    public void SetLevelGiftTime(string _levelName, string _giftTime)
    {
        if (IsOwnLevelAuthority(_levelName))
        {
            foreach (LevelAuthority l in ownLevelAuthority)
            {
                if (l.levelName == _levelName)
                {
                    l.giftTime = System.DateTime.Parse(_giftTime, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }
        else
        {
            Debug.Log("error level " + _levelName + " not find in LevelAuthority!!!!!");
        }
    }

    /// <summary>
    /// An unknown level logs and returns the current local time, which StoreSingleLevel would then
    /// save.
    /// </summary>
    public System.DateTime GetNextLevelGiftTime(string _levelName)
    {
        if (IsOwnLevelAuthority(_levelName))
        {
            foreach (LevelAuthority l in ownLevelAuthority)
            {
                if (l.levelName == _levelName)
                {
                    return l.giftTime;
                }
            }
        }
        Debug.Log("error level " + _levelName + " not find in LevelAuthority!!!!!");
        return System.DateTime.Now;
    }
    #endregion

    #region Hero相关接口

    public bool IsOwnHeros(string _heroName)
    {
        foreach(Heros h in ownHeros)
        {
            if (h.heroName == _heroName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Replaces any existing hero with this name: the first match is removed, with break right
    /// after the removal, and the new record is appended.
    /// </summary>
    public void CreatHero(string _heroName, bool _isAvailable, int _maxLevel)
    {
        foreach (Heros h in ownHeros)
        {
            if (h.heroName == _heroName)
            {
                ownHeros.Remove(h);
                break;
            }
        }
        Heros heros = new Heros();
        heros.heroName = _heroName;
        heros.isAvailable = _isAvailable;
        heros.maxLevel = _maxLevel;
        ownHeros.Add(heros);
    }

    public void DeleteHero(string _heroName)
    {
        if (!IsOwnHeros(_heroName))
        {
            Debug.Log("error heor " + _heroName + " is not have in preference");
            return;
        }
        foreach (Heros h in ownHeros)
        {
            if (h.heroName == _heroName)
            {
                ownHeros.Remove(h);
                break;
            }
        }
    }

    /// <summary>
    /// Changes every matching entry. An unknown name is ignored, so RefreshSingleHero relies on
    /// CreatPreferenceStruct having created the hero.
    /// </summary>
    public void SetHeroAvailable(string _heroName, bool _isAvailable)
    {
        foreach(Heros h in ownHeros)
        {
            if (h.heroName == _heroName)
            {
                h.isAvailable = _isAvailable;
            }
        }
    }

    /// <summary>
    /// An unknown hero logs and reads as unavailable.
    /// </summary>
    public bool GetHeroAvailable(string _heroName)
    {
        if (!IsOwnHeros(_heroName))
        {
            Debug.Log("error heor " + _heroName + " is not have in preference");
            return false;
        }
        foreach(Heros h in ownHeros)
        {
            if (h.heroName == _heroName)
            {
                return h.isAvailable;
            }
        }
        return false;
    }

    public void SetHeroMaxLevel(string _heroName, int _maxLevel)
    {
        foreach(Heros h in ownHeros)
        {
            if (h.heroName == _heroName)
            {
                h.maxLevel = _maxLevel;
            }
        }
    }

    /// <summary>
    /// An unknown hero logs and reads as max level 0.
    /// </summary>
    public int GetHeroMaxLevel(string _heroName)
    {
        if (!IsOwnHeros(_heroName))
        {
            Debug.Log("error heor " + _heroName + " is not have in preference");
            return 0;
        }
        foreach(Heros h in ownHeros)
        {
            if (h.heroName == _heroName)
            {
                return h.maxLevel;
            }
        }
        return 0;
    }
    #endregion

    #region 存取所有信息
    /// <summary>
    /// Order matters here. CreatPreferenceStruct first gives every standard name an entry, because
    /// the Set methods used by the Refresh calls only update existing entries. Values then come
    /// from PlayerPrefs, where a missing int key reads as 0, and the default gift times are
    /// overwritten by the stored ones.
    /// </summary>
    public void RefreshAll()
    {
        CreatPreferenceStruct();
        RefreshMangos();
        RefreshHeroSlot();
        RefreshPropSlot();
        RefreshProps();
        RefreshLevels();
        RefreshHeros();
    }

    /// <summary>
    /// The mango and slot stores save on their own, but the prop, level and hero stores only set
    /// keys, so the final Save is what flushes those.
    /// </summary>
    public void StoreAll()
    {
        StoreMangos();
        StoreHeroSlot();
        StorePropSlot();
        StoreProps();
        StoreLevels();
        StoreHeros();
        PlayerPrefs.Save();
    }
    #endregion

    #region 存取芒果数量
    public void RefreshMangos()
    {
        // A missing key reads as 0.
        mango = PlayerPrefs.GetInt("mangos");
    }
    public void StoreMangos()
    {
        PlayerPrefs.SetInt("mangos", mango);
        PlayerPrefs.Save();
    }
    #endregion

    #region 存取英雄槽信息
    /// <summary>
    /// A missing key gives 0 slots, not the 2 that CreatNewPreference stores.
    /// </summary>
    public void RefreshHeroSlot()
    {
        availableHeroSlot = PlayerPrefs.GetInt("heroSlot");
    }

    public void RefreshPropSlot()
    {
        availablePropSlot = PlayerPrefs.GetInt("propSlot");
    }

    public void StoreHeroSlot()
    {
        PlayerPrefs.SetInt("heroSlot", availableHeroSlot);
        PlayerPrefs.Save();
    }
    public void StorePropSlot()
    {
        PlayerPrefs.SetInt("propSlot", availablePropSlot);
        PlayerPrefs.Save();
    }
    #endregion

    #region 存取道具信息
    public void RefreshProps()
    {
        foreach(string p in standardProps)
        {
            RefreshSingleProp(p);
        }
    }

    public void RefreshSingleProp(string _propName)
    {
        string header = "prop";
        // Keys are "prop" + name + suffix, e.g. "propshovelCounts" and "propshovelIsAvailable".
        // Availability is stored as 1 or 0, and any other stored value reads as false.
        SetPropsCounts(_propName, PlayerPrefs.GetInt(header + _propName + "Counts"));
        SetPropsIsAvailable(_propName, PlayerPrefs.GetInt(header + _propName + "IsAvailable") == 1 ? true : false);
    }

    public void StoreProps()
    {
        foreach(string p in standardProps)
        {
            StoreSingleProp(p);
        }
    }

    public void StoreSingleProp(string _propName)
    {
        string header = "prop";
        PlayerPrefs.SetInt(header + _propName + "Counts", GetPropsCounts(_propName));
        PlayerPrefs.SetInt(header + _propName + "IsAvailable", GetPropsIsAvailable(_propName) ? 1 : 0);
    }
    #endregion

    #region 存取关卡进度信息
    public void RefreshLevels()
    {
        foreach(string l in standardLevels)
        {
            RefreshSingleLevel(l);
        }
    }

    public void RefreshSingleLevel(string _levelName)
    {
        string header = "level";
        // The Stars key written by StoreSingleLevel is not read back, because GetLevelStars
        // derives stars from the loaded count.
        SetLevelIsAvailable(_levelName, PlayerPrefs.GetInt(header + _levelName + "IsAvailable") == 1 ? true : false);
        SetAvailableLevels(_levelName, PlayerPrefs.GetInt(header + _levelName + "LevelCount"));
        SetLevelGiftTime(_levelName, PlayerPrefs.GetString(header + _levelName + "GiftTime"));
    }

    public void StoreLevels()
    {
        foreach(string l in standardLevels)
        {
            StoreSingleLevel(l);
        }
    }

    public void StoreSingleLevel(string _levelName)
    {
        string header = "level";
        PlayerPrefs.SetInt(header + _levelName + "IsAvailable", GetLevelIsAvailable(_levelName) ? 1 : 0);
        // Saved as computed at store time, e.g. 25 available levels stores 2.
        PlayerPrefs.SetInt(header + _levelName + "Stars", GetLevelStars(_levelName));
        PlayerPrefs.SetInt(header + _levelName + "LevelCount", GetAvailableLevels(_levelName));
        // Invariant culture keeps the text in the one format SetLevelGiftTime parses.
        PlayerPrefs.SetString(header + _levelName + "GiftTime", GetNextLevelGiftTime(_levelName).ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
    #endregion

    #region 存取英雄信息
    public void RefreshHeros()
    {
        foreach(string h in standardHeros)
        {
            RefreshSingleHero(h);
        }
    }
    public void RefreshSingleHero(string _heroName)
    {
        string header = "Heros";
        // Keys look like "HerosfighterAvailable" and "HerosfighterMaxLevel"; a missing MaxLevel
        // key loads as 0, replacing the default of 1.
        SetHeroAvailable(_heroName, PlayerPrefs.GetInt(header + _heroName + "Available") == 1 ? true : false);
        SetHeroMaxLevel(_heroName, PlayerPrefs.GetInt(header + _heroName + "MaxLevel"));
    }

    public void StoreHeros()
    {
        foreach(string h in standardHeros)
        {
            StoreSingleHero(h);
        }
    }

    public void StoreSingleHero(string _heroName)
    {
        string header = "Heros";
        PlayerPrefs.SetInt(header + _heroName + "Available", GetHeroAvailable(_heroName) ? 1 : 0);
        PlayerPrefs.SetInt(header + _heroName + "MaxLevel", GetHeroMaxLevel(_heroName));
    }
    #endregion
}
