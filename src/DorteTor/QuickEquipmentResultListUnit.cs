/*
 * Fills one result row after quick equipping. It shows the main ability name for the item type,
 * the ability of the item currently equipped in that type as the before value, and the new item's
 * ability as the after value, then records the new item as equipped in the inventory view model.
 */
using DorteTor;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

namespace DorteTor
{
	public class QuickEquipmentResultListUnit : IBaseUi
	{
		[SerializeField] private Text textAbilityName;
		[SerializeField] private Text textAbilityBefore;
		[SerializeField] private Text textAbilityAfter;

		public void SetActive(bool _isActive)
		{
			this.gameObject.SetActive(_isActive);
		}
	    
		public void SetData(ItemInfo _itemInfo)
		{
			SetActive(true);

			textAbilityName.text = BF_Singleton<BF_DataManager>.Instance.itemData.GetItemMainSubAbilityName(
				BF_Enum.eItemAbilityMainSubType.Main,
				_itemInfo.itemType);

			var equippedItem = GameIoc.InventoryViewModel.GetEquipItemByType(_itemInfo.itemType);
			textAbilityBefore.text = GetAbility(equippedItem);

			textAbilityAfter.text = GetAbility(_itemInfo);

			// Recording the new equip state comes last, after the before value has been read from
			// the equipped item.
			GameIoc.InventoryViewModel.SetEquipItem(_itemInfo.itemType, _itemInfo.itemUId);
		}

		private string GetAbility(ItemInfo _itemInfo)
		{
			float ability = BF_Singleton<BF_DataManager>.Instance.itemData.GetItemMainSubAbility(
				BF_Enum.eItemAbilityMainSubType.Main, 
				_itemInfo.itemType,
				_itemInfo.itemIndex,
				_itemInfo.reinforceCount);
			string unit = string.Empty;

			bool needSubMulValue = BF_Singleton<BF_DataManager>
				.Instance
				.itemData
				.CheckPercentMainSubAbility(
					BF_Enum.eItemAbilityMainSubType.Main, 
					_itemInfo.itemType);

			if (needSubMulValue)
			{
				ability *= 100;
				unit = "%";
			}
			else if (_itemInfo.itemType == (int)BF_Enum.eItemType.Line)
			{
				var unitPref = BF_Singleton<BF_DataManager>.Instance.distanceUnitType;
				if (unitPref == BF_Enum.eUnitType.m)
				{
					unit = unitPref.ToString();
				}
				else if (unitPref == BF_Enum.eUnitType.ft)
				{
					ability = (int)BF_Util.ConvertUnit(ability * 100, BF_Enum.eUnitType.yd);
					unit = BF_Enum.eUnitType.yd.ToString();
				}
			}

			// The "#.#" format drops a zero integer part and prints nothing for 0; for example,
			// 0.5 gives ".5", while the set-option row uses "0.#".
			string abilityString = string.Format("{0:#.#}", ability);
			return string.Format("{0}{1}", abilityString, unit);
		}
	}
}
