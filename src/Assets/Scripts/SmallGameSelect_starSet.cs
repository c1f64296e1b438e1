/*
 * Controls one of three difficulty buttons that act as a radio group: each holds the other two and
 * clears their selection when it becomes selected. A button is unlocked when the level's star
 * count reaches its difficulty, and the star sprite's enabled flag records that state. Clicking an
 * unlocked button sets both difficulty fields, refreshes the prepare panel and redraws every
 * tagged small-game button. Clicking a locked one shows a hint for difficulty 2 or 3.
 */
using UnityEngine;

public class SmallGameSelect_starSet : MonoBehaviour
{
	public GameData usedGameData;

	public UISprite starSprite;

	public string lockedSprite;

	public string availableSprite;

	public string availableSetlectedSprite;

	public int thisButtonLevel;

	public bool isSelected;

	public SmallGameSelect_starSet other1;

	public SmallGameSelect_starSet other2;

	public ScreenInfoBoard infoBoard;

	public SmallGamePrepare smallGamePreparePanel;

	private void OnEnable()
	{
		if (usedGameData.mangoHeroPrefer.GetLevelStars(usedGameData._currentLevel) >= thisButtonLevel)
		{
			starSprite.enabled = true;
			if (usedGameData._currentUsedDifficult == thisButtonLevel)
			{
				isSelected = true;
				RefreshSprite();
				DeselectOthers();
			}
		}
		else
		{
			starSprite.enabled = false;
		}
		// Runs for every button, including unlocked but unselected ones, so each shows its locked,
		// available or selected sprite.
		RefreshSprite();
	}

	private void OnThisClick()
	{
		if (starSprite.enabled)
		{
			isSelected = true;
			RefreshSprite();
			DeselectOthers();
			usedGameData._currentDifficult = thisButtonLevel;
			usedGameData._currentUsedDifficult = thisButtonLevel;
			// Difficulty is stored before this point because each SmallGameSelect.RefreshSprite
			// below reads it. Every object with this tag must carry a SmallGameSelect component.
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("SmallGameSelect");
			smallGamePreparePanel.LevelPrepareInfo();
			foreach (GameObject smallGameButton in gameObjects)
			{
				smallGameButton.GetComponent<SmallGameSelect>().RefreshSprite();
			}
		}
		else
		{
			// A locked first button shows no hint.
			if (thisButtonLevel == 2)
			{
				infoBoard.gameObject.SetActive(true);
				infoBoard.ShowLabel("请先完成简单难度");
			}
			if (thisButtonLevel == 3)
			{
				infoBoard.gameObject.SetActive(true);
				infoBoard.ShowLabel("请先完成普通难度");
			}
		}
	}

	public void RefreshSprite()
	{
		if (starSprite.enabled)
		{
			if (isSelected)
			{
				GetComponent<UISprite>().spriteName = availableSetlectedSprite;
			}
			else
			{
				GetComponent<UISprite>().spriteName = availableSprite;
			}
		}
		else
		{
			GetComponent<UISprite>().spriteName = lockedSprite;
		}
	}

	private void DeselectOthers()
	{
		other1.isSelected = false;
		other1.RefreshSprite();
		other2.isSelected = false;
		other2.RefreshSprite();
	}
}
