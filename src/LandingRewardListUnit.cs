/*
 * Fills one reward row from a drop index and count. The index is resolved in order against mission
 * items, then four fixed consumable indices, then partner items, and finally the regular item
 * table; the match sets the name, atlas, icon, background and frame. Tapping the row opens the
 * common item info popup for the same index and count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor.Data;
using FF = DorteTor;

public class LandingRewardListUnit : MonoBehaviour
{
    [SerializeField]
    private BaseFrame.Popup_LandingReward ui = default;
    [SerializeField]
    private RawImage itemBg = default;
    [SerializeField]
    private AtlasImage icon = default;
    [SerializeField]
    private RawImage iconFrame = default;
    [SerializeField]
    private Text textItemCount = default;
    [SerializeField]
    private Text textItemName = default;

    private int dropItemIndex;
    private int dropItemCount;

    public void Init(int _dropItemIndex, int _dropItemCount)
    {
        dropItemIndex = _dropItemIndex;
        dropItemCount = _dropItemCount;

        SetData();
    }

    private void SetData()
    {
        // 초기화 (일반 아이템 이미지, 프레임 비활성화)
        itemBg.gameObject.SetActive(false);
        iconFrame.gameObject.SetActive(false);

        string nameItem = string.Empty;
        // Copies every mission item row into a list and searches it linearly on each call.
        var list = FF.Data.TableData.Instance.GetMissionItemRaw().Values.ToList();
        var missionItem = list.Find(x => x.Index == dropItemIndex);
        if (missionItem != null)
        {
            nameItem = FF.Data.TableExtension.GetMissionItemName(dropItemIndex);

            icon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
            icon.spriteName = FF.ResourceHelper.ItemSpriteName(dropItemIndex);
        }
        else
        {
            // These four indices use the consumable name, and any other index falls through to the
            // partner or item tables.
            switch (dropItemIndex)
            {
                // 코랄
                case 6001:
                // 리필권 1시간
                case 6101:
                // 리필권 3시간
                case 6201:
                // 리필권 6시간
                case 6301:
                    nameItem = BF_App.Instance.GetConsumeItemName(dropItemIndex);
                    icon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
                    icon.spriteName = FF.ResourceHelper.ItemSpriteName(dropItemIndex);
                    break;

                default:
                    // 파트너 아이템
                    if (FF.ResourceHelper.IsPartnerItemFromIndex(dropItemIndex))
                    {
                        // Partner items use the partner atlas and a rarity background but never
                        // get a frame.
                        nameItem = FF.Data.tb_PartnerItem.Manager.GetItemByIndex(dropItemIndex).GetName();
                        icon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerItem);
                        icon.spriteName = FF.ResourceHelper.PartnerItemSpriteName(dropItemIndex);

                        // 파트너 아이템 배경
                        itemBg.gameObject.SetActive(true);
                        var TableItem = FF.Data.tb_PartnerItem.Manager.GetItemByIndex(dropItemIndex);
                        itemBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, TableItem.Rarity);
                    }
                    // 아이템
                    else
                    {
                        // Any remaining index is read from the item table, and its name and rarity
                        // are used directly.
                        var TableItem = FF.Data.tb_Item.Manager.GetItemByIndex(dropItemIndex);
                        nameItem = TableItem.GetName();
                        icon.atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
                        icon.spriteName = FF.ResourceHelper.ItemSpriteName(dropItemIndex);

                        // 아이템 배경
                        itemBg.gameObject.SetActive(true);
                        itemBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, TableItem.Rarity);

                        // 장비 아이템
                        if (TableItem.ItemType >= 1 && TableItem.ItemType <= 8)
                        {
                            iconFrame.gameObject.SetActive(true);
                            iconFrame.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, TableItem.Rarity);
                        }
                    }
                    break;
            }
        }

        // The count is shown as a bare number with no prefix.
        textItemCount.text = string.Format("{0}", dropItemCount);
        textItemName.text = nameItem;
    }

    public void OnBtnItemInfo()
    {
        var ui = DorteTor.FlowNavigationHelper.PushPopup<DorteTor.Popup_CommonItemInfo>(DorteTor.ePopupUi.Popup_CommonItemInfo, null);
        ui.OpenGainItem(dropItemIndex, dropItemCount, DorteTor.eCommonItemInfo_ButtonType.Normal);
    }
}
