/*
 * Opens a purchase prompt showing a text and a cost, and on accept sends the remembered message
 * name to the object that opened it.
 */
using UnityEngine;

public class BuyInfoControl : MonoBehaviour {
	public UILabel infoLabel;
	public UILabel costLabel;

	private GameObject receiver;
	private string acceptMethod;

	/// <summary>
	/// 弹出确认购买的提示框
	/// </summary>
	public void ShowBuyInfo(GameObject _receiver, string _acceptMethod, string _info, int _cost)
	{
		receiver = _receiver;
		acceptMethod = _acceptMethod;
		gameObject.SetActive(true);
		infoLabel.text = _info;
		costLabel.text = _cost.ToString();
	}

	//确认按钮
	private void AcceptBuyInfo()
	{
		// ShowBuyInfo must run first, since it sets receiver and acceptMethod.
		receiver.SendMessage(acceptMethod);
	}

	//取消按钮
	public void HideBuyInfo()
	{
		gameObject.SetActive(false);
	}
}
