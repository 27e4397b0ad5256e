/*
 * Fills the info section of an item popup from a table row and an optional owned item instance.
 * Open stores both, plus a gained-item count. RefreshData, which the inventory button panel also
 * calls after equip changes, draws the rarity textures, icon, name, tier, set-complete marker and
 * reinforce level, then shows either a durability block or a quantity block. SetDurabiliyInfo is
 * public so the in-game panel can redraw only the durability text after a repair.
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
	public class CommonItemInfo_Info : IBaseUi
	{
        [SerializeField] AtlasImage iconItem;
        [SerializeField] GameObject durObj;
        [SerializeField] GameObject countObj;

        private Action m_didOk;

        private tb_Item tbItem;
        private ItemInfo itemInfo;

        /// <summary>
        /// reinforce and durability are cached by RefreshData for the labels and SetDurabiliyInfo;
        /// gainItemCount comes from Open.
        /// </summary>
        private int reinforce, durability, gainItemCount;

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

		public void Open(tb_Item _tbItem, ItemInfo _itemInfo, int _gainItemCount, Action _didOk = null)
		{
            SetActive(true);

            tbItem = _tbItem;
            itemInfo = _itemInfo;

            gainItemCount = _gainItemCount;

            m_didOk = _didOk;

            RefreshData();

        }

        public void RefreshData()
        {
            // A null itemInfo means there is no owned instance, so reinforce shows 0 and
            // durability shows the table's full value.
            if (itemInfo == null)
            {
                reinforce = 0;
                // tbItem must be non-null here, since every branch below reads it.
                durability = tbItem.Durability;
            }
            else
            {
                reinforce = itemInfo.reinforceCount;
                durability = itemInfo.durability;
            }

            Textures["IconBg"].texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, tbItem.Rarity);
            Textures["IconFrame"].texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, tbItem.Rarity);
            Textures["Item_Grade"].texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, tbItem.Rarity);;
            
            iconItem.spriteName = ResourceHelper.ItemSpriteName(tbItem.Index);
            Labels["Text_Tier"].gameObject.SetActive(0 < tbItem.TierMatch);
            // Shows T followed by the tier, for example T3, and is hidden when TierMatch is 0 or
            // below.
            Labels["Text_Tier"].text = string.Format($"T{tbItem.TierMatch}");

            Labels["Text_ItemName"].text = tbItem.GetName();
            Labels["Text_Explain"].text = tbItem.GetExplain();


            Sprites["Image_Set"].gameObject.SetActive(false);
            // The set-complete marker appears only for an equipped instance whose item set is
            // complete.
            if (itemInfo != null && itemInfo.isEquipment == true)
		    {
                var isSetComplete = BF_DataManager.Instance.itemData.CheckItemSet(tbItem.ItemSetType);
                Sprites["Image_Set"].gameObject.SetActive(isSetComplete);
            }

            // tier
            Labels["Text_Tier2"].gameObject.SetActive(0 < tbItem.TierMatch);
            Text tier = Labels["Text_tierValue"];
            tier.gameObject.SetActive(0 < tbItem.TierMatch);
            if (0 < tbItem.TierMatch)
            {
                tier.text = $"{tbItem.TierMatch}";
                tier.color = new Color(0.4980392f, 0.745098f, 0.9568627f);
            }


            //강화
            Sprites["Reinforce_bg"].gameObject.SetActive(0 < reinforce ? true : false);
            Labels["Text_ItemReinforce"].gameObject.SetActive(0 < reinforce ? true : false);
            Labels["Text_ItemReinforce"].text = $"+{reinforce}";

            // 내구도
            SetDurabiliyInfo();

            // Equipment types show the durability block; every other type shows a count instead.
            switch (tbItem.ItemType)
            {
                case Define.ITEM_TYPE_ENUM.Normal_ROD:
                case Define.ITEM_TYPE_ENUM.Normal_REEL:
                case Define.ITEM_TYPE_ENUM.Normal_BAIT:
                case Define.ITEM_TYPE_ENUM.Normal_LINE:
                case Define.ITEM_TYPE_ENUM.Normal_HOOK:
                case Define.ITEM_TYPE_ENUM.Normal_HEAD_GEAR:
                case Define.ITEM_TYPE_ENUM.Normal_BODY_GEAR:
                case Define.ITEM_TYPE_ENUM.Normal_BOAT:
                    durObj.SetActive(true);
                    countObj.SetActive(false);
                    break;
                default:
                    durObj.SetActive(false);
                    countObj.SetActive(true);

                    int count = 0;
                    // A positive gainItemCount switches the caption and shows that count, for
                    // example 5 for a gain of 5. Otherwise the owned count is looked up: from
                    // player consumables for stack items and from inventory stacks for everything
                    // else.
                    Labels["Text_Have"].text = (0 < gainItemCount) ? BF_Singleton<BF_Localization>.Instance.GetText("Popup_CommonItemInfo_Number", eTextCategory.Popup) : BF_Singleton<BF_Localization>.Instance.GetText("Popup_CommonItemInfo_Quantity", eTextCategory.Popup);
                    if (0 < gainItemCount)
                    {
                        count = gainItemCount;
                    }
                    else
                    {
                        if (tbItem.ItemType == Define.ITEM_TYPE_ENUM.Normal_STACK)
                        {
                            count = GameIoc.PlayerViewModel.GetConsumeItemCount(tbItem.Index);
                        }
                        else
                        {
                            count = GameIoc.InventoryViewModel.GetStackItemCount(tbItem.Index);
                        }
                    }
                    Labels["Text_ItemCount"].text = $"{count}";

                    break;
            }

           
		}

        public void SetDurabiliyInfo()
        {
            Labels["Text_Dur"].gameObject.SetActive(false);
            Labels["Text_ItemDur"].gameObject.SetActive(false);
            // Items whose table durability is 0 or less show no durability text. Repairable items
            // show current over maximum, for example 40/100; other items show only the current
            // value.
            if (0 < tbItem.Durability)
            {
                Labels["Text_Dur"].gameObject.SetActive(true);
                Labels["Text_ItemDur"].gameObject.SetActive(true);
                if (ItemData.IsRepairableItem(tbItem.ItemType, tbItem.Index) == true)
                {
                    Labels["Text_ItemDur"].text = $"{durability}/{tbItem.Durability}";
                }
                else
                {
                    Labels["Text_ItemDur"].text = $"{durability}";
                }
            }
        }

        public void OnBtnClose()
		{
            m_didOk.CallSafe();
        }


    }
}
