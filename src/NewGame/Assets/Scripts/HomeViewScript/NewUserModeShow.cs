/*
 * Drives a guide marker on one reused object. It either shows a light ring at a touch point or
 * slides a hero sprite between two points, and CloseShow deactivates it.
 */
using UnityEngine;

public class NewUserModeShow : MonoBehaviour {
	public GameObject lightRing;
	public UISprite  heroSprite;
	
	public TweenPosition heroMove;
	
	public string heroLevelOne;
	public string heroLevelTwo;
	
	public void TouchPosition(Vector2 touchPos){
		gameObject.SetActive(true);
		heroMove.enabled = false;
		
		lightRing.SetActive(true);
		heroSprite.enabled = false;
		
		transform.localPosition = new Vector3(touchPos.x, touchPos.y, transform.localPosition.z);
	}

	public void MoveHeroShow(Vector2 startPos, Vector2 endPos, int showLevel) {
		gameObject.SetActive(true);
		lightRing.SetActive(false);

		heroMove.enabled = true;
		// Both ends keep the hero's current z, so only x and y move.
		heroMove.from = new Vector3(startPos.x, startPos.y, heroMove.transform.localPosition.z);
		heroMove.to = new Vector3(endPos.x, endPos.y, heroMove.transform.localPosition.z);
		// Reset before Play(true) restarts the tween forward from its start on each call.
		heroMove.Reset();
		heroMove.Play(true);

		heroSprite.enabled = true;
		// Level 1 shows heroLevelOne; any other value shows heroLevelTwo.
		heroSprite.spriteName= (showLevel == 1)?(heroLevelOne):(heroLevelTwo);
	}
	
	public void CloseShow() {
		gameObject.SetActive(false);
	}
}
