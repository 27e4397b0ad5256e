using UnityEngine;

namespace BaseFrame
{
    public partial class BF_Enum
    {
		/// <summary>
		/// The declared units come first and Max follows them, so Max equals the unit count (4) and
		/// can bound a loop or size an array.
		/// </summary>
		public enum eUnitType
        {
            cm,
            ft,
            yd,
            m,
            Max,
            Km = m,
        }

        //! System에서 실행시 사용하는 Enum
        //! System에서 고정적으로 사용되는 형태
        //! 개발시 변경이 있다면 PM에게 먼저 검토받아라..
        //! Editor 및 게임 표시 Text는 Language로 처리

        public enum eRodAniValue
        {
            /// <summary>
            /// None is -1, so 0 names h_standby_loop rather than "no animation"; a
            /// default-initialized field reads as the standby loop.
            /// </summary>
            None = -1,
            h_standby_loop = 0,
            h_casting = 1,
            h_casting_loop = 2,
            h_bite = 3,
            h_tug_loop = 4,
            h_tug_shake = 5,
            h_unwind = 6,
            h_unwind_loop = 7,
            h_drag = 8,
            h_drag_loop = 9,
            h_tug_fever_loop = 10,
            h_landing = 11,
            h_failed = 12,
            h_failed_loop = 13,
            h_failed_standby = 14,
            h_enter_hifive = 15,
            h_tug_brake_loop = 16,
            h_tug = 17,
            h_sunglasses = 18,
            /// <summary>
            /// The values jump from 18 to 30, so code that walks the values by counting up from 0
            /// would stop early or hit undefined numbers; only the declared values are valid.
            /// </summary>
            h_glass_loop = 30,
            h_glass_shake = 31,
        }

		public enum eNpcAniValue
		{
			/// <summary>
			/// The values are grouped in blocks (0, 20, 30, 40, 100, 200, 300, 350, 400), so each
			/// posture or scene has its own range, and a new entry goes inside its block's range.
			/// </summary>
			None = -1,
			w_stand_standby = 0,
			w_enter_hifive = 1,
			w_brake = 2,
			w_delight = 3,
			w_delight_loop = 4,
			w_touch_1 = 5,
			w_touch_2 = 6,
			w_gee = 7,
			w_wow = 8,
			w_joy = 9,
			w_joy2 = 10,

			w_stand = 20,
			w_stand_look = 21,
			w_stand_look_loop = 22,
			w_stand_look_end = 23,
			w_stand_idle = 24,
			w_stand_move = 25,

			w_bend_standby = 30,
			w_bend_look = 31,
			w_bend_look_loop = 32,
			w_bend_look_end = 33,
			w_bend_idle = 34,
			w_bend_move = 35,

			w_sit_standby = 40,			
			w_sit_look = 41,			
			w_sit_look_loop = 42,			
			w_sit_look_end = 43,			
			w_sit_idle = 44,			
			w_sit_move = 45,


			stand_basic_loop = 100,

			lobby_basic_loop = 200,
			lobby_basic_idle = 201,
			lobby_look_start = 202,
			lobby_look_loop = 203,
			lobby_look_end = 204,

			stand_idle01 = 300,
			stand_idle02 = 301,
			look_start = 302,
			look_loop = 303,
			look_end = 304,
			style_loop = 305,
			hair_change = 306,
			style_change = 307,
			accessory_change = 308,
			fishbowl_look = 309,
			fishbowl_look_loop = 310,
			fishbowl_look_end = 311,

			cheer_fighting = 350,
			cheer_handheart = 351,
			cheer_heartgun = 352,
			cheer_dance = 353,
			cheer_airkiss = 354,
			joy01 = 355,
			joy02 = 356,

			/// <summary>
			/// This clip and result both carry a note tying them to w_stand_standby (value 0).
			/// </summary>
			stand_glass = 400,		// w_stand_standby연결
			stand_glass_give = 401,
			skill = 402,
			result = 403,			// w_stand_standby연결
			result_loop = 404,
			surprise = 405,
			angry = 406,
		}

        public enum eFishHistoryInfo
        {
            None,
            New,
            Best,
        }

