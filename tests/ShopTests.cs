using System;
using System.Text.Json.Nodes;
using BaseFrame;
using DorteTor;
using Xunit;

// F7 shop, F8 daily packages, F9 grade shop and F10 supply boxes, from a new guest player's lobby.
// The store stand-in answers unpaid: a cash product is refused after /shop/v2/buy, nothing is granted.
[Collection("EngineHost")]
public class ShopTests
{
	static string Lobby(Action<JsonObject> prepare = null)
	{
		GameSession.BootPastTheStory(prepare);
		return GameSession.Lobby;
	}

	// The lobby's Shop button; the item list of the first category.
	static string OpenShop()
	{
		GameSession.Tap(Lobby() + "/MenuObj/_shopButton");
		string shop = GameSession.PathOf(GameSession.Wait<ShopViewController>());
		GameSession.Answered("/shop/v2/info");
		return shop + "/ItemScroll/Content";
	}

	// A shop row's info popup, then its Buy button.
	static void Buy(string row)
	{
		GameSession.Tap(row + "/_infoButton");
		GameSession.Tap(GameSession.Wait<CommonItemInfo_Buttons_Shop>(), "Button_Buy");
	}

	[Fact]
	public void ShopSellsAnItemAndRefusesAnUnpaidCashProduct()
	{
		string list = OpenShop();
		int rods = GameIoc.InventoryViewModel.GetHaveItemList(10002).Count;
		// The row's description button: the item's info, with no Buy.
		GameSession.Tap(list + "/ItemShopListUnit001/descriptionObj");
		var info = GameSession.Wait<Popup_CommonItemInfo>();
		Assert.Contains("Text_ItemName \"Carbon Rod\"", GameSession.Show());
		Assert.Null(GameSession.Find<CommonItemInfo_Buttons_Shop>());
		GameSession.Tap(info, "Buttons/CommonItemInfo_Buttons_Normal/btnOk");
		Buy(list + "/ItemShopListUnit001");
		string screen = GameSession.Answered("/shop/v2/buy");
		Assert.Contains("_coinLabel \"9500\"", screen);
		Assert.Contains("\"The item is in your bag.\"", screen);
		Assert.Equal(rods + 1, GameIoc.InventoryViewModel.GetHaveItemList(10002).Count);

		// Pearls (the second category) cost cash: the guest notice, OK, the buy, then the store.
		GameSession.Tap(GameSession.Find<ShopViewController>(), "ShopCate/Content/Unit(Clone)#2");
		Buy(list + "/ItemShopListUnit001");
		GameSession.Tap(GameSession.Wait<BasePopup>(), "BtnOk");
		Assert.Contains("_pearlLabel \"100\"", GameSession.Answered("/shop/v2/buy", 2));
		Assert.DoesNotContain("/payment/validate", GameSession.Server.Routes);
	}

	[Fact]
	public void ShopSellsPartnerGearAndASupplyBox()
	{
		string list = OpenShop();
		Buy(list + "/ItemShopListUnit004");
		Assert.Contains("\"The gear is in your partner's bag.\"", GameSession.Answered("/shop/v2/buy"));
		GameSession.Tap(list + "/ItemShopListUnit003/_infoButton");
		string info = GameSession.PathOf(GameSession.Wait<Popup_SupplyBoxInfo>());
		Assert.Contains("_countLabel \"(1 ~ 3)\"", GameSession.Show());
		GameSession.Tap(info + "/_shopCommandObject/_purchaseButton");
		Assert.Contains("\"The box is with your supply boxes.\"", GameSession.Answered("/shop/v2/buy", 2));
		Assert.Equal(1, GameIoc.SupplyBoxViewModel.GetSupplyBoxCount());
	}

	[Fact]
	public void CurrencyButtonOpensTheCurrencyShopOnItsTab()
	{
		Lobby();
		// The status bar shows once the new player's story is through.
		for (int i = 0; i < 10 && GameSession.Command("tap _coinButtn").StartsWith("not active"); i++)
		{
			GameSession.Command("key Escape");
			GameSession.RunUntil(() => false, 1f);
		}
		GameSession.Wait<ShopViewController>();
		Assert.Contains("[toggle on]\n            _text \"Coins\"", GameSession.Answered("/shop/v2/info"));
	}

