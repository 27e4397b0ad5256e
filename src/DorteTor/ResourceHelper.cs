/*
 * Maps item types and indexes to sprite names, display names, atlases, texture paths and shop
 * types. Integer item types are bucketed in the same way in every helper: 0 is consumable
 * currency, other values up to 11 and the value 21 are regular items, and 31 to 41 are partner
 * items. Any other type gives an empty string or null. Sprite names are a prefix plus the index,
 * and the atlas helper picks the atlas those names are looked up in, so the name and atlas buckets
 * must stay aligned. The reward lookup tries the mission item table first, then fixed currency
 * indexes, then the partner index threshold, then the general item table.
 */
using BaseFrame;
using DorteTor.Data;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.U2D;

using static BaseFrame.BF_Enum;

namespace DorteTor
{
    public static class ResourceHelper
    {
        /// <summary>
        /// For example, index 1001 gives "Item_1001", the sprite name looked up in the Item atlas.
        /// </summary>
        public static string ItemSpriteName(int itemIndex)
        {
            return string.Format("Item_{0}", itemIndex);
        }
        public static string PartnerItemSpriteName(int itemIndex)
        {
            return string.Format("Partner_Item_{0}", itemIndex);
        }
        public static string CoinShopSpriteName(int itemIndex)
        {
            return string.Format("CoinShop_{0}", itemIndex);
        }
        public static string ShopSpriteName(int itemIndex)
        {
            return string.Format("Shop_{0}", itemIndex);
        }
        public static string TeckSpriteName(int teckIndex)
        {
            return string.Format("tag_{0}", teckIndex);
        }

