/*
 * Checks the lobby inventory and item trade against the new player's starting bag. Open boots past
 * the story and taps a lobby button. OpenRod opens the spare rod's info popup and hands back the
 * path its action buttons live under. Each test taps one action, waits for the server route it
 * answers, and checks both the returned screen text and InventoryViewModel state. CloseTutorials
 * is needed only where tutorial or attendance popups would sit over the tapped buttons.
 */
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
		GameSession.BootPastTheStory();
		GameSession.Tap(GameSession.Lobby + "/MenuObj/" + button);
		// Only the tackle button yields the inventory path; any other button returns null, so the
		// trade test waits for its own popup.
		return button == "_tackleButton" ? GameSession.PathOf(GameSession.Wait<Inventory_Ui>()) : null;
	}

	// The Carbon Rod's info popup, from its cell; returns the path of its Inventory buttons.
	static string OpenRod()
	{
		Open();
		GameSession.Tap("InventoryListUnit_1");
		GameSession.Wait<Popup_CommonItemInfo>();
		// Tests append btnEquip, btnRepair, btnReinforce or btnSell to this path, so those buttons
		// are found under the inventory-specific button set.
		return GameSession.PathOf(GameSession.Find<CommonItemInfo_Buttons_Inventory>());
	}

	// The tutorial popups and the day's attendance cover the screens; the player closes them.
	static void CloseTutorials()
	{
		// The predicate always returns false, so RunUntil just runs for half a second while
		// closing whichever of these popups is open; the null-conditional calls skip the ones that
		// are not.
		GameSession.RunUntil(() =>
		{
			GameSession.Find<Popup_TutorialIntro>()?.OnBtnClose();
			GameSession.Find<Popup_ContentsTutorial>()?.OnBtnClose();
			GameSession.Find<AttendanceViewController>()?.ButtonClose();
			return false;
		}, 0.5f);
	}

	/// <summary>
	/// Type 1 is the rod slot and type 2 the reel slot, as the equip test checks. The ?? 0 turns an
	/// empty rod slot into 0, which the unequip test expects.
	/// </summary>
	static int EquippedRod() { return GameIoc.InventoryViewModel.GetEquipItemByType(1)?.itemIndex ?? 0; }

	[Fact]
	public void TackleListsTheBagAndEquipsAndUnequipsTheRod()
	{
		string buttons = OpenRod();
		// Seven entries in fifty slots. Later tests take this to 6/50 after a sale and to 7/60
		// after buying slots.
		Assert.Contains("Text_TotalItemCount \"7/50\"", GameSession.Show());
		Assert.Contains("textAbility \"20 (+10)\"", GameSession.Show());
		GameSession.Tap(buttons + "/btnEquip");
		// Answered waits on /item/change and returns the screen, where the equip button has become
		// btnUnEquip.
		Assert.Contains("btnUnEquip [button]", GameSession.Answered("/item/change"));
		// The starter rod comes off; the reel of another type stays on.
		Assert.Equal(10002, EquippedRod());
		Assert.False(GameIoc.InventoryViewModel.GetHaveItemList(10001).Single().isEquipment);
		Assert.Equal(20001, GameIoc.InventoryViewModel.GetEquipItemByType(2).itemIndex);
		// The spare rod's durability, 100 of 120, now shows in the equipped slot.
		Assert.Contains("Text_Durability_1 \"<color=#FFFFFF>100</color>/120\"", GameSession.Show());
		GameSession.Tap(buttons + "/btnUnEquip");
		GameSession.Answered("/item/clear");
		// After /item/clear the rod slot is empty, so EquippedRod falls back to 0.
		Assert.Equal(0, EquippedRod());
	}

	[Fact]
	public void RepairRestoresTheRodsDurability()
	{
		GameSession.Tap(OpenRod() + "/btnRepair");
		Assert.Contains("Text_Price \"20\"", GameSession.Show());
		GameSession.Tap(GameSession.Wait<Popup_ItemRepair>(), "Button_Ok");
		string screen = GameSession.Answered("/item/repair");
		// Repair takes the rod from 100 to its maximum of 120 for the price of 20 shown before
		// confirming.
		Assert.Contains("textDurability \"120/120\"", screen);
		Assert.Contains("\"Repaired.\"", screen);
	}

	[Fact]
	public void ReinforceSpendsAStoneAndRaisesTheRod()
	{
		GameSession.Tap(OpenRod() + "/btnReinforce");
		GameSession.Tap(GameSession.Wait<Popup_ItemReinforce>(), "btnReinforce");
		string screen = GameSession.Answered("/item/reinforce");
		Assert.Contains("Text_NewItemReinforce \"+1\"", screen);
		Assert.Contains("\"Reinforced!\"", screen);
		// Five stones less the one spent leaves 4.
		Assert.Equal(4, GameIoc.InventoryViewModel.GetStackItemCount(60001));
	}

	[Fact]
	public void SellTakesTheRodOutOfTheBag()
	{
		GameSession.Tap(OpenRod() + "/btnSell");
		Assert.Contains("Text_Price \"30\"", GameSession.Show());
		GameSession.Tap(GameSession.Wait<BaseFrame.Popup_ItemSell>(), "Button_Ok");
		string screen = GameSession.Answered("/item/sell");
		Assert.Contains("\"Sold.\"", screen);
		Assert.Contains("Text_TotalItemCount \"6/50\"", screen);
		// The sale price of 30 is added to the coins: 10000 + 30 = 10030. The bag drops from 7 to
		// 6 entries.
		Assert.Contains("_coinLabel \"10030\"", screen);
	}

	[Fact]
	public void AddSlotBuysTenMoreBagSlots()
	{
		GameSession.Tap(Open() + "/Button_AddSlot");
		Assert.Contains("Text_Info \"Add 10 bag slots?\"", GameSession.Show());
		GameSession.Tap(GameSession.Wait<Popup_InventorySlotBuy>(), "Button_Ok");
		string screen = GameSession.Answered("/bag/extend");
		// Fifty slots plus ten gives 60, while the entry count stays at 7.
		Assert.Contains("Text_TotalItemCount \"7/60\"", screen);
		Assert.Contains("\"A slot was added.\"", screen);
	}

	[Fact]
	public void TradeFromTheLobbyExchangesStonesForARod()
	{
		Open("_itemTradeButton");
		var trade = GameSession.Wait<Popup_ItemTrade>();
		// All five stones are held against the five the trade needs.
		Assert.Contains("txtCount \"<color=#F0C129>5</color>/5\"", GameSession.Show());
		GameSession.Tap(trade, "TradeBtnInfo/Button_Trade");
		string screen = GameSession.Answered("/item/exchange");
		Assert.Contains("textItemName \"Carbon Rod\"", screen);
		// The trade adds a second Carbon Rod and uses every stone: 5 - 5 = 0.
		Assert.Contains("txtItemHaveCount \"2\"", screen);
		Assert.Equal(0, GameIoc.InventoryViewModel.GetStackItemCount(60001));
	}

	[Fact]
	public void BackFromTheShopOffersTheNewRodForQuickEquip()
	{
		string inventory = Open();
		CloseTutorials();
		// On the reel tab the traded rod keeps its new mark.
		GameSession.Tap(inventory + "/Button_Tab_off_1");
		GameSession.Tap(inventory + "/Button_Trade");
		// The trade popup can raise its own tutorial, so popups are cleared again before its
		// button is tapped.
		CloseTutorials();
		GameSession.Tap(GameSession.Wait<Popup_ItemTrade>(), "TradeBtnInfo/Button_Trade");
		GameSession.Tap(GameSession.Wait<Popup_ItemTradeResult>(), "Button_Ok");
		GameSession.Tap(GameSession.Wait<Popup_ItemTrade>(), "Button_Close");
		GameSession.Tap(inventory + "/Button_Shop");
		var shop = GameSession.Wait<ShopViewController>();
		CloseTutorials();
		// Going back from the shop to the inventory is what brings up the quick-equip offer for
		// the traded rod.
		GameSession.Tap(shop, "Button_Inventory");
		var quick = GameSession.Wait<Popup_QuickEquipment>();
		Assert.Contains("\"Carbon Rod\"", GameSession.Show());
		GameSession.Tap(quick, "QuickEquip/Button_QuickEquipment");
		// Quick equip goes through the same /item/change route as equipping from the bag, leaving
		// rod 10002 equipped.
		Assert.Contains("textAbilityAfter \"20\"", GameSession.Answered("/item/change"));
		Assert.Equal(10002, EquippedRod());
	}
}
