/*
 * Runs the big boss entrance effect. EffectOn moves the pointer to the given row, shows it with
 * the smoke, and schedules timed calls. PlayFootstep runs every 0.6 s and restarts the background
 * tweens, with sound when enabled. It stops at 5 s. At 8 s EffectOff hides everything and resets
 * the tweens.
 */
using UnityEngine;

public class BigBossEnter : MonoBehaviour
{
    public OnPlayData usedOnPlayData;
    public GameObject smokeObj;
    public GameObject posPointerObj;
    public AudioClip footsetpSound;
    public TweenPosition[] backgroundObjects;

    public void EffectOn(int pointerPos)
    {
        // Only y comes from converting grid cell (0, pointerPos); x and z keep the pointer's
        // current values.
        posPointerObj.transform.localPosition = new Vector3(posPointerObj.transform.localPosition.x, usedOnPlayData.OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(0, pointerPos)).y, posPointerObj.transform.localPosition.z);
        posPointerObj.SetActive(true);
        smokeObj.SetActive(true);
        Invoke("EffectOff", 8);
        this.InvokeRepeating("PlayFootstep", 0.6f, 0.6f);
        Invoke("CancelPlayFootstep", 5);
    }

    void EffectOff()
    {
        smokeObj.SetActive(false);
        posPointerObj.SetActive(false);
        foreach (TweenPosition item in backgroundObjects)
        {
            item.Reset();
            item.enabled = false;
        }
    }

    void CancelPlayFootstep()
    {
        CancelInvoke("PlayFootstep");
    }

    void PlayFootstep()
    {
        foreach (TweenPosition item in backgroundObjects)
        {
            item.enabled = true;
            item.Reset();
        }

        if (usedOnPlayData.usedGameData._soundState)
        {
            SoundPlay.Play(footsetpSound);
        }
    }
}
