/*
 * Drives the partner room and partner fishing screens through the shared GameSession: each test
 * boots a player past the story, taps lobby and popup buttons by path, then checks the rendered
 * screen text or the view-model state. The EngineHost collection keeps these tests from running at
 * the same time as others in that collection, since they share one session. OpenFishing must run
 * before FishingItem, which reads the fishing view that OpenFishing opens.
 */
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// F12 partner room and F13 partner fishing: reached from the lobby's buttons on a new player.
[Collection("EngineHost")]
public class PartnerTests
{
	/// <summary>
	/// Finds the fishing slot in the given state under FishingGrid. Single throws unless exactly
	/// one slot is in that state, so callers must ask for a state only one slot can hold.
	/// </summary>
	static PartnerFishingFishingListItem FishingItem(PartnerFishingFightingState state)
	{
		var grid = GameSession.Find<PartnerFishingViewController>().transform.Find("FishingGrid");
		return grid.GetComponentsInChildren<PartnerFishingFishingListItem>().Single(x => x.GetState() == state);
	}

	/// <summary>
	/// Boots a tier-2 player, opens partner fishing from the lobby and returns the idle slot. Its
	/// state is PartnerFishingFightingState.Null.
	/// </summary>
	static PartnerFishingFishingListItem OpenFishing(System.Action<JsonObject> prepare = null)
	{
		// A tier-2 player: stage 2 (Deep Sea) is a tier-2 stage.
		GameSession.BootPastTheStory(state => { state["player"]["tier"] = 2; prepare?.Invoke(state); });
		GameSession.Tap(GameSession.Lobby + "/PartnerMenuObj/_partnerFishingButton");
		GameSession.Wait<PartnerFishingViewController>();
		return FishingItem(PartnerFishingFightingState.Null);
	}

	[Fact]
	public void PartnerRoomShowsTheSelectedPartner()
	{
		GameSession.OpenPartnerRoom();
		string screen = GameSession.Show();
		Assert.Contains("_partnerNameText \"Hana\"", screen);
		Assert.Contains("_partnerLevelText \"Lv 1\"", screen);
	}

