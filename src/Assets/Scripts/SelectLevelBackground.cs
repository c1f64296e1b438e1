/*
 * Swaps a background sprite as posObj slides along x, and reports which of three levels that
 * position falls in. currentLevel and Update share the cut-offs value2 + 600 and value3 + 600, so
 * value2 must be greater than value3 for level 2 to be reachable.
 */
using UnityEngine;

public class SelectLevelBackground : MonoBehaviour {

    public Transform posObj;
    public UISprite backSprite;

    public float value1;

    public string value1background;

    public float value2;

    public string value2background;

    public float value3;

    public string value3background;

    public OnPlayData usedOnPlayData;

    public AudioClip sliderLevelSound;

    /// <summary>
    /// Example: with value2 at -1200 and value3 at -2400, an x of -500 gives 1, -1000 gives 2 and
    /// -2000 gives 3.
    /// </summary>
    public int currentLevel
    {
        get
        {
            if (posObj.localPosition.x > value2 + 600)
            {
                return 1;
            }
            else if (posObj.localPosition.x > value3 + 600)
            {
                return 2;
            }
            else
                return 3;
        }
    }

    void Update()
    {
        float _posX = posObj.localPosition.x;

        if (_posX > value2 + 600)
        {
            // The sound plays only when the sprite actually changes, so it sounds once per
            // crossing and not on every frame.
            if (backSprite.spriteName != value1background)
            {
                usedOnPlayData.PlaySound(sliderLevelSound, 1.5f);
            }
            backSprite.spriteName = value1background;
        }
        else if (_posX > value3 + 600)
        {
            if (backSprite.spriteName != value2background)
            {
                usedOnPlayData.PlaySound(sliderLevelSound, 1.5f);
            }
            backSprite.spriteName = value2background;
        }
        else
        {
            if (backSprite.spriteName != value3background)
            {
                usedOnPlayData.PlaySound(sliderLevelSound, 1.5f);
            }
            backSprite.spriteName = value3background;
        }
    }

}
