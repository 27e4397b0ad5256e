/*
 * Holds the game's shared data containers and session flags on a singleton. Init creates the
 * containers once and routes each network success response's perform_missions into the mission
 * data's completion notifications. A hook-change flag persists through BF_PlayerPrefs, and
 * auto-play has a simple get/set pair.
 */
using UnityEngine;
using DorteTor;
using DorteTor.Service;
using BaseFrame;
using UnityEngine.Events;
using DG.Tweening;

namespace BaseFrame
{
    public class BF_DataManager : BF_Singleton<BF_DataManager>
    {
        [HideInInspector]
        public bool bInit;          //초기 DataManager 생성되었는지 체크

        public BF_Enum.eInGameType inGameType;
        public BF_Enum.eMasterCupType masterCupType;

        public PlayerData       playerData;
        public ItemData         itemData;
        public FishData         fishData;
        public FishEventData    fishEventData;
        public FishStatusData   fishStatusData;
        public MissionData      missionData;
        public MasterCupData    masterCupData;
        public MailData         mailData;

        public BF_Enum.eUnitType    distanceUnitType;    //거리 측정 단위

        public int unlockContentsType;

        public int selectInventoryListType;
        public int beforeSelectMapListIndex;
        public int shortCutSelectMapListIndex;

        public int selectCoinShopListType;

        public bool isCheckEnableItemTradeList;
        public int itemTradeSortType;

        public int nowItemReinforceCostType;    //아이템 강화시 가격 옵션(1개 강화, 무료 강화, 보석 강화)

        public eCastResult castResult;
        public bool isItemInfoOpen = true;

        public DorteTor.Popup_FishTankChange popupFishTankChange;

        public bool     isFromInGame;   //인게임->인벤토리 진행시 뒤로가기 구분
        public bool     isAutoPlay;     //오토재생 여부
        public BF_Enum.eAutoPlayTensionCheck eAutoPlayTensionCheck;
        public float autoPlayCheckTensionValue;
        public int reserveOpenEquipItemInfoType = -1;    //팝업인벤토리 아이템 장착 예약
        public bool isFromInGamePopupMenu;

        public long UIdx = 0; //선착순 정보 idx
        public eCastResult autoPlayCastResult = eCastResult.None; //자동 재생 강제 결과

        [HideInInspector]
        public bool isInGameStartSunglasses = true;
        
        public void Init()
        {
            // The guard makes repeated calls harmless: without it, each call would replace every
            // container and add another OnPreSuccess handler.
            if (bInit)
                return;

            itemData = new ItemData();
            fishData = new FishData();
            fishEventData = new FishEventData();
            fishStatusData = new FishStatusData();
            missionData = new MissionData();
            masterCupData = new MasterCupData();
            mailData = new MailData();
            playerData = new PlayerData();

            BF_Vibration.LoadOnOff();

            bInit = true;

            // The lambda reads the missionData field at the moment each response arrives, so it
            // follows whatever container the field holds then. The handler is never removed.
            DorteTor.NetworkService.Instance.OnPreSuccess += res => {
                missionData.SetNotifyCompleteMissionList(res.perform_missions);
            };
        }

        //대결 내 바늘 교체 여부 SET/GET
        public void SaveHookChangeTime()
        {
            // Only true is ever written. The flag becomes false again only when the key is
            // deleted.
            BF_PlayerPrefs.SetBool("KEY_CHANGE_HOOK_TIME", true);
        }
        
        public bool LoadHookChangeTime()
        {
            // A missing key yields false, so the flag reads false until SaveHookChangeTime runs.
            return BF_PlayerPrefs.GetBool("KEY_CHANGE_HOOK_TIME", false);
        }

        private void ClearHookChangeTime()
        {
            // Removing the key, rather than writing false, lets LoadHookChangeTime fall back to
            // its default of false.
            BF_PlayerPrefs.DeleteKey("KEY_CHANGE_HOOK_TIME");
        }


        public bool CheckAutoPlay()
        {
            return isAutoPlay;
        }

        /// <summary>
        /// isAutoPlay is also public, so direct writes bypass this setter and still change what
        /// CheckAutoPlay returns.
        /// </summary>
        public void SetAutoPlay(bool _isAuto)
        {
            isAutoPlay = _isAuto;
        }
    }
}
