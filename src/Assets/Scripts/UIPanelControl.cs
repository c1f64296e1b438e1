/*
 * Shows or hides a panel by switching its whole object on or off.
 */
using UnityEngine;

public class UIPanelControl : MonoBehaviour
{
	public void ShowPanel()
	{
		gameObject.SetActive(true);
	}

	public void HidePanel()
	{
		gameObject.SetActive(false);
	}
}
