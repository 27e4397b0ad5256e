using System.Linq;
using BaseFrame;
using DorteTor;
using UnityEngine.UI;
using Xunit;

// F7 shop, F8 daily packages, F9 grade shop and F10 supply boxes, from a new guest player's lobby.
// The store stand-in answers unpaid: a cash product is refused after /shop/v2/buy, nothing is granted.
[Collection("EngineHost")]
public class ShopTests
{
	static string Lobby()
	{
		// A new process would start with no screen registered for the game's messages.
		GameMessenger.Instance = new GalaSoft.MvvmLight.Messaging.Messenger();
		GameSession.BootPastTheStory();
		return GameSession.PathOf(GameSession.Find<LobbyViewController>());
	}

	// The lobby's Shop button; the item list of the first category.
	static string OpenShop()
	{
		Do("tap " + Lobby() + "/MenuObj/_shopButton");
		string shop = Wait<ShopViewController>();
		Answered("/shop/v2/info");
		return shop + "/ItemScroll/Content";
	}

	static string Wait<T>() where T : UnityEngine.Component
	{
		Assert.True(GameSession.RunUntil(() => GameSession.Find<T>() != null, 10f), "no " + typeof(T).Name + "\n" + GameSession.Show());
		return GameSession.PathOf(GameSession.Find<T>());
	}

	static void Do(string line)
	{
		string result = GameSession.Command(line);
		Assert.True((result.StartsWith("tapped") || result.StartsWith("sent")) && !result.Contains("threw"), result);
		GameSession.RunUntil(() => false, 0.5f);
	}

	// A shop row's info popup, then its Buy button.
	static void Buy(string row)
	{
		Do("tap " + row + "/_infoButton");
		Do("send " + Wait<CommonItemInfo_Buttons_Shop>() + " OnBtnBuy");
	}

	static string Answered(string route, int times = 1)
	{
		Assert.True(GameSession.RunUntil(() => Hits(route) >= times, 10f), "no " + route + "\n" + GameSession.Show());
		GameSession.RunUntil(() => false, 1f);
		return GameSession.Show();
	}

	static int Hits(string route) { return GameSession.Server.Routes.Count(r => r == route); }

	[Fact]
	public void ShopSellsAnItemAndRefusesAnUnpaidCashProduct()
	{
		string list = OpenShop();
		int rods = GameIoc.InventoryViewModel.GetHaveItemList(10002).Count;
		Buy(list + "/ItemShopListUnit001");
		string screen = Answered("/shop/v2/buy");
		Assert.Contains("_coinLabel \"9500\"", screen);
		Assert.Contains("\"The item is in your bag.\"", screen);
		Assert.Equal(rods + 1, GameIoc.InventoryViewModel.GetHaveItemList(10002).Count);

		// Pearls (the second category) cost cash: the guest notice, OK, the buy, then the store.
		GameSession.Find<ShopViewController>().transform.Find("ShopCate/Content").GetChild(1).GetComponent<Toggle>().isOn = true;
		Buy(list + "/ItemShopListUnit001");
		Do("tap " + Wait<BasePopup>() + "/BtnOk");
		Assert.Contains("_pearlLabel \"100\"", Answered("/shop/v2/buy", 2));
		Assert.Equal(0, Hits("/payment/validate"));
	}

	[Fact]
	public void ShopSellsPartnerGearAndASupplyBox()
	{
		string list = OpenShop();
		Buy(list + "/ItemShopListUnit004");
		Assert.Contains("\"The gear is in your partner's bag.\"", Answered("/shop/v2/buy"));
		Do("tap " + list + "/ItemShopListUnit003/_infoButton");
		string info = Wait<Popup_SupplyBoxInfo>();
		Assert.Contains("_countLabel \"(1 ~ 3)\"", GameSession.Show());
		Do("tap " + info + "/_purchaseButton");
		Assert.Contains("\"The box is with your supply boxes.\"", Answered("/shop/v2/buy", 2));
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
		Wait<ShopViewController>();
		Assert.Contains("[toggle on]\n            _text \"Tab_Category_3\"", Answered("/shop/v2/info"));
	}

	[Fact]
	public void DailyPackageShowsTheOwnedOneAndRefusesAnUnpaidOne()
	{
		// The lobby's Daily package button (hidden during the new player's tutorial).
		Do("send " + Lobby() + " OnBtnMenuType 111");
		string daily = Wait<ShopDailyViewController>();
		Assert.Contains("purchaseText1 \"29 days left\"", GameSession.Show());
		Assert.Contains("purchaseBtn1 [button, not interactable]", GameSession.Show());
		Do("tap " + daily + "/purchaseBtn2");
		Assert.Contains("purchaseBtn2 [button]", Answered("/shop/v2/buy"));
		Assert.Equal(100, GameIoc.PlayerViewModel.GetConsumeItemCount(BF_Enum.eConsumeItem.Pearl));
		Assert.Equal(0, Hits("/payment/validate"));
	}

	[Fact]
	public void GradeShopSellsARodAndRefreshesItsList()
	{
		Do("tap " + Lobby() + "/MenuObj/_gradeShopButton");
		string shop = Wait<GradeShopViewController>();
		Assert.Contains("_refreshCountLabel \"(3/3)\"", Answered("/shop/readGradeItem"));
		Buy(shop + "/Scroll/Content/ItemShopListUnit001");
		Assert.Contains("\"Purchase complete.\"", Answered("/shop/buyGradeItem"));
		Assert.True(GameIoc.ViewModel.GetInstance<GradeShopViewModel>().GradeItems[0].is_soldout);
		Do("tap " + shop + "/_refreshButton");
		Do("tap " + Wait<Popup_ConfirmConsumption>() + "/Ok");
		string screen = Answered("/shop/refreshGradeShop");
		Assert.Contains("_refreshCountLabel \"(2/3)\"", screen);
		Assert.DoesNotContain("CoinShopListUnit", screen);
	}

	[Fact]
	public void SupplyBoxOpensAndRevealsItsRewards()
	{
		// The lobby's Supply box button (hidden during the new player's tutorial).
		Do("send " + Lobby() + " OnBtnMenuType 110");
		string boxes = Wait<SupplyBoxViewController>();
		Assert.Contains("_cntText \"2\"", Answered("/shop/buyRead"));
		Do("tap " + boxes + "/_openBtn");
		Answered("/shop/buyRealease");
		Do("tap " + boxes + "/Reward/AllView");
		string screen = GameSession.Show();
		Assert.Contains("_img [image Item_60001]", screen);
		Assert.Contains("_cnt \"2\"", screen);
		Assert.Single(GameIoc.InventoryViewModel.GetHaveItemList(50001));
	}
}
