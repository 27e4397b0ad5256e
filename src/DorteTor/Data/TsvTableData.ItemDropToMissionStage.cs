/*
 * Loads a group of tab-separated data tables from text files into in-memory dictionaries keyed by
 * each row's Index, covering item drops, reinforcement, set options, trades, length rewards,
 * master cup tables, mission groups and mission stages. Each loader is a coroutine that waits on
 * LoadData for the file's lines, skips the header, and drops rows whose tab count is wrong. It
 * parses the remaining cells into a row object, calls PostProcess, stores the row in this class's
 * dictionary, registers it with the row type's Manager, and finally calls CompletedTableLoad with
 * the table name. The getters read those same dictionaries, so they only see rows after the
 * matching loader coroutine has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorteTor.Data;
using UnityEngine;

namespace DorteTor.Data {
    public partial class TsvTableData : MonoBehaviour {
        /// <summary>
        /// Coroutine that fills ItemDrop from ItemDrop.txt under basePath; it must be run through a
        /// coroutine runner, since nothing is read until it is iterated past the yield.
        /// </summary>
        protected virtual IEnumerator LoadItemDrop(string basePath) {
            var filePath    = Path.Combine(basePath, "ItemDrop.txt");
            string[] rowDatas = null;
            // The lines arrive through the callback, so the loop below relies on LoadData having
            // set rowDatas by the time this yield resumes; rowDatas starts as null.
            yield return LoadData(filePath, (result) => { rowDatas = result; });
            // Skip(1) drops the header line, and the Select pairs each remaining line with a
            // zero-based index used only in warning messages.
            foreach ((int rowIndex, var row) in rowDatas.Skip(1).Select((v, i) => (i, v))) {
                var rowCells = row.Split('\t');
                // Rows must split into exactly 12 cells; a trailing tab adds an empty cell and
                // fails the check. For example, a blank line splits into 1 cell, so 1 != 12 and it
                // is skipped with a warning instead of being parsed.
                if (12 != rowCells.Length) {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowIndex + 2);
                    continue;
                }

                // Every column in this table is numeric and goes through Parsing with int.Parse;
                // the cell order here must match the column order in ItemDrop.txt.
                var data = new tb_ItemDrop() {
                    Index = Parsing(rowCells[0], int.Parse),
                    RewardGroupType = Parsing(rowCells[1], int.Parse),
                    ItemType = Parsing(rowCells[2], int.Parse),
                    EndCheck = Parsing(rowCells[3], int.Parse),
                    RateGroupType = Parsing(rowCells[4], int.Parse),
                    RateGroupEndCheck = Parsing(rowCells[5], int.Parse),
                    DropItemIndex = Parsing(rowCells[6], int.Parse),
                    DropItemMinCount = Parsing(rowCells[7], int.Parse),
                    DropItemMaxCount = Parsing(rowCells[8], int.Parse),
                    DropRate = Parsing(rowCells[9], int.Parse),
                    DropRateAdd = Parsing(rowCells[10], int.Parse),
                    ItemAttribute = Parsing(rowCells[11], int.Parse),
                };

                // PostProcess gets the raw cells after the typed fields are set, so it can derive
                // extra values from either.
                data.PostProcess(rowCells);
                // The indexer assignment overwrites an earlier row with the same Index, so the
                // last duplicate in the file wins in this dictionary.
                ItemDrop[data.Index] = data;
                // The row is also registered with the type's Manager under the same key, which
                // gives a second lookup path alongside this class's dictionary.
                tb_ItemDrop.Manager.Add(data.Index, data);
            }

            // Signals that ItemDrop is loaded; it runs even if every row was rejected, so an empty
            // table still counts as completed.
            CompletedTableLoad("ItemDrop");
        }
        /// <summary>
        /// Returns the dictionary itself rather than a copy, so changes made by the caller affect
        /// every later lookup on this object.
        /// </summary>
        public Dictionary<int, tb_ItemDrop> GetItemDropRaw() {
            return ItemDrop;
        }
        /// <summary>
        /// Counts only the rows that passed the column check, and only the last one per duplicate
        /// Index.
        /// </summary>
        public int GetItemDropCount() {
            return ItemDrop.Count;
        }

        /// <summary>
        /// Returns null for an Index that is not loaded, including every Index before LoadItemDrop
        /// has finished.
        /// </summary>
        public tb_ItemDrop GetItemDrop(int index) {
            return (ItemDrop.ContainsKey(index) ? ItemDrop[index] : null);
        }
        /// <summary>
        /// Same load flow as LoadItemDrop, for ItemReinforce.txt; it builds tb_ItemReinforceEx rows
        /// but registers them through tb_ItemReinforce.Manager.
        /// </summary>
        protected virtual IEnumerator LoadItemReinforce(string basePath) {
            var filePath    = Path.Combine(basePath, "ItemReinforce.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, (result) => { rowDatas = result; });
            foreach ((int rowIndex, var row) in rowDatas.Skip(1).Select((v, i) => (i, v))) {
                var rowCells = row.Split('\t');
                // ItemReinforce rows need exactly 44 cells, indices 0 through 43 below.
                if (44 != rowCells.Length) {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowIndex + 2);
                    continue;
                }

                // CouponIndex and CouponEffect are parsed with ParsingList, so each of those two
                // cells can hold several integers; every other column is a single integer.
                var data = new tb_ItemReinforceEx() {
                    Index = Parsing(rowCells[0], int.Parse),
                    ReinforceType = Parsing(rowCells[1], int.Parse),
                    ReinforceLv = Parsing(rowCells[2], int.Parse),
                    ReinforceRateTextkey = Parsing(rowCells[3], int.Parse),
                    CostPearl = Parsing(rowCells[4], int.Parse),
                    CostCoin = Parsing(rowCells[5], int.Parse),
                    CostItemType = Parsing(rowCells[6], int.Parse),
                    CostItemIndex = Parsing(rowCells[7], int.Parse),
                    CostItemCount = Parsing(rowCells[8], int.Parse),
                    CostCoral = Parsing(rowCells[9], int.Parse),
                    CouponIndex = ParsingList(rowCells[10], int.Parse),
                    CouponEffect = ParsingList(rowCells[11], int.Parse),
                    Atk = Parsing(rowCells[12], int.Parse),
                    Str = Parsing(rowCells[13], int.Parse),
                    CritRate = Parsing(rowCells[14], int.Parse),
                    CritDmg = Parsing(rowCells[15], int.Parse),
                    AddDmg = Parsing(rowCells[16], int.Parse),
                    FeverDmg = Parsing(rowCells[17], int.Parse),
                    FeverCritRate = Parsing(rowCells[18], int.Parse),
                    FeverCritDmg = Parsing(rowCells[19], int.Parse),
                    RareRate = Parsing(rowCells[20], int.Parse),
                    BigFishRate = Parsing(rowCells[21], int.Parse),
                    LineLength = Parsing(rowCells[22], int.Parse),
                    Elasticity = Parsing(rowCells[23], int.Parse),
                    AddExpIncrease = Parsing(rowCells[24], int.Parse),
                    AddCoinIncrease = Parsing(rowCells[25], int.Parse),
                    GrowthTimeDec = Parsing(rowCells[26], int.Parse),
                    AccuracyRate = Parsing(rowCells[27], int.Parse),
                    BleedingRateDecResit = Parsing(rowCells[28], int.Parse),
                    StunRateDecResit = Parsing(rowCells[29], int.Parse),
                    SlowRateDecResit = Parsing(rowCells[30], int.Parse),
                    WeakRateDecResit = Parsing(rowCells[31], int.Parse),
                    BleedingTimeDecResit = Parsing(rowCells[32], int.Parse),
                    StunTimeDecResit = Parsing(rowCells[33], int.Parse),
                    SlowTimeDecResit = Parsing(rowCells[34], int.Parse),
                    WeakTimeDecResit = Parsing(rowCells[35], int.Parse),
                    FeverPointDecResit = Parsing(rowCells[36], int.Parse),
                    LandingDecResit = Parsing(rowCells[37], int.Parse),
                    ResitenerativePowerDec = Parsing(rowCells[38], int.Parse),
                    NormalFeverPointIncrease = Parsing(rowCells[39], int.Parse),
                    HighFeverPointIncrease = Parsing(rowCells[40], int.Parse),
                    DamageIncrease = Parsing(rowCells[41], int.Parse),
                    FishDragLength = Parsing(rowCells[42], int.Parse),
                    FinalPinDmgIncrease = Parsing(rowCells[43], int.Parse),
                };

                // Called only after all 44 fields are assigned, so PostProcess sees a fully
                // populated row.
                data.PostProcess(rowCells);
                ItemReinforce[data.Index] = data;
                tb_ItemReinforce.Manager.Add(data.Index, data);
            }

            // Reported as "ItemReinforce", the table name, not the Ex type name.
            CompletedTableLoad("ItemReinforce");
        }
        /// <summary>
        /// The live dictionary of reinforcement rows keyed by Index, shared with every other
        /// caller.
        /// </summary>
        public Dictionary<int, tb_ItemReinforceEx> GetItemReinforceRaw() {
            return ItemReinforce;
        }
        public int GetItemReinforceCount() {
            return ItemReinforce.Count;
        }

        /// <summary>
        /// Uses ContainsKey and then the indexer, so a missing Index yields null rather than a
        /// KeyNotFoundException.
        /// </summary>
        public tb_ItemReinforceEx GetItemReinforce(int index) {
            return (ItemReinforce.ContainsKey(index) ? ItemReinforce[index] : null);
        }
        /// <summary>
        /// Loads ItemSetOption.txt into ItemSetOption, holding up to five option type and value
        /// pairs per set.
        /// </summary>
        protected virtual IEnumerator LoadItemSetOption(string basePath) {
            var filePath    = Path.Combine(basePath, "ItemSetOption.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, (result) => { rowDatas = result; });
            foreach ((int rowIndex, var row) in rowDatas.Skip(1).Select((v, i) => (i, v))) {
                var rowCells = row.Split('\t');
                // Exactly 15 cells: the Index, the name, three set fields and five type/value
                // pairs.
                if (15 != rowCells.Length) {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowIndex + 2);
                    continue;
                }

                // SetName is copied as the raw cell text without parsing, so it keeps the file's
                // exact spelling; all other cells are integers.
                var data = new tb_ItemSetOptionEx() {
                    Index = Parsing(rowCells[0], int.Parse),
                    SetName = rowCells[1],
                    SetType = Parsing(rowCells[2], int.Parse),
                    SetCount = Parsing(rowCells[3], int.Parse),
                    OptionAbilityCount = Parsing(rowCells[4], int.Parse),
                    OptionAbilityType1 = Parsing(rowCells[5], int.Parse),
                    OptionAbilityValue1 = Parsing(rowCells[6], int.Parse),
                    OptionAbilityType2 = Parsing(rowCells[7], int.Parse),
                    OptionAbilityValue2 = Parsing(rowCells[8], int.Parse),
                    OptionAbilityType3 = Parsing(rowCells[9], int.Parse),
                    OptionAbilityValue3 = Parsing(rowCells[10], int.Parse),
                    OptionAbilityType4 = Parsing(rowCells[11], int.Parse),
                    OptionAbilityValue4 = Parsing(rowCells[12], int.Parse),
                    OptionAbilityType5 = Parsing(rowCells[13], int.Parse),
                    OptionAbilityValue5 = Parsing(rowCells[14], int.Parse),
                };

                // Runs per row before the row is stored, so anything PostProcess derives is
                // present in the dictionary and Manager copies alike.
                data.PostProcess(rowCells);
                ItemSetOption[data.Index] = data;
                tb_ItemSetOption.Manager.Add(data.Index, data);
            }

            // Marks the set option table done once the whole file has been walked.
            CompletedTableLoad("ItemSetOption");
        }
        public Dictionary<int, tb_ItemSetOptionEx> GetItemSetOptionRaw() {
            return ItemSetOption;
        }
        public int GetItemSetOptionCount() {
            return ItemSetOption.Count;
        }

        /// <summary>
        /// Null means either that no set with this Index exists or that the table is not loaded
        /// yet.
        /// </summary>
        public tb_ItemSetOptionEx GetItemSetOption(int index) {
            return (ItemSetOption.ContainsKey(index) ? ItemSetOption[index] : null);
        }
        /// <summary>
        /// Loads ItemTrade.txt, whose rows carry up to eight required item slots, each a type,
        /// index and count triple.
        /// </summary>
        protected virtual IEnumerator LoadItemTrade(string basePath) {
            var filePath    = Path.Combine(basePath, "ItemTrade.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, (result) => { rowDatas = result; });
            foreach ((int rowIndex, var row) in rowDatas.Skip(1).Select((v, i) => (i, v))) {
                var rowCells = row.Split('\t');
                // Exactly 34 cells: nine leading columns, eight triples taking 24 cells, and
                // TierMatch at the end.
                if (34 != rowCells.Length) {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowIndex + 2);
                    continue;
                }

                // The needed items are laid out in fixed triples: slot n uses cells 9 + 3(n-1)
                // through 11 + 3(n-1), so slot 8 reads cells 30, 31 and 32.
                var data = new tb_ItemTradeEx() {
                    Index = Parsing(rowCells[0], int.Parse),
                    ItemName = rowCells[1],
                    TabType = Parsing(rowCells[2], int.Parse),
                    TabTypeEndGroup = Parsing(rowCells[3], int.Parse),
                    ItemType = Parsing(rowCells[4], int.Parse),
                    ItemIndex = Parsing(rowCells[5], int.Parse),
                    CostIndex = Parsing(rowCells[6], int.Parse),
                    Cost = Parsing(rowCells[7], int.Parse),
                    MaxNeedItemCount = Parsing(rowCells[8], int.Parse),
                    NeedItemType1 = Parsing(rowCells[9], int.Parse),
                    NeedItemIndex1 = Parsing(rowCells[10], int.Parse),
                    NeedItemCount1 = Parsing(rowCells[11], int.Parse),
                    NeedItemType2 = Parsing(rowCells[12], int.Parse),
                    NeedItemIndex2 = Parsing(rowCells[13], int.Parse),
                    NeedItemCount2 = Parsing(rowCells[14], int.Parse),
                    NeedItemType3 = Parsing(rowCells[15], int.Parse),
                    NeedItemIndex3 = Parsing(rowCells[16], int.Parse),
                    NeedItemCount3 = Parsing(rowCells[17], int.Parse),
                    NeedItemType4 = Parsing(rowCells[18], int.Parse),
                    NeedItemIndex4 = Parsing(rowCells[19], int.Parse),
                    NeedItemCount4 = Parsing(rowCells[20], int.Parse),
                    NeedItemType5 = Parsing(rowCells[21], int.Parse),
                    NeedItemIndex5 = Parsing(rowCells[22], int.Parse),
                    NeedItemCount5 = Parsing(rowCells[23], int.Parse),
                    NeedItemType6 = Parsing(rowCells[24], int.Parse),
                    NeedItemIndex6 = Parsing(rowCells[25], int.Parse),
                    NeedItemCount6 = Parsing(rowCells[26], int.Parse),
                    NeedItemType7 = Parsing(rowCells[27], int.Parse),
                    NeedItemIndex7 = Parsing(rowCells[28], int.Parse),
                    NeedItemCount7 = Parsing(rowCells[29], int.Parse),
                    NeedItemType8 = Parsing(rowCells[30], int.Parse),
                    NeedItemIndex8 = Parsing(rowCells[31], int.Parse),
                    NeedItemCount8 = Parsing(rowCells[32], int.Parse),
                    TierMatch = Parsing(rowCells[33], int.Parse),
                };

                data.PostProcess(rowCells);
                // A duplicate Index replaces the earlier trade row here.
                ItemTrade[data.Index] = data;
                tb_ItemTrade.Manager.Add(data.Index, data);
            }

            // Completion is reported under the name "ItemTrade".
            CompletedTableLoad("ItemTrade");
        }
        public Dictionary<int, tb_ItemTradeEx> GetItemTradeRaw() {
            return ItemTrade;
        }
        public int GetItemTradeCount() {
            return ItemTrade.Count;
        }

        /// <summary>
        /// Looks up a single trade row, returning null when the Index is absent.
        /// </summary>
        public tb_ItemTradeEx GetItemTrade(int index) {
            return (ItemTrade.ContainsKey(index) ? ItemTrade[index] : null);
        }
        /// <summary>
        /// Loads LengthAddReward.txt, where each row pairs a Percent column with six integer
        /// increase values.
        /// </summary>
        protected virtual IEnumerator LoadLengthAddReward(string basePath) {
            var filePath    = Path.Combine(basePath, "LengthAddReward.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, (result) => { rowDatas = result; });
            foreach ((int rowIndex, var row) in rowDatas.Skip(1).Select((v, i) => (i, v))) {
                var rowCells = row.Split('\t');
                // Exactly 8 cells are required, all numeric.
                if (8 != rowCells.Length) {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowIndex + 2);
                    continue;
                }

                // Percent and the increase columns are stored as raw integers; no scaling or range
                // check happens here.
                var data = new tb_LengthAddReward() {
                    Index = Parsing(rowCells[0], int.Parse),
                    Percent = Parsing(rowCells[1], int.Parse),
                    CoinIncrease = Parsing(rowCells[2], int.Parse),
                    ExpIncrease = Parsing(rowCells[3], int.Parse),
                    RankIncrease = Parsing(rowCells[4], int.Parse),
                    FightingAffectionIncrease = Parsing(rowCells[5], int.Parse),
                    FishPresentAffectionIncrease = Parsing(rowCells[6], int.Parse),
                    FishbowlPointIncrease = Parsing(rowCells[7], int.Parse),
                };

                data.PostProcess(rowCells);
                // Stores the row by Index, replacing any earlier row with that key.
                LengthAddReward[data.Index] = data;
                tb_LengthAddReward.Manager.Add(data.Index, data);
            }

            // Reports "LengthAddReward" as loaded.
            CompletedTableLoad("LengthAddReward");
        }
        public Dictionary<int, tb_LengthAddReward> GetLengthAddRewardRaw() {
            return LengthAddReward;
        }
        public int GetLengthAddRewardCount() {
            return LengthAddReward.Count;
        }

        /// <summary>
        /// Returns the length reward row for an Index, or null when it is missing.
        /// </summary>
        public tb_LengthAddReward GetLengthAddReward(int index) {
            return (LengthAddReward.ContainsKey(index) ? LengthAddReward[index] : null);
        }
        /// <summary>
        /// Loads Mastercup.txt into Mastercup; rows are keyed by Index, while MastercupId is kept
        /// as an ordinary field.
        /// </summary>
        protected virtual IEnumerator LoadMastercup(string basePath) {
            var filePath    = Path.Combine(basePath, "Mastercup.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, (result) => { rowDatas = result; });
            foreach ((int rowIndex, var row) in rowDatas.Skip(1).Select((v, i) => (i, v))) {
                var rowCells = row.Split('\t');
                // Exactly 13 cells, the last being EventName.
                if (13 != rowCells.Length) {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowIndex + 2);
                    continue;
                }

                // Name and EventName stay as raw strings; MinLevel, MaxLevel and LimitTime are
                // parsed integers with no check here that MinLevel does not exceed MaxLevel.
                var data = new tb_Mastercup() {
                    Index = Parsing(rowCells[0], int.Parse),
                    MastercupId = Parsing(rowCells[1], int.Parse),
                    Name = rowCells[2],
                    MastercupType = Parsing(rowCells[3], int.Parse),
                    EndCheck = Parsing(rowCells[4], int.Parse),
                    MinLevel = Parsing(rowCells[5], int.Parse),
                    MaxLevel = Parsing(rowCells[6], int.Parse),
                    FishIndex = Parsing(rowCells[7], int.Parse),
                    Stage = Parsing(rowCells[8], int.Parse),
                    CostIndex = Parsing(rowCells[9], int.Parse),
                    CostCount = Parsing(rowCells[10], int.Parse),
                    LimitTime = Parsing(rowCells[11], int.Parse),
                    EventName = rowCells[12],
                };

                data.PostProcess(rowCells);
                Mastercup[data.Index] = data;
                // Registers the row with tb_Mastercup.Manager under Index, not under MastercupId.
                tb_Mastercup.Manager.Add(data.Index, data);
            }

            // Reports "Mastercup" as loaded.
            CompletedTableLoad("Mastercup");
        }
        public Dictionary<int, tb_Mastercup> GetMastercupRaw() {
            return Mastercup;
        }
        public int GetMastercupCount() {
            return Mastercup.Count;
        }

        /// <summary>
        /// Lookup goes by Index, not by MastercupId; to find rows by MastercupId, scan the Raw
        /// dictionary.
        /// </summary>
        public tb_Mastercup GetMastercup(int index) {
            return (Mastercup.ContainsKey(index) ? Mastercup[index] : null);
        }
        /// <summary>
        /// Loads MastercupReward.txt, linking each reward row to a master cup through MastercupId
        /// and a MinRank to MaxRank band.
        /// </summary>
        protected virtual IEnumerator LoadMastercupReward(string basePath) {
            var filePath    = Path.Combine(basePath, "MastercupReward.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, (result) => { rowDatas = result; });
            foreach ((int rowIndex, var row) in rowDatas.Skip(1).Select((v, i) => (i, v))) {
                var rowCells = row.Split('\t');
                // Exactly 9 cells, the last three being lists.
                if (9 != rowCells.Length) {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowIndex + 2);
                    continue;
                }

                // RewardType, RewardIndex and RewardCount are each parsed with ParsingList from
                // their own cell; nothing here checks that the three lists have the same length.
                var data = new tb_MastercupReward() {
                    Index = Parsing(rowCells[0], int.Parse),
                    MastercupId = Parsing(rowCells[1], int.Parse),
                    EndCheck = Parsing(rowCells[2], int.Parse),
                    RankType = Parsing(rowCells[3], int.Parse),
                    MinRank = Parsing(rowCells[4], int.Parse),
                    MaxRank = Parsing(rowCells[5], int.Parse),
                    RewardType = ParsingList(rowCells[6], int.Parse),
                    RewardIndex = ParsingList(rowCells[7], int.Parse),
                    RewardCount = ParsingList(rowCells[8], int.Parse),
                };

                data.PostProcess(rowCells);
                MastercupReward[data.Index] = data;
                // Registers the row under Index, so several rows can share one MastercupId.
                tb_MastercupReward.Manager.Add(data.Index, data);
            }

            // Reports "MastercupReward" as loaded.
            CompletedTableLoad("MastercupReward");
        }
        public Dictionary<int, tb_MastercupReward> GetMastercupRewardRaw() {
            return MastercupReward;
        }
        public int GetMastercupRewardCount() {
            return MastercupReward.Count;
        }

        /// <summary>
        /// Returns the reward row for an Index, or null.
        /// </summary>
        public tb_MastercupReward GetMastercupReward(int index) {
            return (MastercupReward.ContainsKey(index) ? MastercupReward[index] : null);
        }
        /// <summary>
        /// Loads MastercupTime.txt, where each row holds four time and MastercupId pairs.
        /// </summary>
        protected virtual IEnumerator LoadMastercupTime(string basePath) {
            var filePath    = Path.Combine(basePath, "MastercupTime.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, (result) => { rowDatas = result; });
            foreach ((int rowIndex, var row) in rowDatas.Skip(1).Select((v, i) => (i, v))) {
                var rowCells = row.Split('\t');
                // Exactly 9 cells: the Index followed by four pairs.
                if (9 != rowCells.Length) {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowIndex + 2);
                    continue;
                }

                // Each Time cell goes through ParsingStringList, so it stays as a list of strings
                // rather than being turned into a date or time value here.
                var data = new tb_MastercupTime() {
                    Index = Parsing(rowCells[0], int.Parse),
                    Time1 = ParsingStringList(rowCells[1]),
                    MastercupId1 = Parsing(rowCells[2], int.Parse),
                    Time2 = ParsingStringList(rowCells[3]),
                    MastercupId2 = Parsing(rowCells[4], int.Parse),
                    Time3 = ParsingStringList(rowCells[5]),
                    MastercupId3 = Parsing(rowCells[6], int.Parse),
                    Time4 = ParsingStringList(rowCells[7]),
                    MastercupId4 = Parsing(rowCells[8], int.Parse),
                };

                data.PostProcess(rowCells);
                MastercupTime[data.Index] = data;
                // Registered under Index, like the other tables.
                tb_MastercupTime.Manager.Add(data.Index, data);
            }

            // Reports "MastercupTime" as loaded.
            CompletedTableLoad("MastercupTime");
        }
        public Dictionary<int, tb_MastercupTime> GetMastercupTimeRaw() {
            return MastercupTime;
        }
        public int GetMastercupTimeCount() {
            return MastercupTime.Count;
        }

        /// <summary>
        /// Returns the schedule row for an Index, or null when it is not loaded.
        /// </summary>
        public tb_MastercupTime GetMastercupTime(int index) {
            return (MastercupTime.ContainsKey(index) ? MastercupTime[index] : null);
        }
        /// <summary>
        /// Loads MissionGroup.txt, the smallest table here with 5 columns.
        /// </summary>
        protected virtual IEnumerator LoadMissionGroup(string basePath) {
            var filePath    = Path.Combine(basePath, "MissionGroup.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, (result) => { rowDatas = result; });
            foreach ((int rowIndex, var row) in rowDatas.Skip(1).Select((v, i) => (i, v))) {
                var rowCells = row.Split('\t');
                // Exactly 5 cells; MissionGroupInfo is the only text column.
                if (5 != rowCells.Length) {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowIndex + 2);
                    continue;
                }

                // ActionIndex and the two attribute values are single integers, and
                // MissionGroupInfo keeps the raw cell text.
                var data = new tb_MissionGroup() {
                    Index = Parsing(rowCells[0], int.Parse),
                    MissionGroupInfo = rowCells[1],
                    ActionIndex = Parsing(rowCells[2], int.Parse),
                    Attr1Value = Parsing(rowCells[3], int.Parse),
                    Attr2Value = Parsing(rowCells[4], int.Parse),
                };

                data.PostProcess(rowCells);
                MissionGroup[data.Index] = data;
                tb_MissionGroup.Manager.Add(data.Index, data);
            }

            // Reports "MissionGroup" as loaded.
            CompletedTableLoad("MissionGroup");
        }
        public Dictionary<int, tb_MissionGroup> GetMissionGroupRaw() {
            return MissionGroup;
        }
        public int GetMissionGroupCount() {
            return MissionGroup.Count;
        }

        /// <summary>
        /// Returns the mission group for an Index, or null.
        /// </summary>
        public tb_MissionGroup GetMissionGroup(int index) {
            return (MissionGroup.ContainsKey(index) ? MissionGroup[index] : null);
        }
        /// <summary>
        /// Loads MissionStage.txt; each stage row points at a mission group through GroupIndex and
        /// carries its reward lists.
        /// </summary>
        protected virtual IEnumerator LoadMissionStage(string basePath) {
            var filePath    = Path.Combine(basePath, "MissionStage.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, (result) => { rowDatas = result; });
            foreach ((int rowIndex, var row) in rowDatas.Skip(1).Select((v, i) => (i, v))) {
                var rowCells = row.Split('\t');
                // Exactly 16 cells are required.
                if (16 != rowCells.Length) {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowIndex + 2);
                    continue;
                }

                // As in MastercupReward, the three Reward cells are separate ParsingList results
                // whose lengths are not compared here.
                var data = new tb_MissionStage() {
                    Index = Parsing(rowCells[0], int.Parse),
                    MissionInfo = rowCells[1],
                    GroupIndex = Parsing(rowCells[2], int.Parse),
                    GroupEnd = Parsing(rowCells[3], int.Parse),
                    StageIndex = Parsing(rowCells[4], int.Parse),
                    StartCondIndex = Parsing(rowCells[5], int.Parse),
                    StartCondCount = Parsing(rowCells[6], int.Parse),
                    MiddleStoryTargetCount = Parsing(rowCells[7], int.Parse),
                    TargetCount = Parsing(rowCells[8], int.Parse),
                    RewardType = ParsingList(rowCells[9], int.Parse),
                    RewardIndex = ParsingList(rowCells[10], int.Parse),
                    RewardCount = ParsingList(rowCells[11], int.Parse),
                    MissionInfoImgId = Parsing(rowCells[12], int.Parse),
                    MissionFishIndex = Parsing(rowCells[13], int.Parse),
                    MissionFishRate = Parsing(rowCells[14], int.Parse),
                    MissionFishAddrate = Parsing(rowCells[15], int.Parse),
                };

                // PostProcess gets the same raw cell array that the fields were parsed from.
                data.PostProcess(rowCells);
                MissionStage[data.Index] = data;
                tb_MissionStage.Manager.Add(data.Index, data);
            }

            // Reports "MissionStage" as loaded, after the last row.
            CompletedTableLoad("MissionStage");
        }
        public Dictionary<int, tb_MissionStage> GetMissionStageRaw() {
            return MissionStage;
        }
        public int GetMissionStageCount() {
            return MissionStage.Count;
        }

        /// <summary>
        /// Returns the stage row for an Index, or null when it is absent or not loaded yet.
        /// </summary>
        public tb_MissionStage GetMissionStage(int index) {
            return (MissionStage.ContainsKey(index) ? MissionStage[index] : null);
        }
    }
}
