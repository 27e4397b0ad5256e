/*
 * Fills a partner item panel from a tb_PartnerItemEx row and keeps the caller's callback until the
 * OK button fires it. Open must run before OnBtnOk, because the callback is set only there.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor.Data;

namespace DorteTor
{
	/// <summary>
	/// 파트너 아이템 정보: 아이콘, 희귀도, 이름, 설명. 확인 버튼은 받은 콜백을 부른다.
	/// </summary>
	public class CommonItemInfo_PartnerItemInfo : MonoBehaviour
	{
		[SerializeField] private AtlasImage iconItem;
		[SerializeField] private RawImage iconBg;
		[SerializeField] private RawImage iconGrade;
		[SerializeField] private Text textName;
		[SerializeField] private Text textDesc;

		private Action m_didOk;

		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}

		public void Open(tb_PartnerItemEx _tbPartnerItem, Action _didOk)
		{
			SetActive(true);
			// Each Open replaces the earlier callback, so only the latest caller is told.
			m_didOk = _didOk;

			iconItem.spriteName = ResourceHelper.PartnerItemSpriteName(_tbPartnerItem.Index);
			// Background and grade textures both come from the row's Rarity, under different icon
			// types.
			iconBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, _tbPartnerItem.Rarity);
			iconGrade.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, _tbPartnerItem.Rarity);
			textName.text = _tbPartnerItem.GetName();
			textDesc.text = _tbPartnerItem.GetDesc();
		}

		public void OnBtnOk()
		{
			m_didOk.CallSafe();
		}
	}
}
