/*
 * Replays the secret alpha and scale tweens from their start. DelEffectObj hands this object back
 * to secretPool.
 */
using UnityEngine;

public class SecretEffect : MonoBehaviour {
	
	public GameObjectPool secretPool;
	
	public TweenScale secretScale;
	public TweenAlpha secretAlpha;
	
	public void OpenEffect(){
		secretAlpha.enabled=true;
		secretScale.enabled=true;
		
		secretAlpha.Reset();
		secretScale.Reset();
		
		secretAlpha.Play(true);
		secretScale.Play(true);
	}
	
	void DelEffectObj(){
		secretPool.DelObject(gameObject);
	
	}
	
}
