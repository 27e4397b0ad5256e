using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BaseFrame;
using DorteTor.Data;

namespace DorteTor
{
	/// <summary>
	/// Lists an item's abilities in a scroll view, one slot per ability type. Open stores the item
	/// and its instance data, then RefreshData rebuilds the list. The list starts with the main
	/// ability type for the item's type, and for the four equipment types also the sub type,
	/// followed by every other ability from 1 up to below eAbility Max. Each slot is a copy of an
	/// inactive template child of the content object and receives the full list plus its own
	/// position in it.
	/// </summary>
	public class CommonItemInfo_Ability : IBaseUi
    {
        [SerializeField]
        private ScrollRect scrollRect;

        [SerializeField]
        private GameObject content;

        [SerializeField]
        private GameObject m_slotPrefeb;


        /// <summary>
        /// Ability types in display order; a slot at position i shows entry i.
        /// </summary>
        private List <int> listAbilityType;
        private tb_Item tbItem;
        private ItemInfo itemInfo;

        void Awake()
        {
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        public void SetActive(bool _isActive)
        {
            this.gameObject.SetActive(_isActive);
        }

        /// <summary>
        /// Must run before RefreshData, which reads tbItem and itemInfo.
        /// </summary>
        public void Open(tb_Item _tbItem, ItemInfo _itemInfo)
        {
            SetActive(true);

            tbItem = _tbItem;
            itemInfo = _itemInfo;

            RefreshData();
        }

        public void RefreshData()
        {
            if (listAbilityType == null)
                listAbilityType = new List<int>();
            else 
                listAbilityType.Clear();

            // The template sits under content and is used only as the copy source, so it is kept
            // hidden.
            if (m_slotPrefeb.activeInHierarchy == true)
            {
                m_slotPrefeb.SetActive(false);
            }


            SetData();
        }

        private void SetData()
        {
            // Scrolls the list back to the top before the slots are rebuilt.
            content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            DictionaryToList();
        }

        private void DictionaryToList()
        {
            ClearListChild();

            int iMainTypeNum = 0;
            int iSubTypeNum = 0;

            switch (tbItem.ItemType)
            {
                case (int)eItemTableItemType.ROD:          //  1:조절대
                case (int)eItemTableItemType.SPOOL:          // 2:조절구
                case (int)eItemTableItemType.COATING:          //  3:코팅
                case (int)eItemTableItemType.LINE:          //  4:합사
                    iMainTypeNum = BF_Singleton<BaseFrame.BF_DataManager>.Instance.itemData.GetItemAbilityType(BF_Enum.eItemAbilityMainSubType.Main, tbItem.ItemType);
                    listAbilityType.Add(iMainTypeNum);

                    iSubTypeNum = BF_Singleton<BaseFrame.BF_DataManager>.Instance.itemData.GetItemAbilityType(BF_Enum.eItemAbilityMainSubType.Sub, tbItem.ItemType);
                    listAbilityType.Add(iSubTypeNum);

                    // Adds every other ability type so none is listed twice. With main 2, sub 5
                    // and Max 7, the list becomes 2, 5, 1, 3, 4, 6.
                    for (int n = 1; n < (int)eItemAbility.Max; n++)
                    {
                        if ((iMainTypeNum != n) && (iSubTypeNum != n))
                            listAbilityType.Add(n);
                    }

                    break;
                default:
                    iMainTypeNum = BF_Singleton<BaseFrame.BF_DataManager>.Instance.itemData.GetItemAbilityType(BF_Enum.eItemAbilityMainSubType.Main, tbItem.ItemType);

                    // Here a main type of 0 or less is left out, and the loop below then lists
                    // every type from 1.
                    if (0 < iMainTypeNum)
                        listAbilityType.Add(iMainTypeNum);

                    for (int n = 1; n < (int)eItemAbility.Max; n++)
                    {
                        if (iMainTypeNum != n)
                            listAbilityType.Add(n);
                    }
                    break;
            }
            

            for (int i = 0; i < listAbilityType.Count; i++)
            {
                SetListObj(tbItem, i);
            }
        }

        private void SetListObj(tb_Item _tbItem, int _slotIndex)
        {
            GameObject childObj = CreateChild(content, m_slotPrefeb);
            childObj.SetActive(true);
            childObj.gameObject.name = "slot" + _slotIndex;

            CommonItemInfo_AbilityListUnit listUnit = childObj.GetComponent<CommonItemInfo_AbilityListUnit>();
            listUnit.Init(_tbItem, listAbilityType, _slotIndex, itemInfo);
        }

        private void ClearListChild()
        {
            foreach (Transform child in content.transform)
            {
                // The template is a child of content too and must survive the clear.
                if (m_slotPrefeb != child.gameObject)
                    Destroy(child.gameObject);
            }
        }
    }
}