        public enum eExternalUrl
        {
            Review = 1,
            Download = 2,
        }

		public enum eGameScene
		{
			Null = -1,
			Lobby,
			BF_Intro,
			Max
		}

		public enum eGameUi
		{
			Null = -1,

			MAX,
		}

		public enum eCharacterType
        {
            None,
            Player,
            Npc,
        }

		public enum eGameBaseUi
		{
			Null = -1,
		}

		public enum eCommonBarMoveType
		{
			Down = -1,
			Up = 1,
		}

        public enum eMasterCupType
        {
            None,

            UFF,
            BIG_FISH,
            TIME_ATTACK,
        }

        public enum eAccessoriesBone
        {
            None = 0,

            DM_Head_Top = 1,
            DM_Top_Left_Shoulder = 2,
            DM_Top_Right_Shoulder = 3,
            DM_Top_Breast = 4,
            DM_Top_Neck_Upper = 5,
            DM_Top_Hip = 6,
            DM_Arm_Left_Arm = 7,
            DM_Arm_Right_Arm = 8,
            DM_Arm_Left_Wrist = 9,
            DM_Arm_Left_Ringfinger = 10,
            DM_Arm_Right_Wrist = 11,
            DM_Arm_Right_Ringfinger = 12,
            DM_Arm_Left_Forefinger = 13,
            DM_Arm_Right_Forefinger = 14,
            DM_Arm_Left_Hand = 15,
            DM_Arm_Right_Hand = 16,
            DM_Hair_Root = 101,

            MAX,
        }
        
		public enum eItemType
        {
            /// <summary>
            /// None is -1 and ConsumeItem is 0, so a zero-initialized field means a consumable, not
            /// "no type".
            /// </summary>
            None = -1,

            ConsumeItem = 0,    //소모 아이템

            Rod = 1,            //낚시대 
			Reel = 2,           //릴
            Lure = 3,           //루어
            Line = 4,           //낚시줄
            /// <summary>
            /// The capsule and material entries take implicit values 5 through 9; inserting an
            /// entry above them shifts those numbers and any stored values that use them.
            /// </summary>
            CoinCapsule,        //코인 강화 캡슐
            ExpCapsule,         //경험치 강화 캡슐
            BigFishCapsule,     //빅피쉬 강화 캡슐
            DamageCapsule,      //피해량 강화 캡슐
            Material,           //재료


            Ticket = 10,	    //티켓
            Partner_Rod = 11,	//파트너 낚시대

            SupplyBox = 21,

			//! 파트너 아이템
			Partner_Body = 31,
			/// <summary>
			/// Partner item values 31 to 41 match ePartnerItemType one for one, so a cast between
			/// the two enums keeps its meaning only while both lists stay in step.
			/// </summary>
			Partner_Head = 32,
			Partner_Face = 33,
			Partner_Top = 34,
			Partner_Arm = 35,
			Partner_Unlock = 36,
			Partner_DateItem = 37,
			Partner_Gift = 38,
			Partner_BuffUnlock = 39,
			Partner_SkillUnlock = 40,
			Partner_Hair = 41,

        }

        public enum eItemRarity
        {
            None = -1,
            Normal,
            Quality,
            Special,
            Premium,
        }

		public enum eItemMeshType
        {
			None,
			Normal,
			Special,

			/// <summary>
			/// This entry is pinned at 206, well away from 0 to 2, so adding more entries after
			/// Special does not move it.
			/// </summary>
			View_Distance_Type = 206,
		}

        public enum eConsumeItem
        {
            None = 0,

            /// <summary>
            /// Each currency has a fixed ID in its own hundred (6001, 6101 ... 6601), so these
            /// values are IDs, not a small range to count through.
            /// </summary>
            Hook = 6001,
            Coin = 6101,
            Coral = 6201,
            Pearl = 6301,
            FriendShip = 6401,
            Cash = 6501,
            Exp = 6601,
        }
        
		public enum eConsumeRule
		{
			None,
			One,
			All,
		}

        public enum eItemAbilityMainSubType
        {
            Main,
            Sub,
        }

        public enum eAbilityType
        {
            None,

