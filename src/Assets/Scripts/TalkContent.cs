/*
 * Holds the dialogue for levels 0 to 6 as arrays of speaker-and-text pairs, and fills them with
 * the Chinese lines on Start. Each array's length fixes how many lines that level has: three for
 * levels 0, 2 and 6, and two for the rest. The talker field holds a sprite name, not display text.
 * SetChinese and SetEnglish write the same slots with the same talkers and differ only in content.
 */
using UnityEngine;

public class TalkContent : MonoBehaviour
{
	/// <summary>
	/// One line of dialogue. Both fields start as empty strings rather than null, so a reader gets
	/// text even before a language is set.
	/// </summary>
	public class LevelTalk
	{
		public string talker = string.Empty;

		public string content = string.Empty;
	}

	/// <summary>
	/// An array of a class type starts with every slot null. Start creates each object before any
	/// text is written, and every index used by the setters must exist here.
	/// </summary>
	public LevelTalk[] level_0 = new LevelTalk[3];

	public LevelTalk[] level_1 = new LevelTalk[2];

	public LevelTalk[] level_2 = new LevelTalk[3];

	public LevelTalk[] level_3 = new LevelTalk[2];

	public LevelTalk[] level_4 = new LevelTalk[2];

	public LevelTalk[] level_5 = new LevelTalk[2];

	public LevelTalk[] level_6 = new LevelTalk[3];

	/// <summary>
	/// Until this runs, every slot is null. A component that reads these arrays from its own Start
	/// may run before this one and see null entries.
	/// </summary>
	private void Start()
	{
		level_0[0] = new LevelTalk();
		level_0[1] = new LevelTalk();
		level_0[2] = new LevelTalk();
		level_1[0] = new LevelTalk();
		level_1[1] = new LevelTalk();
		level_2[0] = new LevelTalk();
		level_2[1] = new LevelTalk();
		level_2[2] = new LevelTalk();
		level_3[0] = new LevelTalk();
		level_3[1] = new LevelTalk();
		level_4[0] = new LevelTalk();
		level_4[1] = new LevelTalk();
		level_5[0] = new LevelTalk();
		level_5[1] = new LevelTalk();
		level_6[0] = new LevelTalk();
		level_6[1] = new LevelTalk();
		level_6[2] = new LevelTalk();
		// Text is written only after every slot exists, because both setters dereference each slot
		// directly.
		SetChinese();
	}

	/// <summary>
	/// Fills every slot with Chinese content. Most lines use one speaker sprite; the first line of
	/// level 1 and the first line of level 5 use other speakers.
	/// </summary>
	private void SetChinese()
	{
		level_0[0].talker = "level_session_emirate";
		level_0[0].content = "石头人暂时不会来了，欢迎到我们的村子林茵草原。";
		level_0[1].talker = "level_session_emirate";
		level_0[1].content = "这是祖祖辈辈一直守护的芒果神树，据说吃了可以变身成强大的战士。";
		level_0[2].talker = "level_session_emirate";
		level_0[2].content = "芒果熟了，快快收获吧！";
		level_1[0].talker = "level_session_1_boss1";
		level_1[0].content = "把芒果都交出来，我就跟首领求情放过你们。";
		level_1[1].talker = "level_session_emirate";
		level_1[1].content = "个子不大，口气不小！先过熊战士这关再说！";
		level_2[0].talker = "level_session_emirate";
		level_2[0].content = "旗开得胜！成功开启熊战士2级潜能！";
		level_2[1].talker = "level_session_emirate";
		level_2[1].content = "告诉你一个古老的秘密，同级的熊战士合体之后会变得更强大！";
		level_2[2].talker = "level_session_emirate";
		level_2[2].content = "把两只1级熊战士合在一起，会进化成一只2级熊战士！";
		level_3[0].talker = "level_session_emirate";
		level_3[0].content = "干得漂亮！熊战士3级潜能开启了！";
		level_3[1].talker = "level_session_emirate";
		level_3[1].content = "把两只2级熊战士合在一起，会进化成一只3级熊战士！";
		level_4[0].talker = "level_session_emirate";
		level_4[0].content = "凯旋而归！现在可以把熊战士升级到4级了！";
		level_4[1].talker = "level_session_emirate";
		level_4[1].content = "战士们不断合体将会继续升级！颤抖吧，石人们！";
		level_5[0].talker = "level_session_1_boss101";
		level_5[0].content = "听说族人被欺负了，我们老大很生气，后果很严重！";
		level_5[1].talker = "level_session_emirate";
		level_5[1].content = "你获得了传说中的闪电道具，战斗中使用能对周围敌人产生巨大伤害！";
		level_6[0].talker = "level_session_emirate";
		level_6[0].content = "我们胜利了！但那个大家伙会再次卷土重来，我为你带来了新战友。";
		level_6[1].talker = "level_session_emirate";
		level_6[1].content = "猫法师擅长远程攻击，他的大火球可以击穿一路的敌人。";
		level_6[2].talker = "level_session_emirate";
		level_6[2].content = "战斗吧，合理的布阵组合会让我们战无不胜！";
	}

