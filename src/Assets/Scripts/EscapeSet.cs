using UnityEngine;

public class EscapeSet : MonoBehaviour
{
	public static EscapeSet current;

	public GameObject target;

	public string method;

	private bool skipThisKey;

	public void SetMethod()
	{
		current = this;
		//被返回键切换过来的面板，不响应同一次按键
		skipThisKey = Input.GetKeyDown(KeyCode.Escape);
	}

	private void Update()
	{
		if (!Input.GetKeyDown(KeyCode.Escape))
		{
			skipThisKey = false;
			return;
		}
		if (current != this)
		{
			return;
		}
		if (skipThisKey)
		{
			skipThisKey = false;
			return;
		}
		if (target != null)
		{
			target.SendMessage(method);
		}
		else
		{
			SendMessage(method);
		}
	}
}
