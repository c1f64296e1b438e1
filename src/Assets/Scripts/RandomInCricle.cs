/*
 * Jitters target around its recorded local position for durun seconds, moving it every rate
 * seconds by up to half of radius on x and y, then EndMove puts it back. Example: a radius of 10
 * gives offsets from -5 to 5.
 */
using UnityEngine;

public class RandomInCricle : MonoBehaviour {

    public float radius;//圆半径,制定在改范围内随机出现 
    public float rate; //多久随机出现现一次  
    public float durun; //持续多长时间就结束    

    public Transform target; //你需要随机的目标，如果是挂在粒子上就是粒子,坐标最好是（0,0,0）的情况下
	private Vector3 mPos;

    public void  StartMove()
    {
		mPos = target.localPosition;
        InvokeRepeating("RandMove", rate, rate);
		Invoke("EndMove",durun);
    }

	void RandMove(){
        target.localPosition =  mPos + new Vector3(Random.Range(-radius / 2, radius / 2), Random.Range(-radius / 2, radius / 2), 0);
	}

	public void EndMove(){
		CancelInvoke("RandMove");
		target.localPosition = mPos;
	}
}
