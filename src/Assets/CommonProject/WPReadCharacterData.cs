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
		List<int> levels = new List<int>();
		foreach (CharacterData c in ReadCharacters()) {
			int level = GetLevel(c.characterName, name);
			if (level > 0) {
				InsertByLevel(result, levels, c, level);
			}
		}
		return result;
	}

	//等级100以下为普通boss，101以上为大boss
	public void SetNormalBossAndBigBoss (ref List<CharacterData> normal, ref List<CharacterData> big, string name) {
		normal = new List<CharacterData>();
		big = new List<CharacterData>();
		List<int> normalLevels = new List<int>();
		List<int> bigLevels = new List<int>();
		foreach (CharacterData c in ReadCharacters()) {
			int level = GetLevel(c.characterName, name);
			if (level > 0 && level < 100) {
				InsertByLevel(normal, normalLevels, c, level);
			} else if (level > 100) {
				InsertByLevel(big, bigLevels, c, level);
			}
		}
	}

	private List<CharacterData> ReadCharacters () {
		List<CharacterData> characters = new List<CharacterData>();
		foreach (XmlElement e in ReadRecords("character")) {
			CharacterData c = new CharacterData();
			c.characterName = e.GetAttribute("characterName");
			c.element.attackInternal = GetFloat(e, "attackInternal");
			c.element.attackRange = GetFloat(e, "attackRange");
			c.element.blood = GetFloat(e, "blood");
			c.element.critate = GetFloat(e, "critate");
			c.element.isSingleAttack = GetBool(e, "isSingleAttack");
			c.element.missrate = GetFloat(e, "missrate");
			c.element.skillCDtime = GetFloat(e, "skillCDtime");
			c.element.skillDamage = GetFloat(e, "skillDamage");
			c.element.skillRange = GetFloat(e, "skillRange");
			c.element.strength = GetFloat(e, "strength");
			characters.Add(c);
		}
		return characters;
	}

	//文件的每个子元素为一条记录
	private List<XmlElement> ReadRecords (string assetName) {
		List<XmlElement> records = new List<XmlElement>();
		TextAsset asset = (TextAsset)Resources.Load(assetName, typeof(TextAsset));
		if (asset == null) {
			Debug.Log("error data file " + assetName + " not found!!!");
			return records;
		}
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
			if (node is XmlElement) {
				records.Add((XmlElement)node);
			}
		}
		return records;
	}

	//"tank3" -> 3, 名字不符返回0
	private int GetLevel (string characterName, string name) {
		if (characterName == null || !characterName.StartsWith(name) || characterName.Length == name.Length) {
			return 0;
		}
		int level;
		if (int.TryParse(characterName.Substring(name.Length), NumberStyles.None, CultureInfo.InvariantCulture, out level)) {
			return level;
		}
		return 0;
	}

	private void InsertByLevel (List<CharacterData> list, List<int> levels, CharacterData c, int level) {
		int i = 0;
		while (i < levels.Count && levels[i] <= level) {
			i++;
		}
		list.Insert(i, c);
		levels.Insert(i, level);
	}

	private int GetInt (XmlElement e, string attribute) {
		string s = e.GetAttribute(attribute).Trim();
		return s.Length == 0 ? 0 : int.Parse(s, CultureInfo.InvariantCulture);
	}

	private float GetFloat (XmlElement e, string attribute) {
		string s = e.GetAttribute(attribute).Trim();
		return s.Length == 0 ? 0 : float.Parse(s, CultureInfo.InvariantCulture);
	}

	private bool GetBool (XmlElement e, string attribute) {
		string s = e.GetAttribute(attribute).Trim().ToLowerInvariant();
		return s == "true" || s == "1";
	}

	private List<int> GetIntList (XmlElement e, string attribute) {
		List<int> list = new List<int>();
		foreach (string s in e.GetAttribute(attribute).Split(',')) {
			if (s.Trim().Length > 0) {
				list.Add(int.Parse(s.Trim(), CultureInfo.InvariantCulture));
			}
		}
		return list;
	}
}
