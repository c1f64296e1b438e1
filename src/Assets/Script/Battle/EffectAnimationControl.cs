/*
 * Plays a one-shot sprite animation with an optional alpha fade. OnEnable starts with everything
 * hidden. PlayEffect shows the sprite and restarts the animation and fade without looping. Update
 * switches all three off again once the animation is no longer playing.
 */
using UnityEngine;

public class EffectAnimationControl : MonoBehaviour
{
    public UISpriteAnimationExtend effectAni;
    public TweenAlpha FadeOut;

    void OnEnable()
    {
        effectAni.gameObject.GetComponent<UISprite>().enabled = false;
        effectAni.enabled = false;
        if (FadeOut != null)
        {
            FadeOut.enabled = false;
        }
    }


    void Update()
    {
        if (!effectAni.isPlaying)
        {
            effectAni.gameObject.GetComponent<UISprite>().enabled = false;
            effectAni.enabled = false;
            if (FadeOut != null)
            {
                FadeOut.enabled = false;
            }
        }
    }

    public void PlayEffect()
    {
        effectAni.enabled = true;
        effectAni.gameObject.GetComponent<UISprite>().enabled = true;
        effectAni.loop = false;
        effectAni.Reset();
        if (FadeOut != null)
        {
            FadeOut.enabled = true;
            FadeOut.Reset();
        }

    }
}
