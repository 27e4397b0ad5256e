/*
 * Keeps the player's counters and consumable balances as UniRx IntReactiveProperty values, so
 * subscribers react to each change. UpdatePlayer takes a server player record and spreads it out.
 * Level, exp, tier, bag and nickname go to the data manager, and grade goes to the profile view
 * model. Currencies and hooks go into the consumable dictionary. The hook-full local push is then
 * removed and, when IsMaxHook on GameIoc.PlayerViewModel is false, scheduled again. The typed
 * consumable helpers all funnel into SetConsumeItem, AddConsumeItem or GetConsumeItemCount, which
 * look the item up in _consumeDict and do nothing, or return 0, for an absent key.
 */
using System;
using System.Collections.Generic;
using UniRx;
// ReSharper disable InconsistentNaming

namespace DorteTor {
public class PlayerViewModel {
	public readonly UniRx.IntReactiveProperty WatchIndex;         //관전 우편 인덱스
	public readonly UniRx.IntReactiveProperty MailCount;          //우편 수
	public readonly UniRx.IntReactiveProperty MissionRewardCount; //미션 보상 수
	public readonly UniRx.IntReactiveProperty PartnerFishingResultCount;     //파트너 낚시 결과 수
	public readonly UniRx.IntReactiveProperty FishCollectionRewardCount; //도감보상 수

	/// <summary>
	/// Seeded in the constructor with seven consumables, each starting at 0; any other enum value
	/// hits the ContainsKey guards below.
	/// </summary>
	public readonly Dictionary<BaseFrame.BF_Enum.eConsumeItem, UniRx.IntReactiveProperty> _consumeDict;
	public readonly UniRx.IntReactiveProperty MaxHook;			//최대 낚시바늘 개수
	/// <summary>
	/// The moment the next hook charge completes, set in UpdatePlayer as the current time plus
	/// hook_charge_remain seconds.
	/// </summary>
	public DateTime hookChargeTime = new DateTime();
	public int hookChargeRemainTime = 0;

	public PlayerViewModel() {
		WatchIndex = new UniRx.IntReactiveProperty();
		MailCount = new UniRx.IntReactiveProperty();
		MissionRewardCount = new UniRx.IntReactiveProperty();
		PartnerFishingResultCount = new UniRx.IntReactiveProperty();
		FishCollectionRewardCount = new UniRx.IntReactiveProperty();
		// MaxHook starts at 0, so IsMaxHook stays true while hooks are at least 0 and no larger
		// maximum is assigned, and UpdatePlayer then schedules no hook push.
		MaxHook = new UniRx.IntReactiveProperty(0);

		_consumeDict = new Dictionary<BaseFrame.BF_Enum.eConsumeItem, UniRx.IntReactiveProperty>() {
			{ BaseFrame.BF_Enum.eConsumeItem.Hook, new UniRx.IntReactiveProperty(0) },
			{ BaseFrame.BF_Enum.eConsumeItem.Coin, new UniRx.IntReactiveProperty(0) },
			{ BaseFrame.BF_Enum.eConsumeItem.Coral, new UniRx.IntReactiveProperty(0) },
			{ BaseFrame.BF_Enum.eConsumeItem.Pearl, new UniRx.IntReactiveProperty(0) },
			{ BaseFrame.BF_Enum.eConsumeItem.FriendShip, new UniRx.IntReactiveProperty(0) },
			{ BaseFrame.BF_Enum.eConsumeItem.Cash, new UniRx.IntReactiveProperty(0) },
			{ BaseFrame.BF_Enum.eConsumeItem.Exp, new UniRx.IntReactiveProperty(0) },
		};

	}

	/// <summary>
	/// Assigning Value pushes the new number to subscribers; UniRx skips the notification when the
	/// value is unchanged.
	/// </summary>
	public void SetWatchIndex(int _watchIndex) { WatchIndex.Value = _watchIndex; }
	public void SetMailCount(int _count) { MailCount.Value = _count; }
	public void SetMissionRewardCount(int _missionRewardCount) { MissionRewardCount.Value = _missionRewardCount; }
	public void SetFishCollectionRewardCount(int _count) { FishCollectionRewardCount.Value = _count; }
	public void SetPartnerFishingResultCount(int _count) { PartnerFishingResultCount.Value = _count; }

