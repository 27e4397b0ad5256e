/*
 * Holds the game's fixed numbers, names and keys, grouped by subject. Everything marked const is
 * set when compiled; only the plain static fields (the inventory slot values and HOOK_CHARGE_TIME)
 * can change while the game runs, so the values written here for those are only the starting
 * defaults.
 */
namespace BaseFrame
{
	/// <summary>
	/// Fixed numbers, names and keys of the game. The inventory slot values and the hook charge
	/// time are replaced from the tables when the data has loaded (BF_App.SetDefine).
	/// </summary>
	public static class BF_Define
	{
		#region 언어
		// Indexed by BF_Enum.eLanguage; the name is also the language's text file name.
		public static readonly string[] aLanguage = { "Korean", "English", "ChineseTraditional", "Japanese", "French", "German" };
		/// <summary>
		/// Same length and order as aLanguage, so one index gives a language's file name and the
		/// name shown to the player; for example, index 1 is "English" in both arrays.
		/// </summary>
		public static readonly string[] aLanguageName = { "한국어", "English", "繁體中文", "日本語", "Français", "Deutsch" };
		#endregion

		#region 저장 키
		/// <summary>
		/// These strings are lookup keys for saved settings, so changing one means a value already
		/// saved under the old text is no longer found.
		/// </summary>
		public const string KEY_AGREE = "KEY_AGREE";
		public const string KEY_SETTING_LANGUAGE = "KEY_SETTING_LANGUAGE";
		public const string KEY_SETTING_SOUND = "KEY_SETTING_SOUND";
		public const string KEY_SETTING_SOUND_BGM = "KEY_SETTING_SOUND_BGM";
		public const string KEY_SETTING_SOUND_EFFECT = "KEY_SETTING_SOUND_EFFECT";
		public const string KEY_SETTING_UNIT_TYPE = "KEY_SETTING_UNIT_TYPE";
		public const string KEY_PLAYER_SELECT_WATCH_INDEX = "KEY_PLAYER_SELECT_WATCH_INDEX";
		// The mission index is appended.
		public const string KEY_MISSION_MIDDLE_STORY_INFO = "KEY_MISSION_MIDDLE_STORY_INFO_";
		#endregion

		#region 화면
		/// <summary>
		/// The reference resolution is 1280 by 720, a 16:9 ratio.
		/// </summary>
		public const float DEFAULT_RESOLUTION_WIDTH = 1280f;
		public const float DEFAULT_RESOLUTION_HEIGHT = 720f;

		/// <summary>
		/// Camera field of view in degrees, as Unity uses it. The landing view is narrower than the
		/// starting one, and 60 is the widest view allowed while fighting.
		/// </summary>
		public const float INIT_CAMERA_FOV = 45f;
		public const float LANDING_CAMERA_FOV = 40f;
		public const float MAX_FIGHTING_CAMERA_FOV = 60f;

		public const string NPC_ACTION = "NpcAction";
		public const string ROD_ACTION = "RodAction";
		public const string WEAPON_ACTION = "WeaponAction";

		// Animation event names of the partners' gift objects.
		public const string GRACE_GIFT_S_OBJ_START_ANY_TIME = "Grace_Gift_S_Obj_Start";
		public const string GRACE_GIFT_S_OBJ_FINISH_ANY_TIME = "Grace_Gift_S_Obj_Finish";
		public const string GRACE_GIFT_L_OBJ_START_ANY_TIME = "Grace_Gift_L_Obj_Start";
		public const string GRACE_GIFT_L_OBJ_FINISH_ANY_TIME = "Grace_Gift_L_Obj_Finish";
		public const string DIANA_GIFT_S_OBJ_START_ANY_TIME = "Diana_Gift_S_Obj_Start";
		public const string DIANA_GIFT_S_OBJ_FINISH_ANY_TIME = "Diana_Gift_S_Obj_Finish";
		public const string DIANA_GIFT_L_OBJ_START_ANY_TIME = "Diana_Gift_L_Obj_Start";
		public const string DIANA_GIFT_L_OBJ_FINISH_ANY_TIME = "Diana_Gift_L_Obj_Finish";

		// Indexed by item rarity.
		public static readonly string[] RARITY_COLOR = { "#FFFFFF", "#8CE35A", "#4FA8FF", "#C77DFF", "#FFB23F", "#FF5A5A" };
		#endregion

