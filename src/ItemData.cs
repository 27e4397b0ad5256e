/*
 * Works out item abilities for the equipment screens. Each item type maps to one main and one sub
 * ability type, which are valued through GameIoc.InventoryViewModel and compared with the item
 * equipped in the same type. The class also formats ability values for display, checks equipped
 * gear before fishing, totals set bonuses from matching equipped pieces, and answers static
 * questions about what an item type or index allows. SetItemSetAbility fills a cache that
 * GetItemSetAbility reads, so it has to run again after equipment changes for the totals to match.
 */
using BaseFrame;
using DorteTor;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BF_Enum = BaseFrame.BF_Enum;

public class ItemData
{
    /// <summary>
    /// Per set type, how many of item types 1 to 4 have an equipped item of that set; rebuilt by
    /// SetItemSetAbility.
    /// </summary>
    private Dictionary<int, int> dicEquipItemSetType = new Dictionary<int, int>();
    /// <summary>
    /// Set bonus totals indexed by eAbilityType value, so every ability type used must be below 33.
    /// </summary>
    private float[] equipItemSetAbility = new float[33];

    public ItemData()
    {
    }

    public float GetCompareEquipItemMainSubAbility(BF_Enum.eItemAbilityMainSubType _abilityMainSubType, DorteTor.Data.tb_Item _selectItem) //인벤 <->장착비교
    {
        // A table item carries no reinforcement, so it is compared at a reinforce count of 0.
        return GetCompareEquipItemMainSubAbility(_abilityMainSubType, _selectItem.ItemType, _selectItem.Index, 0);
    }

    public float GetCompareEquipItemMainSubAbility(BF_Enum.eItemAbilityMainSubType _abilityMainSubType, ItemInfo _selectItem) //인벤 <->장착비교
    {
        return GetCompareEquipItemMainSubAbility(_abilityMainSubType, _selectItem.itemType, _selectItem.itemIndex, _selectItem.reinforceCount);
    }

    private float GetCompareEquipItemMainSubAbility(BF_Enum.eItemAbilityMainSubType _abilityMainSubType, int _itemType, int _itemIndex, int _reinforceCount) //인벤 <->장착비교
    {
        float equipItemAbility = GetEquipItemMainSubAbility(_abilityMainSubType, _itemType);
        float selectItemAbility = GetItemMainSubAbility(_abilityMainSubType, _itemType, _itemIndex, _reinforceCount);
        // Positive when the selected item is better: equipped 120 and selected 150 give 30. With
        // nothing equipped in that type, the equipped value is 0 and the result is the selected
        // item's own value.
        return selectItemAbility - equipItemAbility;
    }

    private float GetEquipItemMainSubAbility(BF_Enum.eItemAbilityMainSubType _abilityMainSubType, int _equipItemType)
    {
        float equipItemAbility = 0;

        // The equipped item is valued with its own index and reinforce count, not the selected
        // item's.
        ItemInfo _equipItem = GameIoc.InventoryViewModel.GetEquipItemByType( _equipItemType);

        if (_equipItem != null)
        {
            equipItemAbility = GetItemMainSubAbility(_abilityMainSubType, _equipItemType, _equipItem.itemIndex, _equipItem.reinforceCount);
        }

        return equipItemAbility;
    }

    public float GetItemMainSubAbility(BF_Enum.eItemAbilityMainSubType _abilityMainSubType, int _itemType, int _itemIndex, int _reinforceCount = 0)
    {
        BF_Enum.eAbilityType abilityType = GetAbilityTypeForMainSubAbility(_abilityMainSubType, _itemType);
        // Item types without a mapping resolve to eAbilityType.None, which is passed on unchanged.
        return GameIoc.InventoryViewModel.GetItemAbility(_itemType, _itemIndex, _reinforceCount, abilityType);
    }

