/*
 * Shows one boss skill effect chosen by effectId. Ids 1 and 2 tween an acorn or ice sprite from
 * startPos to endPos over runTime. When that time is up, id 1 switches to the ground-hit animation
 * and id 2 just hides the object. Id 3 plays skill3ani in place at startPos. Update hides the
 * whole object once the active animation stops.
 */
using UnityEngine;

public class BigBossSkillEffect : MonoBehaviour
{

    public UISprite objSprite;
    public UISpriteAnimationExtend downEffect;
    public UISpriteAnimationExtend skill3ani;
    public TweenPosition tween;

    void Update()
    {
        // Both checks require the animation object to be active, so an idle, inactive animation
        // never hides the effect.
        if (downEffect.gameObject.activeSelf && !downEffect.isPlaying)
        {
            HideThis();
        }
        if (skill3ani.gameObject.activeSelf && !skill3ani.isPlaying)
        {
            HideThis();
        }
    }

    void PlayDownEffect()
    {
        objSprite.gameObject.SetActive(false);
        downEffect.gameObject.SetActive(true);
        downEffect.Reset();
        downEffect.loop = false;
    }

    void HideThis()
    {
        gameObject.SetActive(false);
    }

    public void Play(Vector2 startPos, Vector2 endPos, float runTime, int effectId)
    {
        // Any other effectId changes nothing.
        switch (effectId)
        {
            case 1:
            case 2:
                if (effectId == 1)
                {
                    objSprite.spriteName = "acorn";
                }
                else
                {
                    objSprite.spriteName = "ice";
                }
                downEffect.gameObject.SetActive(false);
                skill3ani.gameObject.SetActive(false);
                objSprite.gameObject.SetActive(true);
                gameObject.SetActive(true);
                tween.from = new Vector3(startPos.x, startPos.y, transform.localPosition.z);
                tween.to = new Vector3(endPos.x, endPos.y, transform.localPosition.z);
                tween.duration = runTime;
                tween.Reset();
                tween.Play(true);
                if (effectId == 1)
                {
                    Invoke("PlayDownEffect", runTime);
                }
                else
                {
                    Invoke("HideThis", runTime);
                }
                break;
            case 3:
                objSprite.gameObject.SetActive(false);
                downEffect.gameObject.SetActive(false);
                gameObject.SetActive(true);
                // The tween is disabled so it cannot pull the object away from startPos.
                tween.enabled = false;
                transform.localPosition = startPos;
                skill3ani.gameObject.SetActive(true);
                skill3ani.Reset();
                skill3ani.loop = false;
                break;
        }

    }
}
