/*
 * Shared base for the item-info button panels. Each Open overload is an empty virtual hook, so a
 * subclass overrides only the context it serves and the other overloads do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BaseFrame;
using UniRx;
using DorteTor.Data;
using DorteTor.Service;

namespace DorteTor
{
	public class CommonItemInfo_Buttons_Base : IBaseUi
	{
		/// <summary>
		/// Runs IBaseUi's internal initializers for buttons, labels, sprites and textures when the
		/// object wakes, before subclasses look up named elements.
		/// </summary>
		private void Awake()
		{
			InitInternalButton();
			InitInternalLabel();
			InitInternalSprite();
			InitInternalTexture();
		}

		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}

		public virtual void Open(tb_Item _tbItem, Action _didOk = null)
		{

		}

		public virtual void Open(tb_ProductList _tbShop, bool _isPartnerItem, Action _didOk = null)
		{
			
		}

        public virtual void Open(GradeShopViewModel.GradeShopDesc gradeShopDesc, Action didOk = null)
        {

        }

        public virtual void Open(tb_Item _tbItem, ItemInfo _itemInfo, Action _didOk = null)
		{

		}

		public virtual void Open(FF_InGame_Ui _inGameUi, ItemInfo _itemInfo, Action _didOk = null)
		{

		}

	}
}
