/*
 * Starts loading the next scene in build order asynchronously, once, on the first Update, with
 * background loading priority set low.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	private AsyncOperation async;

	private bool isLoad;

	void Start () {

		isLoad = false;
		//设置加载优先级
		Application.backgroundLoadingPriority = ThreadPriority.Low;
	}

	void Update () {
		if(!isLoad)
		{
			run();
			isLoad = true;
		}
	}

	public void run()
	{
		StartCoroutine(loadAsync());
	}

    private IEnumerator loadAsync()
    {
        async = Application.LoadLevelAsync(Application.loadedLevel + 1);
        yield return async;
    }
}
