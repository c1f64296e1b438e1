using UnityEngine;

public class UIPanelBotton : MonoBehaviour
{
	public UIPanelControl uipb_ShowPanel;

	public UIPanelControl uipb_HidePanel;

	public void SwitchPanel()
	{
		if (uipb_HidePanel != null)
		{
			uipb_HidePanel.HidePanel();
		}
		if (uipb_ShowPanel != null)
		{
			uipb_ShowPanel.ShowPanel();
		}
	}

	public void SwithcPanelLaterShowPanel(string method)
	{
		SwitchPanel();
		SendMessage(method);
	}
}
