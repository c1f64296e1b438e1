/*
 * Plays the full-screen quake cut-in. OpenPanel plays the sound if sound is on, activates the
 * object, starts the panel, girl position and girl light tweens and the stone particles, then
 * schedules FadeoutPanel. FadeoutPanel reverses the panel fade, plays the girl scale tween and
 * schedules ClosePanel, which stops the stones and deactivates the object. The steps use Invoke,
 * so the timing follows Time.timeScale.
 */
using UnityEngine;

public class QuakeScript : MonoBehaviour {

public OnPlayData usedOnPlayData;
	
	public TweenAlpha panelAlpha;
	public TweenAlpha girlLightAlpha;
	
	public TweenPosition girlPosition;
	public TweenScale girlScale;
	
	public ParticleSystem quakeStone;
	
	public AudioClip quakeSound;
	
	public void OpenPanel(){
		if(usedOnPlayData.usedGameData._soundState){
			NGUITools.PlaySound(quakeSound);
		}
		
		gameObject.SetActive(true);
		
		// Offsets the 0.01 time scale set by PreQuakeEffect, giving about normal particle speed.
		quakeStone.playbackSpeed=100f;
		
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

		quakeStone.Play();
		
		// At a 0.01 scale, this is about 1.5 real seconds, and ClosePanel follows 0.3 real seconds
		// later.
		Invoke("FadeoutPanel",0.015f);
	}
	
	void ClosePanel(){
		quakeStone.Stop();
		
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
