/*
 * Keeps the client-side list of fish tanks and owned fish in step with server replies, and works
 * out tank capacity, growth and sale proceeds from table data. The constructor seeds one tank
 * entry per tb_FishTank row. The Request methods send a service call, and only their OnSuccess
 * callbacks change local state, through UpdateFishTank, UpdateHaveFishes, AddHaveFish,
 * ChangeFishTank and RemoveHaveFish. Capacity and sale queries read the two lists together with
 * TableData, which joins fish to tanks by fishTankIndex. Prices add up buffs from every open tank
 * and scale by elapsed growth time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;

namespace DorteTor
{
	public class FishTankViewModel
	{
		/// <summary>
		/// One entry per table row, in table order. Entries are never added or removed after
		/// construction, so index 0 stays the first table row.
		/// </summary>
		private List<FishTankInfo> _fishTankList;
		private List<HaveFishInfo> _haveFishList;

		/// <summary>
		/// Raw sums of the table buff values over open tanks, refreshed by UpdateBuffEffect. Unlike
		/// GetBuffGainCurrencyIncrease, these are not divided by 100.
		/// </summary>
		private float _increaseGainCurrency;
		private float _increaseGrowthSpeed;

		public FishTankViewModel()
		{
			_fishTankList = new List<FishTankInfo>(5);
			_haveFishList = new List<HaveFishInfo>(20);

			_fishTankList.Clear();
			// 첫번째 어항은 기본으로 가진채로 시작한다.
			_fishTankList.AddRange(tb_FishTank.Objects.Select(x => new FishTankInfo
			{
				index = x.Index,
				setFishIndex = x.SetFishIndex
			}));

			// Needs at least one tb_FishTank row, since index 0 is read here.
			SetOpenFishTank(_fishTankList[0].index);
			_fishTankList[0].isRepresent = true;
		}

		///////////////////////////////////////////////////////////////////////////////////////////////////////
		// 서버와 통신 관련 부분
		///////////////////////////////////////////////////////////////////////////////////////////////////////

		public void UpdateFishTanks(List<Aquarium> aquariums)
		{
			foreach (var aquarium in aquariums)
			{
				// UpdateFishTank already sets the tank open, sets slotExtendCount and recomputes
				// buffs for each aquarium, so buffs are recalculated once per element.
				UpdateFishTank(aquarium);
				SetOpenFishTank(aquarium.aquarium_idx);
				var fishTank = GetFishTankInfo(aquarium.aquarium_idx);
				if (fishTank != null)
				{
					fishTank.slotExtendCount = aquarium.extend;
				}
			}
		}

		public void UpdateFishTank(Aquarium _aquarium)
		{
			// Aquarium indexes with no matching table row are ignored for the tank fields, but
			// buffs are still recomputed.
			var fishTank = _fishTankList.Find(x => x.index == _aquarium.aquarium_idx);
			if (fishTank != null)
			{
				fishTank.isOpen = true;
				fishTank.slotExtendCount = _aquarium.extend;
				fishTank.maxSlotCount = _aquarium.slot_count;
				fishTank.nowFishCount = _aquarium.cur_count;
				// The server's selected flag overwrites isRepresent on this tank only, so other
				// tanks keep their flags until they are updated too.
				fishTank.isRepresent = _aquarium.selected;
			}
			UpdateBuffEffect();
		}

		private void UpdateBuffEffect()
		{
			// Both sums read this lazy query again, so they always reflect the isOpen flags at the
			// time of the call.
			IEnumerable<FishTankInfo> openFishTanks = from x in _fishTankList where x.isOpen select x;
			var fishTankDatas = from x in openFishTanks select tb_FishTank.Manager.GetItemByIndex(x.index);

			_increaseGrowthSpeed = fishTankDatas.Where(x => x.FishtankBuffType == FishTankBuffType.GrowthSpeedIncrease).Sum(x => x.FishtankBuffValue);
			_increaseGainCurrency = fishTankDatas.Where(x => x.FishtankBuffType == FishTankBuffType.GainCurrencyIncrease).Sum(x => x.FishtankBuffValue);
		}

		public List<FishTankInfo> GetFishTankInfoList()
		{
			return _fishTankList;
		}

		public List<HaveFishInfo> GetHaveFishList()
		{
			return _haveFishList;
		}

		public WaitForResponse RequestMoveFish(int fishIndex, int nowAquariumIndex, int newAquariumIndex)
		{
			var service = MoveFishService.Spawn();
			service.Context.user_fish_idx = fishIndex;
			service.Context.cur_aquarium_idx = nowAquariumIndex;
			service.Context.new_aquarium_idx = newAquariumIndex;

			// Local fish state changes only when the server reports success; a failed move leaves
			// the fish in its old tank.
			return service.Request()
				.OnSuccess(res => ChangeFishTank(res.fish));
		}

		public WaitForResponse RequestBuyAquarium(int aquariumIndex)
		{
			var service = BuyAquariumService.Spawn();
			service.Context.aquarium_idx = aquariumIndex;

			return service.Request()
				.OnSuccess(res =>
				{
					GameIoc.PlayerViewModel.UpdatePlayer(res.player);
					UpdateFishTank(res.aquarium);
					// Buying a tank replaces the whole owned-fish list with the server's list.
					UpdateHaveFishes(res.fishes);

                    var tb_fishtank = TableData.Instance.GetFishTank(aquariumIndex);
                    PlatformService.Facebook.LogEvent(eFacebookEventType.Fishtank, eFacebookEventParam.Fishtank_Buy, tb_fishtank.EventName);
                });
		}

		public WaitForResponse RequestBuyAquariumSlot(int aquariumIndex)
		{
			var service = BuyAquariumSlotService.Spawn();
			service.Context.aquarium_idx = aquariumIndex;

			return service.Request()
				.OnSuccess(res =>
				{
					GameIoc.PlayerViewModel.UpdatePlayer(res.player);
					UpdateFishTank(res.aquarium);

					PlatformService.Facebook.LogEvent(eFacebookEventType.Fishtank, eFacebookEventParam.Fishtank_Slot_Buy, res.aquarium.aquarium_idx);
				});
		}

		public WaitForResponse RequestCaughtFishPut()
		{
			var service = CaughtFishPutService.Spawn();

			return service.Request()
				.OnSuccess(res =>
				{
					GameIoc.PlayerViewModel.UpdatePlayer(res.player);
					var fish = res.fish;
					// The caught fish is added from the reply, with no duplicate check against
					// existing ids.
					AddHaveFish(fish);
				});

		}


		private void ChangeFishTank(Fish fish)
		{
			var haveFish = GetHaveFishInfo(fish.idx);
			// Looks the fish up by its server id (idx), not by its table index, and moves it by
			// rewriting fishTankIndex. The fish's tank membership comes only from this field.
			haveFish.fishTankIndex = fish.aquarium_idx;

			// Takes growth start from start_time, as AddHaveFish does.
			haveFish.startGrowthTime = BF_Util.GetDateTimeCheck(fish.start_time);
			haveFish.maxGrowthTime = BF_Util.GetDateTimeCheck(fish.max_time);
		}


		///////////////////////////////////////////////////////////////////////////////////////////////////////
		// 서버와 통신 관련 부분
		///////////////////////////////////////////////////////////////////////////////////////////////////////


		public void SetRepresentFishTank(int _fishTankIndex)
		{
			// The matching tank gets true and every other tank gets false, so at most one tank is
			// representative. An unknown index clears all of them.
			for (int i = 0; i < _fishTankList.Count; i++)
			{
				if (_fishTankList[i].index == _fishTankIndex)
				{
					_fishTankList[i].isRepresent = true;
				}
				else
				{
					_fishTankList[i].isRepresent = false;
				}
			}
		}
		public void SetOpenFishTank(int _fishTankIndex)
		{
			var fishTank = _fishTankList.Find(x => x.index == _fishTankIndex);
			if (fishTank != null)
			{
				fishTank.isOpen = true;
			}
		}
		public FishTankInfo GetFishTankInfo(int _fishTankIndex)
		{
			return _fishTankList.Find(x => x.index == _fishTankIndex);
		}
		public void AddFishTankSlot(FishTankInfo _fishTankInfo)
		{
			// Changes only the local counter; no request is sent.
			_fishTankInfo.slotExtendCount++;
		}
		public void AddFishTankSlot(int _fishTankIndex)
		{
			var fishTankInfo = GetFishTankInfo(_fishTankIndex);
			if (fishTankInfo == null)
			{
				return;
			}
			else
			{
				fishTankInfo.slotExtendCount++;
			}
		}
		public int GetFishTankSlotCount(FishTankInfo _fishTank)
		{
			// Capacity is the first FishtankSlot entry plus a fixed step per extension. With a
			// first entry of 4 and two extensions, the result is 4 + 2 ×
			// OPEN_SLOT_COUNT_FOR_FISH_TANK.
			return TableData.Instance.GetFishTank(_fishTank.index).FishtankSlot[0] + (_fishTank.slotExtendCount * BF_Define.OPEN_SLOT_COUNT_FOR_FISH_TANK);
		}

		public FishTankInfo GetEmptyFishTank()
		{
			// Prefers the representative tank. After that it takes the first open tank in list
			// order whose fish count is below its capacity, and returns null when every open tank
			// is full.
			FishTankInfo repFishTank = GetRepresentFishTankInfo();
			if (CheckExistEmptySlotFishTank(repFishTank))
			{
				return repFishTank;
			}
			for (int i = 0; i < _fishTankList.Count; i++)
			{
				if (repFishTank.index != _fishTankList[i].index)
				{
					if (_fishTankList[i].isOpen)
					{
						int fishCount = GetFishCountForFishTank(_fishTankList[i].index);
						int slotCount = GetFishTankSlotCount(_fishTankList[i]);
						if (fishCount < slotCount)
						{
							return _fishTankList[i];
						}
					}
				}
			}
			return null;
		}

		public FishTankInfo GetRepresentFishTankInfo()
		{
			var repFishTank = _fishTankList.Find(x => x.isRepresent == true);
			if (repFishTank == null)
			{
				return null;
			}
			return repFishTank;
		}
		public bool CheckExistEmptyFishTank()
		{
			bool result = true;
			FishTankInfo emptyFishTank = GetEmptyFishTank();
			if (emptyFishTank == null)
			{
				result = false;
			}
			return result;
		}
		public bool CheckExistEmptySlotFishTank(FishTankInfo _fishTankInfo)
		{
			bool result = false;
			int fishCountForFishTank = GetFishCountForFishTank(_fishTankInfo.index);
			int fishTankSlotCount = GetFishTankSlotCount(_fishTankInfo);
			// A tank counts as having room only while strictly below capacity; a tank exactly at
			// capacity is full.
			result = fishCountForFishTank < fishTankSlotCount;
			return result;
		}
		public void SetFishTankUnSelectedSlotAllFish(int _fishTankIndex)
		{
			List<HaveFishInfo> fishList = GetFishListForFishTank(_fishTankIndex);
			for (int i = 0; i < fishList.Count; i++)
			{
				fishList[i].isSelectedFishTankSlot = false;
			}
		}
		public void UpdateHaveFishes(List<Fish> fishes)
		{
			// Replaces the list rather than merging, so fish missing from the reply are dropped.
			_haveFishList.Clear();
			fishes.ForEach(AddHaveFish);
		}
		public void AddHaveFish(Fish fish)
		{
			int fishIndex = fish.fish_idx;
			var fishTable = TableData.Instance.GetFish(fishIndex);
			// Converts the server record into a HaveFishInfo. The three timestamps go through
			// BF_Util.GetDateTimeCheck, and isBoss comes from the fish table rather than the
			// server.
			HaveFishInfo fishInfo = new HaveFishInfo(fishIndex, fish.fish_length, fish.coin)
			{
				id = fish.idx,
				fishTankIndex = fish.aquarium_idx,
				catchedTime = BF_Util.GetDateTimeCheck(fish.created),
				startGrowthTime = BF_Util.GetDateTimeCheck(fish.start_time),
				maxGrowthTime = BF_Util.GetDateTimeCheck(fish.max_time),
				isBoss = fishTable.IsBoss(),
				isLock = fish.is_lock,
				maxGrowthCoin = fish.max_growth_coin
			};
			_haveFishList.Add(fishInfo);

		}
		public HaveFishInfo GetHaveFishInfo(long _Uid)
		{
			HaveFishInfo fishInfo = _haveFishList.Find(x => x.id == _Uid);
			if (fishInfo != null)
			{
				return fishInfo;
			}
			return null;
		}
		public void ClearHaveFishList()
		{
			_haveFishList.Clear();
		}

		public void RemoveHaveFishs(IEnumerable<HaveFishInfo> fishInfos)
		{
			fishInfos.ForEach(RemoveHaveFish);
		}

		public void RemoveHaveFish(HaveFishInfo fishInfo)
		{
			_haveFishList.Remove(fishInfo);
		}

		private void DebugLogHaveFishList()
		{
			for (int i = 0; i < _haveFishList.Count; i++)
			{
			}
		}

		public bool IsMaxGrowthFish(HaveFishInfo _haveFishInfo)
		{
			DateTime currentServerTime = BF_Util.GetNowDateTime(true);
			// A fish whose max time equals the current time already counts as fully grown.
			return _haveFishInfo.maxGrowthTime <= currentServerTime;
		}

		public List<HaveFishInfo> GetFishListForFishTank(int _fishTankIndex)
		{
			return _haveFishList.FindAll(x => x.fishTankIndex == _fishTankIndex);
		}
		public List<HaveFishInfo> GetMaxGrowthFishListForFishTank(int _fishTankIndex)
		{
			return _haveFishList.FindAll(x => x.fishTankIndex == _fishTankIndex && IsMaxGrowthFish(x));
		}

		public int GetFishCountForFishTank(int _fishTankIndex)
		{
			// Counts every fish whose fishTankIndex matches, locked or not, so locked fish still
			// take up capacity.
			var fishList = _haveFishList.FindAll(x => x.fishTankIndex == _fishTankIndex);
			return fishList.Count;
		}
		public bool IsExistMaxGrowthFishForFishTank()
		{
			bool result = false;
			for (int i = 0; i < _haveFishList.Count; i++)
			{
				if (IsMaxGrowthFish(_haveFishList[i]))
				{
					result = true;
					break;
				}
			}
			return result;
		}
		public bool IsExistMaxGrowthFishForFishTank(int _fishTankIndex)
		{
			bool result = false;
			List<HaveFishInfo> fishList = _haveFishList.FindAll(x => x.fishTankIndex == _fishTankIndex);
			if (0 < fishList.Count)
			{
				for (int i = 0; i < fishList.Count; i++)
				{
					if (IsMaxGrowthFish(fishList[i]))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}
		public bool IsMaxFishTankSlotCount(FishTankInfo _fishTank)
		{
			int nowSlotCount = GetFishTankSlotCount(_fishTank);
			var fishTankData = TableData.Instance.GetFishTank(_fishTank.index);
			int fishTankSlotMaxCount = fishTankData.FishtankSlot[fishTankData.FishtankSlot.Length - 1];

			// Checks for equality with the last FishtankSlot entry, so a count that steps past
			// that entry never reads as maximum.
			return nowSlotCount == fishTankSlotMaxCount;
		}
		public WaitForResponse RequestSellAquariumFish(long fishId)
		{
			var service = SellFishTankService.Spawn();
			// The request field takes an int, so the long id is narrowed here. The local lookup
			// below still uses the full long id.
			service.Context.user_fish_idx = (int)fishId;
			return service.Request().OnSuccess(res =>
			{
				GameIoc.PlayerViewModel.UpdatePlayer(res.player);

				var haveFish = _haveFishList.Find(x => x.id == fishId);
				RemoveHaveFish(haveFish);

				PlatformService.Facebook.LogEvent(eFacebookEventType.Fishtank, eFacebookEventParam.Fishtank_Sell_Fish, 0);
			});
		}

		public WaitForResponse RequestSellMaxFishTank(int fishTankIndex)
		{
			var service = SellMaxFishTankService.Spawn();
			service.Context.aquarium_idx = fishTankIndex;
			return service.Request().OnSuccess(res =>
			{
				GameIoc.PlayerViewModel.UpdatePlayer(res.player);

				// Evaluated when the reply arrives, using the current time, so the local removal
				// covers fish that are fully grown at that moment. Locked fish are kept.
				var fishes = GetMaxGrowthFishListForFishTank(fishTankIndex);
				fishes = fishes.FindAll(x => !x.isLock);

				RemoveHaveFishs(fishes);

				PlatformService.Facebook.LogEvent(eFacebookEventType.Fishtank, eFacebookEventParam.Fishtank_Sell_Fish, "Max");
			});
		}


		public WaitForResponse RequestSellAllFishTank(int fishTankIndex)
		{
			var service = SellAllFishTankService.Spawn();
			service.Context.aquarium_idx = fishTankIndex;
			return service.Request().OnSuccess(res =>
			{
				GameIoc.PlayerViewModel.UpdatePlayer(res.player);

				// for resell, no remove fish is lock
				var fishes = GetFishListForFishTank(fishTankIndex);
				fishes = fishes.FindAll(x => !x.isLock);

				RemoveHaveFishs(fishes);

				PlatformService.Facebook.LogEvent(eFacebookEventType.Fishtank, eFacebookEventParam.Fishtank_Sell_Fish, "All");
			});
		}

		public FishSaleProceeds GetFishSaleProceeds(HaveFishInfo fishInfo)
		{
			float fishGrowthRate = GetFishGrowthRate(fishInfo);

			var fishData = tb_Fish.Manager.GetItemByIndex(fishInfo.fishIndex);

			int currencyType = 0;
			int amount = 0;
			// Fully grown fish follow the max-growth currency rules. Any other fish pays currency
			// index 6101, interpolated between its default coin and its buffed max coin.
			if (IsMaxGrowthFish(fishInfo))
			{
				currencyType = GetFishMaxGrowthCurrencyType(fishInfo.fishIndex);
				amount = GetFishMaxGrowthCurrencyPrice(fishInfo.fishIndex, fishInfo.maxGrowthCoin);
			}
			else
			{
				currencyType = 6101;

				var bonus = GetBuffGainCurrencyIncrease();
				int maxCoin = fishInfo.maxGrowthCoin + (int)(fishInfo.maxGrowthCoin * bonus);
				// For example, maxGrowthCoin 200 with a 0.1 bonus gives maxCoin 220; with
				// defaultCoin 100 and growth rate 0.5, amount = 100 + 120 × 0.5 = 160. The result
				// is truncated toward zero.
				amount = (int)(fishInfo.defaultCoin + (maxCoin - fishInfo.defaultCoin) * fishGrowthRate);
			}
			return new FishSaleProceeds(currencyType, amount);
		}

		public FishSaleProceeds[] GetFishSaleProceeds(IEnumerable<HaveFishInfo> fishInfos)
		{
			// Groups the per-fish results by currency index and sums them. For example, fish
			// yielding (6101, 50), (6101, 30) and (7000, 5) merge into (6101, 80) and (7000, 5).
			var mergeResult = from x in fishInfos
							  let proceeds = GetFishSaleProceeds(x)
							  group proceeds by proceeds.CurrencyIndex into g
							  select new FishSaleProceeds(g.Key, g.Sum(y => y.CurrencyAmount));

			return mergeResult.ToArray();
		}

		public bool IsBuffSpecialCurrency()
		{
			// True when any open tank's table row has the SpecialCurrency buff.
			return (from x in _fishTankList where x.isOpen select tb_FishTank.Manager.GetItemByIndex(x.index))
					.Any(x => x.FishtankBuffType == FishTankBuffType.SpecialCurrency);
		}

		public int GetFishMaxGrowthCurrencyType(int _fishIndex)
		{
			int currencyIndex = 6101;
			var fishInfo = TableData.Instance.GetFish(_fishIndex);

			bool buff = IsBuffSpecialCurrency();
			if (buff)
			{
				// A MaxGrowthType of 0 falls back to 6101, so without the buff, or for a fish with
				// no special type, the currency is 6101.
				currencyIndex = fishInfo.MaxGrowthType == 0 ? 6101 : fishInfo.MaxGrowthType;
			}

			return currencyIndex;
		}
		public int GetFishMaxGrowthCurrencyPrice(int _fishIndex, int _maxGrowthCoin)
		{
			var fishInfo = TableData.Instance.GetFish(_fishIndex);
			int currencyCount = _maxGrowthCoin;

			// 버프 영향을 받은 골드를 적용
			float bonus = GetBuffGainCurrencyIncrease();
			if (0f < bonus)
			{
				// The bonus fraction is added before any special-currency rescaling, and it is
				// truncated to an int.
				currencyCount += (int)(currencyCount * bonus);
			}

			bool buff = IsBuffSpecialCurrency();
			int max = 0;
			if (buff)
			{
				// 특수재화 물고기에 대한 획득량 재조정
				max = fishInfo.MaxGrowthType == 0 ? fishInfo.MaxGrowthCoin : fishInfo.MaxGrowthNumber;

				// Rescales only when the fish has a special type and a positive MaxGrowthNumber.
				// The buffed coin count is divided by the table's MaxGrowthCoin to get a ratio,
				// and that ratio is applied to MaxGrowthNumber. For example, 220 / 200 = 1.1 and
				// MaxGrowthNumber 10 gives 11.
				if (fishInfo.MaxGrowthType != 0 && 0 < max)
				{
					// 특수재화 사용시에는 골드재화 기준으로 획득량을 재조정
					float countRate = (float)currencyCount / fishInfo.MaxGrowthCoin; // 획득된 재화 수량 / 기본 재화 수량
					currencyCount = (int)(max * countRate);
				}
			}

			return currencyCount;
		}

		public float GetBuffGainCurrencyIncrease()
		{
			var fishTankList = GetFishTankInfoList();
			float value = 0f;
			for (int i = 0; i < fishTankList.Count; i++)
			{
				if (fishTankList[i].isOpen)
				{
					var tbData = TableData.Instance.GetFishTank(fishTankList[i].index);
					if (tbData.FishtankBuffType == FishTankBuffType.GainCurrencyIncrease)
					{
						value += tbData.FishtankBuffValue;
					}
				}
			}

			// Table values are percentages, so open tanks with 10 and 5 give 0.15.
			return value / 100f;
		}

		public float GetFishGrowthRate(HaveFishInfo _fishInfo)
		{
			DateTime currentServerTime = BF_Util.GetNowDateTime(true);
			// Elapsed time divided by total growth time. For example, 90 minutes elapsed out of
			// 120 gives 0.75. The Min below caps the rate at 1, but the code sets no lower bound.
			var startTime = currentServerTime - _fishInfo.startGrowthTime;
			var nowMaxTime = _fishInfo.maxGrowthTime - _fishInfo.startGrowthTime;

			// 클라가 무조건 서버 시간보다 느려서 100%를 벗어나는 문제 해소를 위해 최대값을 1(100%)로 고정
			return Mathf.Min((float)startTime.TotalSeconds / (float)nowMaxTime.TotalSeconds, 1f);
		}
	}
}
