/*
 * Fills one ability-comparison row by naming the ability at position count in the type list. It
 * takes the value from the item table record or from the owned item instance, and compares it with
 * the currently equipped item of the same type through the inventory view model. An up or down
 * arrow shows whether the displayed item is higher or lower, and a row whose values are equal and
 * zero removes itself.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class CommonItemInfo_AbilityListUnit : MonoBehaviour
    {
        [SerializeField] private Text textAbilityName;
        [SerializeField] private Text textAbility;
        [SerializeField] private Image[] iconAbilityArrow;

        private List<int> listAbilityType;
        private int count;

        public void Init(tb_Item _tbItem, List<int> _listAbilityType, int _count, ItemInfo _itemInfo = null)
        {
            listAbilityType = _listAbilityType;
            count = _count;

            textAbilityName.text = BF_Singleton<BF_DataManager>.Instance.itemData.GetAbilityTypeName(listAbilityType[count]);

            tb_ItemEx tbItemEx = _tbItem as tb_ItemEx;
            // 올려줄 아이템 능력
            float itemAbility = 0;

            // Without an owned instance the base table value is used; with one, the inventory view
            // model supplies that item's value.
            if (_itemInfo == null)
            {
                itemAbility = tbItemEx.Ability[listAbilityType[count]];
            }
            else
            {
                itemAbility = GameIoc.InventoryViewModel.GetHaveItemAbility(_itemInfo, listAbilityType[count]);
            }

            // 장착중인 아이템 능력
            float equipItemAbility = GameIoc.InventoryViewModel.GetEquipItemAbility(_tbItem.ItemType, listAbilityType[count]);

            textAbility.text = GameIoc.InventoryViewModel.GetEquipItemAbilityCompareString(listAbilityType[count], itemAbility, equipItemAbility);
            iconAbilityArrow[(int)eAbilityArrowIcon.DOWN].gameObject.SetActive(false);
            iconAbilityArrow[(int)eAbilityArrowIcon.UP].gameObject.SetActive(false);

            float differenceValue = itemAbility - equipItemAbility;

            if (0 < differenceValue)
            {
                iconAbilityArrow[(int)eAbilityArrowIcon.UP].gameObject.SetActive(true);
            }
            else if (differenceValue < 0)
            {
                iconAbilityArrow[(int)eAbilityArrowIcon.DOWN].gameObject.SetActive(true);
            }
            else if (itemAbility == 0)
            {
                // Reached only when both values are zero, so an ability that neither item has is
                // dropped from the list.
                Destroy(gameObject);
            }
        }
    }
}
