using System.Linq;
using System.Reflection;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// F12 partner room and F13 partner fishing: reached from the lobby's buttons on a new player.
[Collection("EngineHost")]
public class PartnerTests
{
	static string Room;

	static void Boot()
	{
		GameSession.BootToLobby("Partner");
	}

	static void OpenRoom()
	{
		Boot();
		Tap(GameSession.PathOf(GameSession.Find<LobbyViewController>()) + "/_partnerButton");
		Assert.True(GameSession.RunUntil(() => GameSession.Find<PartnerViewController>()?.IsVisible == true, 10f), Show());
		Room = GameSession.PathOf(GameSession.Find<PartnerViewController>());
	}

	static T Wait<T>() where T : Component
	{
		Assert.True(GameSession.RunUntil(() => GameSession.Find<T>() != null, 10f), "no " + typeof(T).Name + "\n" + Show());
		GameSession.RunUntil(() => false, 0.5f);
		return GameSession.Find<T>();
	}

	static void Tap(string path) { Assert.StartsWith("tapped", GameSession.Command("tap " + path)); }

	static void Press(Component item, string button) { item.transform.Find(button).GetComponent<Button>().onClick.Invoke(); }

	static string Show() { return GameSession.Command("show"); }

	static void Option(string button)
	{
		Tap(Room + "/_partner3dObjVc/_partnerClickBtn");
		Tap(Room + "/_partner3dObjVc/_partnerOptionObj/" + button);
	}

	static PartnerFishingFishingListItem FishingItem(PartnerFishingFightingState state)
	{
		var grid = GameSession.Find<PartnerFishingViewController>().transform.Find("FishingGrid");
		return grid.GetComponentsInChildren<PartnerFishingFishingListItem>().Single(x => x.GetState() == state);
	}

	static PartnerFishingFishingListItem OpenFishing()
	{
		Boot();
		Tap(GameSession.PathOf(GameSession.Find<LobbyViewController>()) + "/_partnerFishingButton");
		Wait<PartnerFishingViewController>();
		return FishingItem(PartnerFishingFightingState.Null);
	}

	[Fact]
	public void PartnerRoomShowsTheSelectedPartner()
	{
		OpenRoom();
		string screen = Show();
		Assert.Contains("_partnerNameText \"PartnerName_70001\"", screen);
		Assert.Contains("_partnerLevelText \"Lv 1\"", screen);
	}

