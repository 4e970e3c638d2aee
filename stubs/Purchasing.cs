// Stand-in for the Unity IAP store (UnityEngine.Purchasing). It has no prices of its own: they come
// from the host's catalogue (EngineHost.storePrices). Every purchase answers unpaid unless a test's
// own call set the store to pay.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension {

	public interface IStoreExtension {
	}
}

namespace UnityEngine.Purchasing {

	public enum ProductType {
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum InitializationFailureReason {
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum PurchaseProcessingResult {
		Complete,
		Pending
	}

	public enum PurchaseFailureReason {
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public static class AppleAppStore {
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay {
		public const string Name = "GooglePlay";
	}

	// Store-specific ids by store name.
	public class IDs : IEnumerable {
		internal readonly Dictionary<string, string> byStore = new Dictionary<string, string> ();

		public void Add (string id, params string[] stores) {
			foreach (string store in stores)
				byStore[store] = id;
		}

		public IEnumerator GetEnumerator () {
			return byStore.GetEnumerator ();
		}
	}

	public class StandardPurchasingModule {
		public static StandardPurchasingModule Instance () {
			return new StandardPurchasingModule ();
		}

		internal string storeName {
			get {
				RuntimePlatform p = Application.platform;
				return p == RuntimePlatform.IPhonePlayer || p == RuntimePlatform.OSXPlayer ? AppleAppStore.Name
					: p == RuntimePlatform.Android ? GooglePlay.Name : "";
			}
		}
	}

	public class ConfigurationBuilder {
		internal readonly List<Product> products = new List<Product> ();
		readonly StandardPurchasingModule module;

		ConfigurationBuilder (StandardPurchasingModule module) {
			this.module = module;
		}

		public static ConfigurationBuilder Instance (StandardPurchasingModule first) {
			return new ConfigurationBuilder (first);
		}

		public ConfigurationBuilder AddProduct (string id, ProductType type) {
			return AddProduct (id, type, new IDs ());
		}

		public ConfigurationBuilder AddProduct (string id, ProductType type, IDs storeIDs) {
			string storeId;
			if (!storeIDs.byStore.TryGetValue (module.storeName, out storeId))
				storeId = id;
			products.Add (new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId } });
			return this;
		}
	}

	public class ProductDefinition {
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class ProductMetadata {
		public string localizedPriceString { get; internal set; }
	}

	public class Product {
		public ProductDefinition definition { get; internal set; }

		public bool availableToPurchase {
			// Always true here. In Unity the store decides, and the value can be false.
			get { return true; }
		}

		public ProductMetadata metadata {
			get {
				string price;
				EngineHost.storePrices.TryGetValue (definition.id, out price);
				return new ProductMetadata { localizedPriceString = price ?? "" };
			}
		}
	}

	public class ProductCollection {
		internal List<Product> all;

		public Product WithID (string id) {
			return all.Find (p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct { get; internal set; }
	}

	public interface IStoreListener {
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product i, PurchaseFailureReason p);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}

	public interface IExtensionProvider {
		T GetExtension<T> () where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension {
		void RestoreTransactions (Action<bool> callback);
	}

	public static class UnityPurchasing {
		// Hands the listener a controller holding the builder's products, each available.
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
			Store store = new Store { listener = listener, products = new ProductCollection { all = builder.products } };
			listener.OnInitialized (store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions {
			internal IStoreListener listener;

			public ProductCollection products { get; internal set; }

			public void InitiatePurchase (Product product) {
				// The listener hears back before this call returns, as it does from Initialize. In
				// Unity the store answers later.
				if (EngineHost.storePays)
					listener.ProcessPurchase (new PurchaseEventArgs { purchasedProduct = product });
				else
					listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T> () where T : IStoreExtension {
				return (T)(object)this;
			}

			// Reports success and restores nothing.
			public void RestoreTransactions (Action<bool> callback) {
				callback (true);
			}
		}
	}
}
