/*
 * Fills every listed material from one texture loaded by name through PicLoad, and on release
 * clears those references before asking PicLoad to unload unused assets.
 */
using UnityEngine;

public class MatUse : MonoBehaviour {

	public string picName;

	public Material[] mats;

	public PicLoad pic;

	public void UsedPic()
	{
		if(mats.Length > 1)
		{
			// Only the first load goes through PicLoad; the other materials reuse that same
			// texture object.
			mats[0].mainTexture = pic.ConfigReady(picName);
			for(int _index = 1;_index < mats.Length; _index ++)
			{
				mats[_index].mainTexture = mats[0].mainTexture;
			}
		}
		else
		{
			mats[0].mainTexture = pic.ConfigReady(picName);
		}
	}

	public void UnusePic()
	{
		// References are cleared before Clear so the texture counts as unused and can be unloaded.
		foreach(Material _mats in mats)
		{
			_mats.mainTexture = null;
		}
		pic.Clear();
	}
}
