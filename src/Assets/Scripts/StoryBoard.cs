/*
 * Shows a dialogue board with a speaker sprite and text. It remembers an object and a method name
 * to message once the board closes.
 */
using UnityEngine;

public class StoryBoard : MonoBehaviour
{
	public GameObject boardObj;

	public UISprite talkerSprite;

	public UILabel talkLabel;

	[HideInInspector]
	public bool isOpened;

	private GameObject receivedObject;

	private string afterMethod;

	public void ShowStory(string talkerSpriteName, string talkContent, GameObject _receivedObject, string _afterMethod)
	{
		receivedObject = _receivedObject;
		afterMethod = _afterMethod;
		boardObj.SetActive(true);
		talkerSprite.spriteName = talkerSpriteName;
		talkLabel.text = talkContent;
		isOpened = true;
	}

	public void CloseStory()
	{
		isOpened = false;
		boardObj.SetActive(false);
		if (receivedObject != null)
		{
			// The method is sent with no argument, and only when an object was given.
			receivedObject.SendMessage(afterMethod);
		}
	}

	public void ClearCloseStory()
	{
		isOpened = false;
		boardObj.SetActive(false);
		// Forgetting the object here stops a later CloseStory from sending the old message.
		receivedObject = null;
	}
}
