/*
 * Shows the item a trade gives: its icon, rarity background and frame, tier, level, name,
 * description or ability panel, and how many the player already owns. Init picks the data source
 * from the trade's TabType: values 0–3 and 5 read the regular item table, and 4 reads the partner
 * item table. It fills the shared rarity, tier, level, name and description fields from that
 * source and then applies them to the widgets. SetHaveCount uses the same TabType to count owned
 * items, so Init must run first, and for type 4 it also needs the partner entry loaded by Init.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor.Data;

namespace DorteTor
{
    public class ItemTrade_TargetItemInfo : MonoBehaviour
    {
        [SerializeField] private RawImage iconBg = null;
        [SerializeField] private AtlasImage icon = null;
        [SerializeField] private RawImage iconFrame = null;
        [SerializeField] private Text txtItemTier = null;
        [SerializeField] private Text txtItemLevel = null;
        [SerializeField] private Text txtItemName = null;
        [SerializeField] private Text txtItemExplain = null;

        /// <summary>
        /// 아이템이 몇개 있는지에 대한 내용
        /// </summary>
        [SerializeField] private Text txtItemHaveCount = null;
        [SerializeField] private CommonItemInfo_Ability itemAbility = null;
        [SerializeField] private CommonItemInfo_PartnerItemAbility partnerItemAbility = null;

        private tb_ItemTradeEx tbItemTrade = null;

        /// <summary>
        /// 여기서 어떤 경우에 있는 지 나눈다.
        /// </summary>
        private tb_ItemEx tbItem = null;
        private tb_PartnerItemEx tbPartnerItem = null;
        /// <summary>
        /// Receives the parsed rarity color; if parsing fails, the text keeps its previous colors.
        /// </summary>
        private Color textColor;

        // 타입에 따른 아이템 정보
        private int itemRarity;
        private int itemTier;
        private int itemLevel;
        private string itemName;
        private string itemExplain;

        public void Init(tb_ItemTradeEx _tbItemTrade)
        {
            tbItemTrade = _tbItemTrade;
            int itemIndex = tbItemTrade.ItemIndex;

            // 정보 일단 껐다가
            txtItemExplain.gameObject.SetActive(false);
            itemAbility.gameObject.SetActive(false);
            partnerItemAbility.gameObject.SetActive(false);

            switch (tbItemTrade.TabType)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 5:
                    tbItem = TableData.Instance.GetItem(itemIndex);
                    itemRarity = tbItem.Rarity;
                    itemTier = tbItem.TierMatch;
                    itemLevel = tbItem.ItemLevel;
                    itemName = TableExtension.GetName(tbItem);
                    itemExplain = TableExtension.GetExplain(tbItem);

                    icon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
                    icon.spriteName = ResourceHelper.ItemSpriteName(itemIndex);

                    // Type 5 shows the description text instead of the ability panel.
                    if (tbItemTrade.TabType == 5)
                    {
                        txtItemExplain.gameObject.SetActive(true);
                    }
                    else
                    {
                        itemAbility.gameObject.SetActive(true);
                        itemAbility.Open(tbItem, null);
                    }
                    break;
                case 4:
                    tbPartnerItem = TableData.Instance.GetPartnerItem(itemIndex);
                    itemRarity = tbPartnerItem.Rarity;
                    // Partner items have no tier or level, and a tier of 0 later hides the tier
                    // label.
                    itemTier = 0;
                    itemLevel = 0;
                    itemName = TableExtension.GetName(tbPartnerItem);
                    itemExplain = TableExtension.GetDesc(tbPartnerItem);

                    icon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerItem);
                    icon.spriteName = ResourceHelper.PartnerItemSpriteName(itemIndex);

                    partnerItemAbility.gameObject.SetActive(true);
                    partnerItemAbility.Open(tbPartnerItem);
                    break;
            }

            // 그 등급에 따른 텍스쳐

            iconBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, itemRarity);
            iconFrame.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, itemRarity);
            txtItemName.text = itemName;
            txtItemTier.text = $"T{itemTier}";
            // Only a tier above zero is shown; the level label has no such check and shows 0 for
            // partner items.
            txtItemTier.gameObject.SetActive(0 < itemTier);

            string format = BF_Localization.Instance.GetText("OnlyEn_Lv.X", eTextCategory.OnlyEn);
            txtItemLevel.text = string.Format(format, itemLevel);

            // The rarity value is used directly as an index into the color table.
            string colorString = BF_Define.RARITY_COLOR[itemRarity];
            if (ColorUtility.TryParseHtmlString(colorString, out textColor))
            {
                txtItemTier.color = textColor;
                txtItemLevel.color = textColor;
                txtItemName.color = textColor;
            }

            txtItemExplain.text = itemExplain;

            SetHaveCount();
        }

        /// <summary>
        /// 해당 아이템에 대한 가지고 있는 개수, 
        /// 
        /// 아이템에 대해서만..
        /// </summary>
        public void SetHaveCount()
        {
            int haveItemCount = 0;

            switch(tbItemTrade.TabType)
            {
                case 0:
                    // Types 0–3 map to rod, reel, lure and line counts; type 5 uses the stack
                    // count.
                    haveItemCount=  GameIoc.InventoryViewModel.GetHaveItemCount(BF_Enum.eItemType.Rod, tbItemTrade.ItemIndex);
                    break;
                case 1:
                    haveItemCount = GameIoc.InventoryViewModel.GetHaveItemCount(BF_Enum.eItemType.Reel, tbItemTrade.ItemIndex);
                    break;
                case 2:
                    haveItemCount = GameIoc.InventoryViewModel.GetHaveItemCount(BF_Enum.eItemType.Lure, tbItemTrade.ItemIndex);
                    break;
                case 3:
                    haveItemCount = GameIoc.InventoryViewModel.GetHaveItemCount(BF_Enum.eItemType.Line, tbItemTrade.ItemIndex);
                    break;
                case 5:
                    haveItemCount = GameIoc.InventoryViewModel.GetStackItemCount(tbItemTrade.ItemIndex);
                    break;
                case 4:
                    PartnerItemPair[] pairList = GameIoc.PartnerViewModel.GetPartnerItems(tbItemTrade.ItemIndex);
                    // An empty result leaves the count at 0.
                    if (0 < pairList.Length)
                    {
                        // For stackable partner items the amount is read from the first pair's
                        // count; otherwise each pair is one item, so three pairs give 3.
                        if (1 < tbPartnerItem.ItemStack)
                        {
                            haveItemCount = pairList[0].Item.count;
                        }
                        else
                        {
                            haveItemCount = pairList.Length;
                        }
                    }
                    break;
            }
            txtItemHaveCount.text = string.Format("{0}", haveItemCount);
        }

        /// <summary>
        /// 해당 아이템이 무엇에 관련 된 창인지, 어떤 방식으로 열려고 할것인지.
        /// </summary>
        public void OnBtnItemDetailInfo()
        {
            var page = FlowNavigationHelper.PushPopup<Popup_CommonItemInfo>(ePopupUi.Popup_CommonItemInfo, null);
            // Opens the shared item info popup on the trade's target item with the normal button
            // set.
            page.Open(tbItemTrade.ItemIndex, eCommonItemInfo_ButtonType.Normal, null);
        }
    }
}
