/*
 * On each enable, reads the stored stars for the current level into _currentDifficult. It then
 * shows the level's display name with a difficulty word for 1, 2 or 3. A value outside that range
 * keeps the previous word, and a level other than the three known ones leaves the label unchanged.
 * ActiveTween enables the position tween and resets it.
 */
using UnityEngine;

public class SmallGamePrepare : MonoBehaviour {

    public GameData usedGameData;

    public TweenPosition thisTweenPosition;

    public UILabel levelNameShow;

    public string selectedDifficult;

    void ActiveTween()
    {
        thisTweenPosition.enabled = true;
        thisTweenPosition.Reset();
    }

    void OnEnable()
    {
        usedGameData._currentDifficult = usedGameData.mangoHeroPrefer.GetLevelStars(usedGameData._currentLevel);
        LevelPrepareInfo();
    }

    public void LevelPrepareInfo()
    {
        switch (usedGameData._currentDifficult)
        {
            case 1:
            selectedDifficult = "简单";
            break;
            case 2:
            selectedDifficult = "普通";
            break;
            case 3:
            selectedDifficult = "困难";
            break;
        }
        
        if (usedGameData._currentLevel == "grassland")
        {
            levelNameShow.text = "林茵草原" + "(" + selectedDifficult + ")";
        }
        if (usedGameData._currentLevel == "glacier")
        {
            levelNameShow.text = "宝石冰川" + "(" + selectedDifficult + ")";
        }
        if (usedGameData._currentLevel == "forest")
        {
            levelNameShow.text = "玛沙森林" + "(" + selectedDifficult + ")";
        }
    }
}
