/*
 * Keeps the player's bag as one list of ItemInfo entries and builds the inventory screen's cell
 * list from it. Server items enter through UpdateItems, UpdateItem and AddItem, which funnel into
 * ApplyItem; that step merges stack items into one entry per index and either overwrites or adds
 * counts. ListUp copies the entries of one tab into the second list, which GetItemCount() and
 * GetItemByIndex read, so that list reflects the bag only as of the last ListUp call. Count,
 * new-mark and equip queries read the bag list directly, and the Remove and Decrease methods go
 * through RemoveCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service.Param;
using eAbilityType = BaseFrame.BF_Enum.eAbilityType;
using eItemType = BaseFrame.BF_Enum.eItemType;

namespace DorteTor
{
	/// <summary>
	/// 보유 아이템(가방)과 장착 상태. 서버의 아이템 목록으로 채우고, 인벤토리 화면의 목록(ListUp)을 만든다.
	/// 스택 아이템(테이블 ItemStack &gt; 1)은 아이템 Index당 한 칸에 haveCount로 모인다.
	/// </summary>
	public class InventoryViewModel
	{
		/// <summary>
		/// One entry per bag slot; a stack item shares a single entry per item index.
		/// </summary>
		private readonly List<ItemInfo> _haveItems = new List<ItemInfo>();	// 보유 아이템
		/// <summary>
		/// Holds the same ItemInfo objects as the bag plus an optional AddSlot placeholder, so
		/// field edits show here at once but added or removed entries appear only after the next
		/// ListUp.
		/// </summary>
		private readonly List<ItemInfo> _listItems = new List<ItemInfo>();	// ListUp 결과 (화면 셀)

		public void ClearItem()
		{
			_haveItems.Clear();
			_listItems.Clear();
		}

		/// <summary>
		/// 서버 목록 반영. tableType 0(로비)은 new 표시 없이 채운다.
		/// </summary>
		public void UpdateItems(List<Item> items, int tableType = 1)
		{
			// A null list changes nothing; items are merged, not replaced, so entries absent from
			// the list stay unless ClearItem ran first.
			if (items == null) return;
			for (int i = 0; i < items.Count; i++)
			{
				// cnt 0 makes ApplyItem use each item's own count, and overwrite true makes an
				// existing entry take the server count instead of adding to it.
				ApplyItem(items[i], 0, tableType != 0, true);
			}
		}

		/// <summary>
		/// 같은 idx가 있으면 서버 상태로 덮어쓰고, 없으면 새로 넣는다(cnt: 넣을 수량, 0이면 item.count).
		/// </summary>
		public void UpdateItem(Item item, int cnt = 0)
		{
			ApplyItem(item, cnt, true, true);
		}

		/// <summary>
		/// 획득한 아이템을 더한다(cnt: 더할 수량, 0이면 item.count). 스택 아이템은 수량만 늘어난다.
		/// </summary>
		public void AddItem(Item item, int cnt = 0)
		{
			ApplyItem(item, cnt, true, false);
		}

		/// <summary>
		/// isNew governs the new mark and overwrite chooses between setting and adding. Example: a
		/// stack of 5 given count 3 becomes 8 through AddItem but 3 through UpdateItem; on an
		/// existing entry with overwrite, item.count is used and cnt is ignored.
		/// </summary>
		private void ApplyItem(Item item, int cnt, bool isNew, bool overwrite)
		{
			if (item == null) return;

			var tbItem = tb_Item.Manager.GetItemByIndex(item.item_idx);
			// An item missing from the table counts as non-stackable, so it gets its own entry
			// holding 1.
			bool isStack = tbItem != null && 1 < tbItem.ItemStack;
			// cnt wins only when positive; zero or negative falls back to item.count.
			int amount = 0 < cnt ? cnt : item.count;

			// Lookup by unique id first; for stack items a second lookup by index merges a new
			// server id into the existing stack entry, so this path never creates two stack
			// entries for one index.
			var have = _haveItems.Find(x => x.itemUId == item.idx);
			if (have == null && isStack)
			{
				have = _haveItems.Find(x => x.itemIndex == item.item_idx && x.inventorySlotType == (int)eInventorySlotType.StackItem);
			}

			if (have == null)
			{
				have = new ItemInfo();
				_haveItems.Add(have);
				// A new entry starts its mark at 1; a non-overwritten existing one increments it,
				// so repeated gains raise newMarkCount.
				if (isNew) have.newMarkCount = 1;
			}
			else if (overwrite)
			{
				amount = item.count;
			}
			else
			{
				amount += have.haveCount;
				if (isNew) have.newMarkCount++;
			}

			// Every field is refreshed from the server item, including itemUId, so a merged stack
			// takes the id of the latest item applied.
			have.itemUId = item.idx;
			have.itemType = item.item_type;
			have.itemIndex = item.item_idx;
			have.isEquipment = item.is_equip;
			have.reinforceCount = item.reinforce;
			have.durability = item.durability;
			// Non-stack entries always hold 1 whatever the count; stacks hold the amount worked
			// out above.
			have.haveCount = isStack ? amount : 1;
			have.inventorySlotType = (int)(isStack ? eInventorySlotType.StackItem : eInventorySlotType.Item);
			if (tbItem != null)
			{
				have.maxDurability = tbItem.Durability;
				have.itemRarity = tbItem.Rarity;
				have.reinforceType = tbItem.ReinforceType;
				have.itemSetType = tbItem.ItemSetType;
			}

			// Only a stack can reach 0 here, e.g. an update with count 0, and that removes its
			// entry along with any new mark.
			if (have.haveCount <= 0)
			{
				_haveItems.Remove(have);
			}
		}

		#region 목록 (인벤토리 화면)
		/// <summary>
		/// 탭(0~3 장비 종류, 4 캡슐, 5 기타)의 아이템으로 목록을 만들고, 슬롯을 더 살 수 있으면 끝에 추가 칸을 둔다.
		/// </summary>
		public void ListUp(eInventoryListType listType)
		{
			_listItems.Clear();
			_listItems.AddRange(_haveItems.Where(x => IsInTab(x, listType)));

			if (!BF_DataManager.Instance.playerData.IsMaxInventorySlot())
			{
				// The placeholder has only its slot type set and is appended last, so it is
				// counted by GetItemCount() and callers check the slot type before reading item
				// fields.
				_listItems.Add(new ItemInfo { inventorySlotType = (int)eInventorySlotType.AddSlot });
			}
		}

		private static bool IsInTab(ItemInfo item, eInventoryListType listType)
		{
			switch (listType)
			{
				case eInventoryListType.Capsule:
					return ItemData.IsCapsuleItem(item.itemType);
				case eInventoryListType.Etc:
					return !ItemData.IsCapsuleItem(item.itemType) && !ItemData.IsRepairableItemType(item.itemType);
				default:
					// Equipment tabs map by offset: tab 0 shows itemType 1, tab 3 shows itemType
					// 4. Etc above takes what is neither capsule nor repairable.
					return item.itemType == (int)listType + 1;
			}
		}

		public int GetItemCount()
		{
			return _listItems.Count;
		}

		public ItemInfo GetItemByIndex(int listIndex)
		{
			// No range check: listIndex must be below GetItemCount().
			return _listItems[listIndex];
		}

		/// <summary>
		/// 가방 칸을 차지한 수 (스택 아이템은 한 칸).
		/// </summary>
		public int GetTotalItemCount()
		{
			return _haveItems.Count;
		}
		#endregion

		#region 수량
		public int GetItemCount(int itemIndex)
		{
			// Sums every entry with this index, stack or not, so two separate rods of one index
			// count as 2.
			return _haveItems.Where(x => x.itemIndex == itemIndex).Sum(x => x.haveCount);
		}

		public int GetItemCount(int itemIndex, int itemType)
		{
			return _haveItems.Where(x => x.itemIndex == itemIndex && x.itemType == itemType).Sum(x => x.haveCount);
		}

		public int GetItemCount(int itemIndex, eCategoryType categoryType)
		{
			// The category value is compared with itemType as an int.
			return GetItemCount(itemIndex, (int)categoryType);
		}

		public int GetStackItemCount(int itemIndex)
		{
			return _haveItems.Where(x => x.itemIndex == itemIndex && x.inventorySlotType == (int)eInventorySlotType.StackItem).Sum(x => x.haveCount);
		}

		/// <summary>
		/// 보유 수량 - 필요 수량. 음수면 부족하다.
		/// </summary>
		public int CompareStackItemCount(int itemIndex, int needCount)
		{
			// Holding 3 with need 5 gives -2.
			return GetStackItemCount(itemIndex) - needCount;
		}

		public int GetHaveItemCount(eItemType itemType, int itemIndex)
		{
			return GetItemCount(itemIndex, (int)itemType);
		}

		/// <summary>
		/// 장착하지 않은 것만 센다.
		/// </summary>
		public int GetRemovableHaveItemCount(eItemType itemType, int itemIndex)
		{
			// Example: three unequipped copies and one equipped copy give 3.
			return _haveItems.Where(x => x.itemIndex == itemIndex && x.itemType == (int)itemType && !x.isEquipment).Sum(x => x.haveCount);
		}

		public List<ItemInfo> GetHaveItemList(int itemIndex)
		{
			return _haveItems.FindAll(x => x.itemIndex == itemIndex);
		}

		public ItemInfo[] GetHaveItemList(eItemType[] itemTypes, Func<ItemInfo, bool> filter)
		{
			// filter runs only for entries whose type is in itemTypes, since && stops at a false
			// type check.
			return _haveItems.Where(x => itemTypes.Contains((eItemType)x.itemType) && filter(x)).ToArray();
		}

		public void RemoveStackItemCount(int itemIndex, int count)
		{
			// Only the first stack entry for the index is reduced.
			var have = _haveItems.Find(x => x.itemIndex == itemIndex && x.inventorySlotType == (int)eInventorySlotType.StackItem);
			RemoveCount(have, count);
		}

		public void DecreaseItem(int itemIndex)
		{
			// Takes the first entry of any slot type, so on a non-stack item it removes the whole
			// entry.
			RemoveCount(_haveItems.Find(x => x.itemIndex == itemIndex), 1);
		}

		public void RemoveHaveItem(ItemInfo itemInfo, int count)
		{
			if (itemInfo == null) return;
			RemoveCount(_haveItems.Find(x => x.itemUId == itemInfo.itemUId), count);
		}

		public void RemoveHaveItem(int itemType, int itemUId, int count)
		{
			RemoveCount(_haveItems.Find(x => x.itemUId == itemUId && x.itemType == itemType), count);
		}

		private void RemoveCount(ItemInfo have, int count)
		{
			if (have == null) return;
			have.haveCount -= count;
			// Non-stack entries go whatever the count; a stack goes only at 0 or below, e.g. 5
			// minus 2 keeps 3, 5 minus 5 removes it.
			if (have.inventorySlotType != (int)eInventorySlotType.StackItem || have.haveCount <= 0)
			{
				_haveItems.Remove(have);
			}
		}
		#endregion

		#region new 표시
		public bool IsExistNewHaveItem()
		{
			// Marks clear only through SetHaveStackItemNewMarkOff or removal of the entry.
			return _haveItems.Exists(x => 0 < x.newMarkCount);
		}

		public bool IsExistNewHaveItem(int itemType)
		{
			return _haveItems.Exists(x => 0 < x.newMarkCount && x.itemType == itemType);
		}

		public bool IsExistNewHaveCapsuleItem()
		{
			return _haveItems.Exists(x => 0 < x.newMarkCount && ItemData.IsCapsuleItem(x.itemType));
		}

		public bool IsExistNewHaveStackItem()
		{
			return _haveItems.Exists(x => 0 < x.newMarkCount && x.inventorySlotType == (int)eInventorySlotType.StackItem);
		}

		public void SetHaveStackItemNewMarkOff(int itemType, int itemIndex)
		{
			// Clears every matching entry, stack or not.
			_haveItems.FindAll(x => x.itemType == itemType && x.itemIndex == itemIndex).ForEach(x => x.newMarkCount = 0);
		}
		#endregion

		#region 장착
		public List<ItemInfo> GetEquipItemList()
		{
			return _haveItems.FindAll(x => x.isEquipment);
		}

		/// <summary>
		/// 장착한 아이템, 없으면 null.
		/// </summary>
		public ItemInfo GetEquipItemByType(int itemType)
		{
			// Returns the first match; SetEquipItem leaves at most one equipped per type.
			return _haveItems.Find(x => x.isEquipment && x.itemType == itemType);
		}

		/// <summary>
		/// 장착한 아이템, 없으면 그 종류의 빈 정보 (null이 아니다).
		/// </summary>
		public ItemInfo GetEquipItemInfoFromType(eItemType itemType)
		{
			// The placeholder is not added to the bag, and its itemUId and other fields keep their
			// defaults.
			return GetEquipItemByType((int)itemType) ?? new ItemInfo { itemType = (int)itemType };
		}

		public int GetEquipItemMeshType(eItemType itemType)
		{
			var tbItem = GetEquipTbItem(itemType);
			// 0 when nothing of that type is equipped or its index is not in the table.
			return tbItem != null ? tbItem.MeshType : 0;
		}

		public int GetEquipItemPartsType(eItemType itemType)
		{
			var tbItem = GetEquipTbItem(itemType);
			return tbItem != null ? tbItem.PartsType : 0;
		}

		private tb_ItemEx GetEquipTbItem(eItemType itemType)
		{
			var equip = GetEquipItemByType((int)itemType);
			return equip != null ? tb_Item.Manager.GetItemByIndex(equip.itemIndex) : null;
		}

		/// <summary>
		/// 같은 종류의 다른 아이템은 장착 해제된다.
		/// </summary>
		public void SetEquipItem(int itemType, int itemUId)
		{
			foreach (var item in _haveItems.Where(x => x.itemType == itemType))
			{
				// Every entry of the type is rewritten, so an itemUId that is not held unequips
				// all of them.
				item.isEquipment = item.itemUId == itemUId;
			}
		}

		public void SetUnEquipItem(int itemType, int itemUId)
		{
			var have = _haveItems.Find(x => x.itemUId == itemUId && x.itemType == itemType);
			if (have != null) have.isEquipment = false;
		}

		/// <summary>
		/// 새로 얻은 미장착 아이템 중 장착한 것보다 주 능력치가 높은 가장 좋은 것, 없으면 null.
		/// </summary>
		public ItemInfo GetItemInfoForQuickEquipment(int itemType)
		{
			var itemData = BF_DataManager.Instance.itemData;
			ItemInfo best = null;
			// Starts at 0, so only a positive comparison can win, and ties keep the earlier entry.
			float bestCompare = 0f;
			foreach (var item in _haveItems.Where(x => x.itemType == itemType && !x.isEquipment && 0 < x.newMarkCount))
			{
				// Skips items at 0 durability when durability is tracked; entries with
				// maxDurability 0 are never skipped or worn down.
				if (0 < item.maxDurability && item.durability <= 0) continue;
				float compare = itemData.GetCompareEquipItemMainSubAbility(BF_Enum.eItemAbilityMainSubType.Main, item);
				if (bestCompare < compare)
				{
					best = item;
					bestCompare = compare;
				}
			}
			return best;
		}

		/// <summary>
		/// 낚시 1회 사용: 내구도가 있는 장착 아이템의 내구도를 1 줄인다.
		/// </summary>
		public void UseEquipItem(ItemInfo itemInfo)
		{
			var have = FindHave(itemInfo);
			if (have != null && 0 < have.maxDurability && 0 < have.durability)
			{
				// Stops at 0 and never goes negative.
				have.durability--;
			}
		}

		public void SetRepairItem(ItemInfo itemInfo)
		{
			var have = FindHave(itemInfo);
			// Restores the table maximum copied in by ApplyItem.
			if (have != null) have.durability = have.maxDurability;
		}

		public void SetReinforceItem(ItemInfo itemInfo)
		{
			var have = FindHave(itemInfo);
			// No upper bound here; IsMaxReinforce tells whether another level exists.
			if (have != null) have.reinforceCount++;
		}

		private ItemInfo FindHave(ItemInfo itemInfo)
		{
			// Matches by itemUId only, so a copy of an ItemInfo still finds the stored entry.
			return itemInfo == null ? null : _haveItems.Find(x => x.itemUId == itemInfo.itemUId);
		}
		#endregion

		#region 능력치
		/// <summary>
		/// 테이블 능력치 + 강화 단계(reinforceCount)의 강화 능력치.
		/// </summary>
		public float GetItemAbility(int itemType, int itemIndex, int reinforceCount, eAbilityType abilityType)
		{
			var tbItem = tb_Item.Manager.GetItemByIndex(itemIndex);
			// 0 for an unknown item or an ability outside 1 to Ability.Length - 1.
			if (tbItem == null || abilityType <= eAbilityType.None || (int)abilityType >= tbItem.Ability.Length) return 0f;

			float ability = tbItem.Ability[(int)abilityType];
			if (0 < reinforceCount)
			{
				// Uses the single row at exactly this level, not a sum of earlier levels; no row
				// means no bonus.
				var reinforce = tb_ItemReinforce.Manager.GetItemReinforceList(tbItem.ReinforceType).FirstOrDefault(x => x.ReinforceLv == reinforceCount);
				if (reinforce != null)
				{
					float value = GetReinforceAbility(reinforce, abilityType);
					// Reinforce columns are raw integers, so percent abilities are divided to
					// match the fraction already stored in the table value.
					if (BF_DataManager.Instance.itemData.CheckPercentAbilityType(abilityType))
						value /= BF_Define.ABILITY_DIVISION_VALUE;
					ability += value;
				}
			}
			return ability;
		}

		/// <summary>
		/// addReinforce: 0 현재, 1 다음 강화 단계.
		/// </summary>
		public float GetHaveItemAbility(ItemInfo itemInfo, int abilityType, int addReinforce = 0)
		{
			// addReinforce 1 previews the next level: reinforceCount 2 reads the level-3 row.
			return GetItemAbility(itemInfo.itemType, itemInfo.itemIndex, itemInfo.reinforceCount + addReinforce, (eAbilityType)abilityType);
		}

		public float GetEquipItemAbility(int itemType, int abilityType)
		{
			var equip = GetEquipItemByType(itemType);
			// 0 when nothing of that type is equipped.
			return equip != null ? GetHaveItemAbility(equip, abilityType) : 0f;
		}

		/// <summary>
		/// "능력치 (+차이)" 형식. 차이가 없으면 능력치만.
		/// </summary>
		public string GetEquipItemAbilityCompareString(int abilityType, float itemAbility, float equipItemAbility)
		{
			var itemData = BF_DataManager.Instance.itemData;
			var type = (eAbilityType)abilityType;
			string text = itemData.GetDisplayAbility(type, itemAbility);
			float diff = itemAbility - equipItemAbility;
			// Exact float equality decides whether the difference part is shown.
			if (diff == 0f) return text;
			// Ability 12 against equipped 10 gives text for 12 followed by (+2); 8 against 10
			// gives (-2), the sign written apart from the absolute difference, both formatted by
			// GetDisplayAbility.
			return string.Format("{0} ({1}{2})", text, 0 < diff ? "+" : "-", itemData.GetDisplayAbility(type, Math.Abs(diff)));
		}

		public bool IsMaxReinforce(ItemInfo itemInfo)
		{
			var tbItem = tb_Item.Manager.GetItemByIndex(itemInfo.itemIndex);
			// The list length is the maximum level, so reinforceCount 5 with five rows is at max;
			// an item missing from the table also counts as at max.
			return tbItem == null || tb_ItemReinforce.Manager.GetItemReinforceList(tbItem.ReinforceType).Length <= itemInfo.reinforceCount;
		}

		/// <summary>
		/// Maps each ability to the reinforce column of the same meaning, though names differ
		/// (CriRate reads CritRate).
		/// </summary>
		private static int GetReinforceAbility(tb_ItemReinforce r, eAbilityType abilityType)
		{
			switch (abilityType)
			{
				case eAbilityType.Atk: return r.Atk;
				case eAbilityType.Str: return r.Str;
				case eAbilityType.CriRate: return r.CritRate;
				case eAbilityType.CriDamage: return r.CritDmg;
				case eAbilityType.AddDamage: return r.AddDmg;
				case eAbilityType.FeverDamage: return r.FeverDmg;
				case eAbilityType.FeverCriRate: return r.FeverCritRate;
				case eAbilityType.FeverCriDamage: return r.FeverCritDmg;
				case eAbilityType.RareRate: return r.RareRate;
				case eAbilityType.BigFishRate: return r.BigFishRate;
				case eAbilityType.LineLength: return r.LineLength;
				case eAbilityType.Elasticity: return r.Elasticity;
				case eAbilityType.AddExpRate: return r.AddExpIncrease;
				case eAbilityType.AddCoinRate: return r.AddCoinIncrease;
				case eAbilityType.GrowthTimeDec: return r.GrowthTimeDec;
				case eAbilityType.AccuracyRate: return r.AccuracyRate;
				case eAbilityType.BleedingRateDecResit: return r.BleedingRateDecResit;
				case eAbilityType.StunRateDecResit: return r.StunRateDecResit;
				case eAbilityType.SlowRateDecResit: return r.SlowRateDecResit;
				case eAbilityType.WeakRateDecResit: return r.WeakRateDecResit;
				case eAbilityType.BleedingTimeDecResit: return r.BleedingTimeDecResit;
				case eAbilityType.StunTimeDecResit: return r.StunTimeDecResit;
				case eAbilityType.SlowTimeDecResit: return r.SlowTimeDecResit;
				case eAbilityType.WeakTimeDecResit: return r.WeakTimeDecResit;
				case eAbilityType.FeverGaugeDecResit: return r.FeverPointDecResit;
				case eAbilityType.ResurrectionRateDec: return r.LandingDecResit;
				case eAbilityType.HpRecoveryDec: return r.ResitenerativePowerDec;
				case eAbilityType.NormalFeverInc: return r.NormalFeverPointIncrease;
				case eAbilityType.HighFeverInc: return r.HighFeverPointIncrease;
				case eAbilityType.DamageInc: return r.DamageIncrease;
				case eAbilityType.DragLength: return r.FishDragLength;
				case eAbilityType.FinalPinDamageInc: return r.FinalPinDmgIncrease;
			}
			// Abilities not listed gain nothing from reinforcement.
			return 0;
		}
		#endregion
	}
}
