/*
 * Loads or releases two groups of MatUse textures, one group for play and one for menu, by calling
 * UsedPic or UnusePic on each entry.
 */
using UnityEngine;

public class ManagerMem : MonoBehaviour {

	public MatUse[] playPics;
	public MatUse[] MenuPics;

	public void PlayPicsLoad()
	{
		foreach(MatUse _mat in playPics)
		{
			_mat.UsedPic();
		}
	}

	public void PlayPicsUnload()
	{
		foreach(MatUse _mat in playPics)
		{
			_mat.UnusePic();
		}
	}

	public void MenuPicsLoad()
	{
		foreach(MatUse _mat in MenuPics)
		{
			_mat.UsedPic();
		}
	}
	
	public void MenuPicsUnload()
	{
		foreach(MatUse _mat in MenuPics)
		{
			_mat.UnusePic();
		}
	}
}
