// Stands in for the phone's platform services: Social (a local signed-in user) and Unity IAP, whose store answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void Authenticate(Action<bool, string> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		// The device's own user: signs in on the next frame, with an id kept per data folder.
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public string id { get { return authenticated ? "local-" + SystemInfo.deviceUniqueIdentifier : "0"; } }
			public void Authenticate(Action<bool> callback) { Authenticate((ok, msg) => callback?.Invoke(ok)); }
			public void Authenticate(Action<bool, string> callback) { EngineHost.Post(() => { authenticated = true; callback?.Invoke(true, ""); }); }
		}

		static readonly LocalUser s_User = new LocalUser();
		public static ILocalUser localUser { get { return s_User; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { EngineHost.Post(() => callback?.Invoke(s_User.authenticated)); }
		/// <summary>
		/// Shows nothing in this stub; in Unity it opens the platform's achievements screen.
		/// </summary>
		public static void ShowAchievementsUI() { }
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
	public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }
	public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }
	public enum PurchaseFailureReason { PurchasingUnavailable = 0, ExistingPurchasePending = 1, ProductUnavailable = 2, SignatureInvalid = 3, UserCancelled = 4, PaymentDeclined = 5, DuplicateTransaction = 6, Unknown = 7 }

	public interface IExtensionProvider { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
		public string id { get; }
		public ProductType type { get; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; } = "";
	}

	public class Product
	{
		internal Product(ProductDefinition definition) { this.definition = definition; }
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		readonly Product[] m_Products;
		internal ProductCollection(Product[] products) { m_Products = products; }
		public Product[] all { get { return m_Products; } }
		public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; }
	}

	public interface IPurchasingModule { }

	// The store module; a test may set useFakeStoreAlways to have purchases go through.
	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() { return s_Instance; }
		public bool useFakeStoreAlways { get; set; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();
		internal StandardPurchasingModule m_Module;
		/// <summary>
		/// Only the first module is kept, and one that is not a StandardPurchasingModule is swapped
		/// for the standard one; Unity IAP uses every module it is given.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder { m_Module = first as StandardPurchasingModule ?? StandardPurchasingModule.Instance() };
		}
		public ConfigurationBuilder AddProduct(string id, ProductType type) { m_Products.Add(new ProductDefinition(id, type)); return this; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(builder);
			// Initialization always succeeds here, with blank metadata and no receipts; Unity IAP
			// asks the store for the products and may call OnInitializeFailed instead.
			EngineHost.Post(() => listener.OnInitialized(store, store));
			store.m_Listener = listener;
		}

		// No payment is ever taken: a purchase is declined unless a test turned on the fake store.
		sealed class Store : IStoreController, IExtensionProvider
		{
			internal IStoreListener m_Listener;
			readonly StandardPurchasingModule m_Module;
			public ProductCollection products { get; }
			internal Store(ConfigurationBuilder b)
			{
				m_Module = b.m_Module;
				products = new ProductCollection(b.m_Products.Select(d => new Product(d)).ToArray());
			}
			public void InitiatePurchase(string productId)
			{
				var p = products.WithID(productId) ?? new Product(new ProductDefinition(productId, ProductType.Consumable));
				EngineHost.Post(() =>
				{
					if (!m_Module.useFakeStoreAlways) { m_Listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined); return; }
					p.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"ThisIsFakeReceiptData\"}";
					// The result of ProcessPurchase is ignored here; in Unity IAP a Pending result
					// keeps the purchase open until it is confirmed.
					m_Listener.ProcessPurchase(new PurchaseEventArgs(p));
				});
			}
		}
	}
}
