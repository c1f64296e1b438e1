/*
 * Holds three hero slots and three prop slots as name strings.
 */
using UnityEngine;

public class SmallGame
{
	public string[] slotHero = new string[3];

	public string[] slotProp = new string[3];

	private void Start()
	{
	}

	private void Update()
	{
	}
}