            //! Player
            Atk,
			/// <summary>
			/// The explicit 2 repeats the value Atk's implicit numbering already gives Str: None 0,
			/// Atk 1. The entries after Str follow in order, and Max is their count.
			/// </summary>
			Str = 2,
            CriRate,
            CriDamage,
            AddDamage,
            FeverDamage,
            FeverCriRate,
            FeverCriDamage,
            RareRate,
            BigFishRate,
            LineLength,
            Elasticity,
            AddExpRate,
            AddCoinRate,
            GrowthTimeDec,
            AccuracyRate,
            BleedingRateDecResit,
            StunRateDecResit,
            SlowRateDecResit,
            WeakRateDecResit,
            BleedingTimeDecResit,
            StunTimeDecResit,
            SlowTimeDecResit,
            WeakTimeDecResit,
            FeverGaugeDecResit,
            ResurrectionRateDec,
            HpRecoveryDec,

            NormalFeverInc,
            HighFeverInc,
            DamageInc,

            DragLength,
            FinalPinDamageInc,
            /// <summary>
            /// Max is the entry count, which makes it usable as an array length indexed by this
            /// enum; new abilities go above it.
            /// </summary>
            Max,
            Weight = AddDamage,
        }

        public enum eFishAbilityType 
        {
            None,

            //! Fish
            Dp,
            DpPer,
            Str,
            Dex,
            Hp,
            CriRateDec,
            CriDamageDec,
            AddDamageDec,
            FeverDamageDec,
            FeverCriRateDec,
            FeverCriDamageDec,
            ElasticityDec,
            EvasionRate,
            BleedingRateDec,
            StunRateDec,
            SlowRateDec,
            WeakRateDec,
            BleedingTimeDec,
            StunTimeDec,
            SlowTimeDec,
            WeakTimeDec,
            FeverGaugeDec,
            ResurrectionRate,
            HpRecovery,
            NormalFeverDec,
            HighFeverDec,
            DamageDec,
            MoveSpeed, // 움직임 속도 (UFF 등장)
            FinalPinDamageDec,
            /// <summary>
            /// Max is the entry count, which makes it usable as an array length; new fish abilities
            /// go above it.
            /// </summary>
            Max,
        }

		public enum eAutoBuffAbilityType
		{
			None,
			/// <summary>
			/// The two buff enums share entry names but not values: damage_inc_per is 3 here and 1
			/// in eActiveBuffAbilityType, so casting one to the other by number changes its
			/// meaning.
			/// </summary>
			min_time_de,
			max_time_de,
			damage_inc_per,
			statuseffect_damage_inc,
			statuseffect_damage_ratio_inc,
			statuseffect_damage_time_inc,
			statuseffect_add_id,
			activebuffskill_effect_inc,
			Max,
			StatusEffectUnLock = statuseffect_add_id,
			AutoIncreaseSpeed = Max + 1,
			DecreaseSpawnReduction,
			IncreaseSpawnLucky,
			IgnoreHidden,
		}

		public enum eActiveBuffAbilityType
		{
			None,
			damage_inc_per,
			statuseffect_damage_inc,
			statuseffect_damage_ratio_inc,
			statuseffect_damage_time_inc,
			statuseffect_add_id,
			activebuffskill_effect_inc,
			Max,
			StatusEffectUnLock = statuseffect_add_id,
			ignoreFreezeChance = Max + 1,
			subtractSpawnReduction,
		}

        public enum eUnlockFishEvent
        {
            None,
            Item,
            Stage,
        }
		
		public enum eInGameType
        {
            None = -1,
            Tutorial = 0,
			Stage,
			MasterCup,
			Secret,
			Single,
		}

        public enum eAoS
        {
            None,

            Add,
            Subtract,
        }

        public enum eFinalPinResult
        {
            None,
            Miss,
            Cool,
            Perfect,
        }

		public enum eAutoPlayTensionCheck
		{
			None,
			High,
			Low,
		}

		public enum eRadarType
		{
			None = -1,

			Normal = 0,
			Premium = 1,

			/// <summary>
			/// Max is set to 2 by hand, which is the count of real radar types, so a new type also
			/// needs Max raised.
			/// </summary>
			Max = 2,
		}

