/*
 * Flies this object from where it sits to the target's local position at 1200 units per second.
 * When the tween finishes it calls HideObj, which hides the object and puts it back at its start
 * so it can fly again.
 */
using UnityEngine;
public class MangoMoveToCounter : MonoBehaviour {

    public Transform targetTransform;

    private Vector3 mangoPos;

    public void StartMove()
    {
        TweenPosition tween = gameObject.GetComponent<TweenPosition>();
        if (tween == null)
        {
            tween = gameObject.AddComponent<TweenPosition>();
        }
        tween.from = gameObject.transform.localPosition;
        mangoPos = tween.from;
        tween.to = targetTransform.localPosition;
        // E.g. 600 units apart gives a 0.5 s flight.
        tween.duration = Vector3.Distance(tween.from, tween.to) / 1200.0f;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "HideObj";
        tween.Reset();
        tween.Play(true);
    }

    private void HideObj()
    {
        gameObject.SetActive(false);
        gameObject.transform.localPosition = mangoPos;
    }
}
