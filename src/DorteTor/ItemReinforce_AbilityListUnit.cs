/*
 * Shows one reinforcement ability row that compares an item's value before and after reinforcing.
 * Init picks the ability type at the given position in the list, asks the inventory view model for
 * the value at step 0 and step 1, and formats both by ability type. When the before value is zero,
 * it destroys the row.
 */
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class ItemReinforce_AbilityListUnit : MonoBehaviour
    {
        //==============================================================================
        // SerializeField
        //==============================================================================

        [SerializeField]
        Text textAbilityName;           // 강화 능력치 이름
        [SerializeField]
        Text textAbility;              // 강화 능력치 수치 (before)
        [SerializeField]
        Text textAfterAbility;         // 강화 능력치 (after)
        [SerializeField]
        Image imageArrow;              // 강화 표시 이미지

        //==============================================================================
        // private var
        //==============================================================================        
        private List<int> abilityTypeList;   // 강화 정보		
        /// <summary>
        /// Position in abilityTypeList of the ability this row displays.
        /// </summary>
        private int count;

        //******************************
        // 강화 능력치 초기 설정
        //******************************
        public void Init(ItemInfo _itemInfo, List<int> _abilityTypeList, int _count, bool _isMaxReinforce)
        {
            // The caller's list is stored as is, and only the entry at _count is read.
            abilityTypeList = _abilityTypeList;
            count = _count;

            // 능력치 이름
            textAbilityName.text = BF_Singleton<BF_DataManager>.Instance.itemData.GetAbilityTypeName(abilityTypeList[count]);

            // 강화 전 능력치
            float preAbility = GameIoc.InventoryViewModel.GetHaveItemAbility(_itemInfo, abilityTypeList[count], 0);
            // Formatting depends on the ability type, so the raw value is not printed directly.
            textAbility.text = BF_Singleton<BF_DataManager>.Instance.itemData.GetDisplayAbility((BF_Enum.eAbilityType)abilityTypeList[count], preAbility);            

            // 강화 후 능력치
            float afterAbility = GameIoc.InventoryViewModel.GetHaveItemAbility(_itemInfo, abilityTypeList[count], 1);
            // The step argument 1 asks the view model for the value after reinforcement, while 0
            // gives the current value.
            textAfterAbility.text = BF_Singleton<BF_DataManager>.Instance.itemData.GetDisplayAbility((BF_Enum.eAbilityType)abilityTypeList[count], afterAbility);
            
            // 비교할 능력치가 없는 경우 숨김 처리
            if( 0f == preAbility )
            {
                // Unity's Destroy is carried out at the end of the frame, so the texts above are
                // still set before the row disappears.
                Destroy( this.gameObject );
            }
        }
    }
}
