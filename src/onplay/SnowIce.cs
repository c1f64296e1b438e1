/*
 * Switches between showing the intact ice sprite and a restarted ice-breaking animation; only one
 * of the two is active at a time.
 */
using UnityEngine;

public class SnowIce : MonoBehaviour {
	
	public UISprite ice;
	public UISpriteAnimation iceBroken;
	
	public void ShowIce(){
		iceBroken.gameObject.SetActive(false);
		ice.gameObject.SetActive(true);
	}
	
	public void IceBroken(){
		ice.gameObject.SetActive(false);
		iceBroken.gameObject.SetActive(true);
		iceBroken.Reset();
	}
}
