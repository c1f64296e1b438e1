/*
 * Drives one numbered button in the small-game selection grid. It shows the button as locked, or
 * in the sprite for the current difficulty, depending on how many small games the saved progress
 * has unlocked. On click it either shows a message or records the chosen game and switches panel.
 * The label's enabled flag doubles as the unlocked state read by the click handler, so
 * RefreshSprite must run first.
 */
using UnityEngine;

public class SmallGameSelect : MonoBehaviour
{
	public GameData usedGameData;

	public ScreenInfoBoard screenInfoBoard;

	public UILabel numberLabel;

	public int buttonNumber;

	public string state1Sprite;

	public string state2Sprite;

	public string state3Sprite;

	public string stateLocked;

	public UIPanelBotton uibutton;

	UISprite buttonSprite;

	private void OnEnable()
	{
        buttonSprite = GetComponent<UISprite>();
        RefreshSprite();
	}

	public void RefreshSprite()
	{
        // Buttons are numbered 20 to a difficulty: at difficulty 2, button 5 is game 25 and needs
        // at least 25 unlocked.
        if (usedGameData.mangoHeroPrefer.GetAvailableLevels(usedGameData._currentLevel) >= (usedGameData._currentUsedDifficult - 1) * 20 + buttonNumber)
        {
            numberLabel.enabled = true;
            // Uses the lower of the two difficulty values. A value outside 1 to 3 leaves the
            // sprite unchanged.
            switch (usedGameData._currentUsedDifficult > usedGameData._currentDifficult ? usedGameData._currentDifficult : usedGameData._currentUsedDifficult)
            {
            case 1:
                buttonSprite.spriteName = state1Sprite;
                break;
            case 2:
                buttonSprite.spriteName = state2Sprite;
                break;
            case 3:
                buttonSprite.spriteName = state3Sprite;
                break;
            }
        }
        else
        {
            buttonSprite.spriteName = stateLocked;
            numberLabel.enabled = false;
        }
    }

	private void OnThisClick()
	{
		if (!numberLabel.enabled)
		{
			screenInfoBoard.gameObject.SetActive(true);
			screenInfoBoard.ShowLabel("此关卡尚未开启");
		}
		else
		{
            // Uses the same 20-per-difficulty numbering as RefreshSprite.
            usedGameData._currentUsedSmallGame = (usedGameData._currentUsedDifficult - 1) * 20 + buttonNumber;
            uibutton.SendMessage("SwitchPanel");
		}
	}
}