	public void UpdatePlayer(DorteTor.Service.Param.Player player) {
		BF_Singleton<BaseFrame.BF_DataManager>.Instance.playerData.SetPlayerLevel(player.level);
		BF_Singleton<BaseFrame.BF_DataManager>.Instance.playerData.SetPlayerTotalExp(player.exp);
		BF_Singleton<BaseFrame.BF_DataManager>.Instance.playerData.SetPlayerTier(player.tier);

		DorteTor.MyProfileViewModel myProfileViewModel = GameIoc.ViewModel.GetInstance<DorteTor.MyProfileViewModel>();

		myProfileViewModel.SetGradeLevel(player.grade);
		myProfileViewModel.SetGradeTotalExp(player.grade_exp);

		BF_Singleton<BaseFrame.BF_DataManager>.Instance.playerData.SetInventorySlotCount(player.bag_size);
		BF_Singleton<BaseFrame.BF_DataManager>.Instance.playerData.SetInventorySlotAddTimes(player.bag_count);

		//낚시바늘 충전 남은 시간
		hookChargeRemainTime = player.hook_charge_remain;
		// Example: hook_charge_remain 90 gives a time 90 seconds after this call, while
		// hookChargeRemainTime keeps the raw 90.
		hookChargeTime = BF_Util.GetNowDateTime().AddSeconds(player.hook_charge_remain);

		SetCoin(player.coin);
		SetPearl(player.pearl);
		SetCoral(player.coral);
		// Hooks are set before the IsMaxHook check below, so the check sees the fresh count when
		// GameIoc.PlayerViewModel is this instance.
		SetHook(player.hook);

		BF_Singleton<BaseFrame.BF_DataManager>.Instance.playerData.SetUserNickName(player.nickname);
		// Any hook push left from an earlier call is removed first, so a full hook stock ends with
		// no push scheduled.
		BaseFrame.PlatformService.Adbrix.UnregisterLocalPush(BaseFrame.ADBRIX_LOCALPUSH_EVENT_TYPE.Hook);

		if(!GameIoc.PlayerViewModel.IsMaxHook()) {
			int maxHook = GameIoc.PlayerViewModel.MaxHook.Value;
			int currHook = player.hook;
			// The delay sums hook_charge_remain for the next hook and HOOK_CHARGE_TIME for each
			// further missing hook; with maxHook 10 and hook 7, this is 2 charge periods plus
			// hook_charge_remain.
			int diffHookStock = (maxHook - (currHook + 1)) * BaseFrame.BF_Define.HOOK_CHARGE_TIME;
			int sendTime = diffHookStock + player.hook_charge_remain;
			string message = BF_Singleton<BaseFrame.BF_Localization>.Instance.GetText("Push_Hook_Full", BaseFrame.eTextCategory.Push);
			BaseFrame.PlatformService.Adbrix.RegisterLocalPush(message, sendTime, BaseFrame.ADBRIX_LOCALPUSH_EVENT_TYPE.Hook);
		}
	}

	#region ConsumeItem
	public void SetConsumeItem(BaseFrame.BF_Enum.eConsumeItem item, int amount) {
		if(_consumeDict.ContainsKey(item)) {
			_consumeDict[item].Value = amount;
		}
	}

	/// <summary>
	/// The int overloads cast without validation; an int that is not a dictionary key makes Set and
	/// Add do nothing and makes Get return 0.
	/// </summary>
	public void SetConsumeItem(int item, int amount) {
		SetConsumeItem((BaseFrame.BF_Enum.eConsumeItem)item, amount);
	}

	public void AddConsumeItem(BaseFrame.BF_Enum.eConsumeItem item, int amount) {
		if(_consumeDict.ContainsKey(item)) {
			UniRx.IntReactiveProperty property = _consumeDict[item];
			// No lower bound is applied, so a negative amount subtracts and can take the balance
			// below zero.
			property.Value = property.Value + amount;
		}
	}

	public void AddConsumeItem(int item, int amount) {
		AddConsumeItem((BaseFrame.BF_Enum.eConsumeItem)item, amount);
	}

	public int GetConsumeItemCount(BaseFrame.BF_Enum.eConsumeItem item) {
		return _consumeDict.ContainsKey(item) ? _consumeDict[item].Value : 0;
	}

	public int GetConsumeItemCount(int item) {
		return GetConsumeItemCount((BaseFrame.BF_Enum.eConsumeItem)item);
	}

	/// <summary>
	/// True when the balance covers amount: coin 100 against amount 100 gives true and 101 gives
	/// false; an absent item counts as 0.
	/// </summary>
	public bool CompareConsumeItemCount(BaseFrame.BF_Enum.eConsumeItem item, int amount) {
		int currAmount = GetConsumeItemCount(item);
		return amount <= currAmount;
	}

	public bool CompareConsumeItemCount(int item, int amount) {
		int currAmount = GetConsumeItemCount(item);
		return amount <= currAmount;
	}
	#endregion


	public void SetCoin(int _value) { SetConsumeItem(BaseFrame.BF_Enum.eConsumeItem.Coin, _value); }
	public void AddCoin(int _add) { AddConsumeItem(BaseFrame.BF_Enum.eConsumeItem.Coin, _add); }
	public int GetCoin() { return GetConsumeItemCount(BaseFrame.BF_Enum.eConsumeItem.Coin); }

	public void SetPearl(int _value) { SetConsumeItem(BaseFrame.BF_Enum.eConsumeItem.Pearl, _value); }
	public void AddPearl(int _add) { AddConsumeItem(BaseFrame.BF_Enum.eConsumeItem.Pearl, _add); }
	public int GetPearl() { return GetConsumeItemCount(BaseFrame.BF_Enum.eConsumeItem.Pearl); }

	public void SetCoral(int _value) { SetConsumeItem(BaseFrame.BF_Enum.eConsumeItem.Coral, _value); }
	public void AddCoral(int _add) { AddConsumeItem(BaseFrame.BF_Enum.eConsumeItem.Coral, _add); }
	public int GetCoral() { return GetConsumeItemCount(BaseFrame.BF_Enum.eConsumeItem.Coral); }

	public void SetHook(int _value) { SetConsumeItem(BaseFrame.BF_Enum.eConsumeItem.Hook, _value); }
	public void AddHook(int _add) { AddConsumeItem(BaseFrame.BF_Enum.eConsumeItem.Hook, _add); }
	public int GetHook() { return GetConsumeItemCount(BaseFrame.BF_Enum.eConsumeItem.Hook); }

	//낚싯바늘 최대치 여부
	public bool IsMaxHook()
	{
		return (MaxHook.Value <= GetHook());
	}

	/// <summary>
	/// Each call wraps the live property in a new read-only view; absent items give null, so
	/// callers must check before subscribing.
	/// </summary>
	public UniRx.ReadOnlyReactiveProperty<int> GetConsumeItemReactive(BaseFrame.BF_Enum.eConsumeItem item) {
		return _consumeDict.ContainsKey(item) ? _consumeDict[item].ToReadOnlyReactiveProperty() : null;
	}
	

}
}
