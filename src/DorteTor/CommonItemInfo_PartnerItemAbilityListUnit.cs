/*
 * Fills one ability row of a partner item from its table record: the ability name at position
 * count in the type list, and the value formatted by the item data's display routine. A row whose
 * value is zero destroys its own game object, so only abilities the item has remain.
 */
using BaseFrame;
using DorteTor.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class CommonItemInfo_PartnerItemAbilityListUnit : MonoBehaviour
    {
        [SerializeField] private Text textAbilityName;
        [SerializeField] private Text textAbility;

        private List<int> listAbilityType;
        private int count;

        public void Init(tb_PartnerItemEx _tbPartnerItem, List<int> _listAbilityType, int _count)
        {
            listAbilityType = _listAbilityType;
            count = _count;

            // 능력 이름
            textAbilityName.text = BF_Singleton<BF_DataManager>.Instance.itemData.GetAbilityTypeName(listAbilityType[count]);

            // 능력
            float ability = _tbPartnerItem.Ability[listAbilityType[count]];
            textAbility.text = BF_Singleton<BF_DataManager>.Instance.itemData.GetDisplayAbility((BF_Enum.eAbilityType)listAbilityType[count], ability);

            if (ability == 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