	[Fact]
	public void ChangingPartnerSelectsTheNextOne()
	{
		string room = GameSession.OpenPartnerRoom();
		GameSession.Tap(room + "/_partnerMainmenuVc/_changePartnerBtn");
		string popup = GameSession.PathOf(GameSession.Wait<Partner_PopupChange>());
		GameSession.Tap(popup + "/_nextBtn");
		GameSession.Tap(popup + "/_selectBtn");
		// Polls for up to 10 seconds until the selected partner's index is 70002; on timeout the
		// screen dump becomes the failure message.
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex == 70002, 10f), GameSession.Show());
		GameSession.Tap(popup + "/_closeBtn");
		// The condition is never true, so this only advances the engine for half a second. The
		// room then redraws after the popup closes, before the screen is read.
		GameSession.RunUntil(() => false, 0.5f);
		Assert.Contains("_partnerNameText \"Mira\"", GameSession.Show());
	}

	[Fact]
	public void GiftRaisesThePartnerLevel()
	{
		string room = GameSession.OpenPartnerRoom();
		var gift = GameSession.PartnerOption<PartnerGiftViewController>(room, "_partnerGiftBtn");
		GameSession.Press(gift, "_addBtn");
		GameSession.Tap(GameSession.Find<Partner_PopupGift>(), "_giveGiftBtn");
		GameSession.Wait<Popup_PartnerLevelUp>();
		Assert.Equal(2, GameIoc.PartnerViewModel.GetSelectedPartner().Level);
		Assert.Contains("textNowLevel \"2\"", GameSession.Show());
	}

	[Theory]
	[InlineData("Put", "The fish went into your fish tank.")]
	[InlineData("Sell", "You sold the fish.")]
	[InlineData("Gift", "was happy to get the Bluegill!")]
	public void PartnerFishingCastShowsTheResultThenKeepsSellsOrGivesTheFish(string button, string text)
	{
		var item = OpenFishing();
		GameSession.Press(item, "Casting/CastButton");
		// Casting is not instant: the slot must reach Result within 10 seconds before its result
		// button exists.
		Assert.True(GameSession.RunUntil(() => item.GetState() == PartnerFishingFightingState.Result, 10f), GameSession.Show());
		GameSession.Press(item, "Result/ResultButton");
		var result = GameSession.Wait<PartnerFishingResultViewController>();
		Assert.Contains("FishName \"Bluegill\"", GameSession.Show());
		GameSession.Press(result, button);
		GameSession.Wait<Popup_LandingFishHandleResult>();
		Assert.Contains(text, GameSession.Show());
		// Only the line matching this case's button runs, so each case checks just the effect of
		// its own choice.
		if (button == "Put") Assert.NotNull(GameIoc.ViewModel.GetInstance<FishTankViewModel>().GetHaveFishInfo(1));
		if (button == "Sell") Assert.Equal(10010, GameIoc.PlayerViewModel.GetCoin());
		if (button == "Gift") Assert.Equal(130, GameIoc.PartnerViewModel.GetFishBowlByPartnerIndex(70001).Point);
	}

	[Fact]
	public void ImmediateCompletionEndsARunningPartnerFishing()
	{
		OpenFishing();
		// Picks stage 2 from the stage list; the tier-2 boot in OpenFishing is what lets it start.
		// Selecting it moves a slot into Fighting.
		var stage2 = GameSession.Find<PartnerFishingViewController>().GetComponentsInChildren<PartnerFishingStageListItem>().Single(x => x.StageRecord.Index == 2);
		GameSession.Press(stage2, "Select");
		var item = FishingItem(PartnerFishingFightingState.Fighting);
		GameSession.Press(item, "Fighting/ImmediateComplete");
		Assert.True(GameSession.RunUntil(() => item.GetState() == PartnerFishingFightingState.Result, 10f), GameSession.Show());
		Assert.True(item.transform.Find("Result").gameObject.activeInHierarchy);
	}

	[Fact]
	public void APartnerFilledAtTheTopLevelShowsAFullGauge()
	{
		// Hana's top level is 3 (300 experience from 300): 600 fills it.
		GameSession.BootPastTheStory(state =>
		{
			// Index 0 of partner_status is the selected partner whose gauge is checked.
			state["routes"]["/partner/partnerinfoAll"]["partner_status"][0]["level"] = 3;
			state["routes"]["/partner/partnerinfoAll"]["partner_status"][0]["exp"] = 600;
		});
		GameSession.Tap(GameSession.Lobby + "/PartnerMenuObj/_partnerButton");
		// The controller may not exist yet. The null-conditional gives null, which is not equal to
		// true, so the wait continues instead of throwing.
		Assert.True(GameSession.RunUntil(() => GameSession.Find<PartnerViewController>()?.IsVisible == true, 10f), GameSession.Show());
		GameSession.SeesNow("_partnerExpText \"100.0%\"");
	}

	[Fact]
	public void ARefusedImmediateCompletionKeepsTheTicket()
	{
		// Adds one item row of count 1 to the starting items. The final assertion expects that
		// count of the instant-completion item to be unchanged.
		OpenFishing(state => ((JsonArray)state["items"]).Add(JsonNode.Parse("{\"idx\": 9, \"item_type\": 10, \"item_idx\": 110001, \"is_equip\": false, \"reinforce\": 0, \"durability\": 0, \"count\": 1, \"tier\": 1}")));
		// Overrides the route after boot but before the press, so the fishingend request gets an
		// error result code instead of success.
		GameSession.ServerState["routes"]["/partner/fishingend"] = new JsonObject { ["code"] = (int)ProtocolResultCode.ErrNotPartnerFishingEnd };
		var stage2 = GameSession.Find<PartnerFishingViewController>().GetComponentsInChildren<PartnerFishingStageListItem>().Single(x => x.StageRecord.Index == 2);
		GameSession.Press(stage2, "Select");
		var item = FishingItem(PartnerFishingFightingState.Fighting);
		GameSession.Press(item, "Fighting/ImmediateComplete");
		// Waits for the server to answer that request before checking that the refusal left the
		// slot and the inventory alone.
		GameSession.Answered("/partner/fishingend");
		// The refused completion must leave the slot still fighting rather than moving it to
		// Result.
		Assert.Equal(PartnerFishingFightingState.Fighting, item.GetState());
		Assert.Equal(1, GameIoc.InventoryViewModel.GetItemCount(BaseFrame.BF_Define.PARTNER_FISHING_INSTANT_COMPLETION_ITEM_INDEX));
	}

	[Fact]
	public void StatusListsThePartnerAbilities()
	{
		string room = GameSession.OpenPartnerRoom();
		GameSession.Tap(room + "/_partnerMainmenuVc/_statusBtn");
		GameSession.Wait<Partner_PopupStatus>();
		Assert.Contains("_statusName \"Attack\"", GameSession.Show());
	}

	[Fact]
	public void CostumeChangeWearsTheChosenCloth()
	{
		string room = GameSession.OpenPartnerRoom();
		// Takes the cloth unit at index 1; its costume index is expected to become 71002 once
		// worn.
		var cloth = GameSession.PartnerOption<Partner_PopupCloth>(room, "_partnerClothBtn").GetComponentsInChildren<PartnerClothItemListUnit>()[1];
		GameSession.Press(cloth, "_selectBtn");
		GameSession.Press(cloth, "_changeCostumeBtn");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetEquipCostumeIndex(PartnerItemType.Clothes) == 71002, 10f), GameSession.Show());
	}

	[Fact]
	public void InventoryListsTheGifts()
	{
		string room = GameSession.OpenPartnerRoom();
		GameSession.Tap(room + "/_partnerMainmenuVc/_inventoryBtn");
		// Tap returns the screen after tapping the gift tab, so the gift name is checked in what
		// it shows.
		Assert.Contains("_itemNameText \"Gift Box\"", GameSession.Tap(GameSession.Wait<Partner_PopupInventory>(), "_giftBtn"));
	}

	[Fact]
	public void RenameShowsTheNewName()
	{
		string room = GameSession.OpenPartnerRoom();
		GameSession.Tap(room + "/_partnerInfoVc/_partnerRenameBtn");
		string popup = GameSession.PathOf(GameSession.Wait<BaseFrame.Popup_InputPartnerName>());
		// Types the new name into the popup's input field by path before OK is tapped.
		GameSession.Command("type " + popup + "/input Buddy");
		GameSession.Tap(popup + "/BtnOk");
		// The rename is answered asynchronously, so the test polls the rendered screen rather than
		// the view model.
		Assert.True(GameSession.RunUntil(() => GameSession.Show().Contains("_partnerNameText \"Buddy\""), 10f), GameSession.Show());
	}

	[Fact]
	public void SkillsOpenTheirDetailAndPassiveInfo()
	{
		string room = GameSession.OpenPartnerRoom();
		var skills = GameSession.PartnerOption<PartnerSkillViewController>(room, "_partnerSkillBtn");
		GameSession.Tap(skills, "_activeBtn");
		GameSession.Wait<PartnerSkillDetailViewController>();
		Assert.Contains("Name \"Harpoon Shot\"", GameSession.Show());
		// Uses the first passive item found under the skill view.
		GameSession.Press(skills.GetComponentInChildren<PartnerSkillPassiveItemViewController>(), "_skillInfoBtn");
		GameSession.Wait<PartnerPassiveInfoViewController>();
		// The first passive, not learned yet: its name and text, the locked level, no level-up.
		GameSession.SeesNow("_nameText \"Sea Sense\"");
		GameSession.SeesNow("_explainText \"Makes you stronger while this partner is aboard.\"");
		GameSession.SeesNow("_levelText \"Locked\"");
		GameSession.SeesNow("_levelUpBtn [button, not interactable]");
	}

	[Fact]
	public void CheerUseSelectsTheOtherCheer()
	{
		string room = GameSession.OpenPartnerRoom();
		var cheer = GameSession.PartnerOption<PartnerCheerViewController>(room, "_partnerCheerBtn").GetComponentsInChildren<PartnerCheerItemViewController>()[1];
		GameSession.Press(cheer, "_activationBtn");
		// Single expects exactly one cheer marked Selected; the check passes once that cheer has
		// id 85004.
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetPartnerCheerData().Single(x => x.Selected).CheerId == 85004, 10f), GameSession.Show());
		GameSession.Tap(GameSession.Find<PartnerCheerViewController>(), "_InfoBtn");
		GameSession.Wait<PartnerCheerInfoViewController>();
		Assert.Contains("_cheerNameText \"Cheer: Luck\"", GameSession.Show());
	}

	[Fact]
	public void FishBowlGivesItsRewardAndChangesTheBowl()
	{
		string room = GameSession.OpenPartnerRoom();
		GameSession.Tap(room + "/Open");
		var bowls = GameSession.Wait<Partner_PopupFishBowl>().GetComponentsInChildren<PartnerFishBowlListUnit>();
		// The first bowl's reward button opens the reward view, which lists what was granted.
		GameSession.Press(bowls[0], "RewardGetButton");
		GameSession.Wait<PartnerRewardViewContoller>();
		Assert.Contains("Gift Box x1", GameSession.Show());
		// Selecting the second bowl should switch the current bowl to id 2, which the view model
		// reports after the server answers.
		GameSession.Press(bowls[1], "SelectButton");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetFishBowlByPartnerIndex().FishBowlId == 2, 10f), GameSession.Show());
	}
}
