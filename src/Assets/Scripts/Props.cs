/*
 * Plain record of a prop's name, availability, count and cost.
 */
using UnityEngine;

public class Props
{
	public enum PROP_NAME
	{
		LIGHTING = 0,
		SHOVEL = 1,
		SNOW = 2,
		MANGOFALL = 3,
		QUAKE = 4
	}

	public string propName;

	public bool isAvailable;

	public int propCounts;

	public int propCoast;
}
