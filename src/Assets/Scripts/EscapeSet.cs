/*
 * Only the instance that called SetMethod last reacts to Escape, sending method to target.
 */
using UnityEngine;

public class EscapeSet : MonoBehaviour
{
	public static EscapeSet current;

	public GameObject target;

	public string method;

	//当前面板的返回键
	public void SetMethod()
	{
		current = this;
	}

	private void Update()
	{
		if (current == this && Input.GetKeyDown(KeyCode.Escape))
		{
			target.SendMessage(method);
		}
	}
}
