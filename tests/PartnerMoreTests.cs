/*
 * Covers the partner room's cheer, skill and inventory actions for a new player. Each test opens
 * the room through GameSession.OpenPartnerRoom, opens one option or popup by its button, and
 * presses the control under test. RunUntil then waits for the screen to show the change, and the
 * result is confirmed through PartnerViewModel or PlayerViewModel. The two theories reuse one flow
 * for several buttons and pick the expected state from their parameters.
 */
using System.Linq;
using DorteTor;
using Xunit;

// F12 partner room, the rest: cheer level-up, skill upgrades and the partner inventory, on a new player.
[Collection("EngineHost")]
public class PartnerMoreTests
{
	[Fact]
	public void CheerLevelUpRaisesTheSelectedCheer()
	{
		string room = GameSession.OpenPartnerRoom();
		// PartnerOption opens the cheer option from the room and returns its view, under which the
		// info button is tapped.
		GameSession.Tap(GameSession.PartnerOption<PartnerCheerViewController>(room, "_partnerCheerBtn"), "_InfoBtn");
		GameSession.Press(GameSession.Wait<PartnerCheerInfoViewController>(), "_levelpUpBtn");
		Assert.True(GameSession.RunUntil(() => GameSession.Show().Contains("_cheerLevelText \"Lv 2\""), 10f), GameSession.Show());
		// The cheer with id 85001 must now hold level 2 in the view model, matching the text
		// shown.
		Assert.Equal(2, GameIoc.PartnerViewModel.GetPartnerCheerData().Single(x => x.CheerId == 85001).CheerLv);
	}

	/// <summary>
	/// Runs once for the active skill and once for the auto skill; the button decides which skill's
	/// buff is checked at the end.
	/// </summary>
	[Theory]
	[InlineData("_activeBtn")]
	[InlineData("_autoBtn")]
	public void SkillUpgradeRaisesTheSkillThenUnlocksItsBuff(string button)
	{
		string room = GameSession.OpenPartnerRoom();
		GameSession.Tap(GameSession.PartnerOption<PartnerSkillViewController>(room, "_partnerSkillBtn"), button);
		var detail = GameSession.Wait<PartnerSkillDetailViewController>();
		GameSession.Press(detail, "SkillEnhance");
		Assert.True(GameSession.RunUntil(() => GameSession.Show().Contains("CurrentLevel \"Lv 2\""), 10f), GameSession.Show());
		GameSession.Press(detail.GetComponentInChildren<PartnerSkillInfoItemViewController>(), "buttonSkillInfo");
		GameSession.Press(detail, "BuffUnlock");
		var skill = GameIoc.PartnerViewModel.GetPartnerSkill();
		// The button picks skill.Active or skill.Auto, and the first buff of that skill must
		// become unlocked within 10 seconds.
		Assert.True(GameSession.RunUntil(() => (button == "_activeBtn" ? skill.Active : skill.Auto).Buffs[0].Unlocked, 10f), GameSession.Show());
	}

	/// <summary>
	/// An empty tab stays on the inventory's default tab, and _etcBtn switches tabs first. The text
	/// is only the start of the result message, so the checked string is left open after it.
	/// </summary>
	[Theory]
	[InlineData("", "_giftOrUseBtn", "You gave the ")]
	[InlineData("", "_sellBtn", "Sold.")]
	[InlineData("_etcBtn", "_giftOrUseBtn", "You used the ")]
	public void InventoryItemIsGivenSoldOrUsed(string tab, string button, string text)
	{
		string room = GameSession.OpenPartnerRoom();
		GameSession.Tap(room + "/_partnerMainmenuVc/_inventoryBtn");
		var inventory = GameSession.Wait<Partner_PopupInventory>();
		if (tab != "") GameSession.Tap(inventory, tab);
		GameSession.Press(inventory.GetComponentInChildren<PartnerInvenClothOrEtcViewController>(), button);
		GameSession.Press(GameSession.Wait<PartnerRoomPopupViewController>(), "_okBtn");
		var result = GameSession.Wait<PartnerResultPopupViewController>();
		Assert.Contains("_InfoText \"" + text, GameSession.Show());
		GameSession.Press(result, "_okBtn");
		var partner = GameIoc.PartnerViewModel;
		// A sale pays coins up to 10010. Giving from the default tab unlocks partner item 71003,
		// and using the etc item adds partner 70003.
		if (text == "Sold.") Assert.Equal(10010, GameIoc.PlayerViewModel.GetCoin());
		else Assert.True(tab == "" ? partner.IsUnlockedPartnerItem(71003) : partner.GetPartners().Any(x => x.PartnerIndex == 70003));
	}
}
