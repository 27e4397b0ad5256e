using System.Linq;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// F12 partner room, the rest: cheer level-up, skill upgrades and the partner inventory, on a new player.
[Collection("EngineHost")]
public class PartnerMoreTests
{
	static string Room;

	static void OpenRoom()
	{
		GameSession.BootPastTheStory();
		GameSession.Tap(GameSession.PathOf(GameSession.Find<LobbyViewController>()) + "/PartnerMenuObj/_partnerButton");
		Assert.True(GameSession.RunUntil(() => GameSession.Find<PartnerViewController>()?.IsVisible == true, 10f), GameSession.Show());
		Room = GameSession.PathOf(GameSession.Find<PartnerViewController>());
	}

	static void Press(Component on, string button)
	{
		var b = on.transform.Find(button).GetComponent<Button>();
		Assert.True(b.interactable, button + " disabled\n" + GameSession.Show());
		b.onClick.Invoke();
	}

	static T Option<T>(string button) where T : Component
	{
		GameSession.Tap(Room + "/_partner3dObjVc/_partnerClickBtn");
		GameSession.Tap(Room + "/_partner3dObjVc/_partnerOptionObj/" + button);
		return GameSession.Wait<T>();
	}

	[Fact]
	public void CheerLevelUpRaisesTheSelectedCheer()
	{
		OpenRoom();
		GameSession.Tap(GameSession.PathOf(Option<PartnerCheerViewController>("_partnerCheerBtn")) + "/_InfoBtn");
		Press(GameSession.Wait<PartnerCheerInfoViewController>(), "_levelpUpBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Show().Contains("_cheerLevelText \"Lv 2\""), 10f), GameSession.Show());
		Assert.Equal(2, GameIoc.PartnerViewModel.GetPartnerCheerData().Single(x => x.CheerId == 85001).CheerLv);
	}

	[Theory]
	[InlineData("_activeBtn")]
	[InlineData("_autoBtn")]
	public void SkillUpgradeRaisesTheSkillThenUnlocksItsBuff(string button)
	{
		OpenRoom();
		GameSession.Tap(GameSession.PathOf(Option<PartnerSkillViewController>("_partnerSkillBtn")) + "/" + button);
		var detail = GameSession.Wait<PartnerSkillDetailViewController>();
		Press(detail, "SkillEnhance");
		Assert.True(GameSession.RunUntil(() => GameSession.Show().Contains("CurrentLevel \"Lv 2\""), 10f), GameSession.Show());
		Press(detail.GetComponentInChildren<PartnerSkillInfoItemViewController>(), "buttonSkillInfo");
		Press(detail, "BuffUnlock");
		var skill = GameIoc.PartnerViewModel.GetPartnerSkill();
		Assert.True(GameSession.RunUntil(() => (button == "_activeBtn" ? skill.Active : skill.Auto).Buffs[0].Unlocked, 10f), GameSession.Show());
	}

	[Theory]
	[InlineData("", "_giftOrUseBtn", "PartnerPopupMsg_Gift")]
	[InlineData("", "_sellBtn", "Sold.")]
	[InlineData("_etcBtn", "_giftOrUseBtn", "PartnerPopupMsg_Use")]
	public void InventoryItemIsGivenSoldOrUsed(string tab, string button, string text)
	{
		OpenRoom();
		GameSession.Tap(Room + "/_partnerMainmenuVc/_inventoryBtn");
		var inventory = GameSession.Wait<Partner_PopupInventory>();
		if (tab != "") GameSession.Command("tap " + GameSession.PathOf(inventory) + "/" + tab);
		Press(inventory.GetComponentInChildren<PartnerInvenClothOrEtcViewController>(), button);
		Press(GameSession.Wait<PartnerRoomPopupViewController>(), "_okBtn");
		var result = GameSession.Wait<PartnerResultPopupViewController>();
		Assert.Contains("_InfoText \"" + text, GameSession.Show());
		Press(result, "_okBtn");
		var partner = GameIoc.PartnerViewModel;
		if (text == "Sold.") Assert.Equal(10010, GameIoc.PlayerViewModel.GetCoin());
		else Assert.True(tab == "" ? partner.IsUnlockedPartnerItem(71003) : partner.GetPartners().Any(x => x.PartnerIndex == 70003));
	}
}