    /// <summary>
    /// Gives the same mapping as GetAbilityTypeForMainSubAbility, returned as an int; any value
    /// other than Main picks the sub ability.
    /// </summary>
    public int GetItemAbilityType(BF_Enum.eItemAbilityMainSubType _abilityType, int _itemType)
    {
        BF_Enum.eAbilityType selectItemAbilityType = BF_Enum.eAbilityType.None;
        switch (_itemType)
        {
            case (int)BF_Enum.eItemType.Rod:
                if (_abilityType == BF_Enum.eItemAbilityMainSubType.Main)
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.Atk;
                }
                else
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.CriRate;
                }
                break;
            case (int)BF_Enum.eItemType.Reel:
                if (_abilityType == BF_Enum.eItemAbilityMainSubType.Main)
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.AddDamage;
                }
                else
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.Str;
                }
                break;
            case (int)BF_Enum.eItemType.Lure:
                if (_abilityType == BF_Enum.eItemAbilityMainSubType.Main)
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.RareRate;
                }
                else
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.CriDamage;
                }
                break;
            case (int)BF_Enum.eItemType.Line:
                if (_abilityType == BF_Enum.eItemAbilityMainSubType.Main)
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.LineLength;
                }
                else
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.Elasticity;
                }
                break;
            // Capsules have a single ability, returned for both main and sub.
            case (int)BF_Enum.eItemType.CoinCapsule:
                selectItemAbilityType = BF_Enum.eAbilityType.AddCoinRate;
                break;
            case (int)BF_Enum.eItemType.ExpCapsule:
                selectItemAbilityType = BF_Enum.eAbilityType.AddExpRate;
                break;
            case (int)BF_Enum.eItemType.BigFishCapsule:
                selectItemAbilityType = BF_Enum.eAbilityType.BigFishRate;
                break;
            case (int)BF_Enum.eItemType.DamageCapsule:
                selectItemAbilityType = BF_Enum.eAbilityType.AddDamage;
                break;
        }
        // Item types not listed return the int value of None.
        return (int)selectItemAbilityType;
    }

    public bool CheckPercentMainSubAbility(BF_Enum.eItemAbilityMainSubType _abilityMainSubType, int _itemType)
    {
        BF_Enum.eAbilityType abilityType = GetAbilityTypeForMainSubAbility(_abilityMainSubType, _itemType);
        return CheckPercentAbilityType(abilityType);
    }

    /// <summary>
    /// Rod maps to Atk or CriRate, Reel to AddDamage or Str, Lure to RareRate or CriDamage, and
    /// Line to LineLength or Elasticity. Each capsule has one fixed ability, and any other item
    /// type gives None.
    /// </summary>
    private BF_Enum.eAbilityType GetAbilityTypeForMainSubAbility(BF_Enum.eItemAbilityMainSubType _abilityMainSubType, int _itemType)
    {
        BF_Enum.eAbilityType selectItemAbilityType = BF_Enum.eAbilityType.None;
        switch (_itemType)
        {
            case (int)BF_Enum.eItemType.Rod:
                if (_abilityMainSubType == BF_Enum.eItemAbilityMainSubType.Main)
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.Atk;
                }
                else
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.CriRate;
                }
                break;
            case (int)BF_Enum.eItemType.Reel:
                if (_abilityMainSubType == BF_Enum.eItemAbilityMainSubType.Main)
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.AddDamage;
                }
                else
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.Str;
                }
                break;
            case (int)BF_Enum.eItemType.Lure:
                if (_abilityMainSubType == BF_Enum.eItemAbilityMainSubType.Main)
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.RareRate;
                }
                else
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.CriDamage;
                }
                break;
            case (int)BF_Enum.eItemType.Line:
                if (_abilityMainSubType == BF_Enum.eItemAbilityMainSubType.Main)
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.LineLength;
                }
                else
                {
                    selectItemAbilityType = BF_Enum.eAbilityType.Elasticity;
                }
                break;
            case (int)BF_Enum.eItemType.CoinCapsule:
                selectItemAbilityType = BF_Enum.eAbilityType.AddCoinRate;
                break;
            case (int)BF_Enum.eItemType.ExpCapsule:
                selectItemAbilityType = BF_Enum.eAbilityType.AddExpRate;
                break;
            case (int)BF_Enum.eItemType.BigFishCapsule:
                selectItemAbilityType = BF_Enum.eAbilityType.BigFishRate;
                break;
            case (int)BF_Enum.eItemType.DamageCapsule:
                selectItemAbilityType = BF_Enum.eAbilityType.AddDamage;
                break;
        }
        return selectItemAbilityType;
    }

    public string GetItemMainSubAbilityName(BF_Enum.eItemAbilityMainSubType _abilityMainSubType, int _itemType)
    {
        BF_Enum.eAbilityType abilityType = GetAbilityTypeForMainSubAbility(_abilityMainSubType, _itemType);
        return GetAbilityTypeName(abilityType);
    }

    private string GetAbilityTypeName(BF_Enum.eAbilityType _itemAbilityType)
    {
        // The enum is cast to int first, so the text key holds the number, for example
        // AbilityName_3 for value 3.
        return GetAbilityTypeName((int)_itemAbilityType);
    }

    public string GetAbilityTypeName(int _itemAbilityType)
    {
        // Text is looked up in the AbilityName category by a key built from the ability's numeric
        // value.
        return BF_Localization.Instance.GetText("AbilityName_" + _itemAbilityType, eTextCategory.AbilityName);
    }

    public string GetDisplayAbility(BF_Enum.eAbilityType _abilityType, float _ability)
    {
        string displayAbility = string.Empty;
        bool isPercentDisplay = CheckPercentAbilityType(_abilityType);

        if (isPercentDisplay)
        {
            // Percent abilities are stored as fractions: 0.125 shows as 12.5% and 0.1 as 10%,
            // because the 0.# format drops a trailing zero.
            _ability *= 100;
            displayAbility = string.Format("{0:0.#}%", _ability);
        }
        else if (_abilityType == BF_Enum.eAbilityType.LineLength)
        {
            // In metres the raw value is shown with an m suffix. Otherwise the value times 100
            // goes through BF_Util.ConvertUnit to yards and is shown with one decimal place.
            if (BF_DataManager.Instance.distanceUnitType == BF_Enum.eUnitType.m)
            {
                displayAbility = string.Format("{0}{1}", _ability, BF_Enum.eUnitType.m.ToString());
            }
            else
            {
                float ydAbility = BF_Util.ConvertUnit(_ability * 100, BF_Enum.eUnitType.yd);
                displayAbility = string.Format("{0:F1}{1}", ydAbility, BF_Enum.eUnitType.yd.ToString());
            }
        }
        else
        {
            // Other abilities are cut to a whole number, not rounded: 12.9 shows as 12.
            displayAbility = string.Format("{0}", (int)_ability);
        }
        return displayAbility;
    }

    /// <summary>
    /// Checks rod, reel, lure and line in that order and returns the last problem found, so a
    /// broken line is reported over a broken rod. Returns None when all four pass.
    /// </summary>
    public BF_Enum.eItemType CheckEquipItemForFishing()
    {
        BF_Enum.eItemType isDamagedType = BF_Enum.eItemType.None;
        ItemInfo _equipItem = GameIoc.InventoryViewModel.GetEquipItemByType((int)BF_Enum.eItemType.Rod);
        if (_equipItem != null)
        {
            // A default item is never reported as broken; any other item is, when its durability
            // is exactly 0.
            if (_equipItem.itemIndex != BF_Define.DEFAULT_ROD_ITEM_INDEX && _equipItem.durability == 0)
            {
                isDamagedType = BF_Enum.eItemType.Rod;
            }
        }

        _equipItem = GameIoc.InventoryViewModel.GetEquipItemByType((int)BF_Enum.eItemType.Reel);
        if (_equipItem != null)
        {
            if (_equipItem.itemIndex != BF_Define.DEFAULT_REEL_ITEM_INDEX && _equipItem.durability == 0)
            {
                isDamagedType = BF_Enum.eItemType.Reel;
            }
        }

        _equipItem = GameIoc.InventoryViewModel.GetEquipItemByType((int)BF_Enum.eItemType.Lure);
        if (_equipItem != null)
        {
            if (_equipItem.itemIndex != BF_Define.DEFAULT_LURE_ITEM_INDEX && _equipItem.durability == 0)
            {
                isDamagedType = BF_Enum.eItemType.Lure;
            }
        }
        else
        {
            // A missing lure or line counts as a problem, while a missing rod or reel does not.
            isDamagedType = BF_Enum.eItemType.Lure;
        }

        _equipItem = GameIoc.InventoryViewModel.GetEquipItemByType((int)BF_Enum.eItemType.Line);
        if (_equipItem != null)
        {
            if (_equipItem.itemIndex != BF_Define.DEFAULT_LINE_ITEM_INDEX && _equipItem.durability == 0)
            {
                isDamagedType = BF_Enum.eItemType.Line;
            }
        }
        else
        {
            isDamagedType = BF_Enum.eItemType.Line;
        }

        return isDamagedType;
    }

    // 낙시후 유저 장착 아이템에 사용량이 지정되어 있다면 사용
    public void UseEquipItemForFishing()
    {
        var useEquipItemList = GameIoc.InventoryViewModel.GetEquipItemList();
        for (int i = 0; i < useEquipItemList.Count; i++)
        {
            // Each equipped item in the list is passed to UseEquipItem in turn.
            GameIoc.InventoryViewModel.UseEquipItem(useEquipItemList[i]);
        }
    }

    public bool CompareItemSet(int _unEquipItemSetType, int _equipItemType)
    {
        bool isCompare = false;
        // An empty slot gives -1, so no set type of 0 or more matches it.
        int equipItemSetType = GetEquipItemSetType((BF_Enum.eItemType)_equipItemType);
        if (_unEquipItemSetType == equipItemSetType)
        {
            //장착되있는 셋트템 
            isCompare = true;
        }
        else
        {
            //장착되있지 않은 셋트템
            isCompare = false;
        }
        return isCompare;
    }

    public bool CheckEquipItemSet(BF_Enum.eItemType _equipItemType)
    {
        int itemSetType = GetEquipItemSetType(_equipItemType);
        int itemSetCount = GetEquipItemSetTypeCount(itemSetType);
        // A set counts only when at least two pieces of it are equipped.
        return 1 < itemSetCount;
    }

    public bool CheckItemSet(int _setType)
    {
        int itemSetCount = GetEquipItemSetTypeCount(_setType);
        return 1 < itemSetCount;
    }

    public int GetEquipItemSetTypeCount(int _itemSetType)
    {
        // Set type 0 means no set and never counts.
        if (_itemSetType == 0) return 0;
        int sameSetTypeCount = 0;
        // Checks item types 1 through 4 only.
        for (int i = 1; i <= 4; i++)
        {
            if (_itemSetType == GetEquipItemSetType((BF_Enum.eItemType)i))
            {
                sameSetTypeCount++;
            }
        }

        return sameSetTypeCount;
    }

    public int GetEquipItemSetType(BF_Enum.eItemType _itemType)
    {
        var item = GameIoc.InventoryViewModel.GetEquipItemByType((int)_itemType);
        if (item != null)
        {
            return item.itemSetType;
        }
        // -1 marks an empty slot, kept apart from set type 0.
        return -1;
    }

    public void SetItemSetAbility()
    {
        // Both caches are reset first so totals from the previous equipment do not carry over.
        dicEquipItemSetType.Clear();
        for (int i = 0; i < equipItemSetAbility.Length; i++)
        {
            equipItemSetAbility[i] = 0.0f;
        }

        // Every slot's set type is counted here, including 0; those are skipped below.
        for (int i = 1; i <= 4; i++)
        {
            ItemInfo item = GameIoc.InventoryViewModel.GetEquipItemInfoFromType((BF_Enum.eItemType)i);
            if (dicEquipItemSetType.ContainsKey(item.itemSetType))
            {
                dicEquipItemSetType[item.itemSetType] += 1;
            }
            else
            {
                dicEquipItemSetType.Add(item.itemSetType, 1);
            }
        }

        foreach (int _itemSetType in dicEquipItemSetType.Keys)
        {
            if (0 < _itemSetType)
            {
                // A count of n pieces applies option rows 0 to n-1 together, so with three pieces
                // the bonuses of rows 0, 1 and 2 are all added. The option list must hold at least
                // one row per equipped piece.
                if (1 < dicEquipItemSetType[_itemSetType])
                {
                    List<DorteTor.Data.tb_ItemSetOptionEx> itemSetOption = DorteTor.Data.TableData.Instance.GetTbItemSetOptionList(_itemSetType);
                    for (int i = 0; i < dicEquipItemSetType[_itemSetType]; i++)
                    {
                        for (int j = 0; j < itemSetOption[i].OptionAbilityCount; j++)
                        {
                            // Each row holds OptionAbilityCount pairs of ability type and value,
                            // and each value is added into the total for its ability type.
                            equipItemSetAbility[itemSetOption[i].OptionAbilityType_Normalized[j]] += itemSetOption[i].OptionAbilityValue_Normalized[j];
                        }
                    }
                }
            }
        }
    }

    public float GetItemSetAbility(BF_Enum.eAbilityType _abilityType)
    {
        // Reads the totals from the last SetItemSetAbility call; every value is zero before the
        // first call.
        return equipItemSetAbility[(int)_abilityType];
    }

    //퍼센트 표시 체크
    public bool CheckPercentAbilityType(int _abilityType)
    {
        return CheckPercentAbilityType((BF_Enum.eAbilityType)_abilityType);
    }

    /// <summary>
    /// Every ability type is shown as a percent except Atk, Str, AddDamage and LineLength, so None
    /// and unknown values also count as percent.
    /// </summary>
    public bool CheckPercentAbilityType(BF_Enum.eAbilityType _abilityType)
    {
        bool isPercent = true;
        switch (_abilityType) // 줄성능 숫자 m
        {
            case BF_Enum.eAbilityType.Atk:
            case BF_Enum.eAbilityType.Str:
            case BF_Enum.eAbilityType.AddDamage:
            case BF_Enum.eAbilityType.LineLength:
                isPercent = false;
                break;
        }
        return isPercent;
    }

    public static bool IsDefaultItem(int _itemType, int _itemIndex)
    {
        bool isDefalutItem = false;
        // Only rod, reel, lure and line have default items; any other type returns false.
        switch (_itemType)
        {
            case (int)BF_Enum.eItemType.Rod:
                if (_itemIndex == BF_Define.DEFAULT_ROD_ITEM_INDEX)
                    isDefalutItem = true;
                break;
            case (int)BF_Enum.eItemType.Reel:
                if (_itemIndex == BF_Define.DEFAULT_REEL_ITEM_INDEX)
                    isDefalutItem = true;
                break;
            case (int)BF_Enum.eItemType.Lure:
                if (_itemIndex == BF_Define.DEFAULT_LURE_ITEM_INDEX)
                    isDefalutItem = true;
                break;
            case (int)BF_Enum.eItemType.Line:
                if (_itemIndex == BF_Define.DEFAULT_LINE_ITEM_INDEX)
                    isDefalutItem = true;
                break;
        }

        return isDefalutItem;
    }

    public static bool IsRepairableItem(int _itemType, int _itemIndex)
    {
        bool isRepair = false;

        // Rod, reel, line and lure can be repaired unless the item is that type's default.
        if (_itemType == (int)BF_Enum.eItemType.Rod || _itemType == (int)BF_Enum.eItemType.Reel || _itemType == (int)BF_Enum.eItemType.Line || _itemType == (int)BF_Enum.eItemType.Lure)
        {
            if (IsDefaultItem(_itemType, _itemIndex) == false)
            {
                isRepair = true;
            }
        }

        return isRepair;
    }

    public static bool IsRepairableItemType(int _itemType)
    {
        bool isRepair = false;

        if (_itemType == (int)BF_Enum.eItemType.Rod || _itemType == (int)BF_Enum.eItemType.Reel || _itemType == (int)BF_Enum.eItemType.Line || _itemType == (int)BF_Enum.eItemType.Lure)
        {
            isRepair = true;
        }

        return isRepair;
    }

    public static bool IsReinforceableItem(int _itemType, int _itemIndex)
    {
        bool isReinforceable = false;

        // Only rods and reels can be reinforced, and not their default items.
        if (_itemType == (int)BF_Enum.eItemType.Rod || _itemType == (int)BF_Enum.eItemType.Reel)
        {
            if (IsDefaultItem(_itemType, _itemIndex) == false)
            {
                isReinforceable = true;
            }
        }

        return isReinforceable;
    }

    public static bool IsReinforceableItemType(int _itemType)
    {
        bool isReinforceable = false;

        if (_itemType == (int)BF_Enum.eItemType.Rod || _itemType == (int)BF_Enum.eItemType.Reel)
        {
            isReinforceable = true;
        }

        return isReinforceable;
    }

    public static bool IsJustSellEquipItem(int _itemType)
    {
        // The inverse of the four gear types, so capsules and any other type also count as
        // just-sell.
        bool isJustSell = true;

        if (_itemType == (int)BF_Enum.eItemType.Rod || _itemType == (int)BF_Enum.eItemType.Reel || _itemType == (int)BF_Enum.eItemType.Line || _itemType == (int)BF_Enum.eItemType.Lure)
        {
            isJustSell = false;
        }

        return isJustSell;
    }

    public static bool IsEquipableItemType(int _itemType)
    {
        bool isEquipable = false;

        // Gear types are checked first, then capsule types.
        if (_itemType == (int)BF_Enum.eItemType.Rod || _itemType == (int)BF_Enum.eItemType.Reel || _itemType == (int)BF_Enum.eItemType.Line || _itemType == (int)BF_Enum.eItemType.Lure)
        {
            isEquipable = true;
        }

        if (isEquipable == false)
        {
            isEquipable = IsCapsuleItem(_itemType);
        }

        return isEquipable;
    }

    public static bool IsCapsuleItem(int _itemType)
    {
        bool isEquipable = false;
        switch (_itemType)
        {
            case (int)BF_Enum.eItemType.CoinCapsule:
            case (int)BF_Enum.eItemType.ExpCapsule:
            case (int)BF_Enum.eItemType.BigFishCapsule:
            case (int)BF_Enum.eItemType.DamageCapsule:
                isEquipable = true;
                break;
        }
        return isEquipable;
    }

    public bool IsStackItem(int _itemType)
    {
        bool isStackItem = false;

        // Builds a list of all item rows on every call and takes the first row of this type. That
        // row's ItemStack decides for the whole type, and a type with no rows is not stackable.
        DorteTor.Data.tb_ItemEx stackItem = DorteTor.Data.TableData.Instance.GetItemRaw().Values.ToList().Find(x => x.ItemType == _itemType);
        if (stackItem != null)
        {
            isStackItem = (0 < stackItem.ItemStack);
        }
        return isStackItem;
    }

    public static bool IsPlayerConsumeItem(int _itemIndex)
    {
        bool isPlayerConsume = false;
        // Only these five item indices count as player consumables.
        switch (_itemIndex)
        {
            case 6001:
            case 6101:
            case 6201:
            case 6301:
            case 6601:
                isPlayerConsume = true;
                break;
        }
        return isPlayerConsume;
    }
}
