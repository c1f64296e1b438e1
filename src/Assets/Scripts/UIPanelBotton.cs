/*
 * Hides one panel and then shows the other. The string variant also sends method to this object
 * afterwards.
 */
using UnityEngine;

public class UIPanelBotton : MonoBehaviour
{
	public UIPanelControl uipb_ShowPanel;

	public UIPanelControl uipb_HidePanel;

	public void SwitchPanel()
	{
		uipb_HidePanel.HidePanel();
		uipb_ShowPanel.ShowPanel();
	}

	public void SwithcPanelLaterShowPanel(string method)
	{
		SwitchPanel();
		SendMessage(method);
	}
}
