/*
 * Runs the store's purchase flow. BuyA to BuyD request products 1 to 4 through the payment bridge.
 * OnIAPPurchaseSucceeded, which the payment classes call on success, adds that product's mango
 * amount to the game data and shows a confirmation board. buyState blocks another request until a
 * success arrives or one second passes.
 */
using UnityEngine;

public class StoreFunction : MonoBehaviour
{
	public GameData usedGameData;

	public UILabel succedBuyInfoLabel;

	public GameObject succedBuyInfoBoard;

	public sample_pay_mm PayMM;

	private int addA = 4800;

	private int addB = 11800;

	private int addC = 28800;

	private int addD = 68800;

	private bool buyState;

	public void OnIAPPurchaseSucceeded(string a_ProductID)
	{
		int addMango = 0;
		// An unknown ID adds nothing but still shows the board, reporting 0 mangoes.
		switch (a_ProductID)
		{
		case "1":
			SuccedBuyA();
			addMango = addA;
			break;
		case "2":
			SuccedBuyB();
			addMango = addB;
			break;
		case "3":
			SuccedBuyC();
			addMango = addC;
			break;
		case "4":
			SuccedBuyD();
			addMango = addD;
			break;
		}
		succedBuyInfoLabel.text = "成功购买" + addMango + "个芒果";
		succedBuyInfoBoard.SetActive(true);
		buyState = false;
	}

	/// <summary>
	/// Logs the ID, then ignores the call while a request is already in flight.
	/// </summary>
	private void PurchaseIAPItem(int a_ProductID)
	{
		Debug.Log(a_ProductID);
		if (!buyState)
		{
			buyState = true;
			Invoke("ResetBuyState", 1f);
			PayMM.mmBuy(a_ProductID);
		}
	}

	private void ResetBuyState()
	{
		buyState = false;
	}

	private void BuyA()
	{
		PurchaseIAPItem(1);
	}

	private void BuyB()
	{
		PurchaseIAPItem(2);
	}

	private void BuyC()
	{
		PurchaseIAPItem(3);
	}

	private void BuyD()
	{
		PurchaseIAPItem(4);
	}

	private void CloseSuccedBuyInfo()
	{
		succedBuyInfoBoard.SetActive(false);
	}

	private void SuccedBuyA()
	{
		usedGameData.mangoCount += addA;
	}

	private void SuccedBuyB()
	{
		usedGameData.mangoCount += addB;
	}

	private void SuccedBuyC()
	{
		usedGameData.mangoCount += addC;
	}

	private void SuccedBuyD()
	{
		usedGameData.mangoCount += addD;
	}
}
