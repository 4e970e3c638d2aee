using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The coin store over Unity IAP. Nothing is granted unless the store reports the purchase.
/// </summary>
public sealed class UtilStore : IStoreListener {

	public const string IVY_NO_ADS = "ivy_no_ads";
	public const string IVY_COIN_099 = "ivy_coin_099";
	public const string IVY_COIN_299 = "ivy_coin_299";
	public const string IVY_COIN_499 = "ivy_coin_499";
	public const string IVY_COIN_999 = "ivy_coin_999";

	/// <summary>
	/// Same index order as GameData.m_shop_coins.
	/// </summary>
	readonly string[] coinIds = { IVY_COIN_099, IVY_COIN_299, IVY_COIN_499, IVY_COIN_999 };

	static readonly UtilStore instance = new UtilStore ();

	IStoreController m_StoreController;
	GameData data = GameData.Instance;

	// std singleton
	UtilStore () {
		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		builder.AddProduct (IVY_NO_ADS, ProductType.NonConsumable);
		foreach (string id in coinIds) {
			builder.AddProduct (id, ProductType.Consumable);
		}
		UnityPurchasing.Initialize (this, builder);
	}

	public static UtilStore Instance {
		get { return instance; }
	}

	public string GetPrice (string id) {
		Product product = m_StoreController == null ? null : m_StoreController.products.WithID (id);
		return product == null ? string.Empty : product.metadata.localizedPriceString;
	}

	public void BuyCoin099 () {
		Buy (IVY_COIN_099);
	}

	public void BuyCoin299 () {
		Buy (IVY_COIN_299);
	}

	public void BuyCoin499 () {
		Buy (IVY_COIN_499);
	}

	public void BuyCoin999 () {
		Buy (IVY_COIN_999);
	}

	public void BuyNoAds () {
		Buy (IVY_NO_ADS);
	}

	void Buy (string id) {
		if (m_StoreController == null) {
			Debug.Log ("UtilStore: the store is not ready, " + id + " not bought");
		} else {
			m_StoreController.InitiatePurchase (m_StoreController.products.WithID (id));
		}
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
		m_StoreController = controller;
	}

	public void OnInitializeFailed (InitializationFailureReason error) {
		Debug.Log ("UtilStore: OnInitializeFailed " + error);
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) {
		string id = args.purchasedProduct.definition.id;
		int index = System.Array.IndexOf (coinIds, id);

		if (id == IVY_NO_ADS) {
			data.m_bRemoveAds = true;
		} else if (index >= 0) {
			// TotalCoins adds what it is given.
			data.TotalCoins = data.m_shop_coins [index];
		} else {
			Debug.Log ("UtilStore: unknown product " + id);
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason) {
		Debug.Log ("UtilStore: " + product.definition.id + " failed, " + failureReason);
	}
}
