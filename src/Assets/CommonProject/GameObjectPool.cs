/*
 * Reuses copies of one prefab instead of making and destroying them. Start fills the pool with
 * ObjectCount inactive children, GetObject switches on the first inactive copy or makes another,
 * and DelObject switches it off again. usedCount is a running tally kept by these calls and is
 * never recounted from the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : MonoBehaviour {

	public GameObject prefab;						//池中物体的原型
	public int ObjectCount;							//初始生成数量
	[HideInInspector] public bool isInital = false;
	[HideInInspector] public int usedCount = 0;		//正在使用的数量

	private List<GameObject> poolObjects = new List<GameObject>();

	public void Start () {
		for (int i = 0; i < ObjectCount; i++) {
			CreatObject();
		}
		isInital = true;
	}

	private GameObject CreatObject () {
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.SetActive(false);
		obj.transform.parent = transform;
		obj.transform.localPosition = prefab.transform.localPosition;
		obj.transform.localScale = prefab.transform.localScale;
		poolObjects.Add(obj);
		return obj;
	}

	//取出一个空闲的物体，没有则新建
	public GameObject GetObject () {
		GameObject obj = null;
		// Null entries, such as copies destroyed elsewhere, are skipped. The list only grows, so
		// each lookup scans every copy made so far.
		foreach (GameObject o in poolObjects) {
			if (o != null && !o.activeSelf) {
				obj = o;
				break;
			}
		}
		if (obj == null) {
			obj = CreatObject();
		}
		obj.SetActive(true);
		usedCount ++;
		return obj;
	}

	public void DelObject (GameObject obj) {
		// The activeSelf check keeps a second release of the same object from lowering usedCount
		// twice.
		if (obj.activeSelf) {
			obj.SetActive(false);
			usedCount --;
		}
	}

	public void DelAllObject () {
		foreach (GameObject o in poolObjects) {
			if (o != null) {
				o.SetActive(false);
			}
		}
		usedCount = 0;
	}

	public void DestroyPoolObj () {
		foreach (GameObject o in poolObjects) {
			Destroy(o);
		}
		poolObjects.Clear();
		usedCount = 0;
		isInital = false;
	}
}
