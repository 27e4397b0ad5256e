using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor.Data;

namespace DorteTor
{
	/// <summary>
	/// 아이템의 세트 옵션 목록. 세트 옵션 행마다 능력치 줄을 만들고, 장착한 같은 세트 수로 적용 중인 행을 밝힌다.
	/// </summary>
	public class CommonItemInfo_Set : IBaseUi
	{
		[SerializeField] private GameObject content;
		[SerializeField] private GameObject m_slotPrefeb;

		private tb_Item tbItem;
		private ItemInfo itemInfo;

		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}

		public void Open(tb_Item _tbItem, ItemInfo _itemInfo)
		{
			SetActive(true);

			tbItem = _tbItem;
			itemInfo = _itemInfo;

			RefreshData();
		}

		/// <summary>
		/// 세트 옵션 i번째 행은 같은 세트를 2개 이상, i+1개 이상 장착했을 때 적용된다.
		/// </summary>
		public void RefreshData()
		{
			if (m_slotPrefeb.activeInHierarchy)
				m_slotPrefeb.SetActive(false);

			foreach (Transform child in content.transform)
			{
				if (m_slotPrefeb != child.gameObject)
					Destroy(child.gameObject);
			}

			if (tbItem == null)
				return;

			int equipSetCount = BF_Singleton<BF_DataManager>.Instance.itemData.GetEquipItemSetTypeCount(tbItem.ItemSetType);
			var setOptions = TableData.Instance.GetTbItemSetOptionList(tbItem.ItemSetType);

			for (int i = 0; i < setOptions.Count; i++)
			{
				bool isSet = 1 < equipSetCount && i < equipSetCount;
				for (int j = 0; j < setOptions[i].OptionAbilityCount; j++)
				{
					GameObject childObj = CreateChild(content, m_slotPrefeb);
					childObj.SetActive(true);
					childObj.name = string.Format("slot{0}_{1}", i, j);
					childObj.GetComponent<CommonItemInfo_SetAbilityListUnit>().Init(i + 1, setOptions[i], j, isSet);
				}
			}
		}
	}
}
