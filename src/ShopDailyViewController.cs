/*
 * Shows the two daily-supply packages, with localized titles, descriptions and a purchase button
 * each. On Show it reads DailyPackageList from ShopViewModel. A package present in that list
 * appears owned, with its button disabled and its remaining days; a package not in the list shows
 * its store price and can be bought. A purchase goes through ShopViewModel.PurchaseCurrencyShop,
 * and its callback refreshes the package info, opens a success popup and runs SetUp again to
 * redraw the buttons. The caution objects appear only in Korean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service.Param;
using UnityEngine;
using UnityEngine.UI;

public class ShopDailyViewController : ViewController
{
	/// <summary>
	/// The enum values equal the literal numbers used as product indexes in SetPurchaseBtnState and
	/// the purchase handlers.
	/// </summary>
	public enum Daily_Supplies
	{
		DailySupply = 15168,
		SpDailySupply = 15169
	}

	[SerializeField] private Text daily01_title;

	[SerializeField] private Text[] daily01_info;

	[SerializeField] private Text daily02_title;

	[SerializeField] private Text[] daily02_info;

	[SerializeField] private Button[] cationViewBtn;

	[SerializeField] private Button purchaseBtn1;

	[SerializeField] private Text purchaseText1;

	[SerializeField] private Button purchaseBtn2;

	[SerializeField] private Text purchaseText2;

	[SerializeField] private GameObject[] cationObj;

	/// <summary>
	/// Read again from the view model on every SetUp.
	/// </summary>
	private List<DSProductInfo> productInfo;

	private int productIndex;

	public void Awake()
	{
		// Every caution button opens the same page.
		Button[] array = cationViewBtn;
		foreach (Button obj in array)
		{
			obj.onClick.AddListener(Button_OpendetailCaution);
		}

		purchaseBtn1.onClick.AddListener(PucharseDailyPackage1);
		purchaseBtn2.onClick.AddListener(PucharseDailyPackage2);
	}

	public override void Show(Parameters parameters)
	{
		base.Show(parameters);
		SetUp();
	}

	private void SetUp()
	{
		productInfo = GameIoc.ViewModel.GetInstance<ShopViewModel>().DailyPackageList;
		SetLocalTextAndCation();
		SetPurchaseBtnState();
	}

	private void SetPurchaseBtnState()
	{
		// An empty list means neither package is owned; the code after this block handles that
		// case.
		if (productInfo.Count != 0)
		{
			// Each entry's daily_supply_idx is looked up in tb_DailySupplies, and its ProductId is
			// compared with the package's product index.
			if (productInfo.Find((DSProductInfo x) => tb_DailySupplies.Manager.GetItemByIndex(x.daily_supply_idx).ProductId == 15168) != null)
			{
				purchaseBtn1.interactable = false;
				// remain_day of the owned entry is formatted into the Shop_Day_Count text.
				purchaseText1.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Shop_Day_Count", eTextCategory.Shop), productInfo.Find((DSProductInfo x) => tb_DailySupplies.Manager.GetItemByIndex(x.daily_supply_idx).ProductId == 15168).remain_day);
			}
			else
			{
				purchaseBtn1.interactable = true;
				string inappId = tb_ProductList.Manager.GetItemByIndex(15168).InappId;
				// SingleOrDefault returns null when the store has no product with this id, which
				// leaves the price empty; it throws if two store products share the id.
				purchaseText1.text = MonoBehaviourSingleton<PlatformService>.Instance.Iap.Products.SingleOrDefault((ProductDesc x) => x.Id == inappId)?.LocalizedPrice;
			}
			// Same check as above for the second package.
			if (productInfo.Find((DSProductInfo x) => tb_DailySupplies.Manager.GetItemByIndex(x.daily_supply_idx).ProductId == 15169) != null)
			{
				purchaseBtn2.interactable = false;
				purchaseText2.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Shop_Day_Count", eTextCategory.Shop), productInfo.Find((DSProductInfo x) => tb_DailySupplies.Manager.GetItemByIndex(x.daily_supply_idx).ProductId == 15169).remain_day);
			}
			else
			{
				purchaseBtn2.interactable = true;
				string inappId = tb_ProductList.Manager.GetItemByIndex(15169).InappId;
				purchaseText2.text = MonoBehaviourSingleton<PlatformService>.Instance.Iap.Products.SingleOrDefault((ProductDesc x) => x.Id == inappId)?.LocalizedPrice;
			}
			// Skips the fallback that treats both packages as unowned.
			return;
		}
		// With no owned packages, both buttons are enabled and show store prices.
		purchaseBtn1.interactable = true;
		string inappId2 = tb_ProductList.Manager.GetItemByIndex(15168).InappId;
		purchaseText1.text = MonoBehaviourSingleton<PlatformService>.Instance.Iap.Products.SingleOrDefault((ProductDesc x) => x.Id == inappId2)?.LocalizedPrice;
		purchaseBtn2.interactable = true;
		string inappId3 = tb_ProductList.Manager.GetItemByIndex(15169).InappId;
		purchaseText2.text = MonoBehaviourSingleton<PlatformService>.Instance.Iap.Products.SingleOrDefault((ProductDesc x) => x.Id == inappId3)?.LocalizedPrice;
	}

	private void SetLocalTextAndCation()
	{
		// Keys are built from the enum's numeric value, for example "daily_supplies_name_15168".
		daily01_title.text = BF_Singleton<BF_Localization>.Instance.GetText($"daily_supplies_name_{(int)Daily_Supplies.DailySupply}", eTextCategory.Shop);
		daily02_title.text = BF_Singleton<BF_Localization>.Instance.GetText($"daily_supplies_name_{(int)Daily_Supplies.SpDailySupply}", eTextCategory.Shop);
		// The number of lines comes from the Inspector arrays, and keys count from 1: entry 0
		// reads "daily_supplies_explain_1_15168".
		for (int i = 0; i < daily01_info.Length; i++)
		{
			daily01_info[i].text = BF_Singleton<BF_Localization>.Instance.GetText($"daily_supplies_explain_{i + 1}_{(int)Daily_Supplies.DailySupply}", eTextCategory.Shop);
		}
		for (int j = 0; j < daily02_info.Length; j++)
		{
			daily02_info[j].text = BF_Singleton<BF_Localization>.Instance.GetText($"daily_supplies_explain_{j + 1}_{(int)Daily_Supplies.SpDailySupply}", eTextCategory.Shop);
		}
		if (BF_Singleton<BF_Localization>.Instance.GetCurrentLanguage() == "Korean")
		{
			GameObject[] array = cationObj;
			foreach (GameObject gameObject in array)
			{
				gameObject.SetActive(value: true);
			}
		}
		else
		{
			GameObject[] array2 = cationObj;
			foreach (GameObject gameObject2 in array2)
			{
				gameObject2.SetActive(value: false);
			}
		}
	}

	public override void Hide()
	{
		GameIoc.ViewModel.GetInstance<ShopViewModel>().IsDailyPackageIconActivate();
		// Removes itself from the navigation stack before the base hide.
		MonoBehaviourSingleton<FlowNavigation>.Instance.Pop(this);
		base.Hide();
	}

	public void Button_OpendetailCaution()
	{
		string url = "http://www.gamepublisher.example/refundkr.html";
		Application.OpenURL(url);
	}

	public void PucharseDailyPackage1()
	{
		// Looks up the package row by Index. SingleOrDefault gives null if the row is missing and
		// throws if it is duplicated.
		tb_ProductList PackageInfo = tb_ProductList.Objects.SingleOrDefault((tb_ProductList x) => x.Index == 15168);
		GameIoc.ViewModel.GetInstance<ShopViewModel>().PurchaseCurrencyShop(PackageInfo, delegate
		{
			RequestDailyPackageInfo();
		});
	}

	public void PucharseDailyPackage2()
	{
		tb_ProductList PackageInfo = tb_ProductList.Objects.SingleOrDefault((tb_ProductList x) => x.Index == 15169);
		GameIoc.ViewModel.GetInstance<ShopViewModel>().PurchaseCurrencyShop(PackageInfo, delegate
		{
			RequestDailyPackageInfo();
		});
	}

	public void ButtonClose()
	{
		Hide();
	}

	private void RequestDailyPackageInfo()
	{
		// After the refresh, a success popup opens and SetUp redraws the buttons from the updated
		// list.
		GameIoc.ViewModel.GetInstance<ShopViewModel>().RefreshDailyPackageInfo(delegate
		{
			string text = BF_Singleton<BF_Localization>.Instance.GetText("Common_Success_Buy");
			BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, text, string.Empty);
			SetUp();
		});
	}
}
