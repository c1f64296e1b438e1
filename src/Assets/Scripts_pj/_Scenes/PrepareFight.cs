/*
 * Keeps lists of child objects and states, and swichPanel asks the sibling UIPanelBotton to switch
 * panels, passing "PrepareProcess".
 */
using UnityEngine;
using System.Collections.Generic;

public class PrepareFight : MonoBehaviour {

	List<GameObject> childObj = new List<GameObject>();

	List<bool> childObjState = new List<bool>();

	void PrepareProcess()
	{
	}

    void swichPanel()
    {
        GetComponent<UIPanelBotton>().SwithcPanelLaterShowPanel("PrepareProcess");
    }

}
