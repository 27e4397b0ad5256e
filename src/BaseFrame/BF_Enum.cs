/*
 * Holds more of the serializable partial BF_Enum class, adding enums for network mode, push
 * notification ids and icon types next to the game enums declared in BF_Enum.Game.cs.
 */
using UnityEngine;

namespace BaseFrame
{
	[System.Serializable]
	public partial class BF_Enum
	{
        /// <summary>
        /// Each value is set explicitly from 0 to 3, so a stored or compared number keeps its
        /// meaning if the names are reordered.
        /// </summary>
        public enum eNetworkMode
        {
        	Off_Line =		0,
        	Only_Server =	1,
        	Only_Platform =	2,
        	All_Connect =	3,
        }

		public enum ePushId
        {
            MastercupStart = 1,     // 마스터컵 시작
            MaxFish = 2,
            FullHook = 3,
			CompletePartnerFishing = 4,	//파트너 낚시 완료
        }

		public enum eIconType
		{
			FishTankList,
			ItemRarity_Bg,
			ItemRarity_Frame,
			ItemRarity_Grade,
			Lobby_Btn_Partner,
			MissionStageInfo,
			MailSender,
			/// <summary>
			/// The upper-case names are aliases. Each takes the value of the name it is set to, so
			/// BG equals ItemRarity_Bg and the two can't be told apart at run time.
			/// </summary>
			BG = ItemRarity_Bg,
			FRAME = ItemRarity_Frame,
			GRADE = ItemRarity_Grade,
			PARTNER = Lobby_Btn_Partner,
			STORY_CHARACTER = MissionStageInfo,
			MAIL = MailSender,
			AtlasFishTankList = FishTankList,
		}
	}
}
