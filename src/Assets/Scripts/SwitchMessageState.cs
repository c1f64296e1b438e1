using UnityEngine;

public class SwitchMessageState : MonoBehaviour
{
	private UISprite Spr;

	public GameObject target;

	public string firstMessage;

	public string secondMessage;

	public string firstSprName;

	public string secondSprName;

	private bool isSecond;

	private void refreshState()
	{
		if (Spr == null)
		{
			Spr = GetComponent<UISprite>();
		}
		if (Spr == null)
		{
			return;
		}
		if (isSecond)
		{
			Spr.spriteName = secondSprName;
		}
		else
		{
			Spr.spriteName = firstSprName;
		}
	}

	private void Start()
	{
		refreshState();
	}

	private void OnClick()
	{
		if (isSecond)
		{
			target.SendMessage(secondMessage);
		}
		else
		{
			target.SendMessage(firstMessage);
		}
		isSecond = !isSecond;
		refreshState();
	}
}