	[Fact]
	public void DailyPackageShowsTheOwnedOneAndRefusesAnUnpaidOne()
	{
		// The lobby's Daily package button (hidden during the new player's tutorial).
		// This player owns daily package 1 (product 15168), paid for.
		GameSession.Tap(Lobby(state => state["active_ds_prdcts"] = JsonNode.Parse(
			"[ { \"daily_supply_idx\": 1, \"supply_begin_date\": \"$NOW\", \"supply_end_date\": \"$NOW\", \"remain_day\": 29 } ]")) + "/_dailyPackageButton");
		string daily = GameSession.PathOf(GameSession.Wait<ShopDailyViewController>());
		Assert.Contains("purchaseText1 \"29 days left\"", GameSession.Show());
		Assert.Contains("purchaseBtn1 [button, not interactable]", GameSession.Show());
		GameSession.Tap(daily + "/purchaseBtn2");
		Assert.Contains("purchaseBtn2 [button]", GameSession.Answered("/shop/v2/buy"));
		Assert.Equal(100, GameIoc.PlayerViewModel.GetConsumeItemCount(BF_Enum.eConsumeItem.Pearl));
		Assert.DoesNotContain("/payment/validate", GameSession.Server.Routes);
	}

	[Fact]
	public void GradeShopSellsARodAndRefreshesItsList()
	{
		// The next reset two days and a half hour ahead.
		GameSession.Tap(Lobby(state => state["routes"]["/shop/readGradeItem"]["time"] = DateTime.Now.AddDays(2).AddMinutes(30.5).ToString("yyyy-MM-dd HH:mm:ss")) + "/MenuObj/_gradeShopButton");
		string shop = GameSession.PathOf(GameSession.Wait<GradeShopViewController>());
		string list = GameSession.Answered("/shop/readGradeItem");
		Assert.Contains("_refreshCountLabel \"(3/3)\"", list);
		Assert.Contains("_remainingTimeLabel \"48:30\"", list);
		Buy(shop + "/Scroll/Content/ItemShopListUnit001");
		Assert.Contains("\"Purchase complete.\"", GameSession.Answered("/shop/buyGradeItem"));
		Assert.True(GameIoc.ViewModel.GetInstance<GradeShopViewModel>().GradeItems[0].is_soldout);
		GameSession.Tap(shop + "/_refreshButton");
		GameSession.Tap(GameSession.Wait<Popup_ConfirmConsumption>(), "Ok");
		string screen = GameSession.Answered("/shop/refreshGradeShop");
		Assert.Contains("_refreshCountLabel \"(2/3)\"", screen);
		Assert.DoesNotContain("CoinShopListUnit", screen);
	}

	[Fact]
	public void SupplyBoxOpensAndRevealsItsRewards()
	{
		// The lobby's Supply box button (hidden during the new player's tutorial).
		GameSession.Tap(Lobby() + "/_supplyBoxButton");
		string boxes = GameSession.PathOf(GameSession.Wait<SupplyBoxViewController>());
		Assert.Contains("_cntText \"2\"", GameSession.Answered("/shop/buyRead"));
		// An owned box's info lists what it holds, without the shop's price and purchase buttons.
		GameSession.Tap("SupplyListUnit001/_infoIconBtn");
		var info = GameSession.Wait<Popup_SupplyBoxInfo>();
		string screen = GameSession.Show();
		Assert.Contains("_countLabel", screen);
		Assert.DoesNotContain("_purchaseButton", screen);
		GameSession.Tap(info, "_closeButton");
		GameSession.Tap(boxes + "/_openBtn");
		GameSession.Answered("/shop/buyRealease");
		GameSession.Tap(boxes + "/Reward/AllView");
		screen = GameSession.Show();
		Assert.Contains("_img [image Item_60001]", screen);
		Assert.Contains("_cnt \"2\"", screen);
		Assert.Single(GameIoc.InventoryViewModel.GetHaveItemList(50001));
	}
}
