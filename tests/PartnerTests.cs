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
		GameSession.BootPastTheStory();
	}

	static void OpenRoom()
	{
		Boot();
		GameSession.Tap(GameSession.PathOf(GameSession.Find<LobbyViewController>()) + "/PartnerMenuObj/_partnerButton");
		Assert.True(GameSession.RunUntil(() => GameSession.Find<PartnerViewController>()?.IsVisible == true, 10f), GameSession.Show());
		Room = GameSession.PathOf(GameSession.Find<PartnerViewController>());
	}

	static void Press(Component item, string button) { item.transform.Find(button).GetComponent<Button>().onClick.Invoke(); }

	static void Option(string button)
	{
		GameSession.Tap(Room + "/_partner3dObjVc/_partnerClickBtn");
		GameSession.Tap(Room + "/_partner3dObjVc/_partnerOptionObj/" + button);
	}

	static PartnerFishingFishingListItem FishingItem(PartnerFishingFightingState state)
	{
		var grid = GameSession.Find<PartnerFishingViewController>().transform.Find("FishingGrid");
		return grid.GetComponentsInChildren<PartnerFishingFishingListItem>().Single(x => x.GetState() == state);
	}

	static PartnerFishingFishingListItem OpenFishing()
	{
		Boot();
		GameSession.Tap(GameSession.PathOf(GameSession.Find<LobbyViewController>()) + "/PartnerMenuObj/_partnerFishingButton");
		GameSession.Wait<PartnerFishingViewController>();
		return FishingItem(PartnerFishingFightingState.Null);
	}

	[Fact]
	public void PartnerRoomShowsTheSelectedPartner()
	{
		OpenRoom();
		string screen = GameSession.Show();
		Assert.Contains("_partnerNameText \"PartnerName_70001\"", screen);
		Assert.Contains("_partnerLevelText \"Lv 1\"", screen);
	}

	[Fact]
	public void ChangingPartnerSelectsTheNextOne()
	{
		OpenRoom();
		GameSession.Tap(Room + "/_partnerMainmenuVc/_changePartnerBtn");
		string popup = GameSession.PathOf(GameSession.Wait<Partner_PopupChange>());
		GameSession.Tap(popup + "/_nextBtn");
		GameSession.Tap(popup + "/_selectBtn");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex == 70002, 10f), GameSession.Show());
		GameSession.Tap(popup + "/_closeBtn");
		GameSession.RunUntil(() => false, 0.5f);
		Assert.Contains("_partnerNameText \"PartnerName_70002\"", GameSession.Show());
	}

	[Fact]
	public void GiftRaisesThePartnerLevel()
	{
		OpenRoom();
		Option("_partnerGiftBtn");
		var gift = GameSession.Wait<PartnerGiftViewController>();
		Press(gift, "_addBtn");
		GameSession.Tap(GameSession.PathOf(GameSession.Find<Partner_PopupGift>()) + "/_giveGiftBtn");
		GameSession.Wait<Popup_PartnerLevelUp>();
		Assert.Equal(2, GameIoc.PartnerViewModel.GetSelectedPartner().Level);
		Assert.Contains("textNowLevel \"2\"", GameSession.Show());
	}

	[Theory]
	[InlineData("Put", "InGame_PopupAddFishTankInfo")]
	[InlineData("Sell", "InGame_PopupSellInfo")]
	[InlineData("Gift", "PartnerDescription_ItemGift")]
	public void PartnerFishingCastShowsTheResultThenKeepsSellsOrGivesTheFish(string button, string text)
	{
		var item = OpenFishing();
		Press(item, "Casting/CastButton");
		Assert.True(GameSession.RunUntil(() => item.GetState() == PartnerFishingFightingState.Result, 10f), GameSession.Show());
		Press(item, "Result/ResultButton");
		var result = GameSession.Wait<PartnerFishingResultViewController>();
		Assert.Contains("FishName \"tb_Fish_name_1\"", GameSession.Show());
		Press(result, button);
		GameSession.Wait<Popup_LandingFishHandleResult>();
		Assert.Contains(text, GameSession.Show());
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
		Assert.True(GameSession.RunUntil(() => item.GetState() == PartnerFishingFightingState.Result, 10f), GameSession.Show());
		Assert.True(item.transform.Find("Result").gameObject.activeInHierarchy);
	}

	[Fact]
	public void StatusListsThePartnerAbilities()
	{
		OpenRoom();
		GameSession.Tap(Room + "/_partnerMainmenuVc/_statusBtn");
		GameSession.Wait<Partner_PopupStatus>();
		Assert.Contains("_statusName \"AbilityName_1\"", GameSession.Show());
	}

	[Fact]
	public void CostumeChangeWearsTheChosenCloth()
	{
		OpenRoom();
		Option("_partnerClothBtn");
		var cloth = GameSession.Wait<Partner_PopupCloth>().GetComponentsInChildren<PartnerClothItemListUnit>()[1];
		Press(cloth, "_selectBtn");
		Press(cloth, "_changeCostumeBtn");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetEquipCostumeIndex(PartnerItemType.Clothes) == 71002, 10f), GameSession.Show());
	}

	[Fact]
	public void InventoryListsTheGifts()
	{
		OpenRoom();
		GameSession.Tap(Room + "/_partnerMainmenuVc/_inventoryBtn");
		GameSession.Command("tap " + GameSession.PathOf(GameSession.Wait<Partner_PopupInventory>()) + "/_giftBtn");
		Assert.Contains("_itemNameText \"tb_PartnerItem_name_79001\"", GameSession.Show());
	}

	[Fact]
	public void RenameShowsTheNewName()
	{
		OpenRoom();
		GameSession.Tap(Room + "/_partnerInfoVc/_partnerRenameBtn");
		string popup = GameSession.PathOf(GameSession.Wait<BaseFrame.Popup_InputPartnerName>());
		GameSession.Command("type " + popup + "/input Buddy");
		GameSession.Command("send " + popup + " OnBtnOk");
		Assert.True(GameSession.RunUntil(() => GameSession.Show().Contains("_partnerNameText \"Buddy\""), 10f), GameSession.Show());
	}

	[Fact]
	public void SkillsOpenTheirDetailAndPassiveInfo()
	{
		OpenRoom();
		Option("_partnerSkillBtn");
		var skills = GameSession.Wait<PartnerSkillViewController>();
		GameSession.Tap(GameSession.PathOf(skills) + "/_activeBtn");
		GameSession.Wait<PartnerSkillDetailViewController>();
		Assert.Contains("Name \"PartnerSkillName_80001\"", GameSession.Show());
		Press(skills.GetComponentInChildren<PartnerSkillPassiveItemViewController>(), "_skillInfoBtn");
		GameSession.Wait<PartnerPassiveInfoViewController>();
	}

	[Fact]
	public void CheerUseSelectsTheOtherCheer()
	{
		OpenRoom();
		Option("_partnerCheerBtn");
		var cheer = GameSession.Wait<PartnerCheerViewController>().GetComponentsInChildren<PartnerCheerItemViewController>()[1];
		Press(cheer, "_activationBtn");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetPartnerCheerData().Single(x => x.Selected).CheerId == 85004, 10f), GameSession.Show());
		GameSession.Tap(GameSession.PathOf(GameSession.Find<PartnerCheerViewController>()) + "/_InfoBtn");
		GameSession.Wait<PartnerCheerInfoViewController>();
		Assert.Contains("_cheerNameText \"PartnerCheerName_85004\"", GameSession.Show());
	}

	[Fact]
	public void FishBowlGivesItsRewardAndChangesTheBowl()
	{
		OpenRoom();
		GameSession.Tap(Room + "/Open");
		var bowls = GameSession.Wait<Partner_PopupFishBowl>().GetComponentsInChildren<PartnerFishBowlListUnit>();
		Press(bowls[0], "RewardGetButton");
		GameSession.Wait<PartnerRewardViewContoller>();
		Assert.Contains("tb_PartnerItem_name_79001 x1", GameSession.Show());
		Press(bowls[1], "SelectButton");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetFishBowlByPartnerIndex().FishBowlId == 2, 10f), GameSession.Show());
	}
}
