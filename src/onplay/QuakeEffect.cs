/*
 * Plays the quake smoke particles on request and stops them when the object is disabled.
 */
using UnityEngine;

public class QuakeEffect : MonoBehaviour {

	
	public ParticleSystem quakeSmoke;
	
	public void OpenEffect(){
	
		quakeSmoke.Play();
	}
	
	void OnDisable(){
		quakeSmoke.Stop();
	}
}
