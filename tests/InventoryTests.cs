using System.Linq;
using BaseFrame;
using DorteTor;
using Xunit;

// F5 inventory (lobby 'Tackle') and F6 item trade: the new player's bag holds the starter gear (equipped),
// a spare Carbon Rod 10002 (100/120), 5 reinforce stones 60001 and 3 partner rods 78001.
[Collection("EngineHost")]
public class InventoryTests
{
	// A new player taps the lobby's button; the inventory by default.
	static string Open(string button = "_tackleButton")
	{
		// A new process would start with no screen registered for the game's messages.
		GameMessenger.Instance = new GalaSoft.MvvmLight.Messaging.Messenger();
		GameSession.BootPastTheStory();
		Tap(GameSession.PathOf(GameSession.Find<LobbyViewController>()) + "/MenuObj/" + button);
		return button == "_tackleButton" ? Wait<Inventory_Ui>() : null;
	}

	// The Carbon Rod's info popup, from its cell; returns the path of its Inventory buttons.
	static string OpenRod()
	{
		Open();
		Tap("InventoryListUnit_1");
		Wait<Popup_CommonItemInfo>();
		return GameSession.PathOf(GameSession.Find<CommonItemInfo_Buttons_Inventory>());
	}

	static string Wait<T>() where T : UnityEngine.Component
	{
		Assert.True(GameSession.RunUntil(() => GameSession.Find<T>() != null, 10f), "no " + typeof(T).Name + "\n" + GameSession.Show());
		return GameSession.PathOf(GameSession.Find<T>());
	}

	static void Tap(string path)
	{
		string result = GameSession.Command("tap " + path);
		Assert.True(result.StartsWith("tapped") && !result.Contains("threw"), result);
		GameSession.RunUntil(() => false, 0.5f);
	}

	static void Send(string path, string method)
	{
		Assert.StartsWith("sent", GameSession.Command("send " + path + " " + method));
		GameSession.RunUntil(() => false, 0.5f);
	}

	static string Answered(string route)
	{
		Assert.True(GameSession.RunUntil(() => GameSession.Server.Routes.Contains(route), 10f), "no " + route + "\n" + GameSession.Show());
		GameSession.RunUntil(() => false, 1f);
		return GameSession.Show();
	}

	// The tutorial popups and the day's attendance cover the screens; the player closes them.
	static void CloseTutorials()
	{
		GameSession.RunUntil(() =>
		{
			GameSession.Find<Popup_TutorialIntro>()?.OnBtnClose();
			GameSession.Find<Popup_ContentsTutorial>()?.OnBtnClose();
			GameSession.Find<AttendanceViewController>()?.ButtonClose();
			return false;
		}, 0.5f);
	}

	static int EquippedRod() { return GameIoc.InventoryViewModel.GetEquipItemByType(1)?.itemIndex ?? 0; }

	[Fact]
	public void TackleListsTheBagAndEquipsAndUnequipsTheRod()
	{
		string buttons = OpenRod();
		Assert.Contains("Text_TotalItemCount \"7/50\"", GameSession.Show());
		Assert.Contains("textAbility \"20 (+10)\"", GameSession.Show());
		Send(buttons, "OnBtnEquip");
		Assert.Contains("btnUnEquip [button]", Answered("/item/change"));
		Assert.Equal(10002, EquippedRod());
		Assert.Contains("Text_Durability_1 \"<color=#FFFFFF>100</color>/120\"", GameSession.Show());
		Send(buttons, "OnBtnUnEquip");
		Answered("/item/clear");
		Assert.Equal(0, EquippedRod());
	}

	[Fact]
	public void RepairRestoresTheRodsDurability()
	{
		Send(OpenRod(), "OnBtnRepair");
		Assert.Contains("Text_Price \"20\"", GameSession.Show());
		Send(Wait<Popup_ItemRepair>(), "OnBtnOk");
		string screen = Answered("/item/repair");
		Assert.Contains("textDurability \"120/120\"", screen);
		Assert.Contains("\"Repaired.\"", screen);
	}

	[Fact]
	public void ReinforceSpendsAStoneAndRaisesTheRod()
	{
		Send(OpenRod(), "OnBtnReinforce");
		Send(Wait<Popup_ItemReinforce>(), "OnBtnOk");
		string screen = Answered("/item/reinforce");
		Assert.Contains("Text_NewItemReinforce \"+1\"", screen);
		Assert.Contains("\"Reinforced!\"", screen);
		Assert.Equal(4, GameIoc.InventoryViewModel.GetStackItemCount(60001));
	}

	[Fact]
	public void SellTakesTheRodOutOfTheBag()
	{
		Send(OpenRod(), "OnBtnSell");
		Assert.Contains("Text_Price \"30\"", GameSession.Show());
		Send(Wait<BaseFrame.Popup_ItemSell>(), "OnBtnOk");
		string screen = Answered("/item/sell");
		Assert.Contains("\"Sold.\"", screen);
		Assert.Contains("Text_TotalItemCount \"6/50\"", screen);
		Assert.Contains("_coinLabel \"10030\"", screen);
	}

	[Fact]
	public void AddSlotBuysTenMoreBagSlots()
	{
		Tap(Open() + "/Button_AddSlot");
		Assert.Contains("Text_Info \"Add 10 bag slots?\"", GameSession.Show());
		Send(Wait<Popup_InventorySlotBuy>(), "OnBtnOk");
		string screen = Answered("/bag/extend");
		Assert.Contains("Text_TotalItemCount \"7/60\"", screen);
		Assert.Contains("\"A slot was added.\"", screen);
	}

	[Fact]
	public void TradeFromTheLobbyExchangesStonesForARod()
	{
		Open("_itemTradeButton");
		string trade = Wait<Popup_ItemTrade>();
		Assert.Contains("txtCount \"<color=#F0C129>5</color>/5\"", GameSession.Show());
		Send(trade, "OnBtnTrade");
		string screen = Answered("/item/exchange");
		Assert.Contains("textItemName \"Carbon Rod\"", screen);
		Assert.Contains("txtItemHaveCount \"2\"", screen);
		Assert.Equal(0, GameIoc.InventoryViewModel.GetStackItemCount(60001));
	}

	[Fact]
	public void BackFromTheShopOffersTheNewRodForQuickEquip()
	{
		string inventory = Open();
		CloseTutorials();
		// On the reel tab the traded rod keeps its new mark.
		Send(inventory, "OnBtnSetListType 1");
		Send(inventory, "OnBtnTradeItem");
		CloseTutorials();
		Send(Wait<Popup_ItemTrade>(), "OnBtnTrade");
		Send(Wait<Popup_ItemTradeResult>(), "OnBtnOk");
		Send(Wait<Popup_ItemTrade>(), "OnBtnClose");
		Send(inventory, "OnBtnShop");
		string shop = Wait<ShopViewController>();
		CloseTutorials();
		Send(shop, "OnBtnInventory");
		string quick = Wait<Popup_QuickEquipment>();
		Assert.Contains("\"Carbon Rod\"", GameSession.Show());
		Send(quick, "OnBtnQuickEquipment");
		Assert.Contains("textAbilityAfter \"20\"", Answered("/item/change"));
		Assert.Equal(10002, EquippedRod());
	}
}
