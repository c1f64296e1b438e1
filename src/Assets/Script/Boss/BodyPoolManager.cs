/*
 * Maps level L to bodyPools[L % 100 - 1], so level 3 and big-boss level 103 share pool 2.
 */
using UnityEngine;

public class BodyPoolManager : MonoBehaviour {

	public GameObjectPool[] bodyPools;		//每个等级一个身体池, 大boss按 level % 100

	public GameObject GetOjbect (int level) {
		return bodyPools[level % 100 - 1].GetObject();
	}

	public void DelObject (GameObject obj, int level) {
		bodyPools[level % 100 - 1].DelObject(obj);
	}
}
