/*
 * Handles the store screen buttons. Each buy method plays a click sound and hands the purchase to
 * UtilStore, while Update refreshes the coin total label every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreScript : MonoBehaviour {
	public Text totalCoins;

	// Update is called once per frame
	void Update () {
		totalCoins.text = GameData.Instance.TotalCoinStr;
	}

	public void BuyCoin099() {
		PlaySound ();
		UtilStore.Instance.BuyCoin099 ();
	}

	public void BuyCoin299() {
		PlaySound ();
		UtilStore.Instance.BuyCoin299 ();
	}

	public void BuyCoin499() {
		PlaySound ();
		UtilStore.Instance.BuyCoin499 ();
	}

	public void BuyCoin999() {
		PlaySound ();
		UtilStore.Instance.BuyCoin999 ();
	}

	public void BuyNoAds() {
		PlaySound ();
		UtilStore.Instance.BuyNoAds ();
	}

	void PlaySound() {
		AudioController.Instance.PlaySound ("itmclick", 0.5f);
	}
}
