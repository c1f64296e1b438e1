/*
 * Plain record of a level's unlock state, stars and gift time.
 */
using System;
using UnityEngine;

public class LevelAuthority
{
	public string levelName;

	public bool isAvailable;

	public int levelStars;

	public int availableLevels;

	public DateTime giftTime;
}
