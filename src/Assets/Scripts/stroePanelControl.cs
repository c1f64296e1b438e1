/*
 * Points the target button's panel back at backUipanel before triggering the switch button. The
 * new target must be set before the switch happens.
 */
using UnityEngine;

public class StroePanelControl : MonoBehaviour
{
	public UIPanelControl backUipanel;

	public UIPanelBotton targetUipanelButton;

	public UIPanelBotton switchButton;

	private void Run()
	{
		targetUipanelButton.uipb_ShowPanel = backUipanel;
		switchButton.SwitchPanel();
	}
}
