/*
 * Reskins this object's child sprites whenever OnPlayData raises NewStage. Start subscribes
 * NewStageChanged, which chooses the floor or float rebuild by isFloat. Each rebuild moves every
 * child UISprite to the atlas for the current level and rewrites the level digit inside its sprite
 * name. The float rebuild also writes the difficulty digit into "side" sprites and shows the
 * stagePath lanes that match the stage's path count. Finally every sprite is marked changed so
 * NGUI redraws it.
 */
using UnityEngine;

public class CreatBackground : MonoBehaviour
{
    public OnPlayData usedOnPlayData;
    public UIAtlas bg1Atlas;
    public UIAtlas bg2Atlas;
    public UIAtlas bg3Atlas;
    /// <summary>
    /// Five lane objects indexed 0 to 4, switched on and off by CreatFlot.
    /// </summary>
    public GameObject[] stagePath;//5
    /// <summary>
    /// True runs CreatFlot on each new stage (level, difficulty and lanes); false runs CreatFloor
    /// (level only).
    /// </summary>
    public bool isFloat = false;
    // Use this for initialization
    void Start()
    {
        // Subscribed once and never removed here, so every NewStage raised after Start reskins
        // this object.
        usedOnPlayData.NewStage += new NewStageEventHandler(NewStageChanged);
    }

    /// <summary>
    /// Every child sprite name must have at least nine characters, because the character at index 8
    /// is overwritten with the first digit of level. For example, level 2 puts '2' there and keeps
    /// the rest of the name. A level outside 1 to 3 keeps the current atlas but still has its digit
    /// written.
    /// </summary>
    void CreatFloor(int level)
    {
        UISprite[] allBG = GetComponentsInChildren<UISprite>();
        for (int i = 0; i < allBG.Length; i++)
        {
            string spritStr = allBG[i].spriteName;
            switch (level)
            {
                case 1:
                    allBG[i].atlas = bg1Atlas;
                    break;
                case 2:
                    allBG[i].atlas = bg2Atlas;
                    break;
                case 3:
                    allBG[i].atlas = bg3Atlas;
                    break;
				default :
					break;
            }
            char[] tmp = spritStr.ToCharArray();
            tmp[8] = level.ToString()[0];
            spritStr = string.Empty;
            foreach (char t in tmp)
            {
                spritStr += t;
            }
            allBG[i].spriteName = spritStr;
        }
    }

    /// <summary>
    /// Does the same atlas swap and index-8 level digit as CreatFloor, then sets the lanes from
    /// pathNum.
    /// </summary>
    void CreatFlot(int level, int diffcult, int pathNum)
    {
        UISprite[] floatSpriteChange = GetComponentsInChildren<UISprite>();
        for (int i = 0; i < floatSpriteChange.Length; i++)
        {
            string spritStr = floatSpriteChange[i].spriteName;
            switch (level)
            {
                case 1:
                    floatSpriteChange[i].atlas = bg1Atlas;
                    break;
                case 2:
                    floatSpriteChange[i].atlas = bg2Atlas;
                    break;
                case 3:
                    floatSpriteChange[i].atlas = bg3Atlas;
                    break;
				default :
					break;
            }
            char[] tmp = spritStr.ToCharArray();
            tmp[8] = level.ToString()[0];
            // Only names containing "side" get their last character set to the first digit of
            // diffcult, so difficulty 3 makes such a name end in '3'.
            if (spritStr.Contains("side"))
            {
                tmp[tmp.Length - 1] = diffcult.ToString()[0];
            }
            spritStr = string.Empty;
            foreach (char t in tmp)
            {
                spritStr += t;
            }
            floatSpriteChange[i].spriteName = spritStr;
        }
        // A path count of 1 shows lane 2 only, 3 shows lanes 1 to 3, and 5 shows all five. Any
        // other count leaves the lanes as they were.
        switch (pathNum)
        {
            case 1:
                stagePath[4].SetActive(false);
                stagePath[3].SetActive(false);
                stagePath[2].SetActive(true);
                stagePath[1].SetActive(false);
                stagePath[0].SetActive(false);
                break;
            case 3:
                stagePath[4].SetActive(false);
                stagePath[3].SetActive(true);
                stagePath[2].SetActive(true);
                stagePath[1].SetActive(true);
                stagePath[0].SetActive(false);
                break;
            case 5:
                stagePath[4].SetActive(true);
                stagePath[3].SetActive(true);
                stagePath[2].SetActive(true);
                stagePath[1].SetActive(true);
                stagePath[0].SetActive(true);
                break;
			default :
				break;
        }
    }

    void NewStageChanged()
    {
        if (isFloat)
        {
            CreatFlot(usedOnPlayData.currentLevelNumber, usedOnPlayData.currentDifficult, usedOnPlayData.currentStageData.pathNum);
        }
        else
        {
            CreatFloor(usedOnPlayData.currentLevelNumber);
        }
        // Runs after either rebuild so the new atlas and sprite names are picked up for every
        // child sprite.
        UISprite[] changedBackGround = gameObject.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < changedBackGround.Length; i++)
        {
            changedBackGround[i].MarkAsChanged();
        }
    }
}
