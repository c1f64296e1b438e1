/*
 * Plain record of a hero's name, availability and level cap.
 */
using UnityEngine;

public class Heros
{
	public string heroName;

	public bool isAvailable;

	public int maxLevel;
}