	[Fact]
	public void ChangingPartnerSelectsTheNextOne()
	{
		OpenRoom();
		Tap(Room + "/_partnerMainmenuVc/_changePartnerBtn");
		string popup = GameSession.PathOf(Wait<Partner_PopupChange>());
		Tap(popup + "/_nextBtn");
		Tap(popup + "/_selectBtn");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex == 70002, 10f), Show());
		Tap(popup + "/_closeBtn");
		GameSession.RunUntil(() => false, 0.5f);
		Assert.Contains("_partnerNameText \"PartnerName_70002\"", Show());
	}

	[Fact]
	public void GiftRaisesThePartnerLevel()
	{
		OpenRoom();
		Option("_partnerGiftBtn");
		var gift = Wait<PartnerGiftViewController>();
		Press(gift, "_addBtn");
		Tap(GameSession.PathOf(GameSession.Find<Partner_PopupGift>()) + "/_giveGiftBtn");
		Wait<Popup_PartnerLevelUp>();
		Assert.Equal(2, GameIoc.PartnerViewModel.GetSelectedPartner().Level);
		Assert.Contains("textNowLevel \"2\"", Show());
	}

	[Theory]
	[InlineData("Put", "InGame_PopupAddFishTankInfo")]
	[InlineData("Sell", "InGame_PopupSellInfo")]
	[InlineData("Gift", "PartnerDescription_ItemGift")]
	public void PartnerFishingCastShowsTheResultThenKeepsSellsOrGivesTheFish(string button, string text)
	{
		var item = OpenFishing();
		Press(item, "Casting/CastButton");
		Assert.True(GameSession.RunUntil(() => item.GetState() == PartnerFishingFightingState.Result, 10f), Show());
		Press(item, "Result/ResultButton");
		var result = Wait<PartnerFishingResultViewController>();
		Assert.Contains("FishName \"tb_Fish_name_1\"", Show());
		Press(result, button);
		Wait<Popup_LandingFishHandleResult>();
		Assert.Contains(text, Show());
		if (button == "Put") Assert.NotNull(GameIoc.ViewModel.GetInstance<FishTankViewModel>().GetHaveFishInfo(1));
		if (button == "Sell") Assert.Equal(10010, GameIoc.PlayerViewModel.GetCoin());
		if (button == "Gift") Assert.Equal(130, GameIoc.PartnerViewModel.GetFishBowlByPartnerIndex(70001).Point);
	}

	[Fact]
	public void ImmediateCompletionEndsARunningPartnerFishing()
	{
		OpenFishing();
		var stage2 = GameSession.Find<PartnerFishingViewController>().GetComponentsInChildren<PartnerFishingStageListItem>().Single(x => x.StageRecord.Index == 2);
		Press(stage2, "Select");
		var item = FishingItem(PartnerFishingFightingState.Fighting);
		Press(item, "Fighting/ImmediateComplete");
		Assert.True(GameSession.RunUntil(() => item.GetState() == PartnerFishingFightingState.Result, 10f), Show());
		Assert.True(item.transform.Find("Result").gameObject.activeInHierarchy);
	}

	[Fact]
	public void StatusListsThePartnerAbilities()
	{
		OpenRoom();
		Tap(Room + "/_partnerMainmenuVc/_statusBtn");
		Wait<Partner_PopupStatus>();
		Assert.Contains("_statusName \"AbilityName_1\"", Show());
	}

	[Fact]
	public void CostumeChangeWearsTheChosenCloth()
	{
		OpenRoom();
		Option("_partnerClothBtn");
		var cloth = Wait<Partner_PopupCloth>().GetComponentsInChildren<PartnerClothItemListUnit>()[1];
		Press(cloth, "_selectBtn");
		Press(cloth, "_changeCostumeBtn");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetEquipCostumeIndex(PartnerItemType.Clothes) == 71002, 10f), Show());
	}

	[Fact]
	public void InventoryListsTheGifts()
	{
		OpenRoom();
		Tap(Room + "/_partnerMainmenuVc/_inventoryBtn");
		GameSession.Command("tap " + GameSession.PathOf(Wait<Partner_PopupInventory>()) + "/_giftBtn");
		Assert.Contains("_itemNameText \"tb_PartnerItem_name_79001\"", Show());
	}

	[Fact]
	public void RenameShowsTheNewName()
	{
		OpenRoom();
		Tap(Room + "/_partnerInfoVc/_partnerRenameBtn");
		string popup = GameSession.PathOf(Wait<BaseFrame.Popup_InputPartnerName>());
		GameSession.Command("type " + popup + "/input Buddy");
		GameSession.Command("send " + popup + " OnBtnOk");
		Assert.True(GameSession.RunUntil(() => Show().Contains("_partnerNameText \"Buddy\""), 10f), Show());
	}

	[Fact]
	public void SkillsOpenTheirDetailAndPassiveInfo()
	{
		OpenRoom();
		Option("_partnerSkillBtn");
		var skills = Wait<PartnerSkillViewController>();
		Tap(GameSession.PathOf(skills) + "/_activeBtn");
		Wait<PartnerSkillDetailViewController>();
		Assert.Contains("Name \"PartnerSkillName_80001\"", Show());
		Press(skills.GetComponentInChildren<PartnerSkillPassiveItemViewController>(), "_skillInfoBtn");
		Wait<PartnerPassiveInfoViewController>();
	}

	[Fact]
	public void CheerUseSelectsTheOtherCheer()
	{
		OpenRoom();
		Option("_partnerCheerBtn");
		var cheer = Wait<PartnerCheerViewController>().GetComponentsInChildren<PartnerCheerItemViewController>()[1];
		Press(cheer, "_activationBtn");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetPartnerCheerData().Single(x => x.Selected).CheerId == 85004, 10f), Show());
		Tap(GameSession.PathOf(GameSession.Find<PartnerCheerViewController>()) + "/_InfoBtn");
		Wait<PartnerCheerInfoViewController>();
		Assert.Contains("_cheerNameText \"PartnerCheerName_85004\"", Show());
	}

	[Fact]
	public void FishBowlGivesItsRewardAndChangesTheBowl()
	{
		OpenRoom();
		Tap(Room + "/Open");
		var bowls = Wait<Partner_PopupFishBowl>().GetComponentsInChildren<PartnerFishBowlListUnit>();
		Press(bowls[0], "RewardGetButton");
		Wait<PartnerRewardViewContoller>();
		Assert.Contains("tb_PartnerItem_name_79001 x1", Show());
		Press(bowls[1], "SelectButton");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetFishBowlByPartnerIndex().FishBowlId == 2, 10f), Show());
	}
}
