/*
 * Plain record of a wave: name, boss list and level, money, time.
 */
using System.Collections.Generic;

public class WaveData
{
	public string waveName;

	public int bossNum;

	public List<int> bossSequence;

	public int defaultBossLevel;

	public int money;

	public int time;
}
