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
	static PartnerFishingFishingListItem FishingItem(PartnerFishingFightingState state)
	{
		var grid = GameSession.Find<PartnerFishingViewController>().transform.Find("FishingGrid");
		return grid.GetComponentsInChildren<PartnerFishingFishingListItem>().Single(x => x.GetState() == state);
	}

	static PartnerFishingFishingListItem OpenFishing()
	{
		GameSession.BootToLobby("Partner");
		GameSession.Tap(GameSession.Lobby + "/_partnerFishingButton");
		GameSession.Wait<PartnerFishingViewController>();
		return FishingItem(PartnerFishingFightingState.Null);
	}

	[Fact]
	public void PartnerRoomShowsTheSelectedPartner()
	{
		GameSession.OpenPartnerRoom();
		string screen = GameSession.Show();
		Assert.Contains("_partnerNameText \"PartnerName_70001\"", screen);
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
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex == 70002, 10f), GameSession.Show());
		GameSession.Tap(popup + "/_closeBtn");
		GameSession.RunUntil(() => false, 0.5f);
		Assert.Contains("_partnerNameText \"PartnerName_70002\"", GameSession.Show());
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
	[InlineData("Put", "InGame_PopupAddFishTankInfo")]
	[InlineData("Sell", "InGame_PopupSellInfo")]
	[InlineData("Gift", "PartnerDescription_ItemGift")]
	public void PartnerFishingCastShowsTheResultThenKeepsSellsOrGivesTheFish(string button, string text)
	{
		var item = OpenFishing();
		GameSession.Press(item, "Casting/CastButton");
		Assert.True(GameSession.RunUntil(() => item.GetState() == PartnerFishingFightingState.Result, 10f), GameSession.Show());
		GameSession.Press(item, "Result/ResultButton");
		var result = GameSession.Wait<PartnerFishingResultViewController>();
		Assert.Contains("FishName \"tb_Fish_name_1\"", GameSession.Show());
		GameSession.Press(result, button);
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
		GameSession.Press(stage2, "Select");
		var item = FishingItem(PartnerFishingFightingState.Fighting);
		GameSession.Press(item, "Fighting/ImmediateComplete");
		Assert.True(GameSession.RunUntil(() => item.GetState() == PartnerFishingFightingState.Result, 10f), GameSession.Show());
		Assert.True(item.transform.Find("Result").gameObject.activeInHierarchy);
	}

	[Fact]
	public void StatusListsThePartnerAbilities()
	{
		string room = GameSession.OpenPartnerRoom();
		GameSession.Tap(room + "/_partnerMainmenuVc/_statusBtn");
		GameSession.Wait<Partner_PopupStatus>();
		Assert.Contains("_statusName \"AbilityName_1\"", GameSession.Show());
	}

	[Fact]
	public void CostumeChangeWearsTheChosenCloth()
	{
		string room = GameSession.OpenPartnerRoom();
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
		Assert.Contains("_itemNameText \"tb_PartnerItem_name_79001\"", GameSession.Tap(GameSession.Wait<Partner_PopupInventory>(), "_giftBtn"));
	}

	[Fact]
	public void RenameShowsTheNewName()
	{
		string room = GameSession.OpenPartnerRoom();
		GameSession.Tap(room + "/_partnerInfoVc/_partnerRenameBtn");
		string popup = GameSession.PathOf(GameSession.Wait<BaseFrame.Popup_InputPartnerName>());
		GameSession.Command("type " + popup + "/input Buddy");
		GameSession.Send(popup, "OnBtnOk");
		Assert.True(GameSession.RunUntil(() => GameSession.Show().Contains("_partnerNameText \"Buddy\""), 10f), GameSession.Show());
	}

	[Fact]
	public void SkillsOpenTheirDetailAndPassiveInfo()
	{
		string room = GameSession.OpenPartnerRoom();
		var skills = GameSession.PartnerOption<PartnerSkillViewController>(room, "_partnerSkillBtn");
		GameSession.Tap(skills, "_activeBtn");
		GameSession.Wait<PartnerSkillDetailViewController>();
		Assert.Contains("Name \"PartnerSkillName_80001\"", GameSession.Show());
		GameSession.Press(skills.GetComponentInChildren<PartnerSkillPassiveItemViewController>(), "_skillInfoBtn");
		GameSession.Wait<PartnerPassiveInfoViewController>();
		// The first passive, not learned yet: its name and text, the locked level, no level-up.
		GameSession.SeesNow("_nameText \"PartnerSkillName_81001\"");
		GameSession.SeesNow("_explainText \"PartnerSkilldesc_81001\"");
		GameSession.SeesNow("_levelText \"Partner_Skill_Lv_Locked\"");
		GameSession.SeesNow("_levelUpBtn [button, not interactable]");
	}

	[Fact]
	public void CheerUseSelectsTheOtherCheer()
	{
		string room = GameSession.OpenPartnerRoom();
		var cheer = GameSession.PartnerOption<PartnerCheerViewController>(room, "_partnerCheerBtn").GetComponentsInChildren<PartnerCheerItemViewController>()[1];
		GameSession.Press(cheer, "_activationBtn");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetPartnerCheerData().Single(x => x.Selected).CheerId == 85004, 10f), GameSession.Show());
		GameSession.Tap(GameSession.Find<PartnerCheerViewController>(), "_InfoBtn");
		GameSession.Wait<PartnerCheerInfoViewController>();
		Assert.Contains("_cheerNameText \"PartnerCheerName_85004\"", GameSession.Show());
	}

	[Fact]
	public void FishBowlGivesItsRewardAndChangesTheBowl()
	{
		string room = GameSession.OpenPartnerRoom();
		GameSession.Tap(room + "/Open");
		var bowls = GameSession.Wait<Partner_PopupFishBowl>().GetComponentsInChildren<PartnerFishBowlListUnit>();
		GameSession.Press(bowls[0], "RewardGetButton");
		GameSession.Wait<PartnerRewardViewContoller>();
		Assert.Contains("tb_PartnerItem_name_79001 x1", GameSession.Show());
		GameSession.Press(bowls[1], "SelectButton");
		Assert.True(GameSession.RunUntil(() => GameIoc.PartnerViewModel.GetFishBowlByPartnerIndex().FishBowlId == 2, 10f), GameSession.Show());
	}
}
