/*
 * Turns rows of game data tables into display text by building a text key from a row's index, or
 * from a related number, and asking the BF_Localization singleton for the text in a matching
 * category. Three fish methods instead read numeric flag columns as booleans. The four mission
 * table types share three static helpers. A mission's title and info are keyed by the row's own
 * index, while its name goes through the mission group table first. Each lookup goes to the
 * singleton when called, and nothing is cached here.
 */
using BaseFrame;

namespace DorteTor.Data
{
    public static class TableExtension
    {
        /// <summary>
        /// The key is the table prefix plus the row index, so Index 12 gives "tb_Fish_name_12" in
        /// category tb_Fish.
        /// </summary>
        public static string GetName(this tb_Fish tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_Fish_name_{0}", tbl.Index), eTextCategory.tb_Fish);
        }

        /// <summary>
        /// Only the exact value 1 counts as a predator, and 0, 2 or any other value reads as false.
        /// </summary>
        public static bool IsPredator(this tb_Fish value)
        {
            return value.Predator == 1;
        }

        public static bool IsWhale(this tb_Fish value)
        {
            // FishType is a single field, so IsWhale (1) and IsShark (2) can never both be true
            // for one row, and any other type value makes both false.
            return value.FishType == 1;
        }

        public static bool IsShark(this tb_Fish value)
        {
            return value.FishType == 2;
        }

        /// <summary>
        /// Like the predator check, only a Boss value of exactly 1 returns true.
        /// </summary>
        public static bool IsBoss(this tb_Fish value)
        {
            return value.Boss ==1;
        }
                
        public static string GetName(this tb_Item tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_Item_name_{0}", tbl.Index), eTextCategory.tb_Item);
        }

        /// <summary>
        /// The explain text is filed under its own category, ItemExplain, unlike the name under
        /// tb_Item, though both keys come from the same Index.
        /// </summary>
        public static string GetExplain(this tb_Item tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_Item_explain_{0}", tbl.Index), eTextCategory.ItemExplain);
        }

        public static string GetName(this tb_PartnerItem tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_PartnerItem_name_{0}", tbl.Index), eTextCategory.tb_PartnerItem);
        }

        public static string GetDesc(this tb_PartnerItem tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_PartnerItem_desc_{0}", tbl.Index), eTextCategory.tb_PartnerItem);
        }

        public static string GetName(this tb_FishTank tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_FishTank_name_{0}", tbl.Index), eTextCategory.tb_FishTank);
        }

        public static string GetName(this tb_Stage tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_Stage_name_{0}", tbl.Index), eTextCategory.tb_Stage);
        }

        public static string GetInfo(this tb_Stage tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_Stage_info_{0}", tbl.Index), eTextCategory.tb_Stage);
        }

        public static string GetName(this tb_MissionItem tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_MissionItem_name_{0}", tbl.Index), eTextCategory.tb_MissionItem);
        }

        public static string GetName(this tb_FishEventList tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_FishEventList_name_{0}", tbl.Index), eTextCategory.tb_FishEventList);
        }

        public static string GetName(this tb_Shop tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_Shop_name_{0}", tbl.Index), eTextCategory.tb_Shop);
        }

        /// <summary>
        /// Partner names use a key with no tb_ prefix, "PartnerName_{index}", in category Partner.
        /// </summary>
        public static string GetName(this tb_Partner tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("PartnerName_{0}", tbl.Index), eTextCategory.Partner);
        }

