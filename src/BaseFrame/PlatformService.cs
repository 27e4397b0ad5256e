using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace BaseFrame
{
	/// <summary>
	/// The game's side of the platform: sign-in (Game) through Unity's Social API, the store
	/// (Iap) through Unity IAP, local pushes (Adbrix) through AdbrixWrapper, and the Facebook
	/// events, which no analytics SDK receives here. The account id (UID) is kept in prefs.
	/// </summary>
	public class PlatformService : MonoBehaviourSingleton<PlatformService>
	{
		const string KEY_UID = "PlatformService_UID";

		public PlatformGame Game { get; private set; }
		public PlatformIap Iap { get; private set; }

		public string UID
		{
			get { return BF_PlayerPrefs.GetString(KEY_UID, string.Empty); }
		}

		public void Initialize()
		{
			Game = new PlatformGame();
			Iap = new PlatformIap();
		}

		public void SetNewUID(string uid)
		{
			BF_PlayerPrefs.SetString(KEY_UID, uid);
		}

		public void DeleteUID()
		{
			BF_PlayerPrefs.DeleteKey(KEY_UID);
		}

		/// <summary>
		/// The device kind the server is told: "i" for iOS, "a" for Android.
		/// </summary>
		public static string GetDeviceTag()
		{
			return Application.platform == RuntimePlatform.IPhonePlayer ? "i" : "a";
		}

		/// <summary>
		/// The signed-in player: a guest by a device id, or the platform's local user.
		/// </summary>
		public class PlatformGame
		{
			const string KEY_GUEST_USER = "PlatformService_IsGuestUser";
			const string KEY_GUEST_ID = "PlatformService_GuestId";

			public bool IsGuestUser
			{
				get { return BF_PlayerPrefs.GetBool(KEY_GUEST_USER, false); }
			}

			public string PlayerId
			{
				get { return IsGuestUser ? BF_PlayerPrefs.GetString(KEY_GUEST_ID, string.Empty) : Social.localUser.id; }
			}

			public string PlatformTag
			{
				get
				{
					if (IsGuestUser)
						return "guest";
					return Application.platform == RuntimePlatform.IPhonePlayer ? "gamecenter" : "google";
				}
			}

			/// <summary>
			/// The platform gives a picture, not an address, so there is none to send.
			/// </summary>
			public string PlayerImageUrl
			{
				get { return string.Empty; }
			}

			public void SetGuestUser(bool isGuest)
			{
				BF_PlayerPrefs.SetBool(KEY_GUEST_USER, isGuest);
			}

			/// <summary>
			/// Signs in as a guest: the id becomes the player id and the stored account.
			/// </summary>
			public void LoginGuest(string guestId)
			{
				BF_PlayerPrefs.SetString(KEY_GUEST_ID, guestId);
				SetGuestUser(true);
				Instance.SetNewUID(guestId);
			}

			public void Login(Action<bool, string> callback)
			{
				Social.localUser.Authenticate(callback);
			}

			public void Login(Action<bool> callback)
			{
				Login((success, message) => callback(success));
			}

			public void UnlockAchievement(string achievementId, Action<bool> callback)
			{
				Social.ReportProgress(achievementId, 100.0, success => callback.CallSafe(success));
			}

			public void ShowAchievementsUi()
			{
				Social.ShowAchievementsUI();
			}
		}

		/// <summary>
		/// The store: ConnectBilling lists the products, BuyProductId buys one and hands back the
		/// receipt.
		/// </summary>
		public class PlatformIap : IStoreListener
		{
			IStoreController _controller;
			Action<bool> _onConnect;
			Action<bool, string> _onBuy;

			public ProductDesc[] Products { get; private set; }

			public PlatformIap()
			{
				Products = new ProductDesc[0];
			}

			public void ConnectBilling(string[] productIds, Action<bool> callback)
			{
				_onConnect = callback;
				ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
				foreach (string productId in productIds)
					builder.AddProduct(productId, ProductType.Consumable);
				UnityPurchasing.Initialize(this, builder);
			}

			public void BuyProductId(string productId, Action<bool, string> callback)
			{
				if (_controller == null)
				{
					callback.CallSafe(false, string.Empty);
					return;
				}
				_onBuy = callback;
				_controller.InitiatePurchase(productId);
			}

			public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
			{
				_controller = controller;
				Products = controller.products.all
					.Select(x => new ProductDesc { Id = x.definition.id, LocalizedPrice = x.metadata.localizedPriceString })
					.ToArray();
				_onConnect.CallSafe(true);
			}

			public void OnInitializeFailed(InitializationFailureReason error)
			{
				_onConnect.CallSafe(false);
			}

			public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
			{
				FinishBuy(true, e.purchasedProduct.receipt);
				return PurchaseProcessingResult.Complete;
			}

			public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
			{
				FinishBuy(false, string.Empty);
			}

			void FinishBuy(bool success, string receipt)
			{
				Action<bool, string> callback = _onBuy;
				_onBuy = null;
				callback.CallSafe(success, receipt);
			}
		}

		/// <summary>
		/// Facebook app events. No analytics SDK is linked here, so nothing is recorded.
		/// </summary>
		public static class Facebook
		{
			public static void LogEvent(eFacebookEventType eventType, object eventParam, object value)
			{
			}

			public static void LogPurchase(FBPurchaseParam purchaseParam)
			{
			}

			public static void LogAppEventActive()
			{
			}
		}

		/// <summary>
		/// Local push notices, handed to the AdbrixWrapper beside this service.
		/// </summary>
		public static class Adbrix
		{
			static AdbrixWrapper Wrapper
			{
				get { return Instance.gameObject.AddOrGetComponent<AdbrixWrapper>(); }
			}

			public static void RegisterLocalPush(string message, int seconds, int pushId)
			{
				Wrapper.RegisterLocalPush(message, seconds, pushId);
			}

			public static void RegisterLocalPush(string message, int seconds, ADBRIX_LOCALPUSH_EVENT_TYPE pushType)
			{
				RegisterLocalPush(message, seconds, (int)pushType);
			}

			public static void UnregisterLocalPush(int pushId)
			{
				Wrapper.UnregisterLocalPush(pushId);
			}

			public static void UnregisterLocalPush(ADBRIX_LOCALPUSH_EVENT_TYPE pushType)
			{
				UnregisterLocalPush((int)pushType);
			}

			public static void AllRegisterLocalPush()
			{
				Wrapper.AllRegisterLocalPush();
			}

			public static void AllUnregisterLocalPush()
			{
				Wrapper.AllUnregisterLocalPush();
			}
		}
	}
}