        public enum eRadarCostType
        {
            Default = 0,
            Ticket,
            Cost = Default,
        }

		public enum eSound
		{
			None,

			/// <summary>
			/// The values are implicit, so inserting an entry anywhere moves every later sound's
			/// number; append new sounds just above BusBgm.
			/// </summary>
			BGM_Theme_70001,
			BGM_Theme_70002,
			BGM_Theme_70003,
			BGM_Fishtank,
			BGM_Enter,
			BGM_Fighting,
			BGM_Fighting_Boss,

			//jingle
			Jingle_Bite,
			Jingle_Bite_Predator,
			Jingle_Bite_Boss,
			Jingle_Landing,
			Jingle_Levelup_Player,
			Jingle_Levelup_Partner,

			FX_Environ_Sea,
			FX_Environ_Gull,
			FX_Mission_Shutter,
			FX_Mission_Crowd,
			FX_Mission_Phone_Bell,
			FX_Mission_Phone_Disconnect,
			FX_Mission_Phone_Mail,
			FX_Mission_Wakie,
			FX_Mission_Loudspeaker,
			FX_Water_Splash,

			FX_Mission_Hug,
			FX_Mission_Knock,
			FX_Mission_Clap,
			FX_UI_Pin_Cast,
			FX_UI_Pin_Stop,
			FX_Perfect,
			FX_Good,
			FX_Rod_Throw,
			FX_Water_Plop,
			FX_UI_Bite_Count,
			FX_Rod_Spool,
			FX_Rod_Unwind,
			FX_Rod_Draw,
			FX_UI_Pin_On,
			FX_UI_Pin_Perfect,
			FX_UI_Pin_Cool,
			FX_UI_Pin_Miss,
			FX_Water_Jump,
			FX_Water_Jump_Large,
			FX_Water_Splash_Large,
			FX_Fish_Whale,
			FX_BT_Skill,
			FX_Water_Divide,
			FX_UI_Skill_Target,
			FX_UI_Skill_Target_On,
			FX_Skill_Shot,
			FX_Skill_Auto,
			FX_UI_Count,
			FX_Fish_Struggle,
			FX_Fish_Struggle_Big,
			FX_Fish_Shark_Struggle,
			FX_Fish_Whale_Struggle,
			FX_UI_Mark,
			FX_Pop_Reward,
			FX_Rod_Cut,
			FX_Aqua_Bubble,
			FX_BT_Start,
			FX_BT_Main,
			FX_BT_Sub,
			FX_BT_Tab,
			FX_BT_Tok,
			FX_BT_Ok,
			FX_BT_Cancel,
			FX_BT_Slide_Open,
			FX_BT_Slide_Close,

			FX_UI_Pop_Open,
			FX_UI_Pop_Close,


			/// <summary>
			/// Voice entries are repeated once per partner, and the number suffix matches
			/// ePartnerIndex (70001, 70002).
			/// </summary>
			VC_Give_70001,
			VC_Cool_70001,
			VC_Nice_70001,
			VC_Oops_70001,
			VC_Skill_70001,
			VC_Touch_70001,
			VC_Hair_70001,
			VC_Cloth_70001,
			VC_Accessory_70001,
			VC_Airkiss_70001,
			VC_Gift_1_70001,
			VC_Gift_2_70001,
			VC_Dance_70001,
			VC_Fighting_70001,
			VC_Handheart_70001,
			VC_Heartgun_70001,
			VC_Stand_Idle_1_70001,
			VC_Stand_Idle_2_70001,
			VC_Fishbowl_70001,
			VC_Result_70001,
			VC_Angry_70001,
			VC_Surprise_70001,
			VC_Give_70002,
			VC_Cool_70002,
			VC_Nice_70002,
			VC_Oops_70002,
			VC_Skill_70002,
			VC_Touch_70002,
			VC_Hair_70002,
			VC_Cloth_70002,
			VC_Accessory_70002,
			VC_Airkiss_70002,
			VC_Gift_1_70002,
			VC_Gift_2_70002,
			VC_Dance_70002,
			VC_Fighting_70002,
			VC_Handheart_70002,
			VC_Heartgun_70002,
			VC_Stand_Idle_1_70002,
			VC_Stand_Idle_2_70002,
			VC_Fishbowl_70002,
			VC_Result_70002,
			VC_Angry_70002,
			VC_Surprise_70002,
			FX_BT_Common,

