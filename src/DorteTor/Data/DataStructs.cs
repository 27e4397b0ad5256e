/*
 * Holds mission table rows as plain serializable classes that derive from BaseTable, with public
 * fields that follow the column list in each header comment. Every row type except
 * tb_MissionStageSub has a static Manager, a Dictionary keyed by int, so all callers read and
 * write one shared map per table. Objects hands out that map's live Values view rather than a
 * copy, and GetItemByIndex returns null for an unknown key instead of throwing. Nothing here fills
 * the maps, so until rows are added to Manager, Objects is empty and every lookup returns null.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace DorteTor.Data
{
    /// <summary>
    /// One mission stage row. Fields default to 0 for ints and null for MissionInfo and the three
    /// arrays until they are assigned.
    /// </summary>
    [System.Serializable]
    public class tb_MissionStage : BaseTable
    {
        //index	MissionInfo	GroupIndex	GroupEnd	StageIndex	StartCondIndex	StartCondCount	MiddleStoryTargetCount	TargetCount	RewardType	RewardIndex	RewardCount 
        //MissionInfoImgId	MissionFishIndex	MissionFishRate	MissionFishAddrate
        public int Index;
        public string MissionInfo;
        public int GroupIndex;
        public int GroupEnd;
        public int StageIndex;
        public int StartCondIndex;
        public int StartCondCount;
        public int MiddleStoryTargetCount;
        public int TargetCount;
        /// <summary>
        /// RewardType, RewardIndex and RewardCount are separate arrays, and nothing here makes them
        /// the same length, so indexing all three at one position can run past the end of a shorter
        /// one.
        /// </summary>
        public int[] RewardType;
        public int[] RewardIndex;
        public int[] RewardCount;
        public int MissionInfoImgId;
        public int MissionFishIndex;
        public int MissionFishRate;
        public int MissionFishAddrate;

        /// <summary>
        /// Returns Manager.Values, a live view of the shared dictionary with no copy, so
        /// Objects.Count always equals Manager.Count. Rows added later show up in it, enumeration
        /// order is the Dictionary's and not key order, and adding or removing rows during a
        /// foreach over it throws InvalidOperationException.
        /// </summary>
        public static Dictionary<int, tb_MissionStage>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        /// <summary>
        /// Created once by the static field initializer, so Objects and every GetItemByIndex call
        /// work on this one instance, and assigning a new manager replaces the table for all
        /// callers.
        /// </summary>
        public static tb_MissionStageManager Manager = new tb_MissionStageManager();
    }
    /// <summary>
    /// Keeps the plain Dictionary rules: keys are unique, Add throws ArgumentException on a
    /// duplicate key, and the indexer setter overwrites the row already stored.
    /// </summary>
    public class tb_MissionStageManager : Dictionary<int, tb_MissionStage>
    {
        /// <summary>
        /// Checks ContainsKey first because the Dictionary indexer throws KeyNotFoundException on a
        /// missing key. With keys 1 and 2 stored, GetItemByIndex(2) returns that row and
        /// GetItemByIndex(3) returns null.
        /// </summary>
        public tb_MissionStage GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }
    /// <summary>
    /// SoundName and SoundWaitTime come after AutoProgressWaitTime and are not in the header list,
    /// which stops at AutoProgressWaitTime.
    /// </summary>
    [System.Serializable]
    public class tb_MissionStageStory : BaseTable
    {
        //Index StoryId StageMissionIndex StartType ChatImageId ChatImageAni ActivePosition LeftNpcAni LeftNpcId LeftNpcFace RightNpcAni RightNpcId RightNpcFace ExtraImageId ObjectChange BackgroundTime ScreenEffect AutoProgressWaitTime
        public int Index;
        public int StoryId;
        public int StageMissionIndex;
        public int StartType;
        public int ChatImageId;
        public string ChatImageAni;
        public int ActivePosition;
        public string LeftNpcAni;
        public int LeftNpcId;
        public int LeftNpcFace;
        public string RightNpcAni;
        public int RightNpcId;
        public int RightNpcFace;
        public int ExtraImageId;
        public int ObjectChange;
        public int BackgroundTime;
        public int ScreenEffect;
        public float AutoProgressWaitTime;
        public string SoundName;
        public float SoundWaitTime;

        public static Dictionary<int, tb_MissionStageStory>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_MissionStageStoryManager Manager = new tb_MissionStageStoryManager();
    }

    public class tb_MissionStageStoryManager : Dictionary<int, tb_MissionStageStory>
    {
        public tb_MissionStageStory GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }
    
    /// <summary>
    /// Has no Manager or Objects, so its rows are not held in a static map of their own.
    /// </summary>
    [System.Serializable]
    public class tb_MissionStageSub : BaseTable
    {
        //Index StageMissionIndex MissionEndGroup StartType StartTypeGroupEnd CharacterIndex Position Emotion AppearCond ScriptType ObjectChange BackgroundTime ScreenEffect
        public int Index;
        public int StageMissionIndex;
        public int MissionEndGroup;
        public int StartType;
        public int StartTypeGroupEnd;
        public int CharacterIndex;
        public int Position;
        public int Emotion;
        public int AppearCond;
        public int ScriptType;
        public int ObjectChange;
        public int BackgroundTime;
        public int ScreenEffect;
    }

    /// <summary>
    /// Shares the reward and fish fields of tb_MissionStage but has no group end, start condition
    /// or story count fields.
    /// </summary>
    [System.Serializable]
    public class tb_MissionSudden : BaseTable
    {
        //Index StageIndex GroupIndex TargetCount RewardType RewardIndex RewardCount
        public int Index;
        public string MissionInfo;
        public int StageIndex;
        public int GroupIndex;
        public int TargetCount;
        public int[] RewardType;
        public int[] RewardIndex;
        public int[] RewardCount;
        public int MissionInfoImgId;
        public int MissionFishIndex;
        public int MissionFishRate;
        public int MissionFishAddrate;

        public static Dictionary<int, tb_MissionSudden>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_MissionSuddenManager Manager = new tb_MissionSuddenManager();
    }

    public class tb_MissionSuddenManager : Dictionary<int, tb_MissionSudden>
    {
        public tb_MissionSudden GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }

    [System.Serializable]
    public class tb_MissionSuddenFirstRate : BaseTable
    {
        //Index StageIndex DefaultRate ChangeRate 
        public int Index;
        public int StageIndex;
        public int DefaultRate;
        public double[] ChangeRate;

        public static Dictionary<int, tb_MissionSuddenFirstRate>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_MissionSuddenFirstRateManager Manager = new tb_MissionSuddenFirstRateManager();
    }

    public class tb_MissionSuddenFirstRateManager : Dictionary<int, tb_MissionSuddenFirstRate>
    {
        public tb_MissionSuddenFirstRate GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }

    /// <summary>
    /// MissionIndex and MissionRate are separate arrays of unchecked length, so reading them
    /// pairwise has the same length risk as the reward arrays.
    /// </summary>
    [System.Serializable]
    public class tb_MissionSuddenSecond : BaseTable
    {
        //Index StageIndex EndCheck SuddenListRate MissionIndex MissionRate 
        public int Index;
        public int StageIndex;
        public int EndCheck;
        public int SuddenListRate;
        public int[] MissionIndex;
        public int[] MissionRate;

        public static Dictionary<int, tb_MissionSuddenSecond>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_MissionSuddenSecondManager Manager = new tb_MissionSuddenSecondManager();
    }

    public class tb_MissionSuddenSecondManager : Dictionary<int, tb_MissionSuddenSecond>
    {
        public tb_MissionSuddenSecond GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }

    /// <summary>
    /// Has the same fields as tb_MissionStageStory up to AutoProgressWaitTime, without the two
    /// sound fields, so code shared by both story types can only rely on that common set.
    /// </summary>
    [System.Serializable]
    public class tb_MissionSuddenStory : BaseTable
    {
        //Index StoryId StageMissionIndex StartType ChatImageId ChatImageAni ActivePosition LeftNpcAni LeftNpcId LeftNpcFace RightNpcAni RightNpcId RightNpcFace ExtraImageId ObjectChange BackgroundTime ScreenEffect AutoProgressWaitTime
        public int Index;
        public int StoryId;
        public int StageMissionIndex;
        public int StartType;
        public int ChatImageId;
        public string ChatImageAni;
        public int ActivePosition;
        public string LeftNpcAni;
        public int LeftNpcId;
        public int LeftNpcFace;
        public string RightNpcAni;
        public int RightNpcId;
        public int RightNpcFace;
        public int ExtraImageId;
        public int ObjectChange;
        public int BackgroundTime;
        public int ScreenEffect;
        public float AutoProgressWaitTime;

        public static Dictionary<int, tb_MissionSuddenStory>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_MissionSuddenStoryManager Manager = new tb_MissionSuddenStoryManager();
    }

    public class tb_MissionSuddenStoryManager : Dictionary<int, tb_MissionSuddenStory>
    {
        public tb_MissionSuddenStory GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }
}
