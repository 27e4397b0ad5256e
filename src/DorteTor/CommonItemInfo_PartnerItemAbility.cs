/*
 * Builds a scrollable list of ability slots for a partner item. Each RefreshData clears the type
 * list, resets the content position, destroys old slot objects and clones the inactive slot prefab
 * once for each ability type from 1 through 32. Each slot receives the item, the shared type list
 * and its own index so it can draw itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BaseFrame;
using UniRx;
using DorteTor.Data;
using DorteTor.Service;

namespace DorteTor
{
	public class CommonItemInfo_PartnerItemAbility : IBaseUi
	{
		[SerializeField] ScrollRect scrollRect;
        [SerializeField] GameObject content;
        [SerializeField] GameObject m_slotPrefeb;

        private List<int> listAbilityType;

        private tb_PartnerItemEx tbItem;

		private void Awake()
		{
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}

        public void Open(tb_PartnerItemEx _tbPartnerItem)
		{
            SetActive(true);

            tbItem = _tbPartnerItem;

            RefreshData();
        }

        public void RefreshData()
        {
            if (listAbilityType == null)
                listAbilityType = new List<int>();
            else
                listAbilityType.Clear();

            // The prefab is kept inactive as a template, and ClearListChild skips it if it sits
            // under content, so it survives each rebuild.
            if (m_slotPrefeb.activeInHierarchy)
                m_slotPrefeb.SetActive(false);

            SetData();
        }

		void SetData()
		{
            content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

            DictionaryToList();
        }

        private void DictionaryToList()
        {
            ClearListChild();

            // Types 1 through 32 give 32 entries, so slots named slot0 to slot31 are created.
            for (int i = 1; i < 33; i++)
            {
                listAbilityType.Add(i);
            }

            for (int i = 0; i < listAbilityType.Count; i++)
            {
                SetListObj(tbItem, i);
            }
        }

        private void SetListObj(tb_PartnerItemEx _tbItem, int _slotIndex)
        {
            GameObject item = IBaseUi.CreateChild(content, m_slotPrefeb);
            item.SetActive(true);
            item.name = "slot" + _slotIndex;

            var unit = item.GetComponent<CommonItemInfo_PartnerItemAbilityListUnit>();
            unit.Init(_tbItem, listAbilityType, _slotIndex);
        }

        private void ClearListChild()
        {
            foreach (Transform child in content.transform)
            {
                // Unity's Destroy is deferred to the end of the frame, so old slots still exist
                // while the new ones are created.
                if (m_slotPrefeb != child.gameObject)
                    Destroy(child.gameObject);
            }
        }

        
    }
}
