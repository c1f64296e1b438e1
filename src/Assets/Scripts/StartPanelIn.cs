/*
 * Plays the panel's entry animation and calls SetMethod on its EscapeSet component.
 */
using UnityEngine;

public class StartPanelIn : MonoBehaviour
{
	public Animation _usedAnim;

	private void StartPanelInProg()
	{
		_usedAnim.Play();
		GetComponent<EscapeSet>().SetMethod();
	}
}
