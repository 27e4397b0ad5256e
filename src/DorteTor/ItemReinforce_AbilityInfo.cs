/*
 * Builds a scrolling list of ability slots for one item. Open stores the item and the
 * max-reinforce flag, then RefreshData resets the type list, hides the template slot and rebuilds.
 * DictionaryToList places the item's main ability type first (and, for rod, reel, line and lure,
 * its sub type second), follows with the remaining types from 1 to 32, and clones one slot from
 * the template per entry.
 */
using UnityEngine;
using DG.Tweening;
using BaseFrame;
using System.Collections.Generic;
using UnityEngine.UI;
using DorteTor.Data;

namespace DorteTor
{
    public class ItemReinforce_AbilityInfo : BaseFrame.IBaseUi
    {
        #region UI Variable
        [SerializeField]
		private ScrollRect scrollRect;

        [SerializeField]
        GameObject content;

        [SerializeField]
        GameObject m_slotPrefeb;
        #endregion

        #region Instance Variable
        List<int> abilityTypeList;
        ItemInfo itemInfo;
        tb_ItemReinforce[] tbItemReinforceList;
        bool isMaxReinforce;
        #endregion

        private void Awake()
        {
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }
        
        public void SetActive(bool _isActive)
        {
            this.gameObject.SetActive(_isActive);
        }
        
        public void Open(ItemInfo _itemInfo, tb_ItemReinforce[] _tbItemReinforceList, bool _isMaxReinforce)
        {
            SetActive(true);

            itemInfo = _itemInfo;
            tbItemReinforceList = _tbItemReinforceList;
            isMaxReinforce = _isMaxReinforce;

			RefreshData();
        }

		public void RefreshData()
		{
		    // The list is reused across refreshes and cleared, so its contents reflect only the
		    // current item.
		    if (abilityTypeList == null)
		    {
		        abilityTypeList = new List<int>();
		    }
		    else
		    {
		        abilityTypeList.Clear();
		    }

		    // The template lives inside content but stays hidden, and ClearListChild skips it
		    // while destroying the clones.
		    if (m_slotPrefeb.activeInHierarchy)
		    {
		        m_slotPrefeb.SetActive(false);
		    }

		    SetData();
        }

        private void SetData()
        {
				// Resets the scroll position to the top before rebuilding.
				content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
				DictionaryToList();
		}

        private void DictionaryToList()
        {
            ClearListChild();

            int _main = 0;
			int _sub = 0;
			switch (itemInfo.itemType)
            {
                case (int)BF_Enum.eItemType.Rod:
				case (int)BF_Enum.eItemType.Reel:
				case (int)BF_Enum.eItemType.Line:
				case (int)BF_Enum.eItemType.Lure:
					// Main and sub come first, then 1 to 32 without them; for example, main 5 and
					// sub 9 give 5, 9, 1, 2, 3, 4, 6, and so on up to 32.
					_main = BF_Singleton<BF_DataManager>.Instance.itemData.GetItemAbilityType(BF_Enum.eItemAbilityMainSubType.Main, itemInfo.itemType);
                    abilityTypeList.Add(_main);
                    _sub = BF_Singleton<BF_DataManager>.Instance.itemData.GetItemAbilityType(BF_Enum.eItemAbilityMainSubType.Sub, itemInfo.itemType);
                    abilityTypeList.Add(_sub);
                    for (int i = 1; i < 33; i++)
                    {
                        if (_main != i && _sub != i)
                        {
                            abilityTypeList.Add(i);
                        }
                    }
                    break;

                default:
					_main = BF_Singleton<BF_DataManager>.Instance.itemData.GetItemAbilityType(BF_Enum.eItemAbilityMainSubType.Main, itemInfo.itemType);
					// A main type of 0 or less is not added and the list is simply 1 to 32; a main
					// type of 7 goes first, followed by 1 to 32 without 7.
					if (0 < _main)
					{
						abilityTypeList.Add(_main);
					}

                    for (int i = 1; i < 33; i++)
                    {
						if (_main != i)
                        {
                            abilityTypeList.Add(i);
                        }
                    }
                    break;
            }

            for (int i = 0; i < abilityTypeList.Count; i++)
            {
                SetListObj(i);
            }
        }

        void SetListObj(int _slotIndex)
		{
			var obj = IBaseUi.CreateChild(content, m_slotPrefeb);
            obj.SetActive(true);
            obj.name = "slot" + _slotIndex;

			var listUnit = obj.GetComponent<ItemReinforce_AbilityListUnit>();
            // Each slot receives the full ordered list along with its own index into it.
            listUnit.Init(itemInfo, abilityTypeList, _slotIndex, isMaxReinforce);
        }

        private void ClearListChild()
		{
            foreach (Transform child in content.transform)
            {
                if (m_slotPrefeb != child.gameObject)
                {
                    // Unity delays Destroy until the end of the frame, so old clones still exist
                    // while the new ones are being created.
                    Destroy(child.gameObject);
                }
            }
        }
    }
}