		#region 낚시
		// Line distances, nearest first.
		public const float POINT_ZERO = 1f;
		public const float POINT_CAMERA_FIGHTING = 10f;
		public const float POINT_CASTING = 30f;
		public const float POINT_FIRST_LIMIT = 50f;
		public const float POINT_LAST_LIMIT = 100f;
		public const float CALCULATE_CASTING_FISH_POS_FOR_DISTANCE = 2.5f;

		public const float CASTINT_TIME = 1f;
		public const float CAST_PIN_MOVE_SPEED = 180f;
		public const float BRAKE_PIN_MOVE_SPEED = 200f;
		public const float BRAKE_BUFF_TIME = 5f;
		public const float TUG_CONTINUE_TIME = 1f;
		public const float MIN_BITING_TIME = 1f;
		public const float MAX_BITING_TIME = 4f;
		/// <summary>
		/// FF_InGameTension clamps its fever gauge to 0..MAX_FEVER and fills the gauge bar with
		/// value / MAX_FEVER, so a gauge value of 50 shows half full. This value must stay above
		/// zero for that division to work.
		/// </summary>
		public const float MAX_FEVER = 100f;

		public const int TUTORIAL_STAGE_INDEX = 0;
		public const int FIRST_MAP_INDEX = 1;
		#endregion

		#region 아이템
		public const int DEFAULT_ROD_ITEM_INDEX = 10001;
		public const int DEFAULT_REEL_ITEM_INDEX = 20001;
		public const int DEFAULT_LURE_ITEM_INDEX = 30001;
		public const int DEFAULT_LINE_ITEM_INDEX = 40001;

		public const int FIRST_PARTNER_ITEM_INDEX = 70000;
		public const int MIN_PARTNER_ITEM_TYPE = 31;
		public const int PARTNER_ROD_ITEM_INDEX = 78001;
		public const int PARTNER_FISHING_INSTANT_COMPLETION_ITEM_INDEX = 110001;

		// Abilities stored as whole numbers in hundredths.
		public const float ABILITY_DIVISION_VALUE = 100f;

		// Drop rates are in hundred-thousandths.
		public const int DEFALUT_CALCULRATE_RATE = 100000;
		/// <summary>
		/// The reciprocal of DEFALUT_CALCULRATE_RATE, which turns a stored rate into a fraction;
		/// for example, 2500 × 0.00001 = 0.025.
		/// </summary>
		public const float DEFALUT_CALCULRATE_RATE_PER = 0.00001f;

		/// <summary>
		/// Because these are plain static fields, any code can overwrite them at run time. Until
		/// the tables replace them, the slot count starts at 50 and the maximum is 100.
		/// </summary>
		public static int DEFAULT_INVENTORY_SLOT_COUNT = 50;
		public static int MAX_INVENTORY_SLOT_COUNT = 100;
		public static int[] ADD_INVENTORY_SLOT_COUNT = { 10 };
		public static int[] ADD_INVENTORY_SLOT_COST_INDEX = { 6301 };
		public static int[] ADD_INVENTORY_SLOT_COST = { 50 };
		#endregion

		#region 플레이어
		/// <summary>
		/// FF_Rod.Init passes these two values to LoadRodAndReel to build the rod-and-reel model.
		/// </summary>
		public const int PLAYER_MESH_TYPE = 1;
		public const int PLAYER_BASE_PARTS_INDEX = 1000;
		public const int PLAYER_NAME_MIN_CHAR = 2;
		public const int PLAYER_NAME_MAX_CHAR = 12;
		public const int PARTNER_NAME_MIN_CHAR = 2;
		public const int PARTNER_NAME_MAX_CHAR = 10;

		// Seconds for one hook.
		public static int HOOK_CHARGE_TIME = 600;
		public const int REVIEW_LEVEL = 10;

		public const int OPEN_SLOT_COUNT_FOR_FISH_TANK = 2;
		public const int GRADE_SHOP_REFRESH_MAX = 3;
		public const int SHOW_RANKING_LIST_COUNT = 50;

		// A buy answer with this flag is paid through the store.
		public const int NEED_PAYMENT_FLAG = 1;

		// Indexed by the MissionPlatformAchieve row.
		public static readonly string[] aPlatformAcievementID = { string.Empty, "achievement_1" };
		#endregion

		#region 링크
		public const string VELROVO_SUPPORT_URL_KR = "https://support.example/kr";
		public const string VELROVO_SUPPORT_URL_GL = "https://support.example/global";
		public const string VELROVO_FACEBOOK_FAN_PAGE = "https://fanpage.example/";
		#endregion
	}
}
