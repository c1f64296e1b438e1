/*
 * Plays the full-screen snow cut-in. OpenPanel plays the sound if sound is on, activates the
 * object, starts the panel, girl position and girl light tweens and the back snow, then schedules
 * the big snow and FadeoutPanel. FadeoutPanel reverses the panel fade, plays the girl scale tween
 * and schedules ClosePanel, which stops both snow systems and deactivates the object. The steps
 * use Invoke, so the timing follows Time.timeScale.
 */
using UnityEngine;

public class SnowScript : MonoBehaviour {

	public OnPlayData usedOnPlayData;
	
	public TweenAlpha panelAlpha;
	public TweenAlpha girlLightAlpha;
	
	
	public TweenPosition girlPosition;
	public TweenScale girlScale;
	
	public ParticleSystem backSnow;
	public ParticleSystem bigSnow;
	
	public AudioClip snowSound;
	
	public void OpenPanel(){
		if(usedOnPlayData.usedGameData._soundState){
			NGUITools.PlaySound(snowSound);
		}
		
		gameObject.SetActive(true);
		
		// Offsets the 0.01 time scale set by PreSnowEffect, giving about normal particle speed.
		backSnow.playbackSpeed=100f;
		bigSnow.playbackSpeed=100f;
		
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

		backSnow.Play();
		// About 0.65 real seconds at a 0.01 scale, so the big snow starts partway through the
		// cut-in, before the fade-out at about 1.5 seconds.
		Invoke("SendSnow",0.0065f);
		
		Invoke("FadeoutPanel",0.015f);
	}
	
	void SendSnow(){
		bigSnow.Play();
	}
	
	void ClosePanel(){
		backSnow.Stop();
		bigSnow.Stop();
		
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