	/// <summary>
	/// Mirrors SetChinese slot for slot with the same talker names, so the language chosen never
	/// changes who speaks a line.
	/// </summary>
	private void SetEnglish()
	{
		level_0[0].talker = "level_session_emirate";
		level_0[0].content = "Rockies won’t be back for a while. Welcome to our village.";
		level_0[1].talker = "level_session_emirate";
		level_0[1].content = "Our ancestors guarded this mango tree generation after generation, Legend says its fruit will grant you great power.";
		level_0[2].talker = "level_session_emirate";
		level_0[2].content = "You can smell the ripeness in the air, let’s harvest our mango! ";
		level_1[0].talker = "level_session_1_boss1";
		level_1[0].content = "Hand over all mangoes, and you might live!";
		level_1[1].talker = "level_session_emirate";
		level_1[1].content = "Big talk for a little rock! You gotta talk to my Bear Warriors first!";
		level_2[0].talker = "level_session_emirate";
		level_2[0].content = "Victory! We now have Level 2 Bear Warriors!";
		level_2[1].talker = "level_session_emirate";
		level_2[1].content = "Let me share a long-lost secret with you, combine same two Bear Warriors, they will get stronger!";
		level_2[2].talker = "level_session_emirate";
		level_2[2].content = "Combine these two Level 1 Bear, you will have a Level 2 Bear!";
		level_3[0].talker = "level_session_emirate";
		level_3[0].content = "Excellent work! Now you can use Level 3 Bear too!";
		level_3[1].talker = "level_session_emirate";
		level_3[1].content = "Combine two Level 2 Bear, and behold -- Level 3 Bear!";
		level_4[0].talker = "level_session_emirate";
		level_4[0].content = "Another win! and your reward is Bear Level 4!";
		level_4[1].talker = "level_session_emirate";
		level_4[1].content = "Keep combining your warriors, they will have the Rockies tremble at their feet!";
		level_5[0].talker = "level_session_1_boss101";
		level_5[0].content = "You hurt Rockies! I am angry! You will pay!";
		level_5[1].talker = "level_session_emirate";
		level_5[1].content = "You found the legendary Lightning Rod! That will deal a great damage to your enemies.";
		level_6[0].talker = "level_session_emirate";
		level_6[0].content = "We won! But I assure you the big guy will come back. And that’s why I brought new friends.";
		level_6[1].talker = "level_session_emirate";
		level_6[1].content = "Cat Sorcerer are good at long distance attacks, their fire ball spell can harm everything in its path.";
		level_6[2].talker = "level_session_emirate";
		level_6[2].content = "Go fight! With sound tactics and strong combinations, we are invincible!";
	}
}
