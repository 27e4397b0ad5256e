/*
 * Client-side cache and request layer for partner data: owned partners, partner inventory,
 * costumes, skills, fishbowls and cheers. Request methods spawn a service, fill its context and,
 * on success, patch the cached lists from the response, so views read them through the getters.
 * RequestPartnerRoom fills everything in one pass, and the partner list must be loaded first
 * because skill building iterates it and most getters dereference the selected partner.
 * SetSelectedPartner keeps the selected partner and its exp percentage and level in reactive
 * properties. Fishbowl normalization and new-badge flags are pushed into further reactive
 * properties, and the notification checks combine cached materials with inventory and currency
 * counts.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using BaseFrame;
using static BaseFrame.BF_Enum;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;
using UniRx;
using UnityEngine;
using Random = System.Random;
using UnityEngine.EventSystems;
using UnityEngine.U2D;

namespace DorteTor
{
    public class PartnerViewModel
    {
        #region ReactiveProperties

        /// <summary>
        /// Holds the selected partner's progress through its current level as a floored percentage
        /// from 0 to 100, set by SetSelectedPartner.
        /// </summary>
        private FloatReactiveProperty _selectedPartnerExp = new FloatReactiveProperty(0F);
        private IntReactiveProperty _selectedPartnerLevel = new IntReactiveProperty(1);
        private FloatReactiveProperty _selectedFishbowlPointNormalize = new FloatReactiveProperty(0F);
        private BoolReactiveProperty _partnerInventoryNewIcon = new BoolReactiveProperty();
        private BoolReactiveProperty _partnerChangeNewIcon = new BoolReactiveProperty();

        /// <summary>
        /// Each access wraps the source property in a fresh read-only property, so separate reads
        /// give separate objects that follow the same underlying value.
        /// </summary>
        public ReadOnlyReactiveProperty<float> SelectedPartnerExp { get { return _selectedPartnerExp.ToReadOnlyReactiveProperty(); } }
        public ReadOnlyReactiveProperty<int> SelectedPartnerLevel { get { return _selectedPartnerLevel.ToReadOnlyReactiveProperty(); } }
        public ReadOnlyReactiveProperty<float> SelectedFishbowlPointNormalize { get { return _selectedFishbowlPointNormalize.ToReadOnlyReactiveProperty(); } }
        public ReadOnlyReactiveProperty<bool> InventoryNewIcon { get { return _partnerInventoryNewIcon.ToReadOnlyReactiveProperty(); } }
        public ReadOnlyReactiveProperty<bool> PartnerChangeNewIcon { get { return _partnerChangeNewIcon.ToReadOnlyReactiveProperty(); } }

        #endregion ReactiveProperties

        #region private fields

        /// <summary>
        /// Set only by SetSelectedPartner, which runs after every change to the partner list; most
        /// methods below dereference it and need a loaded list.
        /// </summary>
        private PartnerDesc _selectedPartner;
        private List<PartnerDesc> _partners;
        private List<PartnerItemPair> _inventorys;
        private List<PartnerCostumeDesc> _costumes;
        private Dictionary<int, PartnerSkillDesc> _skillDescs;
        private List<PartnerFishBowlDesc> _fishBowls;
        private List<PartnerCheerDesc> _cheers;
        private string _fishBowlName;
        private float _fishBowlCollectionValue;

        #endregion private fields

        /// <summary>
        /// Built once in the constructor. The filters map each inventory tab to its item types, and
        /// the dress types select which partner-item table rows become costume entries.
        /// </summary>
        private Dictionary<PartnerInventoryCategory, PartnerItemType[]> _partnerItemFilters;
        private List<PartnerItemType> _partnerDressTypes;

        public PartnerViewModel()
        {
            _partners = new List<PartnerDesc>(3);
            _inventorys = new List<PartnerItemPair>(3);
            _costumes = new List<PartnerCostumeDesc>();
            _skillDescs = new Dictionary<int, PartnerSkillDesc>(3);
            _fishBowls = new List<PartnerFishBowlDesc>(3);
            _cheers = new List<PartnerCheerDesc>(4);
            MakeFillters();
        }

        /// <summary>
        /// The Clothes tab lists the same six types as the dress list, so every costume-type item
        /// shows in that tab. Gift and Etc tabs each take their own types, and a category missing
        /// from this dictionary makes the filter lookups throw.
        /// </summary>
        private void MakeFillters()
        {
            _partnerDressTypes = new List<PartnerItemType>
            {
                PartnerItemType.Clothes, PartnerItemType.Hair, PartnerItemType.AccArm, PartnerItemType.AccFace, PartnerItemType.AccHead, PartnerItemType.AccUpperBody
            };
            _partnerItemFilters = new Dictionary<PartnerInventoryCategory, PartnerItemType[]>(3)
            {
                { PartnerInventoryCategory.Clothes, new[] { PartnerItemType.Clothes, PartnerItemType.AccHead, PartnerItemType.AccFace, PartnerItemType.AccUpperBody, PartnerItemType.AccArm, PartnerItemType.Hair } },
                { PartnerInventoryCategory.Gift, new[] { PartnerItemType.Gift } },
                { PartnerInventoryCategory.Etc, new[] { PartnerItemType.PartnerUnlock, PartnerItemType.BuffUnlock, PartnerItemType.SkillUnlock, PartnerItemType.Coupling } }
            };
        }

        /// <summary>
        /// Rebuilds the whole partner list from the server records. Single throws if the partner
        /// table or the status table lacks the row, or has more than one row, for a partner index
        /// and level. The selected partner is then recomputed. New badges are not carried over,
        /// since every rebuilt entry starts with IsNew false.
        /// </summary>
        public void UpdatePartnerList(List<Partner> partners)
        {
            _partners.Clear();
            _partners.AddRange(partners.Select(x =>
            {
                var itemInfo = tb_Partner.Objects.Single(p => p.Index == x.partner_idx);
                var statusInfo = tb_PartnerStatus.Objects.Single(p => p.PartnerIdx == x.partner_idx && p.PartnerLevel == x.level);

                return new PartnerDesc
                {
                    PartnerIndex = x.partner_idx,
                    Exp = x.exp,
                    Level = x.level,
                    Selected = x.selected,
                    MaxExp = statusInfo.Exp,
                    Item = itemInfo,
                    NameCheck = x.name_check,
                    NickName = x.name
                };
            }));

            SetSelectedPartner();
        }

        /// <summary>
        /// Replaces one partner's entry in place, keeping its list position. The partner must
        /// already be in the list: FindIndex gives -1 otherwise, and the indexer then throws.
        /// </summary>
        public void UpdatePartnerInfo(Partner partners)
        {
            var itemInfo = tb_Partner.Objects.Single(p => p.Index == partners.partner_idx);
            var partnerIndex = _partners.FindIndex(x => x.PartnerIndex == partners.partner_idx);
            var statusInfo = tb_PartnerStatus.Objects.Single(p => p.PartnerIdx == partners.partner_idx && p.PartnerLevel == partners.level);
            _partners[partnerIndex] = new PartnerDesc
            {
                PartnerIndex = partners.partner_idx,
                Exp = partners.exp,
                Level = partners.level,
                Selected = partners.selected,
                MaxExp = statusInfo.Exp,
                Item = itemInfo,
                NameCheck = partners.name_check,
                NickName = partners.name
            };
            SetSelectedPartner();
        }

        /// <summary>
        /// Chooses the partner flagged Selected, falling back to the first entry, then publishes
        /// its level and progress percentage. Progress is exp above the level's TotalExp over the
        /// level span Exp. Example: TotalExp 100, span 50, partner Exp 130 gives 30 / 50 * 100 =
        /// 60.
        /// </summary>
        private void SetSelectedPartner()
        {
            _selectedPartner = _partners.Find(x => x.Selected);

            if (_selectedPartner == null && _partners.Count > 0)
            {
                _selectedPartner = _partners[0];
            }

            int maxlevel = tb_PartnerStatus.Manager.GetMaxLevel(_selectedPartner.PartnerIndex);
            var statusInfo = tb_PartnerStatus.Manager.GetItem(_selectedPartner.PartnerIndex, _selectedPartner.Level);

            // Exp earned since the current level started.
            var restexp = _selectedPartner.Exp - statusInfo.TotalExp;
            if (maxlevel == _selectedPartner.Level)
            {
                // At max level, progress that has filled the span sets a full 100 instead of a
                // floor percentage.
                if (restexp >= statusInfo.Exp)
                    _selectedPartnerExp.Value = 100F;
                else
                    _selectedPartnerExp.Value = Mathf.Floor((float)restexp / statusInfo.Exp * 100F);
            }
            else
                _selectedPartnerExp.Value = Mathf.Floor((float)restexp / statusInfo.Exp * 100F);

            _selectedPartnerLevel.Value = _selectedPartner.Level;
        }

        /// <summary>
        /// Removes any entry for the same partner and appends a fresh one built from the response,
        /// so the entry can move in the list. Its IsNew flag comes only from the argument, which
        /// unlocks set to true and other updates set to false. The status row comes through the
        /// manager lookup here, while the partner row is looked up with Single.
        /// </summary>
        public void ReplacePartner(Partner newPartner, bool isNew = false)
        {
            var old = _partners.Find(x => x.PartnerIndex == newPartner.partner_idx);

            if (old != null)
            {
                _partners.Remove(old);
            }

            var statusInfo = tb_PartnerStatus.Manager.GetItem(newPartner.partner_idx, newPartner.level);

            _partners.Add(new PartnerDesc
            {
                PartnerIndex = newPartner.partner_idx,
                Exp = newPartner.exp,
                Level = newPartner.level,
                Selected = newPartner.selected,
                MaxExp = statusInfo.Exp,
                Item = tb_Partner.Objects.Single(p => p.Index == newPartner.partner_idx),
                NameCheck = newPartner.name_check,
                NickName = newPartner.name,
                IsNew = (isNew) ? true : false
            });

            _partners.Sort((a, b) =>
            {
                if (a.Selected) return 1;
                else return 0;
            });

            SetSelectedPartner();
        }

        #region Partner

        /// <summary>
        /// The order inside the callback matters: UpdatePartnerList must run before UpdateSkill,
        /// which only builds skills for partners already in the list. Fishbowls are cleared first
        /// because AddFishbowles appends. Costumes and cheers are fully rebuilt by their own
        /// methods.
        /// </summary>
        public WaitForResponse RequestPartnerRoom()
        {
            ReadPartnerInfoAllService req = ReadPartnerInfoAllService.Spawn();

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                UpdatePartnerList(res.partner_status);
                UpdateItems(res.partner_inven);
                UpdateSkill(res.user_skill);
                UpdateCostume(res.user_costume);
                _fishBowls.Clear();
                AddFishbowles(res.user_fishbowl);
                UpdateCheer(res.user_cheer);
            });
        }

        public string GetRoomTitle()
        {
            return BF_Localization.Instance.GetText("Room_Title", eTextCategory.Partner);
        }

        public string GetPartnerName()
        {
            return _selectedPartner.NickName;
        }

        public void SetPartnerName(string name)
        {
            _selectedPartner.NickName = name;
        }

        /// <summary>
        /// Defaults to the selected partner. The partner must be owned, since Find returns null
        /// otherwise and reading Level then throws.
        /// </summary>
        public int GetPartnerLevel(int? partnerIndex = null)
        {
            partnerIndex = partnerIndex ?? _selectedPartner.PartnerIndex;
            var part = _partners.Find(x => x.PartnerIndex == partnerIndex && partnerIndex.HasValue);
            return part.Level;
        }

        public PartnerDesc GetSelectedPartner()
        {
            return _selectedPartner;
        }

        /// <summary>
        /// Returns a copy ordered by partner index, leaving the internal order unchanged.
        /// </summary>
        public PartnerDesc[] GetPartners()
        {
            return _partners.OrderBy(x => x.PartnerIndex).ToArray();
        }

        public bool IshavePartnerCheck(int partnerIndex)
        {
            return _partners.Any(x => x.PartnerIndex == partnerIndex);
        }

        /// <summary>
        /// On success the player data and the named partner's entry are both refreshed from the
        /// response, and an event tagged with the partner index is logged.
        /// </summary>
        public WaitForResponse RequestChangeName(string nickname, int partnerIdx)
        {
            PartnerNameChangeService req = PartnerNameChangeService.Spawn();
            req.Context.change_name = nickname;
            req.Context.partner_idx = partnerIdx;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                var eventName = string.Format("{0} {1}", eFacebookEventParam.Partner_NickName_Edit.ToString(), partnerIdx);
                PlatformService.Facebook.LogEvent(eFacebookEventType.Partner, eventName, "Success");
                GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                UpdatePartnerInfo(res.partner_status);
            });
        }

        /// <summary>
        /// Builds icon references for the selected partner: its selected cheers first, then each
        /// passive skill with level above 0. The partner needs a skill entry, or the dictionary
        /// lookup throws.
        /// </summary>
        public UniRx.Tuple<SpriteAtlas, string>[] GetBuffSpriteIdList()
        {
            int patnerIndex = _selectedPartner.PartnerIndex;
            var cheers = _cheers.Where(x => x.Selected && x.PartnerIndex == patnerIndex).Select(x => new UniRx.Tuple<SpriteAtlas, string>
                (SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerBuff),
                ResourceHelper.GetPartnerBuffName(x.CheerId))).ToArray();
            var abilities = _skillDescs[_selectedPartner.PartnerIndex].Passive.Where(x => x.Level > 0).Select(x => new UniRx.Tuple<SpriteAtlas, string>
                (SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerPassiveSkill),
                ResourceHelper.GetPartnerPassiveSkillName(x.SkillId))).ToArray();
            var results = cheers.Concat(abilities);
            return results.ToArray();
        }

        /// <summary>
        /// Rebuilds the inventory from the server list while keeping badges. New entries are
        /// flagged new only when the cache was non-empty, so the first load shows no badges. Then
        /// every entry whose uid existed before gets its old flag back. Example: cache holds uid 7
        /// (not new), the response holds uids 7 and 9; afterwards 7 is not new and 9 is new.
        /// </summary>
        public void UpdateItems(List<PartnerInven> invens)
        {
            var backupInvens = new PartnerItemPair[0];
            backupInvens = _inventorys.ToArray();
            _inventorys.Clear();
            var isNew = (backupInvens.Length != 0) ? true : false;
            AddItems(invens, isNew);

            backupInvens.ForEach(x => {
                var result = _inventorys.Find(y => y.Item.idx == x.Item.idx);
                if (result != null) result.IsNew = x.IsNew;
            });
        }

        /// <summary>
        /// Adds each record through AddItem; isNew defaults to true for rewards received at
        /// runtime.
        /// </summary>
        public void AddItems(List<PartnerInven> invens, bool isNew = true)

        {
            foreach (var inven in invens)
            {
                AddItem(inven, isNew);
            }
        }

        /// <summary>
        /// Entries are matched by table index. When an existing entry's record stacks above 1, the
        /// incoming count is added to that entry's server object and it is flagged new; the
        /// incoming uid is not kept. Otherwise a separate entry is added with its table record.
        /// </summary>
        public void AddItem(PartnerInven partnerItem, bool isNew = true)
        {
            var old = _inventorys.Find(y => y.Item.item_idx == partnerItem.item_idx);
            if (old != null && old.Record.ItemStack > 1)
            {
                old.Item.count += partnerItem.count;
                old.IsNew = true;
            }
            else
            {
                _inventorys.Add(new PartnerItemPair(partnerItem, tb_PartnerItem.Manager.GetItemByIndex(partnerItem.item_idx), isNew));
            }
        }

        /// <summary>
        /// Removes one unit of the entry with this uid; an unknown uid does nothing.
        /// </summary>
        public void RemoveItem(int itemUId)
        {
            var result = _inventorys.Find(x => x.Item.idx == itemUId);
            RemoveItem(result, 1);
        }

        /// <summary>
        /// Finds the first entry with this table index and removes the given amount.
        /// </summary>
        public void RemoveStackItem(int itemIndex, int amount = 1)
        {
            var result = _inventorys.Find(x => x.Record.Index == itemIndex);
            RemoveItem(result, amount);
        }

        /// <summary>
        /// Stackable entries lose amountOnlyStack units and are dropped once the count reaches 0 or
        /// below. Non-stackable entries are dropped whole, whatever the amount. A null pair is
        /// ignored.
        /// </summary>
        private void RemoveItem(PartnerItemPair itemPair, int amountOnlyStack = 1)
        {
            if (itemPair == null) return;

            if (itemPair.Record.ItemStack > 1)
            {
                itemPair.Item.count -= amountOnlyStack;

                if (itemPair.Item.count <= 0)
                {
                    _inventorys.Remove(itemPair);
                }
            }
            else
            {
                _inventorys.Remove(itemPair);
            }
        }

        /// <summary>
        /// Builds grid slots for one tab. Unlocked checks costume ownership for the item's table
        /// index, and ItemUId carries the server uid that sell and unlock requests send.
        /// </summary>
        public PartnerItemSlotDesc[] GetPartnerItems(PartnerInventoryCategory category)
        {
            var filter = _partnerItemFilters[category];
            var results = _inventorys.Where(x => filter.Contains(x.Record.ItemType))
                .Select(x => new PartnerItemSlotDesc
                {
                    Item = x.Record,
                    HaveAmount = x.Item.count,
                    Unlocked = IsUnlockedPartnerItem(x.Item.item_idx),
                    Exp = x.Record.GetExp,
                    ItemUId = x.Item.idx,
                    IsNew = x.IsNew
                }).ToArray();

            return results;
        }

        /// <summary>
        /// All inventory entries for one table index; several appear when the item does not stack.
        /// </summary>
        public PartnerItemPair[] GetPartnerItems(int _index)
        {
            return _inventorys.FindAll(x => x.Record.Index == _index).ToArray();
        }

        /// <summary>
        /// True when any costume entry for this table index is owned. Non-costume items have no
        /// costume entry, so they give false.
        /// </summary>
        public bool IsUnlockedPartnerItem(int index)
        {
            return _costumes.Where(x => x.Item.Index == index)
                .Any(x => x.Unlocked == true) ? true : false;
        }

        /// <summary>
        /// On success one unit with this uid leaves the inventory. The returned costume is marked
        /// owned with its equip state, and the partner entry is rebuilt from the response, clearing
        /// its new badge.
        /// </summary>
        public WaitForResponse RequestUnlockCostume(int itemUId)
        {
            RegisterCostumeService req = RegisterCostumeService.Spawn();
            req.Context.item_idx = itemUId;
            req.Context.partner_idx = _selectedPartner.PartnerIndex;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                RemoveItem(itemUId);
                ReplaceCostumes(new List<Costume>() { res.cur_costum });
                ReplacePartner(res.partner_status, false);
            });
        }

        /// <summary>
        /// Single throws before any request is sent if the uid is not in the cache. The item type
        /// is sent along with the uid.
        /// </summary>
        public WaitForResponse RequestSellPartnerItem(int itemUId)
        {
            var itemData = _inventorys.Single(x => x.Item.idx == itemUId).Record;

            SellPartnerItemService req = SellPartnerItemService.Spawn();
            req.Context.partner_item_idx = itemUId;
            req.Context.item_type = (int)itemData.ItemType;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                RemoveItem(itemUId);
                GameIoc.PlayerViewModel.UpdatePlayer(res.player);
            });
        }

        /// <summary>
        /// The table index goes to the server, while the uid is used locally to remove the spent
        /// item. The new partner is added with its badge on, and costumes, skills and cheers are
        /// refreshed. Fishbowls from the response are appended to the existing list.
        /// </summary>
        public WaitForResponse RequestUnlockPartner(int itemUId, int itemIndex, int partnerIndex)
        {
            AddPartnerService req = AddPartnerService.Spawn();
            req.Context.item_idx = itemIndex;
            req.Context.partner_idx = partnerIndex;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                RemoveItem(itemUId);
                ReplacePartner(res.partner_status, true);
                ReplaceCostumes(res.cur_costum);
                UpdateSkill(res.user_skill);
                UpdateCheer(res.user_cheer);
                AddFishbowles(res.user_fishbowl);
            });
        }

        /// <summary>
        /// Only slots with a positive GiftAmount are sent. On success the partner and inventory are
        /// refreshed, and one event per gifted item type is logged using the table's event name.
        /// </summary>
        public WaitForResponse RequestGiveToGift(PartnerItemSlotDesc[] gifts)
        {
            PartnerLevelUpService req = PartnerLevelUpService.Spawn();
            req.Context.partner_idx = _selectedPartner.PartnerIndex;
            req.Context.gift_items = gifts.Where(x => x.GiftAmount.Value > 0).Select(x => new PartnerLevelUpService.PartnerGiftItem()
            {
                item_idx = x.Item.Index,
                count = x.GiftAmount.Value
            }).ToList();

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                ReplacePartner(res.partner_status, false);
                UpdateItems(res.partner_inven);

                for (int i = 0; i < req.Context.gift_items.Count; i++)
                {
                    var eventName = tb_PartnerItem.Manager.GetItemByIndex(req.Context.gift_items[i].item_idx).EventName;
                    PlatformService.Facebook.LogEvent(eFacebookEventType.Partner, eFacebookEventParam.Partner_Gift, eventName);
                }
            });
        }

        /// <summary>
        /// Base values sum status rows and owned costumes over all partners, or over the selected
        /// partner only. Extra values do the same for the selected partner, so with AllPartner
        /// ExtraValue shows the selected partner's share. Both arrays are cut to the indices in
        /// useAbilities and zipped with it in order, which pairs correctly only when useAbilities
        /// lists types in ascending numeric order.
        /// </summary>
        public PartnerStatusInfo[] GetStatus(PartnerStatusFilter filter, bool all = false)
        {
            var useAbilities = (all) ? tb_PartnerStatusEx.AllStatus : tb_PartnerStatusEx.DefaultStatus;

            var values = _partners.Where(x => filter == PartnerStatusFilter.AllPartner || x.PartnerIndex == _selectedPartner.PartnerIndex).ToArray();
            var defaultValue = GetPartnerStatus(values);
            var extraValues = GetPartnerDressesStatus(values);
            SumAbilities(ref defaultValue, ref extraValues);

            var extraValues2 = GetPartnerStatus(new[] { _selectedPartner });
            var extraValues3 = GetPartnerDressesStatus(new[] { _selectedPartner });
            SumAbilities(ref extraValues2, ref extraValues3);
            var topExtraValues = (filter == PartnerStatusFilter.AllPartner) ? extraValues2 : extraValues;

            defaultValue = defaultValue.Where((x, index) => useAbilities.Contains((eAbilityType)index)).ToArray();
            topExtraValues = topExtraValues.Where((x, index) => useAbilities.Contains((eAbilityType)index)).ToArray();

            var infos = useAbilities.Zip(defaultValue, (ability, value) => new PartnerStatusInfo
            {
                Type = ability,
                Name = BF_Localization.Instance.GetAbilityName(ability),
                Value = value,
                ExtraValue = 0
            }).Zip(topExtraValues, (status, extra) =>
            {
                status.ExtraValue = extra;
                return status;
            });

            return infos.ToArray();
        }

        /// <summary>
        /// Sums the status-table ability arrays for the given partners at their current levels into
        /// 33 slots indexed by ability type. Each row's Ability array needs at least 33 entries.
        /// </summary>
        private float[] GetPartnerStatus(PartnerDesc[] partners)
        {
            var values = new float[33];
            var items = partners.Select(partner => tb_PartnerStatus.Manager.GetItem(partner.PartnerIndex, partner.Level));
            items.ForEach(x => SumAbilities(ref values, ref x.Ability));
            return values;
        }

        /// <summary>
        /// Sums ability arrays of owned costumes for the given partners. Distinct makes a table row
        /// count once even if it has several costume entries.
        /// </summary>
        private float[] GetPartnerDressesStatus(PartnerDesc[] partners)
        {
            var partnerIndices = partners.Select(x => x.PartnerIndex).ToArray();
            var values = new float[33];
            var costumes = _costumes
                .Where(x => partnerIndices.Contains(x.PartnerIndex))
                .Where(x => x.Unlocked)
                .Select(x => x.Item).Distinct();

            costumes.ForEach(x => SumAbilities(ref values, ref x.Ability));
            return values;
        }

        /// <summary>
        /// Adds status into result element by element over result's length, changing result in
        /// place; status must be at least as long or the index throws.
        /// </summary>
        private static void SumAbilities(ref float[] result, ref float[] status)
        {
            for (int i = 0; i < result.Length; i++)
            {
                result[i] += status[i];
            }
        }

        /// <summary>
        /// Builds skills only for partners already in the list that have at least one skill record
        /// in the response. An existing descriptor object is reused and its three parts are
        /// replaced. Partners with no records get no entry, and later dictionary lookups for them
        /// throw.
        /// </summary>
        private void UpdateSkill(List<UserPartnerSkill> skills)
        {
            _partners.ForEach(partner =>
            {
                var partnerSkills = skills.Where(x => x.partner_idx == partner.PartnerIndex).ToList();

                if (partnerSkills.Count > 0)
                {
                    var skillDesc = _skillDescs.GetOrAdd(partner.PartnerIndex, () => new PartnerSkillDesc());
                    skillDesc.PartnerIndex = partner.PartnerIndex;
                    skillDesc.Passive = MakePassiveSkills(partner.PartnerIndex, partnerSkills);
                    skillDesc.Active = MakeActiveSkill(partner.PartnerIndex, partnerSkills);
                    skillDesc.Auto = MakeAutoSkill(partner.PartnerIndex, partnerSkills);
                }
            });
        }

        /// <summary>
        /// One descriptor per distinct passive skill id in the table for this partner. The level
        /// comes from the user record, or 0 if none. When the current-level row is missing, as at
        /// level 0, the level-1 row supplies the index. Materials are those of the next level, or
        /// none at max level.
        /// </summary>
        private PartnerPassiveSkillDesc[] MakePassiveSkills(int partnerIndex, List<UserPartnerSkill> skills)
        {
            var results = tb_PartnerSkillPassive.Objects.Where(x => x.PartnerIdx == partnerIndex)
                                  .GroupBy(x => x.SkillId, (x) => (x)).Select(x => x.Key)
                                  .Select(skillId =>
                                  {
                                      var orgSkill = tb_PartnerSkillPassive.Manager.GetItem(partnerIndex, skillId, 1);
                                      var user = skills.Find(u => u.skill_id == skillId && u.partner_idx == partnerIndex);
                                      var level = (user != null) ? user.skill_reinforce_lv : 0;

                                      var skill = tb_PartnerSkillPassive.Manager.GetItem(partnerIndex, skillId, level);
                                      var nextSkill = tb_PartnerSkillPassive.Manager.GetItem(partnerIndex, skillId, level + 1);
                                      return new PartnerPassiveSkillDesc
                                      {
                                          SkillIndex = (skill != null) ? skill.Index : orgSkill.Index,
                                          SkillId = skillId,
                                          Item = skill,
                                          NextItem = nextSkill,
                                          Level = level,
                                          Unlocked = (level > 0),
                                          Materials = (nextSkill != null) ? GetMaterials(nextSkill.MaterialTypes, nextSkill.MaterialIds, nextSkill.MaterialCounts) : new PartnerMaterialDesc[0]
                                      };
                                  });
            return results.ToArray();
        }

        /// <summary>
        /// Single needs exactly one level-1 active row per partner. The active skill is always
        /// marked unlocked; its level is 0 without a user record. A buff counts as unlocked when
        /// the user has a skill record with the buff's own skill id.
        /// </summary>
        private PartnerCommonSkillDesc MakeActiveSkill(int partnerIndex, List<UserPartnerSkill> skills)
        {
            var baseSkill = tb_PartnerSkillActive.Objects.Single(x => x.PartnerIdx == partnerIndex && x.SkillLv == 1);
            var user = skills.Find(s => s.skill_id == baseSkill.SkillId && s.partner_idx == partnerIndex);
            var level = (user != null) ? user.skill_reinforce_lv : 0;
            var skill = tb_PartnerSkillActive.Manager.GetItem(partnerIndex, baseSkill.SkillId, level);
            var nextSkill = tb_PartnerSkillActive.Manager.GetItem(partnerIndex, baseSkill.SkillId, level + 1);

            var results = new PartnerCommonSkillDesc
            {
                Level = level,
                Unlocked = true,
                Item = new PartnerSkillDetailDesc(skill),
                NextItem = (nextSkill != null) ? new PartnerSkillDetailDesc(nextSkill) : null,
                SkillId = baseSkill.SkillId,
                SkillIndex = (skill != null) ? skill.Index : baseSkill.Index,
                Buffs = tb_PartnerSkillActiveBuff.Objects.Where(s => s.PartnerIdx == partnerIndex).Select(s =>
                {
                    var userData = skills.Find(u => u.skill_id == s.SkillId && u.partner_idx == s.PartnerIdx);
                    return new PartnerSkillBuffDesc
                    {
                        Unlocked = (userData != null),
                        ConditionLevel = s.CondSkillLv,
                        SkillId = s.SkillId,
                        Abilities = s.Ability
                    };
                }).ToArray()
            };
            results.Materials = (nextSkill != null) ? GetMaterials(nextSkill.MaterialTypes, nextSkill.MaterialIds, nextSkill.MaterialCounts) : new PartnerMaterialDesc[0];
            return results;
        }

        /// <summary>
        /// Same pattern as the active skill, except that the auto skill is unlocked only when a
        /// user record exists, and its buffs also carry their time range from the table.
        /// </summary>
        private PartnerCommonSkillDesc MakeAutoSkill(int partnerIndex, List<UserPartnerSkill> skills)
        {
            var baseSkill = tb_PartnerSkillAuto.Objects.Single(x => x.PartnerIdx == partnerIndex && x.SkillLv == 1);
            var user = skills.Find(s => s.skill_id == baseSkill.SkillId && s.partner_idx == partnerIndex);
            var level = (user != null) ? user.skill_reinforce_lv : 0;
            var skill = tb_PartnerSkillAuto.Manager.GetItem(partnerIndex, baseSkill.SkillId, level);
            var nextSkill = tb_PartnerSkillAuto.Manager.GetItem(partnerIndex, baseSkill.SkillId, (level + 1));

            var results = new PartnerCommonSkillDesc
            {
                SkillId = baseSkill.SkillId,
                SkillIndex = (skill != null) ? skill.Index : baseSkill.Index,
                Unlocked = (user != null),
                Level = level,
                Item = new PartnerSkillDetailDesc(skill),
                NextItem = (nextSkill != null) ? new PartnerSkillDetailDesc(nextSkill) : null,
                Buffs = tb_PartnerSkillAutoBuff.Objects.Where(s => s.PartnerIdx == partnerIndex).Select(s =>
                {
                    var userData = skills.Find(u => u.skill_id == s.SkillId && u.partner_idx == s.PartnerIdx);
                    return new PartnerSkillBuffDesc
                    {
                        Unlocked = (userData != null),
                        ConditionLevel = s.CondSkillLv,
                        SkillId = s.SkillId,
                        Abilities = s.Ability,
                        TimeMin = s.MinTimeDe,
                        TimeMax = s.MaxTimeDe
                    };
                }).ToArray()
            };
            results.Materials = (nextSkill != null) ? GetMaterials(nextSkill.MaterialTypes, nextSkill.MaterialIds, nextSkill.MaterialCounts) : new PartnerMaterialDesc[0];
            return results;
        }

        /// <summary>
        /// Counts the positive type codes and reads that many entries from the start of the three
        /// parallel arrays, so the entries in use must sit at the front. Example: types {3, 5, 0}
        /// yields two materials from positions 0 and 1.
        /// </summary>
        private PartnerMaterialDesc[] GetMaterials(int[] types, int[] indices, int[] counts)
        {
            var inven = GameIoc.ViewModel.GetInstance<InventoryViewModel>();
            var count = types.Count(x => x > 0);
            var results = new List<PartnerMaterialDesc>(count);

            for (int i = 0; i < count; i++)
            {
                var material = new PartnerMaterialDesc();
                material.ItemIndex = indices[i];
                material.ItemType = types[i];
                material.NeedAmount = counts[i];
                // Exactly one table is consulted per material, chosen by type; Single throws if
                // that table lacks the index.
                material.Item = (ResourceHelper.IsPartnerItemFromType(material.ItemType)) ? null
                        : tb_Item.Objects.Single(x => x.Index == material.ItemIndex);
                material.PartnerItem = (ResourceHelper.IsPartnerItemFromType(material.ItemType)) ?
                        tb_PartnerItem.Objects.Single(x => x.Index == material.ItemIndex) : null;

                results.Add(material);
            }

            return results.ToArray();
        }

        /// <summary>
        /// Asks the shared inventory view model for the held count of an item of this index and
        /// type.
        /// </summary>
        public int GetCurrentNumnberOfMaterials(int index, int type)
        {
            return GameIoc.InventoryViewModel.GetItemCount(index, type);
        }

        /// <summary>
        /// Throws when the selected partner has no skill entry.
        /// </summary>
        public PartnerSkillDesc GetPartnerSkill()
        {
            return _skillDescs[_selectedPartner.PartnerIndex];
        }

        /// <summary>
        /// The partner index is captured before the request, so the callback updates the partner
        /// that was asked for. The materials removed are those stored for the level just bought.
        /// Then the rows for the new level and the next level are looked up again. The event is
        /// logged only above level 1, so a first unlock is not logged.
        /// </summary>
        public WaitForResponse RequestPassiveSkillEnhance(int skillIndex)
        {
            var partnerIndex = _selectedPartner.PartnerIndex;
            ReleasePassiveSkillService req = ReleasePassiveSkillService.Spawn();
            req.Context.partner_idx = partnerIndex;
            req.Context.skill_idx = skillIndex;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                var updatedSkill = res.user_skill;
                PartnerSkillDesc skill = _skillDescs[partnerIndex];
                var passive = skill.Passive.Single(x => x.SkillId == updatedSkill.skill_id);

                var removeMaterials = passive.Materials.Where(mate => mate != null)
                                                       .Select(x => new UniRx.Tuple<int, int>(x.ItemIndex, x.NeedAmount));

                if (removeMaterials != null)
                {
                    removeMaterials.ForEach(x =>
                    {
                        GameIoc.InventoryViewModel.RemoveStackItemCount(x.Item1, x.Item2);
                    });
                }

                var item = tb_PartnerSkillPassive.Manager.GetItem(partnerIndex, updatedSkill.skill_id, updatedSkill.skill_reinforce_lv);
                var nextItem = tb_PartnerSkillPassive.Manager.GetItem(partnerIndex, updatedSkill.skill_id, (updatedSkill.skill_reinforce_lv + 1));
                passive.Item = item;
                passive.NextItem = nextItem;
                passive.SkillIndex = passive.Item.Index;
                passive.Level = updatedSkill.skill_reinforce_lv;
                passive.Unlocked = true;
                passive.Materials = (nextItem != null) ? GetMaterials(nextItem.MaterialTypes, nextItem.MaterialIds, nextItem.MaterialCounts) : new PartnerMaterialDesc[0];
                UpdateItems(res.partner_inven);
                var pvm = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
                pvm.UpdatePlayer(res.player);

                if (1 < passive.Level)
                {
                    var eventData = tb_PartnerSkillPassive.Manager.GetItemByIndex(passive.SkillIndex);
                    PlatformService.Facebook.LogEvent(eFacebookEventType.Partner, eFacebookEventParam.Partner_Skill_Reinforce, eventData);
                }
            });
        }

        /// <summary>
        /// Unlike the passive request, no partner index is sent. The removed materials are the ones
        /// stored before the upgrade, and the event is logged on every success.
        /// </summary>
        public WaitForResponse RequestActiveSkillEnhance(int skillIndex)
        {
            var partnerIndex = _selectedPartner.PartnerIndex;
            ReleaseActiveSkillService req = ReleaseActiveSkillService.Spawn();
            req.Context.skill_idx = skillIndex;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                UserPartnerSkill updatedSkill = res.user_skill;
                PartnerSkillDesc skill = _skillDescs[partnerIndex];
                var active = skill.Active;

                var removeMaterials = active.Materials.Where(mate => mate != null)
                                                      .Select(x => new UniRx.Tuple<int, int>(x.ItemIndex, x.NeedAmount));

                if (removeMaterials != null)
                {
                    removeMaterials.ForEach(x =>
                    {
                        GameIoc.InventoryViewModel.RemoveStackItemCount(x.Item1, x.Item2);
                    });
                }

                var item = tb_PartnerSkillActive.Manager.GetItem(partnerIndex, updatedSkill.skill_id, updatedSkill.skill_reinforce_lv);
                var nextItem = tb_PartnerSkillActive.Manager.GetItem(partnerIndex, updatedSkill.skill_id, (updatedSkill.skill_reinforce_lv + 1));

                // Item.Index is read without a null check, so the table must have a row for the
                // level the server returns.
                active.Level = updatedSkill.skill_reinforce_lv;
                active.Item = new PartnerSkillDetailDesc(item);
                active.NextItem = (nextItem != null) ? new PartnerSkillDetailDesc(nextItem) : null;
                active.SkillIndex = item.Index;
                active.Materials = (nextItem != null) ? GetMaterials(nextItem.MaterialTypes, nextItem.MaterialIds, nextItem.MaterialCounts) : new PartnerMaterialDesc[0];
                UpdateItems(res.partner_inven);
                GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                var eventData = tb_PartnerSkillActive.Manager.GetItemByIndex(active.SkillIndex);
                PlatformService.Facebook.LogEvent(eFacebookEventType.Partner, eFacebookEventParam.Partner_Skill_Reinforce, eventData);
            });
        }

        /// <summary>
        /// Finds the buff by the requested buff id among the selected partner's active buffs. The
        /// selected partner is read when the response arrives, not when the request was made. Its
        /// condition level and id are taken from the table row for the returned skill id.
        /// </summary>
        public WaitForResponse RequestActiveSkillBuffEnhance(int skillId, int buffId)
        {
            ReleaseActiveSkillBuffService req = ReleaseActiveSkillBuffService.Spawn();
            req.Context.skill_id = skillId;
            req.Context.skill_buff_id = buffId;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                var updatedSkill = res.user_skill;
                PartnerSkillDesc skill = _skillDescs[_selectedPartner.PartnerIndex];
                var active = skill.Active;
                var buff = active.Buffs.Single(x => x.SkillId == buffId);
                var itemData = tb_PartnerSkillActiveBuff.Objects.Single(x => x.SkillId == updatedSkill.skill_id);
                buff.ConditionLevel = itemData.CondSkillLv;
                buff.SkillId = itemData.SkillId;
                buff.Unlocked = true;
            });
        }

        /// <summary>
        /// Same flow as the active upgrade, but the partner index is also sent, the skill is marked
        /// unlocked, and the event is logged only above level 1.
        /// </summary>
        public WaitForResponse RequestAutoSkillEnhance(int skillIndex)
        {
            var partnerIndex = _selectedPartner.PartnerIndex;
            ReleaseAutoSkillService req = ReleaseAutoSkillService.Spawn();
            req.Context.skill_idx = skillIndex;
            req.Context.partner_idx = _selectedPartner.PartnerIndex;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                var updatedSkill = res.user_skill;
                PartnerSkillDesc skill = _skillDescs[partnerIndex];
                var auto = skill.Auto;
                var removeMaterials = auto.Materials.Where(mate => mate != null)
                                                    .Select(x => new UniRx.Tuple<int, int>(x.ItemIndex, x.NeedAmount));

                if (removeMaterials != null)
                {
                    removeMaterials.ForEach(x =>
                    {
                        GameIoc.InventoryViewModel.RemoveStackItemCount(x.Item1, x.Item2);
                    });
                }

                var item = tb_PartnerSkillAuto.Manager.GetItem(partnerIndex, updatedSkill.skill_id, updatedSkill.skill_reinforce_lv);
                var nextItem = tb_PartnerSkillAuto.Manager.GetItem(partnerIndex, updatedSkill.skill_id, (updatedSkill.skill_reinforce_lv + 1));
                auto.Level = updatedSkill.skill_reinforce_lv;
                auto.Item = new PartnerSkillDetailDesc(item);
                auto.NextItem = (nextItem != null) ? new PartnerSkillDetailDesc(nextItem) : null;
                auto.Unlocked = true;
                auto.SkillIndex = item.Index;
                auto.Materials = (nextItem != null) ? GetMaterials(nextItem.MaterialTypes, nextItem.MaterialIds, nextItem.MaterialCounts) : new PartnerMaterialDesc[0];
                UpdateItems(res.partner_inven);
                GameIoc.PlayerViewModel.UpdatePlayer(res.player);

                if (1 < auto.Level)
                {
                    var eventData = tb_PartnerSkillAuto.Manager.GetItemByIndex(auto.SkillIndex);
                    PlatformService.Facebook.LogEvent(eFacebookEventType.Partner, eFacebookEventParam.Partner_Skill_Reinforce, eventData);
                }
            });
        }

        /// <summary>
        /// Mirrors the active-buff unlock for auto-skill buffs, reading the selected partner when
        /// the response arrives.
        /// </summary>
        public WaitForResponse RequestAutoSkillBuffEnhance(int skillId, int buffId)
        {
            ReleaseAutoSkillBuffService req = ReleaseAutoSkillBuffService.Spawn();
            req.Context.skill_id = skillId;
            req.Context.skill_buff_id = buffId;
            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                var updatedSkill = res.user_skill;
                PartnerSkillDesc skill = _skillDescs[_selectedPartner.PartnerIndex];
                var auto = skill.Auto;
                var buff = auto.Buffs.Single(x => x.SkillId == buffId);
                var itemData = tb_PartnerSkillAutoBuff.Objects.Single(x => x.SkillId == updatedSkill.skill_id);
                buff.ConditionLevel = itemData.CondSkillLv;
                buff.SkillId = itemData.SkillId;
                buff.Unlocked = true;
            });
        }

        /// <summary>
        /// Every owned partner needs a skill entry, or the dictionary lookup throws. The sort puts
        /// the selected partner first and orders the rest by ascending index.
        /// </summary>
        public PartnerProfileDesc[] GetPartnerProfile()
        {
            var result = _partners.Select(x => new PartnerProfileDesc
            {
                PartnerIndex = x.PartnerIndex,
                Selected = x.Selected,
                Skill = _skillDescs[x.PartnerIndex],
                PartnerNickName = x.NickName,
                PartnerLevel = x.Level
            }).ToArray();

            Array.Sort(result, (a, b) =>
            {
                if (a.Selected != b.Selected) return a.Selected ? -1 : 1;
                else if (a.PartnerIndex > b.PartnerIndex) return 1;
                else if (a.PartnerIndex < b.PartnerIndex) return -1;
                else return 0;
            });

            return result;
        }

        /// <summary>
        /// The server returns the full partner list, which is rebuilt, and the fishbowl gauge then
        /// follows the newly selected partner.
        /// </summary>
        public WaitForResponse RequestPartnerChange(int partnerIndex)
        {
            ChangePartnerService req = ChangePartnerService.Spawn();
            req.Context.partner_idx = partnerIndex;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                UpdatePartnerList(res.parner_info);
                RefreshFishbowlPointNormalize();
            });
        }

        #endregion Partner

        /// <summary>
        /// Makes one entry per dress-type table row for every partner, not just owned ones.
        /// Unlocked means the user has a costume record with that table index, and IsEquip takes
        /// that record's equip flag.
        /// </summary>
        public void UpdateCostume(List<Costume> costumes)
        {
            _costumes.Clear();

            var results = tb_PartnerItem.Objects.Where(x => _partnerDressTypes.Contains(x.ItemType))
                            .Select(x =>
                            {
                                var costume = costumes.Find(c => c.item_idx == x.Index);
                                return new PartnerCostumeDesc
                                {
                                    Item = x,
                                    PartnerIndex = x.PartnerMatch,
                                    ItemType = x.ItemType,
                                    Unlocked = (costume != null),
                                    IsEquip = (costume != null && costume.equip),
                                    ViewOnoff = x.ViewOnOff
                                };
                            });

            _costumes.AddRange(results);
        }

        /// <summary>
        /// Only marks listed costumes as owned and sets their equip flag; entries missing from the
        /// list keep their state. Each costume must match a table row, or Find returns null and the
        /// assignment throws.
        /// </summary>
        private void ReplaceCostumes(List<Costume> costumes)
        {
            foreach (var costume in costumes)
            {
                var usingCostume = costume;
                PartnerCostumeDesc result = _costumes.Find(x => x.Item.Index == usingCostume.item_idx);
                result.Unlocked = true;
                result.IsEquip = usingCostume.equip;
            }
        }

        /// <summary>
        /// Filters the selected partner's costumes to the given types; locked ones are included
        /// only on request, and only rows with ViewOnoff 1 appear.
        /// </summary>
        public PartnerCostumeDesc[] GetCostumes(PartnerItemType[] types, bool includeLock)
        {
            var partnerIndex = _selectedPartner.PartnerIndex;
            return _costumes.Where(x => types.Contains(x.ItemType))
                    .Where(x => x.PartnerIndex == partnerIndex)
                    .Where(x => (includeLock || x.Unlocked) && x.ViewOnoff == 1).ToArray();
        }

        public PartnerCostumeDesc[] GetEquipCostumes()
        {
            var partnerIndex = _selectedPartner.PartnerIndex;
            return _costumes.Where(x => x.Unlocked)
                    .Where(x => x.IsEquip).Where(x => x.PartnerIndex == partnerIndex).ToArray();
        }

        /// <summary>
        /// Returns the table index of the first owned and equipped costume of this type, or 0 when
        /// none is equipped.
        /// </summary>
        public int GetEquipCostumeIndex(PartnerItemType type, int? partnerIndex = null)
        {
            partnerIndex = partnerIndex ?? _selectedPartner.PartnerIndex;

            var result = _costumes.Where(x => x.PartnerIndex == partnerIndex && partnerIndex.HasValue)
                    .Where(x => x.Unlocked && x.IsEquip)
                    .Where(x => x.ItemType == type)
                    .ToArray();

            return result.Length > 0 ? result[0].Item.Index : 0;
        }

        /// <summary>
        /// Collects table indices of every owned, equipped costume whose type is not in
        /// excludeTypes.
        /// </summary>
        public int[] GetEquipsCostumeIndex(PartnerItemType[] excludeTypes, int? partnerIndex = null)
        {
            partnerIndex = partnerIndex ?? _selectedPartner.PartnerIndex;

            return _costumes.Where(x => x.PartnerIndex == partnerIndex && partnerIndex.HasValue)
                    .Where(x => x.Unlocked && x.IsEquip)
                    .Where(x => excludeTypes.All(y => y != x.ItemType))
                    .Select(x => x.Item.Index)
                    .ToArray();
        }

        /// <summary>
        /// The response carries the full costume state, so the whole costume list is rebuilt before
        /// the event is logged.
        /// </summary>
        public WaitForResponse RequestChnageCostume(int itemIndex, PartnerItemType itemType)
        {
            ChangeCostumeService req = ChangeCostumeService.Spawn();
            req.Context.partner_idx = _selectedPartner.PartnerIndex;
            req.Context.item_idx = itemIndex;
            req.Context.item_type = (int)itemType;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                UpdateCostume(res.cur_costum);
                var eventName = tb_PartnerItem.Manager.GetItemByIndex(req.Context.item_idx).EventName;
                PlatformService.Facebook.LogEvent(eFacebookEventType.Partner, eFacebookEventParam.Partner_Change_Cloth, eventName);
            });
        }

        #region Fish Bowl

        /// <summary>
        /// Chooses a table row per bowl by player level: the last row for the bowl id is kept when
        /// its LvMax is at or below the player's level, otherwise the row whose range holds the
        /// level is used. Example: rows 1–10, 11–20, 21–30 and level 15 give 11–20; level 40 keeps
        /// 21–30. Appends, so callers clear the list first when reloading.
        /// </summary>
        public void AddFishbowles(List<UserPartnerFishBowl> fishBowls)
        {
            int playerLevel = BF_DataManager.Instance.playerData.PlayerLevel.Value;
            var results = fishBowls.Select(x =>
           {
               var item = tb_PartnerFishBowl.Objects.Last(y => y.FishBowlId == x.fish_bowl_id);
               if (item.LvMax > playerLevel)
               {
                   // Single throws if no row's level range, or more than one, contains the player
                   // level.
                   item = tb_PartnerFishBowl.Objects.Single(y => y.FishBowlId == x.fish_bowl_id && y.LvMin <= playerLevel && playerLevel <= y.LvMax);
               }
               return new PartnerFishBowlDesc
               {
                   FishBowlId = x.fish_bowl_id,
                   PartnerIndex = x.partner_idx,
                   Point = x.cur_point,
                   PointNormalize = new FloatReactiveProperty((float)x.cur_point / item.CondFishPoint),
                   Selected = new BoolReactiveProperty(x.selected),
                   Item = item
               };
           });

            _fishBowls.AddRange(results);
            this.RefreshFishbowlPointNormalize();
        }

        /// <summary>
        /// Re-picks every bowl's table row after the player level changes and rebuilds the list.
        /// New reactive objects are made, so views bound to the old PointNormalize or Selected
        /// objects stop seeing updates.
        /// </summary>
        public void CheckLevelUpFishbowles()
        {
            int playerLevel = BF_DataManager.Instance.playerData.PlayerLevel.Value;
            var dummyFishBowls = new PartnerFishBowlDesc[this._fishBowls.Count];
            _fishBowls.CopyTo(dummyFishBowls);
            var results = dummyFishBowls.Select(x =>
            {
                var item = tb_PartnerFishBowl.Objects.Last(y => y.FishBowlId == x.FishBowlId);
                if (item.LvMax > playerLevel)
                {
                    item = tb_PartnerFishBowl.Objects.Single(y => y.FishBowlId == x.FishBowlId && y.LvMin <= playerLevel && playerLevel <= y.LvMax);
                }
                return new PartnerFishBowlDesc
                {
                    FishBowlId = x.FishBowlId,
                    PartnerIndex = x.PartnerIndex,
                    Point = x.Point,
                    PointNormalize = new FloatReactiveProperty((float)x.Point / item.CondFishPoint),
                    Selected = new BoolReactiveProperty(x.Selected.Value),
                    Item = item
                };
            });
            _fishBowls.Clear();
            _fishBowls.AddRange(results);
            this.RefreshFishbowlPointNormalize();
        }

        /// <summary>
        /// Publishes the normalized points of the selected partner's selected bowl. When there is
        /// none, the previous value is left unchanged.
        /// </summary>
        private void RefreshFishbowlPointNormalize()
        {
            var results = _fishBowls.Where(x => x.PartnerIndex == _selectedPartner.PartnerIndex)
                                    .Where(x => x.Selected.Value).ToArray();

            if (results.Length > 0)
                _selectedFishbowlPointNormalize.Value = results[0].PointNormalize.Value;
        }

        /// <summary>
        /// Updates the matching bowl in place so bound views see the new values. The stored table
        /// row is kept, so CondFishPoint stays that of the row chosen earlier. A bowl missing from
        /// the cache makes the assignments throw.
        /// </summary>
        public void ReplaceFishbowl(UserPartnerFishBowl fishBowl)
        {
            var old = _fishBowls.Find(x => x.FishBowlId == fishBowl.fish_bowl_id && x.PartnerIndex == fishBowl.partner_idx);
            old.Point = fishBowl.cur_point;
            old.PointNormalize.Value = ((float)old.Point / old.Item.CondFishPoint);
            old.Selected.Value = fishBowl.selected;
            RefreshFishbowlPointNormalize();
        }

        /// <summary>
        /// Empty when the selected partner has no selected bowl.
        /// </summary>
        public string GetFishBowlName()
        {
            var partnerIndex = _selectedPartner.PartnerIndex;
            var selectedFishBowls = _fishBowls.Where(x => x.PartnerIndex == partnerIndex)
                                         .Where(x => x.Selected.Value).ToArray();

            return selectedFishBowls.Length > 0 ? BF_Localization.Instance.GetFishbowlName(selectedFishBowls[0].Item.Index) : string.Empty;
        }

        /// <summary>
        /// True once the selected bowl's points reach its requirement, that is, a ratio of 1 or
        /// more.
        /// </summary>
        public bool IsReceiveFishBowlGift()
        {
            return (_selectedFishbowlPointNormalize.Value >= 1F);
        }

        public PartnerFishBowlDesc[] GetFishBowls()
        {
            return _fishBowls.Where(x => x.PartnerIndex == _selectedPartner.PartnerIndex).ToArray();
        }

        public PartnerFishBowlDesc GetFishBowlById(int fishBowlId)
        {
            return _fishBowls.Single(x => x.PartnerIndex == _selectedPartner.PartnerIndex && x.FishBowlId == fishBowlId);
        }

        /// <summary>
        /// Single requires exactly one selected bowl for the partner.
        /// </summary>
        public PartnerFishBowlDesc GetFishBowlByPartnerIndex(int? partnerIndex = null)
        {
            partnerIndex = partnerIndex ?? _selectedPartner.PartnerIndex;
            return _fishBowls.Single(x => x.PartnerIndex == partnerIndex && partnerIndex.HasValue && x.Selected.Value);
        }

        /// <summary>
        /// Sent without the loading indicator; each returned bowl is updated in place.
        /// </summary>
        public WaitForResponse RequestChangeFishBowl(int fishBowlId)
        {
            PartenrFishBowlChangeService req = PartenrFishBowlChangeService.Spawn();
            req.Context.partner_idx = _selectedPartner.PartnerIndex;
            req.Context.fishbowl_id = fishBowlId;

            return req.Request().OnSuccess(res =>
            {
                res.user_fishbowl.ForEach(ReplaceFishbowl);
            });
        }

        /// <summary>
        /// Sends -1 when no bowl id is given. On success player data, general items and partner
        /// items from the drop are applied, with partner items flagged new, and the bowl's points
        /// are reset from the response.
        /// </summary>
        public WaitForResponse<PartnerFishBowlRewardService, PartnerFishBowlRewardService.ResponseContext> RequestFishBowlGift(int fishBowlId = -1)
        {
            PartnerFishBowlRewardService req = PartnerFishBowlRewardService.Spawn();
            req.Context.partner_idx = _selectedPartner.PartnerIndex;
            req.Context.fishbowl_id = fishBowlId;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                GameIoc.InventoryViewModel.UpdateItems(res.drop_items, 1);
                AddItems(res.drop_partner_invens, true);
                ReplaceFishbowl(res.user_fishbowl);
                PlatformService.Facebook.LogEvent(eFacebookEventType.Partner, eFacebookEventParam.Partner_Fishbowl_Reward, 0);
            });
        }

        #endregion Fish Bowl

        #region Cheer

        public PartnerCheerDesc[] GetPartnerCheerData()
        {
            return _cheers.Where(x => x.PartnerIndex == _selectedPartner.PartnerIndex).ToArray();
        }

        /// <summary>
        /// Rebuilds one entry per distinct cheer id in the table, covering every partner. The
        /// level-0 row supplies the index and owning partner, and Single-style failures are avoided
        /// because missing rows simply come back as null. Level is 0 without a user record.
        /// </summary>
        private void UpdateCheer(List<UserPartnerCheer> cheers)
        {
            _cheers.Clear();

            var results = tb_PartnerCheer.Objects.GroupBy(x => x.CheerId, x => x).Select(x => x.Key)
                                         .Select(cheerId =>
                                         {
                                             var user = cheers.Find(u => u.cheer_id == cheerId);
                                             var level = (user != null) ? user.cheer_lv : 0;
                                             var orgCheer = tb_PartnerCheer.Manager.GetItem(cheerId, 0);
                                             var cheer = tb_PartnerCheer.Manager.GetItem(cheerId, level);
                                             var nextCheer = tb_PartnerCheer.Manager.GetItem(cheerId, (level + 1));
                                             return new PartnerCheerDesc
                                             {
                                                 CheerIndex = orgCheer.Index,
                                                 PartnerIndex = orgCheer.PartnerIdx,
                                                 CheerId = orgCheer.CheerId,
                                                 CheerLv = level,
                                                 Selected = (user != null && user.selected_cheer),
                                                 Unlocked = (level > 0),
                                                 Item = cheer,
                                                 NextItem = nextCheer,
                                                 Materials = (nextCheer == null) ? new PartnerMaterialDesc[0] : GetMaterials(nextCheer.MaterialTypes, nextCheer.MaterialIds, nextCheer.MaterialCounts)
                                             };
                                         });

            _cheers.AddRange(results);
        }

        /// <summary>
        /// Sends the next level's row index. The materials removed are those stored for that next
        /// level before the description is updated from the response. The event is logged only
        /// above level 1.
        /// </summary>
        public WaitForResponse RequestCheerEnhance(PartnerCheerDesc cheerDesc)
        {
            CheerUpService req = CheerUpService.Spawn();
            req.Context.partner_idx = _selectedPartner.PartnerIndex;
            req.Context.cheer_idx = cheerDesc.NextItem.Index;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                var removeMaterials = cheerDesc.Materials.Where(mate => mate != null)
                                                       .Select(x => new UniRx.Tuple<int, int>(x.ItemIndex, x.NeedAmount));

                if (removeMaterials != null)
                {
                    removeMaterials.ForEach(x =>
                    {
                        GameIoc.InventoryViewModel.RemoveStackItemCount(x.Item1, x.Item2);
                    });
                }

                var cheer = res.user_cheer;
                cheerDesc.CheerLv = cheer.cheer_lv;
                cheerDesc.Item = tb_PartnerCheer.Manager.GetItem(cheer.cheer_id, cheer.cheer_lv);
                cheerDesc.NextItem = tb_PartnerCheer.Manager.GetItem(cheer.cheer_id, cheer.cheer_lv + 1);
                cheerDesc.Selected = cheer.selected_cheer;
                cheerDesc.Unlocked = cheer.cheer_lv > 0;
                cheerDesc.Materials = (cheerDesc.NextItem == null) ? new PartnerMaterialDesc[0]
                                      : GetMaterials(cheerDesc.NextItem.MaterialTypes, cheerDesc.NextItem.MaterialIds, cheerDesc.NextItem.MaterialCounts);

                GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                UpdateItems(res.partner_inven);

                if (1 < cheerDesc.CheerLv)
                {
                    var eventName = tb_PartnerCheer.Manager.GetItemByIndex(cheerDesc.CheerIndex).EventName;
                    PlatformService.Facebook.LogEvent(eFacebookEventType.Partner, eFacebookEventParam.Partner_Cheer_Reinforce, eventName);
                }
            });
        }

        /// <summary>
        /// Selection is reset over the whole cheer list by cheer id only, so the returned cheer
        /// becomes selected and every other cheer is cleared.
        /// </summary>
        public WaitForResponse RequestChangeCheer(int cheerId)
        {
            CheerUseService req = CheerUseService.Spawn();
            req.Context.partner_idx = _selectedPartner.PartnerIndex;
            req.Context.cheer_id = cheerId;

            return req.Request(_showIndicator: true).OnSuccess(res =>
            {
                var changedCheerId = res.user_cheer.cheer_id;
                _cheers.ForEach(x => x.Selected = (x.CheerId == changedCheerId));
            });
        }

        #endregion Cheer

        #region NewIcon

        /// <summary>
        /// Lights the bag badge when any inventory entry is new.
        /// </summary>
        public void CheckNewItemInBag()
        {
            _partnerInventoryNewIcon.Value = _inventorys.Any(x => x.IsNew == true);
        }

        /// <summary>
        /// Reports whether any entry in one tab is new, without changing the reactive badge.
        /// </summary>
        public bool IsNewItemInBag(PartnerInventoryCategory category)
        {
            var filter = _partnerItemFilters[category];
            return _inventorys.Where(x => filter.Contains(x.Record.ItemType)).Any(x => x.IsNew == true);
        }

        /// <summary>
        /// Clears the new flags of one tab and recomputes the overall bag badge.
        /// </summary>
        public void SetPartenrInvenDisableNewIcon(PartnerInventoryCategory category)
        {
            var filter = _partnerItemFilters[category];
            _inventorys.Where(x => filter.Contains(x.Record.ItemType)).ForEach(y => y.IsNew = false);
            CheckNewItemInBag();
        }

        public void CheckNewPartner()
        {
            _partnerChangeNewIcon.Value = _partners.Any(x => x.IsNew == true);
        }

        /// <summary>
        /// The partner must be owned, or Find returns null and reading IsNew throws.
        /// </summary>
        public bool CheckNextNewPartner(int partnerIndex)
        {
            var result = _partners.Find(x => x.PartnerIndex == partnerIndex);
            return result.IsNew;
        }

        /// <summary>
        /// Clears one partner's badge and recomputes the partner-change badge.
        /// </summary>
        public void SetPartnerDisableNewIcon(int PartnerIndex)
        {
            var result = _partners.Find(x => x.PartnerIndex == PartnerIndex);
            result.IsNew = false;
            CheckNewPartner();
        }

        /// <summary>
        /// True when any of the selected partner's cheers can be upgraded now.
        /// </summary>
        public bool IsItCheerUpgradeable()
        {
            return _cheers.Where(x => x.PartnerIndex == _selectedPartner.PartnerIndex)
                                        .Any(x => CheckCheerNotifications(x) == true);
        }

        /// <summary>
        /// Needs a next level, every material held in the needed amount, and enough currency. A
        /// material with NeedAmount 0 makes the check false, while an empty material list passes
        /// the material check.
        /// </summary>
        public bool CheckCheerNotifications(PartnerCheerDesc cheer)
        {
            var isMaxLevel = cheer.NextItem == null;

            if (isMaxLevel || cheer.Materials == null) return false;

            bool isMaterialsEnough = cheer.Materials.All(x => GetCurrentNumnberOfMaterials(x.ItemIndex, x.ItemType) >= x.NeedAmount && x.NeedAmount != 0);
            bool isCurrencyEnough = GameIoc.PlayerViewModel.CompareConsumeItemCount(cheer.NextItem.CheerCostType, cheer.NextItem.CheerCostCount);

            if (isMaterialsEnough && isCurrencyEnough) return true;
            return false;
        }

        /// <summary>
        /// Uses non-short-circuit OR, so every check runs. The selected partner must have a skill
        /// entry.
        /// </summary>
        public bool IsItAllSkillUpUpgradeable()
        {
            var passiveSkillUpgradeable = _skillDescs[_selectedPartner.PartnerIndex].Passive
                                        .Any(x => IsPassiveSkillNotifications(_selectedPartnerLevel.Value, x) == true);
            var activeSkillUpgradeable = IsActiveSkillNotifications();
            var autoSkillUpgradeable = IsAutoSkillNotifications();

            var activeSkillBuffUpgradeable = _skillDescs[_selectedPartner.PartnerIndex].Active.Buffs
                                             .Any(x => IsActiveSkillBuffNotifications(_selectedPartner.PartnerIndex, x) == true);
            var autoSkillBuffUpgradeable = _skillDescs[_selectedPartner.PartnerIndex].Auto.Buffs
                                         .Any(x => IsAutoSkillBuffNotifications(_selectedPartner.PartnerIndex, x) == true);

            return (passiveSkillUpgradeable | activeSkillBuffUpgradeable | autoSkillBuffUpgradeable | activeSkillUpgradeable | autoSkillUpgradeable) ? true : false;
        }

        /// <summary>
        /// An unlearned skill is flagged once the partner's level meets the current row's
        /// SkillCondLvl, with no material check. A learned one needs a next level, every material
        /// held and enough currency; the cost is read from the current level's row.
        /// </summary>
        public bool IsPassiveSkillNotifications(int partnerLevel, PartnerPassiveSkillDesc passiveSkill)
        {
            if (passiveSkill.NextItem == null) return false;
            if (passiveSkill.Level == 0)
            {
                if (passiveSkill.Item.SkillCondLvl <= partnerLevel)
                {
                    return true;
                }
            }
            else
            {
                if (passiveSkill.Materials == null) return false;

                bool isMaterialsEnough = passiveSkill.Materials.All(x => GetCurrentNumnberOfMaterials(x.ItemIndex, x.ItemType) >= x.NeedAmount && x.NeedAmount != 0);
                bool isCurrencyEnough = GameIoc.PlayerViewModel.CompareConsumeItemCount(passiveSkill.Item.SkillCostType, passiveSkill.Item.SkillCostCount);

                if (isMaterialsEnough && isCurrencyEnough) return true;
            }

            return false;
        }

        /// <summary>
        /// Needs a next level, every material held and enough currency, with the cost read from the
        /// next level's detail.
        /// </summary>
        public bool IsActiveSkillNotifications()
        {
            var isMaxLevel = _skillDescs[_selectedPartner.PartnerIndex].Active.NextItem == null;
            if (isMaxLevel || _skillDescs[_selectedPartner.PartnerIndex].Active.Materials == null) return false;

            bool isMaterialsEnough = _skillDescs[_selectedPartner.PartnerIndex].Active.Materials
                                    .All(x => GetCurrentNumnberOfMaterials(x.ItemIndex, x.ItemType) >= x.NeedAmount && x.NeedAmount != 0);
            bool isCurrencyEnough = GameIoc.PlayerViewModel.CompareConsumeItemCount(_skillDescs[_selectedPartner.PartnerIndex].Active.NextItem.CostType,
                _skillDescs[_selectedPartner.PartnerIndex].Active.NextItem.CostAmount);

            if (isMaterialsEnough && isCurrencyEnough) return true;
            return false;
        }

        /// <summary>
        /// A locked auto skill is flagged once the selected partner's level meets the current
        /// detail's partner level. An unlocked one needs every material held and enough currency
        /// for the next level.
        /// </summary>
        public bool IsAutoSkillNotifications()
        {
            if (_skillDescs[_selectedPartner.PartnerIndex].Auto.NextItem == null) return false;

            if (_skillDescs[_selectedPartner.PartnerIndex].Auto.Materials == null) return false;

            if (_skillDescs[_selectedPartner.PartnerIndex].Auto.Level == 0)
            {
                if (_skillDescs[_selectedPartner.PartnerIndex].Auto.Item.PartnerLevel <= _selectedPartnerLevel.Value)
                {
                    return true;
                }
            }
            else
            {
                bool isMaterialsEnough = _skillDescs[_selectedPartner.PartnerIndex].Auto.Materials
                                        .All(x => GetCurrentNumnberOfMaterials(x.ItemIndex, x.ItemType) >= x.NeedAmount && x.NeedAmount != 0);
                bool isCurrencyEnough = GameIoc.PlayerViewModel.CompareConsumeItemCount(_skillDescs[_selectedPartner.PartnerIndex].Auto.NextItem.CostType,
                    _skillDescs[_selectedPartner.PartnerIndex].Auto.NextItem.CostAmount);

                if (isMaterialsEnough && isCurrencyEnough) return true;
            }
            return false;
        }

        /// <summary>
        /// A buff is flagged once the active skill reaches the buff's condition level and the buff
        /// is still locked.
        /// </summary>
        public bool IsActiveSkillBuffNotifications(int partnerIndex, PartnerSkillBuffDesc buffDesc)
        {
            if (buffDesc.ConditionLevel <= _skillDescs[partnerIndex].Active.Level && !buffDesc.Unlocked)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as the active buff, checked against the auto skill's level.
        /// </summary>
        public bool IsAutoSkillBuffNotifications(int partnerIndex, PartnerSkillBuffDesc buffDesc)
        {
            if (buffDesc.ConditionLevel <= _skillDescs[partnerIndex].Auto.Level && !buffDesc.Unlocked)
            {
                return true;
            }
            return false;
        }

        #endregion NewIcon

        /// <summary>
        /// Localized default partner name from a key built from the index, unlike GetPartnerName()
        /// which returns the nickname.
        /// </summary>
        public string GetPartnerName(int partnerIndex)
        {
            return BF_Localization.Instance.GetText($"PartnerName_{partnerIndex}", eTextCategory.Partner);
        }

        /// <summary>
        /// The table must have a row for this cheer id and level, or reading its icon throws.
        /// </summary>
        public Texture GetPartnerCheerTexture(int cheerId, int level)
        {
            var data = tb_PartnerCheer.Manager.GetItem(cheerId, level);
            return ResourceHelper.GetPartnerTexture(ePartnerTexture.Cheer, data.CheerIcon);
        }
    }
}
