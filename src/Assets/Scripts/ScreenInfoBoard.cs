/*
 * Pops up a message board. ShowLabel writes the text, activates the board and replays its scale
 * tween from the start. The board hides after 1.5 seconds or the given time. The pending close is
 * cancelled first, so each new message restarts the timer instead of being cut short by an earlier
 * one.
 */
using UnityEngine;

[RequireComponent(typeof(TweenScale))]
public class ScreenInfoBoard : MonoBehaviour
{

    public UILabel showInfoLabel;

    public TweenScale boardTween;

    // Use this for initialization
    void Start()
    {

    }

    public void ShowLabel(string _infoText)
    {
        showInfoLabel.text = _infoText;
        gameObject.SetActive(true);
        boardTween.Reset();
        boardTween.Play(true);
        CancelInvoke("CloseInfoBoard");
        Invoke("CloseInfoBoard", 1.5f);
    }

    public void ShowLabel(string _infoText, float showTime)
    {
        showInfoLabel.text = _infoText;
        gameObject.SetActive(true);
        boardTween.Reset();
        boardTween.Play(true);
        CancelInvoke("CloseInfoBoard");
        Invoke("CloseInfoBoard", showTime);
    }

    void CloseInfoBoard()
    {
        gameObject.SetActive(false);
    }

}
