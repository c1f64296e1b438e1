/*
 * Starts the fire particles and replays the logo scale tween; disabling the object stops the fire.
 */
using UnityEngine;

public class BellowEffect : MonoBehaviour {
	
	public ParticleSystem fire;
	
	public TweenScale logoScale;
	
	public void OpenEffect(){
		fire.Play();
		logoScale.enabled=true;
		logoScale.Reset();
		logoScale.Play(true);
	}
	
	void OnDisable(){
		fire.Stop();
	}
}
