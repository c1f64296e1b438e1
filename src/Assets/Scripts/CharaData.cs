/*
 * Holds a character's name and its combat stats. The stats sit in a struct, so assigning element
 * copies every stat.
 */
using UnityEngine;

public class CharacterData
{
	public struct CharacterElement
	{
		public float attackInternal;

		public float attackRange;

		public float blood;

		public float critate;

		public bool isSingleAttack;

		public float missrate;

		public float skillCDtime;

		public float skillDamage;

		public float skillRange;

		public float strength;
	}

	public string characterName;

	public CharacterElement element;
}
