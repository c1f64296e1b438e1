/*
 * Keeps a label showing usedGameData.mangoCount, refreshed on each enable and whenever
 * MangoChanged fires.
 */
using UnityEngine;

public class ShowMangoCount : MonoBehaviour {

    public UILabel mangoCountLabel;
    public GameData usedGameData;

    void Start()
    {
        usedGameData.MangoChanged += new EventHandler(RefreshMangoCountLabel);
    }

    void OnEnable()
    {
        RefreshMangoCountLabel();
    }

    void RefreshMangoCountLabel()
    {
        mangoCountLabel.text = usedGameData.mangoCount.ToString();
    }

}