        public static string GetUserGradeName(this tb_UserGradeLevel tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("UserGrade_Level_{0}", tbl.Index), eTextCategory.UserGrade);
        }
        /// <summary>
        /// GetUserGradeName keys on the row Index with "UserGrade_Level_", while this method keys
        /// on the UsergradeNumber column with "UserGrade_Name_", so rows sharing a grade number
        /// share this text.
        /// </summary>
        public static string GetUserGradeNumber(this tb_UserGradeLevel tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("UserGrade_Name_{0}", tbl.UsergradeNumber), eTextCategory.UserGrade);
        }

        /// <summary>
        /// Uses the same "UserGrade_Name_" key family as GetUserGradeNumber but with this row's
        /// Index, so Index 3 here and UsergradeNumber 3 there produce the same key.
        /// </summary>
        public static string GetUserGradeTitleName(this tb_UserGradeModelMatch tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("UserGrade_Name_{0}", tbl.Index), eTextCategory.UserGrade);
        }

        /// <summary>
        /// Unlike the other getters, this makes no localization lookup, and the string
        /// concatenation keeps the braces literal, so Index 5 returns
        /// "tb_MissionStageStory_name_{5}".
        /// </summary>
        public static string GetStory(this tb_MissionStageStory tbl)
        {
            return "tb_MissionStageStory_name_{" + tbl.Index + "}";
        }

        /// <summary>
        /// Uses the same literal-brace form as the stage story, so Index 2 gives
        /// "tb_MissionSuddenStory_name_{2}".
        /// </summary>
        public static string GetStory(this tb_MissionSuddenStory tbl)
        {
            return "tb_MissionSuddenStory_name_{" + tbl.Index + "}";
        }

        /// <summary>
        /// Each mission table type sends its call to the shared helpers below: title and info use
        /// the row Index, and name uses GroupIndex.
        /// </summary>
        public static string GetTitle(this tb_MissionStage tbl)
        {
            return GetMissionTitle(tbl.Index);
        }

        public static string GetName(this tb_MissionStage tbl)
        {
            return GetMissionName(tbl.GroupIndex);
        }
        public static string GetInfo(this tb_MissionStage tbl)
        {
            return GetMissionInfo(tbl.Index);
        }

        public static string GetTitle(this tb_MissionDaily tbl)
        {
            return GetMissionTitle(tbl.Index);
        }

        public static string GetName(this tb_MissionDaily tbl)
        {
            return GetMissionName(tbl.GroupIndex);
        }

        public static string GetInfo(this tb_MissionDaily tbl)
        {
            return GetMissionInfo(tbl.Index);
        }

        public static string GetTitle(this tb_MissionAchieve tbl)
        {
            return GetMissionTitle(tbl.Index);
        }

        public static string GetName(this tb_MissionAchieve tbl)
        {
            return GetMissionName(tbl.GroupIndex);
        }

        public static string GetInfo(this tb_MissionAchieve tbl)
        {
            return GetMissionInfo(tbl.Index);
        }

        public static string GetTitle(this tb_MissionSudden tbl)
        {
            return GetMissionTitle(tbl.Index);
        }

        public static string GetName(this tb_MissionSudden tbl)
        {
            return GetMissionName(tbl.GroupIndex);
        }

        public static string GetInfo(this tb_MissionSudden tbl)
        {
            return GetMissionInfo(tbl.Index);
        }

        /// <summary>
        /// Title keys take the mission's own index, so 40 gives "MissionTitle_40".
        /// </summary>
        public static string GetMissionTitle(int _index)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("MissionTitle_{0}", _index), eTextCategory.MissionTitle);
        }

        public static string GetMissionName(int _groupIndex)
        {
            // The name is a two-step lookup: the group row is fetched from TableData, and its
            // ActionIndex, not the group index, forms the key. Every mission whose group has the
            // same ActionIndex therefore shows the same name.
            var groupIndex = TableData.Instance.GetMissionGroup(_groupIndex);
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("MissionName_{0}", groupIndex.ActionIndex), eTextCategory.MissionName);
        }

        public static string GetMissionInfo(int _index)
        {
            // Info keys are built the same way as titles, from the mission's own index, but in
            // category MissionInfo.
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("MissionInfo_{0}", _index), eTextCategory.MissionInfo);
        }

        public static string GetName(this tb_Help tbl)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_Help_name_{0}", tbl.Index), eTextCategory.Help);
        }

        /// <summary>
        /// Takes a raw index and builds the same key as GetName on tb_MissionItem, for callers that
        /// hold an index rather than a row.
        /// </summary>
        public static string GetMissionItemName(int _index)
        {
            return BF_Singleton<BF_Localization>.Instance.GetText(string.Format("tb_MissionItem_name_{0}", _index), eTextCategory.tb_MissionItem);
        }

    }
}
