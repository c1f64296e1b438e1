/*
 * Plays the full-screen lightning cut-in as a timed chain. OpenPanel plays the sound if sound is
 * on, activates the object, starts the lightning animation and the panel, girl position and girl
 * light tweens, then schedules FadeoutPanel. FadeoutPanel reverses the panel fade, plays the girl
 * scale tween and schedules ClosePanel, which stops everything and deactivates the object. Every
 * step is driven by Invoke, so the timing follows Time.timeScale.
 */
using UnityEngine;

public class LightingScript : MonoBehaviour {
	
	
	public OnPlayData usedOnPlayData;
	
	public TweenAlpha panelAlpha;
	public TweenAlpha girlLightAlpha;
	
	
	public TweenPosition girlPosition;
	public TweenScale girlScale;
	
	public Animation lightingMove;
	
	
	public AudioClip lightingSound;
	
	
	public void OpenPanel(){
		
		if(usedOnPlayData.usedGameData._soundState){
			NGUITools.PlaySound(lightingSound);
		}
		
		gameObject.SetActive(true);
		
		// PropFunction sets the time scale to 0.01 before calling OpenPanel, so speed 100 gives
		// about normal playback (100 × 0.01 = 1) during the slowdown.
		lightingMove["Lighting"].speed=100f;
		lightingMove.Play();
		
		panelAlpha.enabled=true;
		panelAlpha.Reset();
		panelAlpha.Play(true);
		
		girlPosition.enabled=true;
		girlPosition.Reset();
		girlPosition.Play(true);
		
		girlLightAlpha.enabled=true;
		girlLightAlpha.Reset();
		girlLightAlpha.Play(true);
		
		girlScale.enabled=false;

		// At a 0.01 time scale, 0.015 scaled seconds is about 1.5 real seconds, and ClosePanel
		// follows 0.3 real seconds later. Both happen before PropFunction restores the time scale
		// at 1.85 real seconds.
		Invoke("FadeoutPanel",0.015f);
	}
	
	void ClosePanel(){
		lightingMove.Stop();
		
		girlScale.Reset();
		girlScale.enabled=false;
		girlLightAlpha.enabled=false;
		gameObject.SetActive(false);
		
		
	}
	
	void FadeoutPanel(){
		panelAlpha.enabled=true;
		panelAlpha.Play(false);
		
		girlScale.enabled=true;
		girlScale.Reset();
		girlScale.Play(true);
		
		Invoke("ClosePanel",0.003f);
		
		
	}

}
