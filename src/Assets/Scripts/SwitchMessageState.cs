/*
 * Makes a sprite button toggle: clicks alternately send firstMessage and secondMessage to target,
 * and the sprite swaps between two names.
 */
using UnityEngine;

public class SwitchMessageState : MonoBehaviour
{
	private UISprite Spr;

	public GameObject target;

	public string firstMessage;

	public string secondMessage;

	public string firstSprName;

	public string secondSprName;

	/// <summary>
	/// Starts false, so the first click sends firstMessage and shows secondSprName.
	/// </summary>
	private bool isSecond;

	private void Start()
	{
		Spr = GetComponent<UISprite>();
		Spr.spriteName = firstSprName;
	}

	private void OnClick()
	{
		if (isSecond)
		{
			target.SendMessage(secondMessage);
			Spr.spriteName = firstSprName;
		}
		else
		{
			target.SendMessage(firstMessage);
			Spr.spriteName = secondSprName;
		}
		isSecond = !isSecond;
	}
}