			BusBgm,
			BusEffect,
			/// <summary>
			/// MAX is the entry count, which makes it usable as an array length for per-sound data.
			/// </summary>
			MAX,
		}

		public enum eAdsShowType
        {
            Band,
            Middle,
            Full,
            Video,
        }

        public enum eCrossPromotionType
        {
            None,
            Velrovo
        }

        public enum eSupplyBoxRateType
        {
            None,

            Confirmation,
            Random,
        }

        public enum eContentsUnlockCode
        {
            PartnerFishing = 1,
            ItemTrade,
            GradeShop,
            MasterCup,
        }

        public enum eContentsUnlockCondType
        {
            PlayerLevel = 1,
        }

        public enum CollectionType
        {
            Rarity = 1,
            Region = 2,
            Reward = 3,
        }

        public enum eLanguage
        {
            None = -1,
            Korean = 0,
            English = 1,
            Chinese_Traditional = 2,
            Japanese = 3,
            French = 4,
            German = 5,
            ChineseTraditional = Chinese_Traditional,
            /// <summary>
            /// MAX is 6, the count of real languages; a new language needs MAX raised too.
            /// </summary>
            MAX = 6,
        }

        public enum ePartsType
        {
            None = -1,
            Base = 0,
            Hand = 1,
            Rod = 2,
            Reel = 3,
            /// <summary>
            /// Body reuses 1, the value of Hand, and MAX is 2, the same value as Rod. Converting a
            /// value back to a name (ToString, Enum.GetName) can return either alias, and MAX is
            /// not a count of the entries.
            /// </summary>
            Body = 1,
            MAX = 2,
        }

        public enum ePartnerIndex
        {
            Grace_70001 = 70001,
            Diana_70002 = 70002,
            x_70003 = 70003,
        }

        public enum ePartnerItemType
        {
            /// <summary>
            /// The values mirror eItemType's Partner_* block (31 to 41), so an item type converts
            /// by cast; Max (42) is one past the last entry.
            /// </summary>
            Body = 31,
            Head = 32,
            Face = 33,
            Top = 34,
            Arm = 35,
            PartnerUnlock = 36,
            DateItem = 37,
            Gift = 38,
            BuffUnlock = 39,
            SkillUnlock = 40,
            Hair = 41,
            Max = 42,
        }

        public enum ePartnerDressDataStatus
        {
            Default,
            Have,
            Equip,
            Max,
        }

        public enum ePartnerSkillType
        {
            None = -1,
            Passive = 0,
            ActiveSkill = 1,
            AutoSkill = 2,
        }

        public enum ePartnerTexture
        {
            PartnerBig,
            PartnerSmall,
            Item,
            Buff,
            Cheer,
            FishBowl,
            SkillActive,
            SkillActiveBuff,
            SkillPassive,
            SkillAuto,
            SkillAutoBuff,
        }

        public enum ePartnerUiState
        {
            NomalView,
            FullView,
            FishBowl,
            PartnerChange,
            PartnerStatus,
            PartnerSkill,
            Inventory,
            Buff,
            Cheer,
            Gift,
            Cloth,
        }

		public enum eAnchor  
		{  
			TopLeft,  
			TopCenter, 
			TopRight,  
			Left,  
			Center,  
			Right,  
			BottomLeft,  
			BottomCenter,  
			BottomRight  
		}

		// The server's mission types: daily 1, stage (sudden) missions 3, as MissionData.UpdateMissions reads them.
		public enum eMissionType
		{
			Daily = 1,
			Stage = 3,
		}

		public enum eDefinedvalue
		{
			DefinedValue_HookChargeTime = 3,
		}

