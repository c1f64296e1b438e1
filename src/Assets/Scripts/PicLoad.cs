/*
 * Loads a texture by resource name, and unloads unreferenced assets.
 */
using UnityEngine;

public class PicLoad : MonoBehaviour {

	public Texture ConfigReady(string name)
	{
		return (Texture)Resources.Load(name,typeof(Texture));
	}

	public void Clear()
	{
		Resources.UnloadUnusedAssets();
	}
}
