using BaseFrame;

namespace DorteTor.Data
{
    /// <summary>
    /// tb_TutorialChapter.NextStepConditionType; Null means the step has no condition to go on.
    /// </summary>
    public enum eNextStepConditionType
    {
        Null = 0,
    }

    /// <summary>
    /// The status code of a ranking season as the server sends it.
    /// </summary>
    public enum RankingSeasonStatus
    {
        NotStarted = 0,
        Started = 1,
        Calculating = 2,
        Ended = 3,
    }

    /// <summary>
    /// Cost item ids of the master cup table; KEYCODE is the hook that a stage costs.
    /// </summary>
    public enum CostItemIndex
    {
        KEYCODE = (int)BF_Enum.eConsumeItem.Hook,
    }

    public static class CostItemIndexExtension
    {
        public static int ToInt32(this CostItemIndex value)
        {
            return (int)value;
        }
    }
}