		public enum eGlobal
		{
			/// <summary>
			/// Each value is a key for a tuning constant. Renumbering breaks the link between a key
			/// and its data, so new keys go just before MAX, and MAX (58) is raised to stay one
			/// past the last key.
			/// </summary>
			NONE = 0,
			DEFAULT_TENSION_UP_SPEED = 1,   //! 기본 텐션 상승속도값
			DEFAULT_TENSION_DOWN_SPEED = 2, //! 기본 텐션 감소속도값
			FISH_EVENT_CHECK_TIME = 3,      //! 몇초마다 몇확률로 이벤트를 낼것인지 체크할 시간
			FISH_EVENT_ICON_EXPAND_TIME = 4, //! 고기 이벤트 아이콘 확장 시간
			FISH_EVENT_ICON_REDUCTION_TIME = 5, //! 고기 이벤트 아이콘 축소 시간
			REEL_PRESS_FISH_SPEED_REVISION_RATE = 6, //! 릴을 누른보정률 : (유저 설정값 / 원래고기 이동속도) * REEL_PRESS_FISH_SPEED_REVISION_RATE = 릴보정속도
			REEL_PRESS_FISH_SPEED = 7, //! 릴을 누르면 고기 이동속도 : 17
			REEL_RELEASE_FISH_SPEED = 8, //! 릴을 놓으면 고기 이동속도 : -5
			CRI_MULTIPLE = 9, //! 크리 곱연산 값
			FEVER_CRI_MULTIPLE = 10, //! 피버 크리 곱연산 값
			FEVER_NORMAL_DAMAGE_MULTIPLE = 11, //! 일반 피버 곱연산 값
			NORMAL_FEVER_DEFAULT_INC = 12, //! 일반 피버 기본 게이지 값
			HIGH_FEVER_DEFAULT_INC = 13, //! 레어 피버 기본 게이지 값
			MAX_TENSION = 14, //! 텐션 최대값
			MAX_NORMAL_TENSION = 15, //! 피버 전 노말 텐션 최대값
			FAIL_MAX_TENSION_RATE = 16, //! 릴 놓을 시 최대텐션 올라가는 비율
			NORMAL_TENSION_AMOUNT_FOR_FEVER = 17, //! 피버 위해 모아야하는 노말 텐션 양
			HIGH_TENSION_AMOUNT_FOR_FEVER = 18, //! 피버 위해 모아야하는 레어 텐션 양
			AUTO_CASTING_TIME = 19, //! 오토 캐스팅 하는 시간
			AUTO_LOW_TENSION_MIN_VALUE = 20, //! 오토 피버안된 일반 밸류
			AUTO_LOW_TENSION_MAX_VALUE = 21, //! 오토 피버안된 일반 밸류
			AUTO_HIGH_TENSION_MIN_VALUE = 22, //! 오토 피버시 레어 밸류
			AUTO_HIGH_TENSION_MAX_VALUE = 23, //! 오토 피버시 레어 밸류
			AUTO_RETRY_CLOSE_TIME = 24, //! 오토 리트라이 자동 넘어가는시간
			AUTO_LANDING_CLOSE_TIME = 25, //! 오토 랜딩 자동 넘어가는 시간
			AUTO_LEVEL_UP_CLOSE_TIME = 26, //! 오토 레벨업 팝업 자동 넘어가는 시간
			ADD_REWARD_POPUP_CLOSE_TIME = 27, //! 추가보상 팝업 자동 넘어가는 시간
			ACHIVEMENT_COMPLETE_POPUP_CLOSE_TIME = 28, //! 업적 완료 팝업 자동 넘어가는 시간
			FISH_STATUS_BLEEDING_OR_HPRECOVERY_CHECK_DURING_TIME = 29, //! 출혈 or 회복 체크 하는 간격
			FISH_HAVE_HP_DEC_RATE_FOR_FISH_EVENT_RUN_AWAY = 30, //! 고기 이벤트 도망시 체력 깎는 비율
			TENSION_UP_FOR_FISH_EVENT_JUMPING = 31, //! 고기 이벤트 점프시 텐션 올라가는 양 
			TENSION_RATE_FOR_FISH_EVENT_RUNAWAY = 32, //! 텐션 일정양 넘어가면 고기 도망
			/// <summary>
			/// Per the note, a drag value of 60 is treated as 720, and 30 as 360.
			/// </summary>
			DRAG_LENGTH = 33, //! 릴을 누르는순간 끌면 얼마만큼 이동하는지, 현재기준 60은 720으로(600도 720), 30은360(300은 360)도
			LIMIT_MAX_FISH_DAMAGE = 34, //! 일격에 들어갈 수 있는 데미지 제한
			SEASON_MIN_POINT = 35, //! 일반적으로 시간으로 점수가 들어가는데 최소 강제적인 점수 부여
			PARTNER_ACTIVE_SKILL_WAIT_TIME = 36, //! 파트너 액티브스킬 기다리는 시간
			PARTNER_ACTIVE_SKILL_PERFECT_VALUE = 37, //! 파트너 액티브스킬 퍼펙트 성공시 나오는 값
			PARTNER_ACTIVE_SKILL_GOOD_VALUE = 38, //! 파트너 액티브스킬 굿 성공시 나오는 값
			PARTNER_ACTIVE_SKILL_MISS_VALUE = 39, //! 파트너 액티브스킬 실패시 나오는 값
			MIN_TENSION_UP_SPEED = 40, //! 텐션 최소 상승 속도 2 -> 5
			MAX_TENSION_UP_SPEED = 41, //! 텐션 최대 상승 속도 4 -> 6
			UFF_1 = 42, //! 처음 2m 이상의 거리에서 도망칠 때 단계. (텐션 2% 상승 p_late_trach_uff_run)
			UFF_2 = 43, //! 도망칠때 정지 텐션 1단계로 가는데 낮은텐션 유지하는시간. UFF_2 초 (0.5) (p_late_trach_uff_useblink) 이시간이 아니면 마지막에서 지정한 시간으로 점프함
			UFF_3 = 44, //! UFF_2 이후에 텐션을 높이려할때 상승을 억제하지만, 릴보관/생성 등으로 살짝 텐션이 오르기도 하는데 그 보정 시간(0.5) (p_latetrach_uff_alarm)
			UFF_4 = 45, //! 마지막 UFF 단계시 릴을 놓으면 내려가는데 내려가는동안 아직 릴을 놓지 않은것으로 판정시 텐션이 오르는 버그 방지 (0.2) (p_fish_under_force) ~이하 체크사항
			UFF_5 = 46, //! 마지막 UFF 단계시 릴을 놓으면 내려가는데 내려가는동안 아직 릴을 놓지 않은것으로 판정시 텐션이 오르는 버그 방지거리 (5M) (p_fish_under_force_dis)
			UFF_6 = 47, //! 마지막 UFF 단계시 릴을 놓았을때 내려가는 시간과 다시 올라가는 시간(2) (p_fish_back_time)
			FAIL_MIN_TENSION_DELAY_TIME = 48, //! 릴에서 손을 때면 최저테션까지 가는데 걸리는 시간.
			HOLD_EVENT_TENSION_UP_SPEED = 49, //! 홀드 이벤트때 텐션 증가량
			HOLD_EVENT_TENSION_DOWN_SPEED = 50, //! 홀드 이벤트때 텐션 감소량
			MISSION_CLEAR_NOTI_TIME = 51, //! 업적 완료 몇초 지났을때 알림메세지 보낼건지
			RETRY_FISH_HP_VALUE = 52, //! 리트라이로 충족시킬 수 있는 물고기 체력퍼센트 기준
			UFF_MIN_DISTANCE = 53, //! UFF 기믹 최소 거리
			FAIL_MAX_TENSION_DELAY_TIME = 54, //! 릴에서 손을 떼고 최대 텐션 되기 까지 걸리는 시간
			APP_RESTART_TIME_FOR_BACKGROUND = 55, //! 인게임 중 백그라운드 가고 재시작 해야하는 시간
			REPEAT_CONNECT_TIME = 56, //! Reachability 체크를 위한 Repeat 지연시간
			TENSION_VALUE_FOR_FISH_DRAG = 57, // 최대 텐션 +이 값 이상이면 물고기가도망친다.
			MAX = 58,
		}
    }
}
