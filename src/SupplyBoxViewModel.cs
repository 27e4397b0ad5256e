/*
 * Keeps the client's list of owned supply boxes and the items received from the latest opening,
 * both filled from server responses. RequestSupplyBoxInfo rebuilds the owned list through
 * UpdateHaveSupplybox, which merges entries by shop item index and carries over earlier new flags.
 * CheckSupplyBoxNotification then folds those flags into the IsNewSupplyBox reactive value.
 * CreateSupplyPreviewItems joins the supply box table with the item drop table into a sorted
 * preview, also cached in PreviewSupplyDesc. RequestSupplyBoxOpen pushes received items, partners
 * and player data into other view models and replaces the rewarded list.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class SupplyBoxViewModel
{
	/// <summary>
	/// Holds at most one entry per ShopItemIndex, because AddSupplyBox merges stacks with the same
	/// shop item.
	/// </summary>
	private List<SupplyBoxDesc> _haveSupplyBoxDesc;

	/// <summary>
	/// Replaced as a whole after each successful open, so it only describes the latest opening.
	/// </summary>
	private List<SupplyBoxRewardedItemDesc> _rewardedItemDesc;

	private int _currentSelectIndex;

	public readonly BoolReactiveProperty IsNewSupplyBox;

	private List<SupplyBoxPreviewItemDesc> _previewItemDesc;

	public int CurrentSelectIndex
	{
		get
		{
			return _currentSelectIndex;
		}
		set
		{
			_currentSelectIndex = value;
		}
	}

	/// <summary>
	/// Matched against SupplyBoxDesc.Idx, not against a position in the owned list.
	/// </summary>
	public int CurrentSupplyBoxIdx
	{
		get;
		set;
	}

	public List<SupplyBoxPreviewItemDesc> PreviewSupplyDesc
	{
		get
		{
			return _previewItemDesc;
		}
		set
		{
			_previewItemDesc = value;
		}
	}

	public SupplyBoxViewModel()
	{
		_haveSupplyBoxDesc = new List<SupplyBoxDesc>();
		_rewardedItemDesc = new List<SupplyBoxRewardedItemDesc>();
		IsNewSupplyBox = new BoolReactiveProperty();
	}

	/// <summary>
	/// The index is a list position, so an out-of-range value throws.
	/// </summary>
	public SupplyBoxDesc GetSupplyBoxInfo(int index)
	{
		return _haveSupplyBoxDesc[index];
	}

	/// <summary>
	/// Returns the internal list itself, so a caller's changes alter this view model's state.
	/// </summary>
	public List<SupplyBoxDesc> GetHaveSupplyBoxAll()
	{
		return _haveSupplyBoxDesc;
	}

	public int GetSupplyBoxCount()
	{
		return _haveSupplyBoxDesc.Count;
	}

	/// <summary>
	/// An empty rewarded list also yields true, since All holds vacuously.
	/// </summary>
	public bool IsAllSupplyBoxItemConfirmation()
	{
		bool flag = true;
		return _rewardedItemDesc.All((SupplyBoxRewardedItemDesc x) => x.IsConfirmation == flag);
	}

	public List<SupplyBoxRewardedItemDesc> GetRewardedSupplyBoxItemList()
	{
		return _rewardedItemDesc;
	}

	public SupplyBoxRewardedItemDesc GetRewardedSupplyBoxItemInfo(int index)
	{
		return _rewardedItemDesc[index];
	}

	/// <summary>
	/// False both when no owned entry has CurrentSupplyBoxIdx and when that entry's count is zero
	/// or less.
	/// </summary>
	public bool IshaveNextSupplyItem()
	{
		if (_haveSupplyBoxDesc.Find((SupplyBoxDesc x) => x.Idx == CurrentSupplyBoxIdx) == null)
		{
			return false;
		}
		return (_haveSupplyBoxDesc.Find((SupplyBoxDesc x) => x.Idx == CurrentSupplyBoxIdx).Count > 0) ? true : false;
	}

	public WaitForResponse RequestSupplyBoxInfo()
	{
		return ReadBoxService.Spawn().Request().OnSuccess(delegate(ReadBoxService.ResponseContext res)
		{
			UpdateHaveSupplybox(res.supply_box);
		});
	}

	private void UpdateHaveSupplybox(List<SupplyBox> supply_box)
	{
		// A null list leaves the current owned boxes and their flags untouched.
		if (supply_box == null)
		{
			return;
		}
		SupplyBoxDesc[] array = new SupplyBoxDesc[0];
		array = _haveSupplyBoxDesc.ToArray();
		_haveSupplyBoxDesc.Clear();
		// Boxes from the first load get isNew false, and only later loads mark new arrivals.
		// Example: old list empty, response A and B, so both are added as not new.
		bool isNew = ((array.Length != 0) ? true : false);
		supply_box.ForEach(delegate(SupplyBox x)
		{
			AddSupplyBox(x, isNew);
		});
		// Restores each surviving shop item's earlier flag. Example: old A not new, response A and
		// B, so A is reset to not new and only B stays new.
		array.ForEach(delegate(SupplyBoxDesc x)
		{
			SupplyBoxDesc supplyBoxDesc = _haveSupplyBoxDesc.Find((SupplyBoxDesc y) => y.ShopItemIndex == x.ShopItemIndex);
			if (supplyBoxDesc != null)
			{
				supplyBoxDesc.IsNew = x.IsNew;
			}
		});
	}

	public void AddSupplyBox(SupplyBox supplyBox, bool isNew = true)
	{
		// On a match the count grows, the first Idx is kept and IsNew is set true whatever isNew
		// says.
		SupplyBoxDesc supplyBoxDesc = _haveSupplyBoxDesc.Find((SupplyBoxDesc x) => x.ShopItemIndex == supplyBox.item_idx);
		if (supplyBoxDesc != null)
		{
			supplyBoxDesc.Count += supplyBox.count;
			supplyBoxDesc.IsNew = true;
			return;
		}
		// The item_idx must match exactly one tb_Item row, because Single throws otherwise.
		_haveSupplyBoxDesc.Add(new SupplyBoxDesc
		{
			Idx = supplyBox.idx,
			ShopItemIndex = supplyBox.item_idx,
			Count = supplyBox.count,
			Rarity = tb_Item.Objects.Single((tb_ItemEx y) => y.Index == supplyBox.item_idx).Rarity,
			PreviewItemDesc = CreateSupplyPreviewItems(supplyBox.item_idx),
			IsNew = isNew
		});
	}

	public List<SupplyBoxPreviewItemDesc> CreateSupplyPreviewItems(int itemIndex)
	{
		var supplyBoxInfo = tb_SupplyBox.Manager.GetItemByItemIndex(itemIndex);
		// Pairs the rate type at each position with the drop group at the same position.
		var supplyPreviewObj = UnityExtension.Zip(supplyBoxInfo.RateType, supplyBoxInfo.DropIndex, (int r, int i) => new
		{
			RateType = (BF_Enum.eSupplyBoxRateType)r,
			RewardGroupType = i
		});
		// Every drop row of each confirmation group becomes its own entry, so an item listed in
		// two groups appears twice.
		var confirmationPreivewItems = from x in supplyPreviewObj
			where x.RateType == BF_Enum.eSupplyBoxRateType.Confirmation
			from y in tb_ItemDrop.Objects.Where((tb_ItemDrop y) => y.RewardGroupType == x.RewardGroupType)
			select new SupplyBoxPreviewItemDesc()
			{
				ItemIndex = y.DropItemIndex,
				ItemType = y.ItemType,
				RateType = BF_Enum.eSupplyBoxRateType.Confirmation,
				MinAmount = y.DropItemMinCount,
				MaxAmount = y.DropItemMaxCount,
				RewardType = y.RewardGroupType,
				dropRate = y.DropRate,
				rateGroupType = y.RateGroupType
			};

		var randomDropList = from x in supplyPreviewObj
			where x.RateType == BF_Enum.eSupplyBoxRateType.Random
			select x.RewardGroupType;
		// Grouping by dropped item merges an item that appears in several random groups into one
		// preview entry.
		var randomPreivewGroup = from x in tb_ItemDrop.Objects
			where randomDropList.Contains(x.RewardGroupType)
			group x by x.DropItemIndex;
		// The amount range spans all rows of the item. Example: rows 1–3 and 2–5 give 1–5. The
		// remaining fields come from the first row's group.
		var randomPreivewItems = from @group in randomPreivewGroup
			let firstItem = @group.First()
			select new SupplyBoxPreviewItemDesc()
			{
				ItemIndex = firstItem.DropItemIndex,
				ItemType = firstItem.ItemType,
				RateType = BF_Enum.eSupplyBoxRateType.Random,
				MinAmount = @group.Min((tb_ItemDrop y) => y.DropItemMinCount),
				MaxAmount = @group.Max((tb_ItemDrop y) => y.DropItemMaxCount),
				RewardType = firstItem.RewardGroupType,
				dropRate = tb_ItemDrop.Objects.SingleOrDefault((tb_ItemDrop y) => y.RewardGroupType == firstItem.RewardGroupType && y.DropItemIndex == firstItem.DropItemIndex).DropRate,
				rateGroupType = tb_ItemDrop.Objects.SingleOrDefault((tb_ItemDrop y) => y.RewardGroupType == firstItem.RewardGroupType && y.DropItemIndex == firstItem.DropItemIndex).RateGroupType
			};

		// Regular and partner items sort by item type, currency by 1100 and others by 1000, then
		// by item index. The stable sort keeps random entries ahead of confirmation ones on ties.
		var ordering = from x in randomPreivewItems.Concat(confirmationPreivewItems)
			orderby (ResourceHelper.IsItemType(x.ItemType) ? x.ItemType : (ResourceHelper.IsPartnerItemType(x.ItemType) ? x.ItemType : (ResourceHelper.IsCurrencyItemType(x.ItemType) ? 1100 : 1000))), x.ItemIndex
			select x;

		var list = ordering.ToList();
		// Side effect: this becomes the cached PreviewSupplyDesc.
		_previewItemDesc = list;
		return list;
	}

	public UniRx.Tuple<int, int> GetCountByGroup(int itemIndex)
	{
		var supplyBoxInfo = tb_SupplyBox.Manager.GetItemByItemIndex(itemIndex);
		// Counts rate type entries equal to 1 and equal to 2, returned in that order.
		int item = supplyBoxInfo.RateType.Count((int x) => x == 1);
		int item2 = supplyBoxInfo.RateType.Count((int x) => x == 2);
		return new UniRx.Tuple<int, int>(item, item2);
	}

	public WaitForResponse RequestSupplyBoxOpen(int idx)
	{
		BuyboxRealeaseService buyboxRealeaseService = BuyboxRealeaseService.Spawn();
		buyboxRealeaseService.Context.idx = idx;
		// On success, inventory, partners and player update before the rewarded list is rebuilt.
		return buyboxRealeaseService.Request(true).OnSuccess(delegate(BuyboxRealeaseService.ResponseContext res)
		{
			UpdateRewardedItemInfo(res.item);
			UpdateRewardedPartnerItemInfo(res.partner_inven);
			UpdateRewardedCurrencyInfo(res.currencies, res.player);
			UpdateRewardedSupplyItems(res.reward_view_items);
		});
	}

	private void UpdateRewardedSupplyItems(List<RewardBoxItem> reward_view_items)
	{
		// Cleared first, so a null response leaves an empty list.
		_rewardedItemDesc.Clear();
		if (reward_view_items != null)
		{
			IEnumerable<SupplyBoxRewardedItemDesc> collection = reward_view_items.Select((RewardBoxItem x) => new SupplyBoxRewardedItemDesc
			{
				ItemIndex = x.index,
				ItemType = x.type,
				IsConfirmation = x.reward_type,
				Count = x.count
			});
			// AddRange runs the lazy Select at once, so the rewarded list is filled here.
			_rewardedItemDesc.AddRange(collection);
		}
	}

	private void UpdateRewardedItemInfo(List<DorteTor.Service.Param.Item> item)
	{
		if (item != null)
		{
			item.ForEach(delegate(DorteTor.Service.Param.Item x)
			{
				DorteTor.GameIoc.InventoryViewModel.AddItem(x, 1);
			});
		}
	}

	private void UpdateRewardedPartnerItemInfo(List<PartnerInven> partner_inven)
	{
		if (partner_inven != null)
		{
			partner_inven.ForEach(delegate(PartnerInven x)
			{
				DorteTor.GameIoc.PartnerViewModel.AddItem(x, true);
			});
		}
	}

	private void UpdateRewardedCurrencyInfo(Currency currencies, Player player)
	{
		// Only the presence of currencies gates the update, and the player object is what gets
		// applied.
		if (currencies != null)
		{
			PlayerViewModel instance = DorteTor.GameIoc.ViewModel.GetInstance<PlayerViewModel>();
			instance.UpdatePlayer(player);
		}
	}

	public void CheckSupplyBoxNotification()
	{
		if (_haveSupplyBoxDesc.Count != 0)
		{
			// Any is false on an empty list too, so both branches agree on that case.
			IsNewSupplyBox.Value = _haveSupplyBoxDesc.Any((SupplyBoxDesc x) => x.IsNew == true);
		}
		else
		{
			IsNewSupplyBox.Value = false;
		}
	}
}
