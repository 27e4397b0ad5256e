/*
 * Tests the fish tank screen by driving the running game. Each test boots a player past the story,
 * opens the screen from the lobby and taps controls by their paths. It then checks the screen's
 * text dump or FishTankViewModel. Open must run first in every test because it sets Ui, the root
 * that later tap paths build on. Until holds the test until a server answer has changed the model.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using BaseFrame;
using DorteTor;
using Xunit;

// F11 fish tank, from the lobby's button: tank 1 holds fish 101 (growing) and 102 (full grown), tank 2 is owned, tank 3 is for sale.
[Collection("EngineHost")]
public class FishTankTests
{
	/// <summary>
	/// Set by each Open; it carries the path as PathOf returns it, quoted if the path has spaces.
	/// </summary>
	static string Ui;

	/// <summary>
	/// Looked up on every read instead of stored, so each test sees the container's instance from
	/// its own start.
	/// </summary>
	static FishTankViewModel Model { get { return GameIoc.ViewModel.GetInstance<FishTankViewModel>(); } }

	static string Open()
	{
		GameSession.BootPastTheStory();
		GameSession.Tap(GameSession.Lobby + "/MenuObj/_fishTankButton");
		// Up to ten seconds of frames for the screen to become visible; on failure the message is
		// the screen dump.
		Assert.True(GameSession.RunUntil(() => GameSession.Find<FishTank_Ui>()?.IsVisible == true, 10f), GameSession.Show());
		Ui = GameSession.PathOf(GameSession.Find<FishTank_Ui>());
		return GameSession.Show();
	}

	// The server answers in real time, the frames run faster.
	static string Until(System.Func<bool> done)
	{
		Assert.True(GameSession.RunUntil(done, 60f), GameSession.Show());
		// One more second of frames lets result messages reach the screen before it is dumped.
		GameSession.RunUntil(() => false, 1f);
		return GameSession.Show();
	}

	/// <summary>
	/// Tanks are numbered from 1 while the list cells count from 0: slotFishTank0 is tank 1,
	/// slotFishTank1 is tank 2 and slotFishTank2 is tank 3.
	/// </summary>
	static int FishIn(int tank) { return Model.GetFishCountForFishTank(tank); }

	[Fact]
	public void TankListShowsTanksAndFishAndEntersAnotherTank()
	{
		string screen = Open();
		// Tank 1 holds 2 fish in 10 slots.
		Assert.Contains("textFishCount \"2/10\"", screen);
		Assert.Contains("textBuyCost \"100\"", screen);
		Assert.Contains("textName \"Bluegill\"", screen);
		Assert.Contains("textName \"Rainbow Trout\"", screen);
		screen = GameSession.Tap(Ui + "/FishTankList/Content/slotFishTank1/_enterButton");
		Assert.Contains("_fishTankNameLabel \"Coral Tank\"", screen);
		Assert.DoesNotContain("Bluegill", screen);
		// After entering tank 2, which has no fish, sell-all finds nothing to sell.
		Assert.Contains("There are no fish to sell.", GameSession.Tap(Ui + "/FishTankList/_sellAllFishButton"));
	}

	[Fact]
	public void SelectingAFishShowsItsDetail()
	{
		Open();
		// Cell 1 is fish 102, which is full grown, so it has no time left to count.
		string screen = GameSession.Tap(Ui + "/FishList/Content/slot1/Fish/_selectButton");
		Assert.Contains("_fishNameLabel \"Rainbow Trout\"", screen);
		Assert.Contains("_remainTimeLabel \"MAX\"", screen);
	}

	// Fish 101 is full grown in 2099: its time left counts whole days in the hours.
	[Fact]
	public void AGrowingFishShowsAllItsTimeLeft()
	{
		Open();
		string screen = GameSession.Tap(Ui + "/FishList/Content/slot0/Fish/_selectButton");
		// The expected hours use the same clock the screen reads; the cast drops the fraction, and
		// only the hours and the colon are matched.
		int hours = (int)(Model.GetHaveFishInfo(101).maxGrowthTime - BF_Util.GetNowDateTime(true)).TotalHours;
		Assert.Contains("_remainTimeLabel \"" + hours + ":", screen);
	}

	[Fact]
	public void LockingAFishBlocksSellingIt()
	{
		Open();
		GameSession.Tap(Ui + "/FishList/Content/slot0/Fish/_selectButton");
		GameSession.Tap(Ui + "/FishDetail/_lockButton");
		string screen = Until(() => Model.GetHaveFishInfo(101).isLock);
		Assert.Contains("_sellButton [button, not interactable]", screen);
		// The locked fish is left out of the count, so sell-all offers 1 fish instead of 2.
		Assert.Contains("Sell the 1 fish of this tank.", GameSession.Tap(Ui + "/FishTankList/_sellAllFishButton"));
		GameSession.Tap(GameSession.Wait<Popup_FishTankSellFish>(), "_okButton");
		Until(() => FishIn(1) == 1);
		// The sale took fish 102, and the locked fish 101 stays.
		Assert.NotNull(Model.GetHaveFishInfo(101));
	}

	[Fact]
	public void SellingOneFishTakesItOut()
	{
		Open();
		GameSession.Tap(Ui + "/FishList/Content/slot0/Fish/_selectButton");
		Assert.Contains("_nameLabel \"Bluegill\"", GameSession.Tap(Ui + "/FishDetail/_sellButton"));
		GameSession.Tap(GameSession.Wait<Popup_FishTankSellFish>(), "_okButton");
		string screen = Until(() => Model.GetHaveFishInfo(101) == null);
		Assert.Contains("The fish were sold.", screen);
	}

	[Fact]
	public void MovingAFishPutsItInTheOtherTank()
	{
		Open();
		GameSession.Tap(Ui + "/FishList/Content/slot0/Fish/_selectButton");
		GameSession.Tap(Ui + "/FishDetail/_changeFishTankButton");
		// Unit002 is the row for tank 2, which is owned.
		GameSession.Tap(GameSession.Wait<Popup_FishTankChange>(), "List/FishTankChangeListUnit002/BtnChange");
		string screen = Until(() => FishIn(2) == 1);
		Assert.Contains("The fish moved to the other tank.", screen);
	}

	[Fact]
	public void SellingFullGrownFishLeavesTheGrowingOne()
	{
		Open();
		Assert.Contains("Sell the 1 full-grown fish.", GameSession.Tap(Ui + "/FishTankList/_sellMaxGrowthFishButton"));
		GameSession.Tap(GameSession.Wait<Popup_FishTankSellFish>(), "_okButton");
		Until(() => FishIn(1) == 1);
		// Only fish 102 was full grown, so fish 101 is the one left.
		Assert.Equal(101, Model.GetFishListForFishTank(1).Single().id);
	}

	[Fact]
	public void SellingAllFishEmptiesTheTank()
	{
		Open();
		Assert.Contains("Sell the 2 fish of this tank.", GameSession.Tap(Ui + "/FishTankList/_sellAllFishButton"));
		GameSession.Tap(GameSession.Wait<Popup_FishTankSellFish>(), "_okButton");
		Until(() => FishIn(1) == 0);
	}

	[Fact]
	public void BuyingATankOpensIt()
	{
		Open();
		Assert.Contains("Text_FishTankName \"Reef Tank\"", GameSession.Tap(Ui + "/FishTankList/Content/slotFishTank2/_buyButton"));
		GameSession.Tap(GameSession.Wait<Popup_FishTankBuy>(), "Button_Ok");
		string screen = Until(() => Model.GetFishTankInfo(3).isOpen);
		Assert.Contains("You bought a new tank.", screen);
	}

	[Fact]
	public void BuyingASlotGrowsTheTank()
	{
		Open();
		Assert.Contains("Text_Cost \"10\"", GameSession.Tap(Ui + "/FishTankList/Content/slotFishTank0/_addSlotButton"));
		GameSession.Tap(GameSession.Wait<Popup_FishTankSlotBuy>(), "Button_Ok");
		string screen = Until(() => Model.GetFishTankInfo(1).slotExtendCount == 1);
		// One slot purchase takes tank 1 from 10 to 12 slots, with the same 2 fish.
		Assert.Contains("textFishCount \"2/12\"", screen);
		Assert.Contains("A slot was added.", screen);
	}

	[Fact]
	public void SwitchingTheFeaturedTank()
	{
		Open();
		GameSession.Tap(Ui + "/FishTankList/Content/slotFishTank1/_representButton");
		// Cell 1's button features tank 2.
		Until(() => Model.GetRepresentFishTankInfo().index == 2);
	}

	[Fact]
	public void BuffsViewListsTheTankBuffs()
	{
		Open();
		string screen = GameSession.Tap(Ui + "/_buffDescOpenButton");
		Assert.Contains("Fish grow 10% faster", screen);
		Assert.Contains("Fish sell for 20% more", screen);
	}

	[Fact]
	public void BackKeyReturnsToTheLobby()
	{
		Open();
		// The contents tutorial popup that opens with the screen is closed by sending its close
		// method, and then Escape goes back to the lobby.
		GameSession.Send(GameSession.Wait<Popup_ContentsTutorial>(), "OnBtnClose");
		GameSession.Command("key Escape");
		GameSession.WaitForLobby();
	}
}
