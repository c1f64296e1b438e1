/*
 * Turns XML text assets from Resources into stage, wave and character lists. ReadRecords loads an
 * asset and returns every child of its root element, and each reader copies that element's
 * attributes through the parse helpers. Character records are filtered and ordered by the level
 * that GetLevel reads from the end of characterName, and SetNormalBossAndBigBoss splits that list
 * at level 100. A missing attribute reads as an empty string, which int.Parse, float.Parse and
 * bool.Parse reject with an exception.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

//读取 Resources 下的 stage / wave / character 数据表
public class WPReadCharacterData {

	public List<StageData> ReadStageAsset () {
		List<StageData> stages = new List<StageData>();
		foreach (XmlElement e in ReadRecords("stage")) {
			StageData s = new StageData();
			s.number = GetInt(e, "number");
			s.pathNum = GetInt(e, "pathNum");
			s.wave = GetIntList(e, "wave");
			s.userMoney = GetInt(e, "userMoney");
			stages.Add(s);
		}
		return stages;
	}

	public List<WaveData> ReadWaveAsset () {
		List<WaveData> waves = new List<WaveData>();
		foreach (XmlElement e in ReadRecords("wave")) {
			WaveData w = new WaveData();
			w.waveName = e.GetAttribute("waveName");
			w.bossNum = GetInt(e, "bossNum");
			w.bossSequence = GetIntList(e, "bossSequence");
			w.defaultBossLevel = GetInt(e, "defaultBossLevel");
			w.money = GetInt(e, "money");
			w.time = GetInt(e, "time");
			waves.Add(w);
		}
		return waves;
	}

	//name: "tank" | "fs" | "ms"，按等级排序
	public List<CharacterData> ReadCharacterAsset (string name) {
		List<CharacterData> result = new List<CharacterData>();
		foreach (XmlElement e in ReadRecords("character")) {
			CharacterData c = new CharacterData();
			c.characterName = e.GetAttribute("characterName");
			c.element.attackInternal = GetFloat(e, "attackInternal");
			c.element.attackRange = GetFloat(e, "attackRange");
			c.element.blood = GetFloat(e, "blood");
			c.element.critate = GetFloat(e, "critate");
			c.element.isSingleAttack = bool.Parse(e.GetAttribute("isSingleAttack"));
			c.element.missrate = GetFloat(e, "missrate");
			c.element.skillCDtime = GetFloat(e, "skillCDtime");
			c.element.skillDamage = GetFloat(e, "skillDamage");
			c.element.skillRange = GetFloat(e, "skillRange");
			c.element.strength = GetFloat(e, "strength");
			// A record is kept only when its name is the requested prefix followed by a whole
			// number above zero. With "tank", "tank3" is kept at level 3, while "tank" and "tankX"
			// give 0 and are dropped.
			if (GetLevel(c, name) > 0) {
				result.Add(c);
			}
		}
		// The list is sorted by ascending level, so tank3, tank1, tank2 come out as tank1, tank2,
		// tank3.
		result.Sort((a, b) => GetLevel(a, name) - GetLevel(b, name));
		return result;
	}

	//等级100以下为普通boss，101以上为大boss
	public void SetNormalBossAndBigBoss (ref List<CharacterData> normal, ref List<CharacterData> big, string name) {
		List<CharacterData> all = ReadCharacterAsset(name);
		normal = all.FindAll(c => GetLevel(c, name) < 100);
		// Level 99 goes to normal and 101 to big. A level of exactly 100 passes neither test and
		// lands in neither list.
		big = all.FindAll(c => GetLevel(c, name) > 100);
	}

	//文件的每个子元素为一条记录
	private XmlNodeList ReadRecords (string assetName) {
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(((TextAsset)Resources.Load(assetName, typeof(TextAsset))).text);
		return doc.DocumentElement.SelectNodes("*");
	}

	//"tank3" -> 3, 名字不符返回0
	private int GetLevel (CharacterData c, string name) {
		int level;
		return c.characterName.StartsWith(name) && int.TryParse(c.characterName.Substring(name.Length), out level) ? level : 0;
	}

	private int GetInt (XmlElement e, string attribute) {
		return int.Parse(e.GetAttribute(attribute), CultureInfo.InvariantCulture);
	}

	private float GetFloat (XmlElement e, string attribute) {
		return float.Parse(e.GetAttribute(attribute), CultureInfo.InvariantCulture);
	}

	private List<int> GetIntList (XmlElement e, string attribute) {
		List<int> list = new List<int>();
		// Entries are not trimmed of empties, so an empty attribute or a trailing comma makes
		// int.Parse throw; "1,2,3" gives [1, 2, 3].
		foreach (string s in e.GetAttribute(attribute).Split(',')) {
			list.Add(int.Parse(s, CultureInfo.InvariantCulture));
		}
		return list;
	}
}
