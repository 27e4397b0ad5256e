/*
 * Loads eleven tab-separated game tables (daily, achievement and sudden missions and their rate,
 * item, platform-achievement and story tables, plus partner and partner-cheer data) into the
 * shared TsvTableData component, then serves lookups from them. Each Load method is a coroutine:
 * it waits on LoadData for the file's lines, drops the header line, and checks each line's column
 * count. It turns each good line into a typed row by column position and runs the row's
 * PostProcess. It stores the row both in this class's dictionary and in the row type's static
 * Manager, then reports the table to CompletedTableLoad. The Get methods only read those
 * dictionaries, so they return data only after the matching Load has finished.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    public partial class TsvTableData : MonoBehaviour
    {

        /// <summary>
        /// Runs as a coroutine: it suspends at the LoadData yield and resumes only when that
        /// enumerator is done. Being protected virtual, a subclass can replace the whole load for
        /// this table. The same pattern repeats in every Load method below.
        /// </summary>
        protected virtual System.Collections.IEnumerator LoadMissionDaily(string basePath)
        {
            string filePath = Path.Combine(basePath, "MissionDaily.txt");
            string[] rowDatas = null;
            // The lambda writes into the local rowDatas, so the loop below depends on LoadData
            // having called it with a non-null array before this coroutine resumes.
            yield return LoadData(filePath, result => rowDatas = result);

            // Skip(1) drops the header line. Select numbers the remaining lines from zero, which
            // is why the warning adds 2 to get a one-based file line. For example, the first data
            // line has Index 0 and is reported as Row 2.
            foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var data = rowData.Value.Split('\t');
                // The column count must match exactly, so rows are never half-read. A blank line
                // splits into one empty field and is logged and skipped. A stray trailing tab adds
                // a fourteenth field and is skipped the same way.
                if (data.Length != 13)
                {
                    // The warning names the file path and line in Korean ("invalid data, cannot
                    // read"). Then continue drops only this line, and loading goes on with the
                    // next one.
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
                    continue;
                }

                // Fields are taken strictly by position, so reordering columns in the file
                // silently moves values between fields. MissionInfo stays the raw cell text.
                // Columns 10 to 12 go through ParsingList, so each reward field holds a list
                // parsed from one cell, while the other numeric columns hold a single int.
                var dataRow = new tb_MissionDaily
                {
                    Index = Parsing<int>(data[0], int.Parse),
                    MinLevel = Parsing<int>(data[1], int.Parse),
                    MaxLevel = Parsing<int>(data[2], int.Parse),
                    LevelType = Parsing<int>(data[3], int.Parse),
                    ListCount = Parsing<int>(data[4], int.Parse),
                    GroupRate = Parsing<int>(data[5], int.Parse),
                    MissionInfo = data[6],
                    GroupIndex = Parsing<int>(data[7], int.Parse),
                    CompleteType = Parsing<int>(data[8], int.Parse),
                    TargetCount = Parsing<int>(data[9], int.Parse),
                    RewardType = ParsingList<int>(data[10], int.Parse),
                    RewardIndex = ParsingList<int>(data[11], int.Parse),
                    RewardCount = ParsingList<int>(data[12], int.Parse),
                };

                // PostProcess receives the whole raw column array after all typed fields are set.
                // That lets it read cells beyond what the initializer uses, or derive values from
                // fields already parsed.
                dataRow.PostProcess(data);


                // Indexer assignment means a repeated Index replaces the earlier row in this
                // dictionary instead of throwing. The row is also handed to
                // tb_MissionDaily.Manager under the same key, so both stores are filled in the
                // same step.
                MissionDaily[dataRow.Index] = dataRow;
                tb_MissionDaily.Manager.Add(dataRow.Index, dataRow);
            }

            // Reached once after the loop, even when every data line was skipped, so a completion
            // report does not mean any rows were loaded.
            CompletedTableLoad("MissionDaily");
        }
        /// <summary>
        /// Returns the live dictionary, not a copy, so a caller that adds or removes entries
        /// changes the table every other caller sees.
        /// </summary>
        public Dictionary<int, tb_MissionDaily> GetMissionDailyRaw()
        {
            return MissionDaily;
        }

        /// <summary>
        /// Counts only rows that passed the column check, after duplicates have collapsed. For
        /// example, 5 data lines with one malformed line and two sharing an Index give 3.
        /// </summary>
        public int GetMissionDailyCount()
        {
            return MissionDaily.Count;
        }

        /// <summary>
        /// Returns null for an unknown index instead of throwing, so callers must null-check. It
        /// looks the key up twice: once for ContainsKey and once for the indexer.
        /// </summary>
        public tb_MissionDaily GetMissionDaily(int index)
        {
            return MissionDaily.ContainsKey(index) ? MissionDaily[index] : null;
        }
        /// <summary>
        /// MissionAchieve rows have 10 columns. The mission text sits in column 1 and the three
        /// reward lists in columns 7 to 9.
        /// </summary>
        protected virtual System.Collections.IEnumerator LoadMissionAchieve(string basePath)
        {
            string filePath = Path.Combine(basePath, "MissionAchieve.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var data = rowData.Value.Split('\t');
                // A line laid out for another mission table, such as the 13-column daily layout,
                // fails this exact-length test and is skipped rather than misparsed.
                if (data.Length != 10)
                {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
                    continue;
                }

                // Compared with the daily table, this layout has no level-range, list-count or
                // group-rate columns. Instead it carries RepeatInfo, SequenceValue and CondEnd as
                // single ints.
                var dataRow = new tb_MissionAchieve
                {
                    Index = Parsing<int>(data[0], int.Parse),
                    MissionInfo = data[1],
                    GroupIndex = Parsing<int>(data[2], int.Parse),
                    RepeatInfo = Parsing<int>(data[3], int.Parse),
                    SequenceValue = Parsing<int>(data[4], int.Parse),
                    CondEnd = Parsing<int>(data[5], int.Parse),
                    TargetCount = Parsing<int>(data[6], int.Parse),
                    RewardType = ParsingList<int>(data[7], int.Parse),
                    RewardIndex = ParsingList<int>(data[8], int.Parse),
                    RewardCount = ParsingList<int>(data[9], int.Parse),
                };

                dataRow.PostProcess(data);


                // A later line with the same Index overwrites the earlier row here, just as in the
                // daily table.
                MissionAchieve[dataRow.Index] = dataRow;
                tb_MissionAchieve.Manager.Add(dataRow.Index, dataRow);
            }

            // The name passed here must match the table this method fills, since it is the only
            // report of which load has ended.
            CompletedTableLoad("MissionAchieve");
        }
        public Dictionary<int, tb_MissionAchieve> GetMissionAchieveRaw()
        {
            return MissionAchieve;
        }

        public int GetMissionAchieveCount()
        {
            return MissionAchieve.Count;
        }

        /// <summary>
        /// Like every Get method in this file, it returns null for an absent key.
        /// </summary>
        public tb_MissionAchieve GetMissionAchieve(int index)
        {
            return MissionAchieve.ContainsKey(index) ? MissionAchieve[index] : null;
        }
        /// <summary>
        /// MissionSudden rows have 12 columns. Unlike the other mission tables, the reward lists
        /// sit in the middle (columns 5 to 7) and are followed by four single-int columns.
        /// </summary>
        protected virtual System.Collections.IEnumerator LoadMissionSudden(string basePath)
        {
            string filePath = Path.Combine(basePath, "MissionSudden.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var data = rowData.Value.Split('\t');
                // Twelve fields are required. A line missing the four trailing columns after the
                // rewards is rejected as a whole.
                if (data.Length != 12)
                {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
                    continue;
                }

                // Columns 8 to 11 are each parsed as one int, not as lists, even though they
                // follow the list-valued reward columns.
                var dataRow = new tb_MissionSudden
                {
                    Index = Parsing<int>(data[0], int.Parse),
                    MissionInfo = data[1],
                    StageIndex = Parsing<int>(data[2], int.Parse),
                    GroupIndex = Parsing<int>(data[3], int.Parse),
                    TargetCount = Parsing<int>(data[4], int.Parse),
                    RewardType = ParsingList<int>(data[5], int.Parse),
                    RewardIndex = ParsingList<int>(data[6], int.Parse),
                    RewardCount = ParsingList<int>(data[7], int.Parse),
                    MissionInfoImgId = Parsing<int>(data[8], int.Parse),
                    MissionFishIndex = Parsing<int>(data[9], int.Parse),
                    MissionFishRate = Parsing<int>(data[10], int.Parse),
                    MissionFishAddrate = Parsing<int>(data[11], int.Parse),
                };

                dataRow.PostProcess(data);


                MissionSudden[dataRow.Index] = dataRow;
                tb_MissionSudden.Manager.Add(dataRow.Index, dataRow);
            }

            CompletedTableLoad("MissionSudden");
        }
        public Dictionary<int, tb_MissionSudden> GetMissionSuddenRaw()
        {
            return MissionSudden;
        }

        public int GetMissionSuddenCount()
        {
            return MissionSudden.Count;
        }

        public tb_MissionSudden GetMissionSudden(int index)
        {
            return MissionSudden.ContainsKey(index) ? MissionSudden[index] : null;
        }
        /// <summary>
        /// MissionSuddenFirstRate has 4 columns and is the only table here whose list column holds
        /// doubles.
        /// </summary>
        protected virtual System.Collections.IEnumerator LoadMissionSuddenFirstRate(string basePath)
        {
            string filePath = Path.Combine(basePath, "MissionSuddenFirstRate.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var data = rowData.Value.Split('\t');
                if (data.Length != 4)
                {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
                    continue;
                }

                // ChangeRate is parsed with double.Parse, which follows the current culture's
                // number format, so the decimal separator in the file must match the culture the
                // game runs under.
                var dataRow = new tb_MissionSuddenFirstRate
                {
                    Index = Parsing<int>(data[0], int.Parse),
                    StageIndex = Parsing<int>(data[1], int.Parse),
                    DefaultRate = Parsing<int>(data[2], int.Parse),
                    ChangeRate = ParsingList<double>(data[3], double.Parse),
                };

                dataRow.PostProcess(data);


                MissionSuddenFirstRate[dataRow.Index] = dataRow;
                tb_MissionSuddenFirstRate.Manager.Add(dataRow.Index, dataRow);
            }

            CompletedTableLoad("MissionSuddenFirstRate");
        }
        public Dictionary<int, tb_MissionSuddenFirstRate> GetMissionSuddenFirstRateRaw()
        {
            return MissionSuddenFirstRate;
        }

        public int GetMissionSuddenFirstRateCount()
        {
            return MissionSuddenFirstRate.Count;
        }

        public tb_MissionSuddenFirstRate GetMissionSuddenFirstRate(int index)
        {
            return MissionSuddenFirstRate.ContainsKey(index) ? MissionSuddenFirstRate[index] : null;
        }
        /// <summary>
        /// MissionSuddenSecond has 6 columns, and the last two are lists.
        /// </summary>
        protected virtual System.Collections.IEnumerator LoadMissionSuddenSecond(string basePath)
        {
            string filePath = Path.Combine(basePath, "MissionSuddenSecond.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var data = rowData.Value.Split('\t');
                if (data.Length != 6)
                {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
                    continue;
                }

                // MissionIndex and MissionRate are parsed independently from columns 4 and 5.
                // Nothing here compares their lengths, so pairing them up is left to whoever reads
                // the rows.
                var dataRow = new tb_MissionSuddenSecond
                {
                    Index = Parsing<int>(data[0], int.Parse),
                    StageIndex = Parsing<int>(data[1], int.Parse),
                    EndCheck = Parsing<int>(data[2], int.Parse),
                    SuddenListRate = Parsing<int>(data[3], int.Parse),
                    MissionIndex = ParsingList<int>(data[4], int.Parse),
                    MissionRate = ParsingList<int>(data[5], int.Parse),
                };

                dataRow.PostProcess(data);


                // Stored under the row's own Index from column 0, not under StageIndex, so several
                // rows can share a StageIndex.
                MissionSuddenSecond[dataRow.Index] = dataRow;
                tb_MissionSuddenSecond.Manager.Add(dataRow.Index, dataRow);
            }

            CompletedTableLoad("MissionSuddenSecond");
        }
        public Dictionary<int, tb_MissionSuddenSecond> GetMissionSuddenSecondRaw()
        {
            return MissionSuddenSecond;
        }

        public int GetMissionSuddenSecondCount()
        {
            return MissionSuddenSecond.Count;
        }

        public tb_MissionSuddenSecond GetMissionSuddenSecond(int index)
        {
            return MissionSuddenSecond.ContainsKey(index) ? MissionSuddenSecond[index] : null;
        }
        /// <summary>
        /// MissionPlatformAchieve has 4 columns. Both MissionInfo and AchieveId stay as raw,
        /// untrimmed cell text.
        /// </summary>
        protected virtual System.Collections.IEnumerator LoadMissionPlatformAchieve(string basePath)
        {
            string filePath = Path.Combine(basePath, "MissionPlatformAchieve.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var data = rowData.Value.Split('\t');
                if (data.Length != 4)
                {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
                    continue;
                }

                // MissionIndex is one int here, unlike the list-valued MissionIndex in the
                // sudden-second table.
                var dataRow = new tb_MissionPlatformAchieve
                {
                    Index = Parsing<int>(data[0], int.Parse),
                    MissionInfo = data[1],
                    MissionIndex = Parsing<int>(data[2], int.Parse),
                    AchieveId = data[3],
                };

                dataRow.PostProcess(data);


                MissionPlatformAchieve[dataRow.Index] = dataRow;
                tb_MissionPlatformAchieve.Manager.Add(dataRow.Index, dataRow);
            }

            CompletedTableLoad("MissionPlatformAchieve");
        }
        public Dictionary<int, tb_MissionPlatformAchieve> GetMissionPlatformAchieveRaw()
        {
            return MissionPlatformAchieve;
        }

        public int GetMissionPlatformAchieveCount()
        {
            return MissionPlatformAchieve.Count;
        }

        public tb_MissionPlatformAchieve GetMissionPlatformAchieve(int index)
        {
            return MissionPlatformAchieve.ContainsKey(index) ? MissionPlatformAchieve[index] : null;
        }
        /// <summary>
        /// MissionItem is the narrowest table here at 3 columns: an index, a name string and one
        /// group index.
        /// </summary>
        protected virtual System.Collections.IEnumerator LoadMissionItem(string basePath)
        {
            string filePath = Path.Combine(basePath, "MissionItem.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var data = rowData.Value.Split('\t');
                if (data.Length != 3)
                {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
                    continue;
                }

                // Name keeps the cell text exactly as split, including any surrounding spaces.
                var dataRow = new tb_MissionItem
                {
                    Index = Parsing<int>(data[0], int.Parse),
                    Name = data[1],
                    MissionGroupIndex = Parsing<int>(data[2], int.Parse),
                };

                dataRow.PostProcess(data);


                MissionItem[dataRow.Index] = dataRow;
                tb_MissionItem.Manager.Add(dataRow.Index, dataRow);
            }

            CompletedTableLoad("MissionItem");
        }
        public Dictionary<int, tb_MissionItem> GetMissionItemRaw()
        {
            return MissionItem;
        }

        public int GetMissionItemCount()
        {
            return MissionItem.Count;
        }

        public tb_MissionItem GetMissionItem(int index)
        {
            return MissionItem.ContainsKey(index) ? MissionItem[index] : null;
        }
        /// <summary>
        /// MissionStageStory has 20 columns. The first 18 follow the same layout as
        /// MissionSuddenStory, and two sound columns come last.
        /// </summary>
        protected virtual System.Collections.IEnumerator LoadMissionStageStory(string basePath)
        {
            string filePath = Path.Combine(basePath, "MissionStageStory.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var data = rowData.Value.Split('\t');
                // Because the layouts share their first 18 columns, an 18-column sudden-story line
                // fails this check instead of loading with the sound fields empty.
                if (data.Length != 20)
                {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
                    continue;
                }

                // The two wait-time columns (17 and 19) use float.Parse, which is
                // culture-dependent. Every other numeric cell is an int, and the animation and
                // sound-name cells stay as strings.
                var dataRow = new tb_MissionStageStory
                {
                    Index = Parsing<int>(data[0], int.Parse),
                    StoryId = Parsing<int>(data[1], int.Parse),
                    StageMissionIndex = Parsing<int>(data[2], int.Parse),
                    StartType = Parsing<int>(data[3], int.Parse),
                    ChatImageId = Parsing<int>(data[4], int.Parse),
                    ChatImageAni = data[5],
                    ActivePosition = Parsing<int>(data[6], int.Parse),
                    LeftNpcAni = data[7],
                    LeftNpcId = Parsing<int>(data[8], int.Parse),
                    LeftNpcFace = Parsing<int>(data[9], int.Parse),
                    RightNpcAni = data[10],
                    RightNpcId = Parsing<int>(data[11], int.Parse),
                    RightNpcFace = Parsing<int>(data[12], int.Parse),
                    ExtraImageId = Parsing<int>(data[13], int.Parse),
                    ObjectChange = Parsing<int>(data[14], int.Parse),
                    BackgroundTime = Parsing<int>(data[15], int.Parse),
                    ScreenEffect = Parsing<int>(data[16], int.Parse),
                    AutoProgressWaitTime = Parsing<float>(data[17], float.Parse),
                    SoundName = data[18],
                    SoundWaitTime = Parsing<float>(data[19], float.Parse),
                };

                dataRow.PostProcess(data);


                // Keyed by the row Index in column 0, not by StoryId, so many rows can belong to
                // one story.
                MissionStageStory[dataRow.Index] = dataRow;
                tb_MissionStageStory.Manager.Add(dataRow.Index, dataRow);
            }

            CompletedTableLoad("MissionStageStory");
        }
        public Dictionary<int, tb_MissionStageStory> GetMissionStageStoryRaw()
        {
            return MissionStageStory;
        }

        public int GetMissionStageStoryCount()
        {
            return MissionStageStory.Count;
        }

        public tb_MissionStageStory GetMissionStageStory(int index)
        {
            return MissionStageStory.ContainsKey(index) ? MissionStageStory[index] : null;
        }
        /// <summary>
        /// MissionSuddenStory has 18 columns: the stage-story layout without the trailing sound
        /// name and sound wait time.
        /// </summary>
        protected virtual System.Collections.IEnumerator LoadMissionSuddenStory(string basePath)
        {
            string filePath = Path.Combine(basePath, "MissionSuddenStory.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var data = rowData.Value.Split('\t');
                // A 20-column line in stage-story form is rejected here rather than read with its
                // sound columns ignored.
                if (data.Length != 18)
                {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
                    continue;
                }

                // Field-by-field this matches the stage-story initializer through
                // AutoProgressWaitTime, so a column change in one layout does not carry over to
                // the other.
                var dataRow = new tb_MissionSuddenStory
                {
                    Index = Parsing<int>(data[0], int.Parse),
                    StoryId = Parsing<int>(data[1], int.Parse),
                    StageMissionIndex = Parsing<int>(data[2], int.Parse),
                    StartType = Parsing<int>(data[3], int.Parse),
                    ChatImageId = Parsing<int>(data[4], int.Parse),
                    ChatImageAni = data[5],
                    ActivePosition = Parsing<int>(data[6], int.Parse),
                    LeftNpcAni = data[7],
                    LeftNpcId = Parsing<int>(data[8], int.Parse),
                    LeftNpcFace = Parsing<int>(data[9], int.Parse),
                    RightNpcAni = data[10],
                    RightNpcId = Parsing<int>(data[11], int.Parse),
                    RightNpcFace = Parsing<int>(data[12], int.Parse),
                    ExtraImageId = Parsing<int>(data[13], int.Parse),
                    ObjectChange = Parsing<int>(data[14], int.Parse),
                    BackgroundTime = Parsing<int>(data[15], int.Parse),
                    ScreenEffect = Parsing<int>(data[16], int.Parse),
                    AutoProgressWaitTime = Parsing<float>(data[17], float.Parse),
                };

                dataRow.PostProcess(data);


                MissionSuddenStory[dataRow.Index] = dataRow;
                tb_MissionSuddenStory.Manager.Add(dataRow.Index, dataRow);
            }

            CompletedTableLoad("MissionSuddenStory");
        }
        public Dictionary<int, tb_MissionSuddenStory> GetMissionSuddenStoryRaw()
        {
            return MissionSuddenStory;
        }

        public int GetMissionSuddenStoryCount()
        {
            return MissionSuddenStory.Count;
        }

        public tb_MissionSuddenStory GetMissionSuddenStory(int index)
        {
            return MissionSuddenStory.ContainsKey(index) ? MissionSuddenStory[index] : null;
        }
        /// <summary>
        /// Partner has 14 columns. Columns 2 to 7 are skill and cheer lists, and columns 8 to 13
        /// are single ints with Basic and Id in their names.
        /// </summary>
        protected virtual System.Collections.IEnumerator LoadPartner(string basePath)
        {
            string filePath = Path.Combine(basePath, "Partner.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var data = rowData.Value.Split('\t');
                if (data.Length != 14)
                {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
                    continue;
                }

                // Each of the six list cells becomes its own list, so a partner with no entries in
                // one of them depends on what ParsingList returns for that cell.
                var dataRow = new tb_Partner
                {
                    Index = Parsing<int>(data[0], int.Parse),
                    Name = data[1],
                    PassiveSkill = ParsingList<int>(data[2], int.Parse),
                    ActiveSkill = ParsingList<int>(data[3], int.Parse),
                    ActiveSkillBuff = ParsingList<int>(data[4], int.Parse),
                    AutoSkill = ParsingList<int>(data[5], int.Parse),
                    AutoSkillBuff = ParsingList<int>(data[6], int.Parse),
                    Cheer = ParsingList<int>(data[7], int.Parse),
                    BasicHairId = Parsing<int>(data[8], int.Parse),
                    BasicClothId = Parsing<int>(data[9], int.Parse),
                    BasicFaceId = Parsing<int>(data[10], int.Parse),
                    BasicHatId = Parsing<int>(data[11], int.Parse),
                    BasicUpperId = Parsing<int>(data[12], int.Parse),
                    BasicArmId = Parsing<int>(data[13], int.Parse),
                };

                dataRow.PostProcess(data);


                // Fills the Partner dictionary and tb_Partner.Manager under the same Index in one
                // step, as the other loaders do.
                Partner[dataRow.Index] = dataRow;
                tb_Partner.Manager.Add(dataRow.Index, dataRow);
            }

            CompletedTableLoad("Partner");
        }
        public Dictionary<int, tb_Partner> GetPartnerRaw()
        {
            return Partner;
        }

        public int GetPartnerCount()
        {
            return Partner.Count;
        }

        public tb_Partner GetPartner(int index)
        {
            return Partner.ContainsKey(index) ? Partner[index] : null;
        }
        /// <summary>
        /// PartnerCheer is the widest table here at 56 columns, so a single missing or extra tab
        /// anywhere in a line drops the whole row.
        /// </summary>
        protected virtual System.Collections.IEnumerator LoadPartnerCheer(string basePath)
        {
            string filePath = Path.Combine(basePath, "PartnerCheer.txt");
            string[] rowDatas = null;
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var rowData in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var data = rowData.Value.Split('\t');
                // Since all 56 fields are required, adding a column to the file without updating
                // this number and the initializer makes every data line fail and be skipped.
                if (data.Length != 56)
                {
                    Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, rowData.Index + 2);
                    continue;
                }

                // The row is built as tb_PartnerCheerEx, not tb_PartnerCheer. Columns 7 to 21 come
                // in Type, Id, Count triples for five materials. Column 53 is the only double, and
                // columns 54 and 55 stay as strings.
                var dataRow = new tb_PartnerCheerEx
                {
                    Index = Parsing<int>(data[0], int.Parse),
                    CheerId = Parsing<int>(data[1], int.Parse),
                    CheerIcon = Parsing<int>(data[2], int.Parse),
                    PartnerIdx = Parsing<int>(data[3], int.Parse),
                    CheerLv = Parsing<int>(data[4], int.Parse),
                    CheerCostType = Parsing<int>(data[5], int.Parse),
                    CheerCostCount = Parsing<int>(data[6], int.Parse),
                    CheerMaterial1Type = Parsing<int>(data[7], int.Parse),
                    CheerMaterial1Id = Parsing<int>(data[8], int.Parse),
                    CheerMaterial1Count = Parsing<int>(data[9], int.Parse),
                    CheerMaterial2Type = Parsing<int>(data[10], int.Parse),
                    CheerMaterial2Id = Parsing<int>(data[11], int.Parse),
                    CheerMaterial2Count = Parsing<int>(data[12], int.Parse),
                    CheerMaterial3Type = Parsing<int>(data[13], int.Parse),
                    CheerMaterial3Id = Parsing<int>(data[14], int.Parse),
                    CheerMaterial3Count = Parsing<int>(data[15], int.Parse),
                    CheerMaterial4Type = Parsing<int>(data[16], int.Parse),
                    CheerMaterial4Id = Parsing<int>(data[17], int.Parse),
                    CheerMaterial4Count = Parsing<int>(data[18], int.Parse),
                    CheerMaterial5Type = Parsing<int>(data[19], int.Parse),
                    CheerMaterial5Id = Parsing<int>(data[20], int.Parse),
                    CheerMaterial5Count = Parsing<int>(data[21], int.Parse),
                    Atk = Parsing<int>(data[22], int.Parse),
                    Str = Parsing<int>(data[23], int.Parse),
                    CritRate = Parsing<int>(data[24], int.Parse),
                    CritDmg = Parsing<int>(data[25], int.Parse),
                    AddDmg = Parsing<int>(data[26], int.Parse),
                    FeverDmg = Parsing<int>(data[27], int.Parse),
                    FeverCritRate = Parsing<int>(data[28], int.Parse),
                    FeverCritDmg = Parsing<int>(data[29], int.Parse),
                    RareRate = Parsing<int>(data[30], int.Parse),
                    BigFishRate = Parsing<int>(data[31], int.Parse),
                    LineLength = Parsing<int>(data[32], int.Parse),
                    Elasticity = Parsing<int>(data[33], int.Parse),
                    AddExpIncrease = Parsing<int>(data[34], int.Parse),
                    AddCoinIncrease = Parsing<int>(data[35], int.Parse),
                    GrowthTimeDec = Parsing<int>(data[36], int.Parse),
                    AccuracyRate = Parsing<int>(data[37], int.Parse),
                    BleedingRateDecResit = Parsing<int>(data[38], int.Parse),
                    StunRateDecResit = Parsing<int>(data[39], int.Parse),
                    SlowRateDecResit = Parsing<int>(data[40], int.Parse),
                    WeakRateDecResit = Parsing<int>(data[41], int.Parse),
                    BleedingTimeDecResit = Parsing<int>(data[42], int.Parse),
                    StunTimeDecResit = Parsing<int>(data[43], int.Parse),
                    SlowTimeDecResit = Parsing<int>(data[44], int.Parse),
                    WeakTimeDecResit = Parsing<int>(data[45], int.Parse),
                    FeverPointDecResit = Parsing<int>(data[46], int.Parse),
                    LandingDecResit = Parsing<int>(data[47], int.Parse),
                    ResitenerativePowerDec = Parsing<int>(data[48], int.Parse),
                    NormalFeverPointIncrease = Parsing<int>(data[49], int.Parse),
                    HighFeverPointIncrease = Parsing<int>(data[50], int.Parse),
                    DamageIncrease = Parsing<int>(data[51], int.Parse),
                    FishDragLength = Parsing<int>(data[52], int.Parse),
                    FinalPinDmgIncrease = Parsing<double>(data[53], double.Parse),
                    CheerAnimation = data[54],
                    EventName = data[55],
                };

                // PostProcess is called on the tb_PartnerCheerEx instance with the full 56-field
                // array.
                dataRow.PostProcess(data);


                // The dictionary holds tb_PartnerCheerEx, while the same object is registered with
                // tb_PartnerCheer.Manager under the same Index.
                PartnerCheer[dataRow.Index] = dataRow;
                tb_PartnerCheer.Manager.Add(dataRow.Index, dataRow);
            }

            CompletedTableLoad("PartnerCheer");
        }
        /// <summary>
        /// Returns the dictionary typed as tb_PartnerCheerEx, the type the loader builds, and the
        /// live instance rather than a copy.
        /// </summary>
        public Dictionary<int, tb_PartnerCheerEx> GetPartnerCheerRaw()
        {
            return PartnerCheer;
        }

        public int GetPartnerCheerCount()
        {
            return PartnerCheer.Count;
        }

        /// <summary>
        /// Returns the Ex-typed row, or null when no line with that Index loaded.
        /// </summary>
        public tb_PartnerCheerEx GetPartnerCheer(int index)
        {
            return PartnerCheer.ContainsKey(index) ? PartnerCheer[index] : null;
        }
    }
}
