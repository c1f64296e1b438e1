/*
 * Restarts the assigned tween from its beginning whenever this object becomes enabled.
 */
using UnityEngine;
public class OnEnableRun : MonoBehaviour {

    public UITweener tp;

    private void OnEnable()
    {
        tp.enabled = true;
        tp.Reset();
        tp.Play(true);
    }

}
