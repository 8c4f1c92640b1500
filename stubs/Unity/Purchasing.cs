// Stand-in of Unity IAP (UnityEngine.Purchasing, with the project's edits of its IAPButton) for running the game here:
// the store never connects by itself and nothing is paid; only a test's own call connects it or delivers a product.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.Purchasing.Extension;
using UnityEngine.UI;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; private set; }

		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public string localizedTitle { get; internal set; }

		public string localizedPriceString { get; internal set; }

		public string localizedDescription { get; internal set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, string transactionID)
		{
			this.definition = definition;
			this.transactionID = transactionID;
			metadata = new ProductMetadata { localizedTitle = definition.id, localizedPriceString = "", localizedDescription = "" };
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }

		public string transactionID { get; private set; }
	}

	public class ProductCollection
	{
		private readonly Product[] products;

		internal ProductCollection(Product[] products)
		{
			this.products = products;
		}

		public Product[] all { get { return products; } }

		public Product WithID(string id)
		{
			return products.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
	}

	public interface IExtensionProvider
	{
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// There is no store here: the answer is always an initialisation failure.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			InitializationFailureReason reason = builder.products.Count == 0 ? InitializationFailureReason.NoProductsAvailable : InitializationFailureReason.PurchasingUnavailable;
			Debug.LogWarning("UnityPurchasing: no store here, initialisation failed: " + reason);
			listener.OnInitializeFailed(reason);
		}
	}

	// Codeless IAP button with the project's edits (TitlesIsInited, InitButtonTitles, IAPButtonStoreManager.StoreIsConnected and Init).
	public class IAPButton : MonoBehaviour
	{
		[Serializable]
		public class OnPurchaseCompletedEvent : UnityEvent<Product>
		{
		}

		[Serializable]
		public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
		{
		}

		public string productId;
		public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
		public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();
		public Text titleText;
		public Text descriptionText;
		public Text priceText;

		public bool TitlesIsInited;

		private void Start()
		{
			Button button = GetComponent<Button>();
			if (button != null)
				button.onClick.AddListener(PurchaseProduct);
		}

		private void PurchaseProduct()
		{
			IAPButtonStoreManager.Instance.InitiatePurchase(this);
		}

		// Fills the texts from the store's product once the store is connected.
		public void InitButtonTitles()
		{
			Product product = IAPButtonStoreManager.Instance.Find(productId);
			if (product == null)
				return;
			if (titleText != null)
				titleText.text = product.metadata.localizedTitle;
			if (descriptionText != null)
				descriptionText.text = product.metadata.localizedDescription;
			if (priceText != null)
				priceText.text = product.metadata.localizedPriceString;
			TitlesIsInited = true;
		}

		public class IAPButtonStoreManager : IStoreListener
		{
			private class StoreController : IStoreController
			{
				public ProductCollection products { get; set; }
			}

			private static readonly IAPButtonStoreManager instance = new IAPButtonStoreManager();
			private IStoreController controller;
			private int transactions;

			public static IAPButtonStoreManager Instance { get { return instance; } }

			public bool StoreIsConnected { get { return controller != null; } }

			// Asks Unity IAP to connect with the products of the live IAP buttons; here the store never answers yes.
			public void Init()
			{
				UnityPurchasing.Initialize(this, Builder());
			}

			private static ConfigurationBuilder Builder()
			{
				ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
				foreach (string id in Resources.FindObjectsOfTypeAll<IAPButton>().Select(b => b.productId).Where(id => !string.IsNullOrEmpty(id)).Distinct())
					builder.AddProduct(id, ProductType.Consumable);
				return builder;
			}

			internal Product Find(string productId)
			{
				return controller != null ? controller.products.WithID(productId) : null;
			}

			internal void InitiatePurchase(IAPButton button)
			{
				if (controller == null)
				{
					Debug.LogError("Purchase of " + button.productId + " failed: the store is not connected.");
					button.onPurchaseFailed.Invoke(new Product(new ProductDefinition(button.productId, ProductType.Consumable), null), PurchaseFailureReason.PurchasingUnavailable);
					return;
				}
				// A connected store would show its payment dialog; no one pays here, so the purchase stays open.
				Debug.Log("Purchase of " + button.productId + " sent to the store.");
			}

			public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
			{
				this.controller = controller;
			}

			public void OnInitializeFailed(InitializationFailureReason error)
			{
				controller = null;
			}

			// Hands the purchase to the live buttons of that product.
			public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
			{
				foreach (IAPButton button in FindObjectsOfType<IAPButton>())
					if (button.productId == e.purchasedProduct.definition.id)
						button.onPurchaseComplete.Invoke(e.purchasedProduct);
				return PurchaseProcessingResult.Complete;
			}

			public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
			{
				foreach (IAPButton button in FindObjectsOfType<IAPButton>())
					if (button.productId == i.definition.id)
						button.onPurchaseFailed.Invoke(i, p);
			}

			// FOR TESTS ONLY (neither the game nor the Player calls it): connects the store with the products
			// of the live IAP buttons, as a store that answers would.
			public void ConnectForTest()
			{
				Product[] products = Builder().products.Select(d => new Product(d, null)).ToArray();
				OnInitialized(new StoreController { products = new ProductCollection(products) }, null);
			}

			// FOR TESTS ONLY (neither the game nor the Player calls it): a paid purchase of the product arrives
			// from the store and goes to the active IAP buttons with that productId.
			public void DeliverForTest(string productId)
			{
				transactions++;
				ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(productId, ProductType.Consumable), "test-transaction-" + transactions)));
			}

			// Back to the unconnected store of a fresh start (Engine.Reset).
			internal void Reset()
			{
				controller = null;
			}
		}
	}
}
