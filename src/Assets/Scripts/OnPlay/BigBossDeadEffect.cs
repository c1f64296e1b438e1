/*
 * Plays a big boss's death. DoEffect starts a lightness tween and a fire animation, then after
 * explordTime moves the boss body 9000 units along +x and plays an explosion. Update hides each
 * animation once it stops, and when the explosion ends it also hides the tween object and sends
 * afterRunMethod to bigBoss.
 */
using UnityEngine;

public class BigBossDeadEffect : MonoBehaviour {

    public UISpriteAnimationExtend fireEffect;
    public UISpriteAnimationExtend explordEffect;
    public TweenColor lightness;
    public float explordTime;
    public GameObject bigBoss;
    public string afterRunMethod;
	private void Update () {
        if (fireEffect.gameObject.activeSelf && !fireEffect.isPlaying)
        {
            fireEffect.gameObject.SetActive(false);
        }
        if (explordEffect.gameObject.activeSelf && !explordEffect.isPlaying)
        {
            explordEffect.gameObject.SetActive(false);
            lightness.gameObject.SetActive(false);
            bigBoss.SendMessage(afterRunMethod);
        }
	}

    public void DoEffect()
    {
        lightness.gameObject.SetActive(true);
        lightness.enabled = true;
        lightness.Reset();
        fireEffect.gameObject.SetActive(true);
        fireEffect.Reset();
        Invoke("DoExplord", explordTime);
    }

    private void DoExplord()
    {
        bigBoss.GetComponent<NormalBoss>().aniPlay.gameObject.transform.localPosition += Vector3.left * -9000.0f;
        explordEffect.gameObject.SetActive(true);
        explordEffect.Reset();
    }
}