        /// <summary>
        /// Type 0, values up to 11 (negatives included) and 21 all give the plain item name. Type
        /// 35 with index 7 gives "Partner_Item_7". Types 12 to 20, 22 to 30 and above 41 give an
        /// empty string.
        /// </summary>
        public static string ItemSpriteName(int itemType, int itemIndex)
        {
            if (itemType == 0)
            {
                return ItemSpriteName(itemIndex);
            }
            else if (itemType <= 11)
            {
                return ItemSpriteName(itemIndex);
            }
            else if (itemType == 21)
            {
                return ItemSpriteName(itemIndex);
            }
            else if (31 <= itemType && itemType <= 41)
            {
                return PartnerItemSpriteName(itemIndex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Consumables use the localization key "Common_ConsumeItemName_" plus the index. Item and
        /// partner types read the name from their tables and dereference the lookup result
        /// directly, so the index must exist there.
        /// </summary>
        public static string ItemName(int itemType, int itemIndex)
        {
            if (itemType == 0)
            {
                return BF_Singleton<BF_Localization>.Instance.GetText("Common_ConsumeItemName_" + itemIndex, eTextCategory.Common);
            }
            else if (itemType <= 11)
            {
                return tb_Item.Manager.GetItemByIndex(itemIndex).GetName();
            }
            else if (itemType == 21)
            {
                return tb_Item.Manager.GetItemByIndex(itemIndex).GetName();
            }
            else if (31 <= itemType && itemType <= 41)
            {
                return tb_PartnerItem.Manager.GetItemByIndex(itemIndex).GetName();
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the same buckets as ItemSpriteAtlas's sprite name counterpart. Unmatched types
        /// return null, which callers must handle.
        /// </summary>
        public static SpriteAtlas ItemSpriteAtlas(int itemType)
        {
            if (itemType == 0)
            {
                return SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
            }
            else if (itemType <= 11)
            {
                return SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
            }
            else if (itemType == 21)
            {
                return SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
            }
            else if (31 <= itemType && itemType <= 41)
            {
                return SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerItem);
            }

            return null;
        }

        /// <summary>
        /// The range check depends on the enum order from CoinCapsule to DamageCapsule; every type in that range
        /// shares the "Item_Capsule" icon.
        /// </summary>
        public static string DefaultEquipIconSpriteName(eItemType itemType)
        {
            // The enum member's name becomes the suffix, so a type named X yields "Item_X".
            string defaultIconName = itemType.ToString();
            if (eItemType.CoinCapsule <= itemType && itemType <= eItemType.DamageCapsule)
            {
                defaultIconName = "Capsule";
            }

            return string.Format("Item_{0}", defaultIconName);
        }

        #region Partner

        public static string GetPartnerPassiveSkillName(int itemIndex)
        {
            return string.Format("Partner_Passive_{0}", itemIndex);
        }
        public static string GetPartnerActiveSkillName(int itemIndex)
        {
            return string.Format("Partner_Active_{0}", itemIndex);
        }
        public static string GetPartnerActiveSkillBuffName(int itemIndex)
        {
            return string.Format("Partner_ActiveBuff_{0}", itemIndex);
        }
        public static string GetPartnerAutoSkillName(int itemIndex)
        {
            return string.Format("Partner_Auto_{0}", itemIndex);
        }
        public static string GetPartnerAutoSkillBuffName(int itemIndex)
        {
            return string.Format("Partner_AutoBuff_{0}", itemIndex);
        }
        public static string GetPartnerBuffName(int itemIndex)
        {
            return string.Format("Partner_Buff_{0}", itemIndex);
        }
        public static string GetPartnerFishBowlName(int itemIndex)
        {
            return string.Format("Partner_FishBowl_{0}", itemIndex);
        }

        /// <summary>
        /// Uses the same 31 to 41 range as IsPartnerItemType.
        /// </summary>
        public static bool IsPartnerItemFromType(int itemType)
        {
            return 31 <= itemType && itemType <= 41;
        }

        /// <summary>
        /// Decided by index instead of type: any index at or above the first partner item index
        /// counts as a partner item.
        /// </summary>
        public static bool IsPartnerItemFromIndex(int itemIndex)
        {
            return BF_Define.FIRST_PARTNER_ITEM_INDEX <= itemIndex;
        }

        /// <summary>
        /// 파트너 이미지 타입(type)별 이미지를 불러온다.
        /// </summary>
        public static Texture2D GetPartnerTexture(ePartnerTexture type, int index, int _emotion = 0)
        {
            // Paths are relative to a Resources folder. Buff and Cheer share one path. A nonzero
            // emotion adds a suffix, so index 3 with emotion 2 loads "PartnerThumbnail_Small_3_2".
            string path = string.Empty;
            switch (type)
            {
                case ePartnerTexture.PartnerBig:
                    path = string.Format("Icon/storyMission/storyCharacter_{0}", index);
                    break;
                case ePartnerTexture.PartnerSmall:
                    if (_emotion == 0)
                    {
                        path = string.Format("Icon/partner/ThumbnailSmall/PartnerThumbnail_Small_{0}", index);
                    }
                    else
                    {
                        path = string.Format("Icon/partner/ThumbnailSmall/PartnerThumbnail_Small_{0}_{1}", index, _emotion);
                    }
                    break;
                case ePartnerTexture.Buff:
                    path = string.Format("Icon/partner/buff/Partner_Buff_{0}", index);
                    break;
                case ePartnerTexture.Cheer:
                    path = string.Format("Icon/partner/buff/Partner_Buff_{0}", index);
                    break;
                case ePartnerTexture.FishBowl:
                    path = string.Format("Icon/partner/fishBowl/Partner_FishBowl_{0}", index);
                    break;
                case ePartnerTexture.Item:
                    path = string.Format("Icon/partner/item/item/Partner_Item_{0}", index);
                    break;
                case ePartnerTexture.SkillPassive:
                    path = string.Format("Icon/partner/skill/passive/Partner_Passive_{0}", index);
                    break;
                case ePartnerTexture.SkillActive:
                    path = string.Format("Icon/partner/skill/active/Partner_Active_{0}", index);
                    break;
                case ePartnerTexture.SkillAuto:
                    path = string.Format("Icon/partner/skill/auto/Partner_Auto_{0}", index);
                    break;
                case ePartnerTexture.SkillActiveBuff:
                    path = string.Format("Icon/partner/skill/activeBuff/Partner_ActiveBuff_{0}", index);
                    break;
                case ePartnerTexture.SkillAutoBuff:
                    path = string.Format("Icon/partner/skill/autoBuff/Partner_AutoBuff_{0}", index);
                    break;
            }
            // Resources.Load returns null when no texture exists at the path, so callers must
            // check the result.
            return Resources.Load<Texture2D>(path);
        }
        #endregion

        public static string GetMapSmallName(int index)
        {
            return "MapSmall_" + index;
        }

        /// <summary>
        /// Returns the atlas, the sprite name and the display name, in that order, for a drop item
        /// index.
        /// </summary>
        public static Tuple<SpriteAtlas, string, string> GetRewardItemTuple(int dropItemIndex)
        {
            string name = string.Empty;
            string spriteName = string.Empty;
            SpriteAtlas atlas = null;

            // Copies the mission table values into a list and searches it linearly on every call.
            // Mission items return early with the Item atlas and an "Item_" sprite name.
            var list = TableData.Instance.GetMissionItemRaw().Values.ToList();
            var item = list.Find(delegate (tb_MissionItem x) { return x.Index == dropItemIndex; });
            if (item != null)
            {
                name = TableExtension.GetMissionItemName(dropItemIndex);
                atlas = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
                spriteName = ResourceHelper.ItemSpriteName(dropItemIndex);
                return new Tuple<SpriteAtlas, string, string>(atlas, spriteName, name);
            }


            // 게임 재화 - 금화, 젬
            if (dropItemIndex == 6001 ||
                dropItemIndex == 6101 ||
                dropItemIndex == 6201 ||
                dropItemIndex == 6301)
            {
                // The four fixed indexes listed above take their names from BF_App's consumable
                // name lookup and their sprites from the Item atlas.
                name    = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetConsumeItemName(dropItemIndex);
                atlas   = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
                spriteName = ResourceHelper.ItemSpriteName(dropItemIndex);
            }
            // 파트너 업그레이드 재료
            else if (dropItemIndex >= BF_Define.FIRST_PARTNER_ITEM_INDEX)
            {
                // Indexes at or above the first partner item index use the partner item table,
                // atlas and sprite prefix.
                name    = tb_PartnerItem.Manager.GetItemByIndex(dropItemIndex).GetName();
                atlas   = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerItem);
                spriteName = ResourceHelper.PartnerItemSpriteName(dropItemIndex);
            }
            // 아이템 - 랜덤 미끼, 랜덤 물약, 랜덤 어신부, 파트너 지원 물약 포함
            else
            {
                // Every remaining index is expected to exist in tb_Item, because the result is
                // dereferenced without a check.
                var itemData = tb_Item.Manager.GetItemByIndex(dropItemIndex);

                name    = itemData.GetName();
                atlas   = SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.Item);
                spriteName = ResourceHelper.ItemSpriteName(dropItemIndex);
            }
            return new Tuple<SpriteAtlas, string, string>(atlas, spriteName, name);
        }

        /// <summary>
        /// Checks are made in currency, item, partner order. A type in none of these, including 21,
        /// which the sprite and name helpers treat as an item, yields ShopType.None.
        /// </summary>
        public static ShopType ItemTypeToShopType(eItemType itemType)
        {
            ShopType shopType = ShopType.None;

            if (IsCurrencyItemType((int)itemType))
                shopType = ShopType.Currency;
            else if (IsItemType((int)itemType))
                shopType = ShopType.Item;
            else if (IsPartnerItemType((int)itemType))
                shopType = ShopType.PartnerItem;

            return shopType;
        }

        public static bool IsCurrencyItemType(int itemType)
        {
            return itemType == 0;
        }

        public static bool IsItemType(int itemType)
        {
            // Covers only 1 to 11, unlike the "up to 11" branches above, which also accept
            // negative values.
            return 1 <= itemType && itemType <= 11;
        }

        public static bool IsPartnerItemType(int itemType)
        {
            return 31 <= itemType && itemType <= 41;
        }
    }
}
