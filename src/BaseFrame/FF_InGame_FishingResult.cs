/*
 * Shows the result screen after a fish is landed or lost, and runs the server calls and follow-up
 * popups that come with it. SetResult sends a success or fail report. The success callback stores
 * rewards, records, penalty rates and drop items in fields; OnCompleteFishingResult then schedules
 * InvokeResult by name, which fills the success or fail panel from that stored state. After a
 * success the player can sell the fish, keep it in the tank or gift it; each choice updates view
 * models, sets the shared fishHandleResult fields, refreshes the stage mission and opens the
 * handle-result popup, which returns through GoRestart. After a failure the player can pay to
 * retry, give up or restart, and each path ends in inGame.Restart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DorteTor.Data;
using DorteTor;
using DorteTor.Service.Param;
using DorteTor.Service;


namespace BaseFrame
{
    /// <summary>
    /// Result panel component whose fields carry the state of one fishing attempt from the server
    /// callback to the buttons the player presses afterwards.
    /// </summary>
    public class FF_InGame_FishingResult : IBaseUi
    {
        /// <summary>
        /// Set by the first Init call only; the retry, stage and restart paths all read it, so Init
        /// must run before SetResult.
        /// </summary>
        private FF_InGame_Ui inGame = null;
        /// <summary>
        /// Loaded from the current fish data each time InvokeResult runs, and read again later by
        /// the gift request and its popup text.
        /// </summary>
        private tb_Fish          tbFish = null;

        /// <summary>
        /// Reward kinds a stage penalty can reduce. Each member's value is an index into
        /// stagePenaltyRate, and Max gives the array length of six.
        /// </summary>
        private enum eStagePenaltyType
        {
            Coin,
            Xp,
            RankingPoint,
            FightingAffection,
            FishPresentAffection,
            FishBowlPoint,
            Max
        }

        [SerializeField]
        private GameObject popupSuccess = null;
        [SerializeField]
        private GameObject fishInfo = null;
        [SerializeField]
        private GameObject recordInfo = null;
        [SerializeField]
        private GameObject resultObj = null;
        [SerializeField]
        private GameObject resultStageObj = null;
        [SerializeField]
        private GameObject resultMasterCupObj = null;
        [SerializeField]
        private AtlasImage maxPriceIcon = null;
        [SerializeField]
        private GameObject[] successRarityIcon = null;
        [SerializeField]
        private GameObject resultButtons = null;

        [SerializeField]
        private FF_InGame_FishingResult_Record  worldRecordInfo = null;
        [SerializeField]
        private FF_InGame_FishingResult_Record  friendRecordInfo = null;

        /// <summary>
        /// Cached in the success callback and applied only when the delayed InvokeResult shows the
        /// panel.
        /// </summary>
        private string worldRecordPlayerImageUrl = string.Empty;
        private string friendPlayerImageUrl = string.Empty;

        /// <summary>
        /// Filled from the server's biting fish values in InvokeResult; fishCoin is also the amount
        /// the offline sell path adds to the player.
        /// </summary>
        private float   fishSize = 0f;
        private int     fishCoin = 0;
        private int     fishExp = 0;
        /// <summary>
        /// The player's own best length for this fish, shown in my_length_label.
        /// </summary>
        private float   playerRecordeFishSize = 0f;
        private int     gainPartnerExp = 0;
        /// <summary>
        /// Source of the sell price, max growth price and gift value on the stage panel. The
        /// success callback resets it to null and sets it only for Stage games.
        /// </summary>
        private AfterLandingInfo    afterLandingInfo = null;

        /// <summary>
        /// Pooled mark objects from CreateMark, stored in spawn order; DespawnAllMark returns each
        /// non-null slot to the pool and clears it.
        /// </summary>
        private Transform[] markTrans = null;
        [SerializeField]
        private Transform   markParent = null;
        /// <summary>
        /// Vertical step between stacked marks in local units, and the delay between marks in
        /// seconds. The third mark shown sits at y = 2 * -50 = -100.
        /// </summary>
        private int         markGapY = -50;
        private float       markGapTime = 0.3f;

        /// <summary>
        /// Levels captured before the server updates the player or the partner; later code compares
        /// them with the new levels to decide whether a level-up popup opens.
        /// </summary>
        private int                         oldPlayerLevel = 0;
        private int                         oldPartnerLevel = 0;
        private PartnerDesc                 partnerDataInfo = null;
        private bool                        isNew = false;
        private bool                        isBest = false;
        private bool                        isBoss = false;
        private bool                        isPredator = false;
        private bool                        isMission = false;

        [SerializeField]
        private GameObject popupFail = null;
        [SerializeField]
        private Transform   partnerNoticeParent = null;
        [SerializeField]
        private GameObject[] failRarityIcon = null;
        [SerializeField]
        private AtlasImage iconRetryCost = null;
        private Transform   failFishTrans = null;
        /// <summary>
        /// Item index and amount a retry costs. The fail panel picks them and OnBtnRetry checks
        /// them against the player's stock.
        /// </summary>
        private int         retryCostIndex = 0;
        private int         retryCost = 0;

        [SerializeField]
        private GameObject predatorRadarInfo = null;
        /// <summary>
        /// Pooled notice spawned on the fail panel; DespawnPartnerNotice returns it to the pool.
        /// </summary>
        private Transform   partnerNotice = null;

        /// <summary>
        /// Picks the success or fail branch in every later step, including whether GoRestart
        /// despawns marks and which restart flag it passes.
        /// </summary>
        private bool        isSuccess = false;
        /// <summary>
        /// Toggled by OnBtnEnjoy. When true, SetEnjoy hides the info panels, marks, buttons and top
        /// bar.
        /// </summary>
        [HideInInspector]
        public bool         isEnjoy = false;
        /// <summary>
        /// Rank from the row whose nickname matches the player in the last Master Cup response; it
        /// keeps its previous value if no row matches.
        /// </summary>
        private int         myMasterCupRanking = 0;
        /// <summary>
        /// Drop rewards merged by item index. The list is public, and the reward popup is handed
        /// this component in its parameters.
        /// </summary>
        public List<LandingDropItemInfo>    landingDropItemList;

        /// <summary>
        /// Text, popup type and coin amount for the fish-handling popup. The three PopupResult
        /// methods write them and OpenLandingFishHandleResult reads them after the mission check.
        /// </summary>
        private string                  fishHandleResult_info = null;
        private string                  fishHandleResult_title = null;
        private eLandingFishHandleType  landingFishHandleType;
        private int                     fishHandleResult_getCoin = 0;

        /// <summary>
        /// Percent reduction for each eStagePenaltyType value. Zero means no penalty, and any
        /// positive value turns the matching label red.
        /// </summary>
        private int[]                   stagePenaltyRate;


        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();

            // One slot per penalty kind, all starting at zero.
            stagePenaltyRate = new int[(int)eStagePenaltyType.Max];
        }

        /// <summary>
        /// Wires the owner on the first call only, and hides the panel on every call; a later call
        /// with another owner keeps the first one.
        /// </summary>
        public void Init(FF_InGame_Ui _inGame)
        {
            if (inGame == null)
            {
                inGame = _inGame;

                // Room for four pooled marks from CreateMark.
                markTrans = new Transform[4];
                landingDropItemList = new List<LandingDropItemInfo>();
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Stores the outcome and reports it to the server. When the app is not connected, nothing
        /// is sent and no panel is scheduled.
        /// </summary>
        public void SetResult(bool _isSuccess)
        {
            isSuccess = _isSuccess;

            // Read before the request so the partner's level and index are known in the callbacks.
            partnerDataInfo = GameIoc.PartnerViewModel.GetSelectedPartner();

            if (BF_App.Instance.IsConnectServer())
            {
                if (isSuccess == true)
                {
                    // In tutorial chapter 3 the tutorial condition is advanced instead of sending
                    // a server request, and this method does not reach OnCompleteFishingResult.
                    if (TutorialManager.Instance.isTutorial == true &&
                        TutorialManager.Instance.nowChapterIndex == 3)
                    {
                        TutorialManager.Instance.CheckTutorialCondition(eTutorialNextConditionType.InGame_Success);
                    }
                    else
                    {
                        DorteTor.Service.FishingSuccService service = DorteTor.Service.FishingSuccService.Spawn();

                        // Master Cup scoring takes the dealt damage as an int and the fight time
                        // in milliseconds; a fightingTime of 12.5 seconds becomes 12500.
                        if (BF_DataManager.Instance.inGameType == BF_Enum.eInGameType.MasterCup)
                        {
                            service.Context.fish_deal = (int)inGame.totalFishDamage;
                            service.Context.fgt_dur = (int)(inGame.fightingTime * 1000f);
                        }
                    
                        service.Request().OnSuccess((context) => CallBackServerFishingSucc(context) );
                    }
                }
                else
                {
                    if (TutorialManager.Instance.isTutorial == true &&
                        TutorialManager.Instance.nowChapterIndex == 3)
                    {
                        TutorialManager.Instance.CheckTutorialCondition(eTutorialNextConditionType.InGame_Fail);
                    }
                    else
                    {
                        DorteTor.Service.FishingFailService service = DorteTor.Service.FishingFailService.Spawn();
                        // The fail report sends the predator flag as 1 or 0, plus the fish's
                        // remaining hp.
                        service.Context.predator_seen = BF_DataManager.Instance.fishData.isPredator ? 1 : 0;
                        service.Context.remain_hp = BF_DataManager.Instance.fishData.remainFishHp;
                        service.Request().OnSuccess((context) =>
                        {
                            // Retry count and predator rate are stored only when the response
                            // includes them, and before the result panel is scheduled.
                            if (context.retry_info != null)
                            {
                                BF_DataManager.Instance.playerData.SetRetryCount(inGame.tbStage.Index, context.retry_info.count);
                            }
                            if (context.predator_rate != null)
                            {
                                BF_DataManager.Instance.playerData.SetRadarRate(inGame.tbStage.Index, context.predator_rate);
                            }
                            OnCompleteFishingResult();
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Applies the success response. It refreshes the player, works out penalty rates, stores
        /// records and drops for Stage or rankings for Master Cup, then schedules the result panel.
        /// </summary>
        private void CallBackServerFishingSucc(DorteTor.Service.FishingSuccService.ResponseContext res)
        {
            // Read before UpdatePlayer so InvokeResult can compare it with the updated level.
            oldPlayerLevel = BF_DataManager.Instance.playerData.PlayerLevel.Value;

            PlayerViewModel playerViewModel = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
            playerViewModel.UpdatePlayer(res.player);


            // Cleared first so an earlier catch's penalty does not carry over to a catch with
            // none.
            for(int i=0; i<stagePenaltyRate.Length; ++i)
            {
                stagePenaltyRate[i] = 0;
            }

            // Penalties apply only when the player's level before this catch is above the tier's
            // penalty level. Example: penalty level 10 and old level 25 give 15, and the first
            // table row with MinLevel <= 15 <= MaxLevel supplies all six rates.
            int minStageLevel = TableData.Instance.GetTier(inGame.tbStage.TierMatch).StagePenaltyLevel;
            
            if(minStageLevel < oldPlayerLevel)
            {
                List<tb_StagePenality> tbStagePenality = TableData.Instance.GetStagePenalityRaw().Values.ToList();
                int penalityLevel = oldPlayerLevel - minStageLevel;

                for(int i=0; i<tbStagePenality.Count; ++i)
                {
                    if(tbStagePenality[i].MinLevel <= penalityLevel && penalityLevel <= tbStagePenality[i].MaxLevel)
                    {
                        // These indices follow the member order of eStagePenaltyType, so
                        // reordering the enum changes which label gets which rate.
                        stagePenaltyRate[0] = tbStagePenality[i].CoinDec;
                        stagePenaltyRate[1] = tbStagePenality[i].XpDec;
                        stagePenaltyRate[2] = tbStagePenality[i].RankpointDec;
                        stagePenaltyRate[3] = tbStagePenality[i].FightingAffectionDec;
                        stagePenaltyRate[4] = tbStagePenality[i].FishPresentAffectionDec;
                        stagePenaltyRate[5] = tbStagePenality[i].FishbowlPointDec;


                        break;
                    }
                }
            }


            isNew = res.player_biting_is_new;
            isBest = res.player_biting_is_best;
            afterLandingInfo = null;

            // Emptied for each catch so the previous result's drops are not shown again.
            landingDropItemList.Clear();

            // Records, drops, partner experience and after-landing prices are filled only for
            // Stage. InvokeResult's Stage branch reads afterLandingInfo, which stays null in any
            // other mode.
            if (BF_DataManager.Instance.inGameType == BF_Enum.eInGameType.Stage)
            {
                SetDropItem(res);

                worldRecordInfo.SetData(res.world_record);
                worldRecordPlayerImageUrl = res.world_record.pf_img;

                friendRecordInfo.SetData(res.friend_record);
                friendPlayerImageUrl = res.friend_record.pf_img;

                playerRecordeFishSize = res.player_max_length;
            
                // Partner level read before UpdatePartnerInfo applies the new status, so
                // CheckPartnerLevelUp can see a rise.
                oldPartnerLevel = partnerDataInfo.Level;
                gainPartnerExp = res.partner_exp;
                GameIoc.PartnerViewModel.UpdatePartnerInfo(res.partner_status);

                afterLandingInfo = res.after_landing;

                BF_DataManager.Instance.playerData.SetRadarRate(inGame.tbStage.Index, res.predator_rate);

                if (res.sudden_mission_active)
                {
                    BF_DataManager.Instance.missionData.SetMissionDataInfo(res.sudden_mission, inGame.tbStage.Index);
                }
            }
            else if (BF_DataManager.Instance.inGameType == BF_Enum.eInGameType.MasterCup)
            {
                GameIoc.MasterCupViewModel.masterCupRankingForInGame = res.mc_rankings;
                worldRecordInfo.SetDataMasterCup(res.mc_ranking_wr);

                // With no rankings the friend slot is cleared. Otherwise the player's own row is
                // found by nickname, and the loop stops at the first match.
                if(res.mc_rankings == null || res.mc_rankings.Count == 0)
                {
                    friendRecordInfo.SetDataMasterCup(null);
                }
                else
                {
                    for(int i=0; i<res.mc_rankings.Count; ++i)
                    {
                       if(string.Equals(res.mc_rankings[i].nickname, BF_DataManager.Instance.playerData.nickName))
                        {
                            friendRecordInfo.SetDataMasterCup(res.mc_rankings[i]);
                            myMasterCupRanking = res.mc_rankings[i].rank;

                            // For the UFF cup the kept max score only goes up, never down.
                            if(BF_DataManager.Instance.masterCupType == BF_Enum.eMasterCupType.UFF && inGame.masterCupInfo.maxScore < res.mc_rankings[i].score)
                            {
                                inGame.masterCupInfo.maxScore = res.mc_rankings[i].score;
                            }

                            break;
                        }
                    }
                }
            }

            OnCompleteFishingResult();
        }

        /// <summary>
        /// Adds each dropped item to the matching view model, and merges every drop, currency and
        /// gift into landingDropItemList by item index.
        /// </summary>
        private void SetDropItem(DorteTor.Service.FishingSuccService.ResponseContext res)
        {
            int itemIndex = 0;
            int itemCount = 0;

            if (res.drop_items != null)
            {
                for (int i = 0; i < res.drop_items.Count; ++i)
                {
                    InventoryViewModel invenViewModel = GameIoc.ViewModel.GetInstance<InventoryViewModel>();
                    invenViewModel.AddItem(res.drop_items[i]);

                    itemIndex = res.drop_items[i].item_idx;
                    itemCount = res.drop_items[i].count;

                    SetDropItemData(itemIndex, itemCount);
                }
            }

            if (res.drop_partner_invens != null)
            {
                for (int i = 0; i < res.drop_partner_invens.Count; ++i)
                {
                    PartnerViewModel partnerViewModel = GameIoc.ViewModel.GetInstance<PartnerViewModel>();
                    partnerViewModel.AddItem(res.drop_partner_invens[i], true);

                    itemIndex = res.drop_partner_invens[i].item_idx;
                    itemCount = res.drop_partner_invens[i].count;

                    SetDropItemData(itemIndex, itemCount);
                }
            }
            
            // Each currency with a positive amount is listed under its own fixed item index; zero
            // or negative amounts are skipped.
            if (res.drop_currencies != null)
            {
                if (0 < res.drop_currencies.coin)
                {
                    itemIndex = 6101;
                    itemCount = res.drop_currencies.coin;
                    SetDropItemData(itemIndex, itemCount);
                }
                if (0 < res.drop_currencies.coral)
                {
                    itemIndex = 6201;
                    itemCount = res.drop_currencies.coral;
                    SetDropItemData(itemIndex, itemCount);
                }
                if (0 < res.drop_currencies.pearl)
                {
                    itemIndex = 6301;
                    itemCount = res.drop_currencies.pearl;
                    SetDropItemData(itemIndex, itemCount);
                }
                if (0 < res.drop_currencies.hook)
                {
                    itemIndex = 6001;
                    itemCount = res.drop_currencies.hook;
                    SetDropItemData(itemIndex, itemCount);
                }
            }

            if(res.drop_gifts != null)
            {
                for(int i=0; i<res.drop_gifts.Count; ++i)
                {
                    itemIndex = res.drop_gifts[i].item_idx;
                    itemCount = res.drop_gifts[i].item_count;
                    SetDropItemData(itemIndex, itemCount);
                }
            }

            // Adds at most one mission reward: the first performed mission whose group is in the
            // mission item table gives one unit of that group's Attr1Value item, and the loop
            // stops.
            if(res.perform_missions != null)
            {
                List<tb_MissionItem> tbMissionItem = TableData.Instance.GetMissionItemRaw().Values.ToList();

                foreach(DorteTor.Service.Param.Mission mission in res.perform_missions)
                {
                    tb_MissionItem findItem = tbMissionItem.Find(x => x.MissionGroupIndex == mission.group_idx);
                    if(findItem != null)
                    {
                        itemIndex = TableData.Instance.GetMissionGroup(mission.group_idx).Attr1Value;
                        itemCount = 1;
                        SetDropItemData(itemIndex, itemCount);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Merges by item index: adding index 100 with count 2 and then with count 3 leaves one
        /// entry with count 5.
        /// </summary>
        private void SetDropItemData(int _itemIndex, int _count)
        {
            LandingDropItemInfo itemInfo = landingDropItemList.Find(x => x.dropItemIndex == _itemIndex);

            if (itemInfo == null)
            {
                landingDropItemList.Add(new LandingDropItemInfo(_itemIndex, _count));
            }
            else
            {
                itemInfo.dropItemCount += _count;
            }
        }


        /// <summary>
        /// Updates the stage's predator radar fail count, resetting it on success and incrementing
        /// it on fail. The panel then appears after 0 seconds on success or 1 second on fail.
        /// </summary>
        private void OnCompleteFishingResult()
        {
            float time = 0f;

            if (isSuccess)
            {
                if (BF_DataManager.Instance.inGameType == BF_Enum.eInGameType.Stage)
                {
                    BF_DataManager.Instance.playerData.ResetPredatorRadarFailCount(inGame.tbStage.Index);
                }
            }
            else
            {
                if (BF_DataManager.Instance.inGameType == BF_Enum.eInGameType.Stage)
                {
                    BF_DataManager.Instance.playerData.AddPredatorRadarFailCount(inGame.tbStage.Index);
                }

                time = 1f;
            }

            // Invoke finds the method by its name string, so renaming InvokeResult breaks this
            // call without a compile error.
            Invoke("InvokeResult", time);
        }

        /// <summary>
        /// Builds the visible panel from fields the server callbacks set. On success it starts the
        /// mark animation and the reward popup chain; on fail it shows the retry panel for Stage or
        /// a message popup for Master Cup.
        /// </summary>
        private void InvokeResult()
        {
            gameObject.SetActive(true);

            BF_UiManager.Instance.topInfo.SetActive(true);
            SetViewMark(false);

            tbFish = BF_DataManager.Instance.fishData.GetTbFish();
            popupFail.SetActive(false);
            popupSuccess.SetActive(false);

            if (isSuccess == true)
            {
                popupSuccess.SetActive(true);

                if (BF_App.Instance.IsConnectServer())
                {
                    fishSize = BF_DataManager.Instance.fishData.serverBitingFishSize;
                    fishCoin = BF_DataManager.Instance.fishData.serverBitingFishCoin;
                    fishExp = BF_DataManager.Instance.fishData.serverBitingFishExp;
                }

                // The boss and predator marks come from the fish table.
                isBoss = tbFish.IsBoss();
                isPredator = tbFish.IsPredator();
                // Reset here, so the mission mark is skipped for this result.
                isMission = false;

                StartCoroutine(CreateMark());

                Labels["fish_name_landing"].text = tbFish.GetName();
                Labels["fish_length_label"].text = string.Format("{0:F2}", BF_Util.ConvertUnitFishSize(fishSize));
                Labels["fish_cm_label"].text = BF_DataManager.Instance.distanceUnitType.ToString();
                Labels["fish_ponit_label"].text = tbFish.RankPoint.ToString();
                // Red when a rank point penalty applies.
                Labels["fish_ponit_label"].color = GetStagePenaltyColor(eStagePenaltyType.RankingPoint);
                // Rank points and their icon are hidden in Master Cup games.
                Labels["fish_ponit_label"].gameObject.SetActive(BF_DataManager.Instance.inGameType != BF_Enum.eInGameType.MasterCup);
                Sprites["icon_fish_ponit"].gameObject.SetActive(BF_DataManager.Instance.inGameType != BF_Enum.eInGameType.MasterCup);

                resultStageObj.SetActive(false);
                resultMasterCupObj.SetActive(false);

                if(BF_DataManager.Instance.inGameType == BF_Enum.eInGameType.Stage)
                {
                    resultStageObj.SetActive(true);

                    int penalityRate = 0;

                    Labels["Text_ResultValueXp"].text = fishExp.ToString();

                    // Example: an Xp rate of 20 shows "(-20%)" next to the experience value; with
                    // no penalty the label is hidden.
                    penalityRate = stagePenaltyRate[(int)eStagePenaltyType.Xp];
                    Labels["Text_ResultValueXpPenalty"].gameObject.SetActive(0 < penalityRate);
                    if(0 < penalityRate)
                    {
                        Labels["Text_ResultValueXpPenalty"].text = string.Format("({0}%)", -(stagePenaltyRate[(int)eStagePenaltyType.Xp]));

                        var myRectTransform2 = Labels["Text_ResultValueXpPenalty"].transform.parent.GetComponent<RectTransform>();
                        // Rebuilt right away so the parent layout resizes to the new text within
                        // this frame.
                        LayoutRebuilder.ForceRebuildLayoutImmediate(myRectTransform2);
                    }

                    Labels["Text_ResultValuePartner"].text = gainPartnerExp.ToString();

                    penalityRate = stagePenaltyRate[(int)eStagePenaltyType.FightingAffection];
                    Labels["Text_ResultValuePartnerPenalty"].gameObject.SetActive(0 < penalityRate);
                    if (0 < penalityRate)
                    {
                        Labels["Text_ResultValuePartnerPenalty"].text = string.Format("({0}%)", -(stagePenaltyRate[(int)eStagePenaltyType.FightingAffection]));

                        var myRectTransform2 = Labels["Text_ResultValuePartnerPenalty"].transform.parent.GetComponent<RectTransform>();
                        LayoutRebuilder.ForceRebuildLayoutImmediate(myRectTransform2);
                    }
                
                    Labels["Text_ResultValueSellPrice"].text = afterLandingInfo.coin.ToString();
                    Labels["Text_ResultValueSellPrice"].color = GetStagePenaltyColor(eStagePenaltyType.Coin);

                    var myRectTransform = Labels["Text_ResultValueSellPrice"].transform.parent.GetComponent<RectTransform>();
                    LayoutRebuilder.ForceRebuildLayoutImmediate(myRectTransform);

                    FishTankViewModel fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
                    int maxGrowthCurrencyType = fishTankViewModel.GetFishMaxGrowthCurrencyType(tbFish.Index);
                    // The fish tank view model derives the max growth price from the server's max
                    // growth coin, and the price is shown with the icon for the currency type it
                    // returns.
                    int maxGrowthPrice = fishTankViewModel.GetFishMaxGrowthCurrencyPrice(tbFish.Index, afterLandingInfo.max_growth_coin);
                    maxPriceIcon.spriteName = ResourceHelper.ItemSpriteName(0, maxGrowthCurrencyType);
                    Labels["Text_ResultValueMax"].text = maxGrowthPrice.ToString();
                    Labels["Text_ResultValueMax"].color = GetStagePenaltyColor(eStagePenaltyType.Coin);

                    var myRectTransform1 = Labels["Text_ResultValueMax"].transform.parent.GetComponent<RectTransform>();
                    LayoutRebuilder.ForceRebuildLayoutImmediate(myRectTransform1);

                    Labels["Text_ResultValueGift"].text = afterLandingInfo.present_partner_exp.ToString();
                    Labels["Text_ResultValueGift"].color = GetStagePenaltyColor(eStagePenaltyType.FishPresentAffection);

                    var myRectTransform3 = Labels["Text_ResultValueGift"].transform.parent.GetComponent<RectTransform>();
                    LayoutRebuilder.ForceRebuildLayoutImmediate(myRectTransform3);
                }
                else
                {
                    resultMasterCupObj.SetActive(true);

                    string title1 = string.Empty;
                    string title1Value = string.Empty;

                    string title2 = string.Empty;
                    string title2Value = string.Empty;


                    title1 = BF_Localization.Instance.GetText("MasterCup_Result_Rank", eTextCategory.MasterCup);
                    title1Value = myMasterCupRanking.ToString();


                    // The second result row depends on the cup type: dealt damage as an int, fish
                    // size with the distance unit, or fight time with two decimals. For any other
                    // type it stays empty.
                    switch(BF_DataManager.Instance.masterCupType)
                    {
                        case BF_Enum.eMasterCupType.UFF:
                            title2 = BF_Localization.Instance.GetText("MasterCup_Result_Dmg", eTextCategory.MasterCup);
                            title2Value = ((int)inGame.totalFishDamage).ToString();
                            break;

                        case BF_Enum.eMasterCupType.BIG_FISH:
                            title2 = BF_Localization.Instance.GetText("MasterCup_Result_Size", eTextCategory.MasterCup);
                            title2Value = string.Format("{0:F2}{1}", BF_Util.ConvertUnitFishSize(fishSize), BF_DataManager.Instance.distanceUnitType.ToString());
                            break;

                        case BF_Enum.eMasterCupType.TIME_ATTACK:
                            title2 = BF_Localization.Instance.GetText("MasterCup_Result_Time", eTextCategory.MasterCup);
                            title2Value = string.Format("{0:F2}", inGame.fightingTime);
                            break;
                    }


                    Labels["Text_ResultName1"].text = title1;
                    Labels["Text_ResultValue1"].text = title1Value;
                    Labels["Text_ResultName2"].text = title2;
                    Labels["Text_ResultValue2"].text = title2Value;
                }

                worldRecordInfo.SetPlayerImage(worldRecordPlayerImageUrl);

                friendRecordInfo.SetMyImage();
                Labels["my_length_label"].text = string.Format("{0:F2}", BF_Util.ConvertUnitFishSize(playerRecordeFishSize));
                Labels["my_sizeUnit"].text = BF_DataManager.Instance.distanceUnitType.ToString();

                // One icon per rarity step: rarity 3 with five icons turns on the first three and
                // hides the rest.
                for (int i = 0; i < successRarityIcon.Length; ++i)
                {
                    if (i < tbFish.Rarity)
                    {
                        successRarityIcon[i].SetActive(true);
                    }
                    else
                    {
                        successRarityIcon[i].SetActive(false);
                    }
                }

                // Each new result starts with all panels visible.
                isEnjoy = false;
                SetEnjoy();

                // In auto play the fish goes into the tank after the configured delay, called by
                // method name.
                if (BF_DataManager.Instance.CheckAutoPlay())
                {
                    Invoke("OnBtnContainFishTank", BF_App.Instance.GetGlobal(BF_Enum.eGlobal.AUTO_LANDING_CLOSE_TIME));
                }

                int newPlayerLevel = BF_DataManager.Instance.playerData.PlayerLevel.Value;

                // The reward chain runs after the player level-up popup closes, or at once when
                // the level did not rise.
                if(oldPlayerLevel < newPlayerLevel)
                {
                    BF_PopupManager.PopupPlayerLevelUp(oldPlayerLevel, CheckLandingReward);
                }
                else
                {
                    CheckLandingReward();
                }
            }
            else
            {
                // The fail path starts by clearing the in-game partner notice before its own
                // notice is spawned.
                inGame.DespawnInGamePartnerNotice();

                switch (BF_DataManager.Instance.inGameType)
                {
                    case BF_Enum.eInGameType.Stage:
                        popupFail.SetActive(true);

                        Labels["fish_name_fail"].text = tbFish.GetName();

                        for (int i = 0; i < failRarityIcon.Length; ++i)
                        {
                            if (i < tbFish.Rarity)
                            {
                                failRarityIcon[i].SetActive(true);
                            }
                            else
                            {
                                failRarityIcon[i].SetActive(false);
                            }
                        }

                        tb_Retry tbRetry = TableData.Instance.GetRetry(tbFish.RetryType);
                        int retryCount = BF_DataManager.Instance.playerData.GetRetryCount(inGame.tbStage.Index);
                        // The retry count is clamped to the last cost slot. With three costs,
                        // counts 0, 1 and 2 pick slots 0 to 2, and count 5 still picks slot 2.
                        int costIdx = (tbRetry.CostIndex.Length - 1) < retryCount ? (tbRetry.CostIndex.Length - 1) : retryCount;
                        retryCostIndex = tbRetry.CostIndex[costIdx];
                        iconRetryCost.spriteName = ResourceHelper.ItemSpriteName(retryCostIndex);
                        retryCost = tbRetry.CostCount[costIdx];
                        Labels["Text_retry_cost_count"].text = string.Format("{0}", retryCost);

                        inGame.retryFishContainer.SetRetryFish();

                        // Radar info shows when a predator is reserved or this fish is one.
                        bool isActivePredatorRadar = (BF_DataManager.Instance.fishData.IsReservePredator || BF_DataManager.Instance.fishData.isPredator);
                        predatorRadarInfo.SetActive(isActivePredatorRadar);

                        SetPartnerNotice(isActivePredatorRadar);

                        // Auto play restarts after the configured delay instead of waiting for a
                        // button.
                        if (BF_DataManager.Instance.CheckAutoPlay())
                        {
                            Invoke("GoRestart", BF_App.Instance.GetGlobal(BF_Enum.eGlobal.AUTO_RETRY_CLOSE_TIME));
                        }

                        break;

                    case BF_Enum.eInGameType.MasterCup:

                        string msgFail = BF_Localization.Instance.GetText("MasterCup_Ingame_Fail", eTextCategory.MasterCup);
                        BF_PopupManager.Open(ePopupType.ButtonType0, msgFail, string.Empty, GoRestart);

                        break;
                }
            }
        }

        /// <summary>
        /// Red for any reward kind with a positive penalty rate, white otherwise.
        /// </summary>
        private Color GetStagePenaltyColor(eStagePenaltyType _stagePenaltyType)
        {
            return (0 < stagePenaltyRate[(int)_stagePenaltyType]) ? Color.red : Color.white;
        }

        /// <summary>
        /// Spawns a pooled notice under the fail panel. Its text key is built from the selected
        /// partner's index, so partner 3 uses InGame_PartnerNotice_Retry_3.
        /// </summary>
        private void SetPartnerNotice(bool _isActivePredatorRadar)
        {
            partnerNotice = BF_PoolManager.Instance.SpawnUi(BF_PoolManager.ePoolMgrCategory.Ui, "PartnerNotice");
            partnerNotice.SetParent(partnerNoticeParent);

            string msg = string.Empty;
            int partnerIndex = partnerDataInfo.PartnerIndex;
            msg = BF_Localization.Instance.GetText(string.Format("InGame_PartnerNotice_Retry_{0}", partnerIndex), eTextCategory.InGame);
            
            partnerNotice.GetComponent<FF_InGame_PartnerNotice>().Open(msg, 0, 0);
        }

        /// <summary>
        /// The bool cast checks that the Unity object still exists. The field is then cleared, so a
        /// second call does nothing.
        /// </summary>
        private void DespawnPartnerNotice()
        {
            if ((bool)partnerNotice)
            {
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Ui, partnerNotice);
                partnerNotice = null;
            }
        }

        /// <summary>
        /// Starts the reward popups only when connected and something dropped; ViewLandingReward
        /// runs when the effect popup confirms.
        /// </summary>
        private void CheckLandingReward()
        {
            if(BF_App.Instance.IsConnectServer() && 0 < landingDropItemList.Count)
            {
                Parameters param = FlowNavigationHelper.SpawnParam();
                param["did_ok"] = new System.Action(ViewLandingReward);
                FlowNavigationHelper.PushPopup(ePopupUi.Popup_LandingReward_Effect, param);
            }
        }

        /// <summary>
        /// Second step of the reward chain. It hands this component to the popup and checks the
        /// partner level when the popup confirms.
        /// </summary>
        private void ViewLandingReward()
        {
            Parameters param = FlowNavigationHelper.SpawnParam();
            param["ff_ingame_fishingresult"] = this;
            param["did_ok"] = new System.Action(CheckPartnerLevelUp);
            FlowNavigationHelper.PushPopup(ePopupUi.Popup_LandingReward, param);
        }

        /// <summary>
        /// Shows, in order, the new, record, boss, predator and mission marks that apply, each with
        /// a sound, stacked downward by markGapY and spaced by markGapTime. index counts only the
        /// marks shown, so with isNew false and isBest true, the record mark takes the top slot.
        /// </summary>
        private IEnumerator CreateMark()
        {
            SetViewMark(true);

            int index = 0;
            string info = string.Empty;

            if (isNew == true)
            {
                BF_Sound.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Mark);

                info = "new";
                markTrans[index] = BF_PoolManager.Instance.SpawnUi(BF_PoolManager.ePoolMgrCategory.Ui, "InGame_Result_Mark");
                markTrans[index].SetParent(markParent);
                markTrans[index].localScale = Vector3.one;
                markTrans[index].GetComponent<InGame_Result_Mark>().Init(info);
                markTrans[index].localPosition = new Vector3(0f, index * markGapY, 0f);
                ++index;
                yield return new WaitForSeconds(markGapTime);
            }

            if (isBest == true)
            {
                BF_Sound.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Mark);

                info = "new r.";
                markTrans[index] = BF_PoolManager.Instance.SpawnUi(BF_PoolManager.ePoolMgrCategory.Ui, "InGame_Result_Mark");
                markTrans[index].SetParent(markParent);
                markTrans[index].localScale = Vector3.one;
                markTrans[index].GetComponent<InGame_Result_Mark>().Init(info);
                markTrans[index].localPosition = new Vector3(0f, index * markGapY, 0f);
                ++index;
                yield return new WaitForSeconds(markGapTime);
            }

            if (isBoss == true)
            {
                BF_Sound.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Mark);

                info = "boss";
                markTrans[index] = BF_PoolManager.Instance.SpawnUi(BF_PoolManager.ePoolMgrCategory.Ui, "InGame_Result_Mark");
                markTrans[index].SetParent(markParent);
                markTrans[index].localScale = Vector3.one;
                markTrans[index].GetComponent<InGame_Result_Mark>().Init(info);
                markTrans[index].localPosition = new Vector3(0f, index * markGapY, 0f);
                ++index;
                yield return new WaitForSeconds(markGapTime);
            }

            if (isPredator == true)
            {
                BF_Sound.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Mark);

                info = "predt";
                markTrans[index] = BF_PoolManager.Instance.SpawnUi(BF_PoolManager.ePoolMgrCategory.Ui, "InGame_Result_Mark");
                markTrans[index].SetParent(markParent);
                markTrans[index].localScale = Vector3.one;
                markTrans[index].GetComponent<InGame_Result_Mark>().Init(info);
                markTrans[index].localPosition = new Vector3(0f, index * markGapY, 0f);
                ++index;
                yield return new WaitForSeconds(markGapTime);
            }

            // No wait follows the last mark.
            if (isMission == true)
            {
                BF_Sound.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Mark);

                info = "mission";
                markTrans[index] = BF_PoolManager.Instance.SpawnUi(BF_PoolManager.ePoolMgrCategory.Ui, "InGame_Result_Mark");
                markTrans[index].SetParent(markParent);
                markTrans[index].localScale = Vector3.one;
                markTrans[index].GetComponent<InGame_Result_Mark>().Init(info);
                markTrans[index].localPosition = new Vector3(0f, index * markGapY, 0f);
            }
        }

        private void SetViewMark(bool _isView)
        {
            markParent.gameObject.SetActive(_isView);
        }

        /// <summary>
        /// One flag drives every panel. Enjoy mode hides the fish info, records, results, marks,
        /// buttons and top bar, and swaps the on and off icons.
        /// </summary>
        private void SetEnjoy()
        {
            Sprites["Icon_enjoyOn"].gameObject.SetActive(isEnjoy == false);
            Sprites["Icon_enjoyOff"].gameObject.SetActive(isEnjoy == true);
            fishInfo.SetActive(isEnjoy == false);
            recordInfo.SetActive(isEnjoy == false);
            resultObj.SetActive(isEnjoy == false);
            SetViewMark(isEnjoy == false);
            resultButtons.SetActive(isEnjoy == false);
            BF_UiManager.Instance.topInfo.SetActive(isEnjoy == false);
        }

        /// <summary>
        /// Checks the player's stock of the retry cost item the fail panel chose. Too few shows a
        /// lack message with the item's name; enough asks for confirmation before CallBackRetry.
        /// </summary>
        public void OnBtnRetry()
        {
            int playerHaveRetryItem = GameIoc.PlayerViewModel.GetConsumeItemCount(retryCostIndex);

            if (playerHaveRetryItem < retryCost)
            {
                string lackMsg = BF_Localization.Instance.GetText("Common_Lack", eTextCategory.Common);
                string msg = string.Format(lackMsg, BF_App.Instance.GetConsumeItemName(retryCostIndex));
                BF_PopupManager.Open(ePopupType.ButtonType1, msg, string.Empty);
            }
            else
            {
                string msg = BF_Localization.Instance.GetText("InGame_Popup_Retry", eTextCategory.InGame);
                BF_PopupManager.Open(ePopupType.ButtonType2, msg, string.Empty, CallBackRetry);
            }
        }

        /// <summary>
        /// Does nothing when offline. After the server accepts, the retry count and player are
        /// updated before the fight restarts.
        /// </summary>
        private void CallBackRetry()
        {
            if (BF_App.Instance.IsConnectServer())
            {
                DorteTor.Service.RetryFishingService service = DorteTor.Service.RetryFishingService.Spawn();
                service.Context.stage_idx = inGame.tbStage.Index;
                service.Request().OnSuccess((context) => 
                {
                    BF_DataManager.Instance.playerData.SetRetryCount(inGame.tbStage.Index, context.retry_info.count);

                    PlayerViewModel playerViewModel = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
                    playerViewModel.UpdatePlayer(context.player);

                    OnCompleteRetry();
                });
            }
        }

        /// <summary>
        /// Clears the retry fish and the notice, hides the panel, and restarts in cast ready state
        /// with both flags true.
        /// </summary>
        private void OnCompleteRetry()
        {
            inGame.retryFishContainer.DestroyFish();
            DespawnPartnerNotice();

            gameObject.SetActive(false);
            inGame.Restart(eInGameStatus.Cast_ready, true, true);
        }

        /// <summary>
        /// Tells the server the retry has ended, then restarts; offline the button only plays a
        /// sound.
        /// </summary>
        public void OnBtnGiveUp()
        {
            BF_Sound.Instance.PlayUiButtonSound();

            if (BF_App.Instance.IsConnectServer())
            {
                DorteTor.Service.RetryFishingEndService service = DorteTor.Service.RetryFishingEndService.Spawn();
                service.Context.stage_idx = inGame.tbStage.Index;
                service.Request().OnSuccess((context) => GoRestart() );
            }
        }

        public void OnBtnRestart()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            GoRestart();
        }

        /// <summary>
        /// Common exit from the result. For Stage it zeroes the retry count and clears the retry
        /// fish and notice. Marks go back to the pool only after a success, and the restart flag is
        /// true after a fail and false after a success.
        /// </summary>
        public void GoRestart()
        {
            if (BF_DataManager.Instance.inGameType == BF_Enum.eInGameType.Stage)
            {
                BF_DataManager.Instance.playerData.SetRetryCount(inGame.tbStage.Index, 0);
                inGame.retryFishContainer.DestroyFish();
                DespawnPartnerNotice();
            }

            if (isSuccess)
            {
                DespawnAllMark();
            }

            inGame.npc.CancelInvoke(); 
            
            gameObject.SetActive(false);
            inGame.Restart(eInGameStatus.Cast_ready, !isSuccess, false);
        }

        /// <summary>
        /// Sells the caught fish. When connected the player comes from the response; offline
        /// fishCoin is added locally. Both paths then pass through the mission check to the handle
        /// popup.
        /// </summary>
        public void OnBtnSellFish()
        {
            BF_Sound.Instance.PlayUiButtonSound();

            if (BF_App.Instance.IsConnectServer())
            {
                DorteTor.Service.CaughtFishSellService service = DorteTor.Service.CaughtFishSellService.Spawn();
                service.Request().OnSuccess((context) =>
                {
                    PlayerViewModel playerViewModel = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
                    playerViewModel.UpdatePlayer(context.player);
                    PopupResultSellFish();
                }).OnError((context) => ErrorConnectServer(context.code));
            }
            else
            {
                GameIoc.PlayerViewModel.AddCoin(fishCoin);
                PopupResultSellFish();
            }
        }

        /// <summary>
        /// Stores the sell outcome for the handle popup, with fishCoin as the coin amount shown.
        /// </summary>
        private void PopupResultSellFish()
        {
            fishHandleResult_info = BF_Localization.Instance.GetText("InGame_PopupSellInfo", eTextCategory.InGame);
            fishHandleResult_title = string.Empty;
            landingFishHandleType = eLandingFishHandleType.Sell;
            fishHandleResult_getCoin = fishCoin;

            CheckStageMissionInfo();
        }

        /// <summary>
        /// Puts the fish in the tank through the server. There is no offline branch, and errors go
        /// to ErrorConnectServer.
        /// </summary>
        public void OnBtnContainFishTank()
        {
            BF_Sound.Instance.PlayUiButtonSound();

            FishTankViewModel fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
            DorteTor.Service.CaughtFishPutService service = DorteTor.Service.CaughtFishPutService.Spawn();
            service.Request().OnSuccess((context) =>
            {
                GameIoc.PlayerViewModel.UpdatePlayer(context.player);

                DorteTor.Service.Param.Fish fish = context.fish;
                fishTankViewModel.AddHaveFish(fish);

                PopupResultContainFish();
            }).OnError((context) => ErrorConnectServer(context.code));
        }

        /// <summary>
        /// Stores the tank outcome with no coin amount.
        /// </summary>
        private void PopupResultContainFish()
        {
            fishHandleResult_info = BF_Localization.Instance.GetText("InGame_PopupAddFishTankInfo", eTextCategory.InGame);
            fishHandleResult_title = string.Empty;
            landingFishHandleType = eLandingFishHandleType.Contain;
            fishHandleResult_getCoin = 0;

            CheckStageMissionInfo();
        }

        /// <summary>
        /// Gifts the fish to the selected partner, using the fish bowl found for that partner. The
        /// partner level is read before the new status is applied, so CheckPartnerLevelUp can
        /// detect a rise.
        /// </summary>
        public void OnBtnPartnerGift()
        {
            BF_Sound.Instance.PlayUiButtonSound();

            DorteTor.Service.PresentPartnerFishService service = DorteTor.Service.PresentPartnerFishService.Spawn();
            DorteTor.Service.PresentPartnerFishService.RequestContext req = service.Context;
            req.fishbowl_id = GameIoc.PartnerViewModel.GetFishBowlByPartnerIndex().FishBowlId;
            req.fish_idx = tbFish.Index;
            req.partner_idx = partnerDataInfo.PartnerIndex;

            service.Request().OnSuccess((context) =>
            {
                oldPartnerLevel = GameIoc.PartnerViewModel.GetSelectedPartner().Level;
                GameIoc.PartnerViewModel.UpdatePartnerInfo(context.partner_status);
                GameIoc.PartnerViewModel.ReplaceFishbowl(context.user_fishbowl);

                PopupResultPartnerGift();
            }).OnError((context) => ErrorConnectServer(context.code));
        }

        private void PopupResultPartnerGift()
        {
            string msg = BF_Localization.Instance.GetText("PartnerDescription_ItemGift", eTextCategory.Partner);
            int partnerIndex = partnerDataInfo.PartnerIndex;
            string partnerName = TableData.Instance.GetPartner(partnerIndex).GetName();
            string fishName = tbFish.GetName();

            // The localized message takes the partner name as {0} and the fish name as {1}.
            fishHandleResult_info = string.Format(msg, partnerName, fishName);
            fishHandleResult_title = string.Empty;
            landingFishHandleType = eLandingFishHandleType.Gift;
            fishHandleResult_getCoin = 0;

            CheckStageMissionInfo();
        }

        /// <summary>
        /// A sudden mission for this stage takes precedence over the stage's regular mission. If
        /// either exists, its info is refreshed from the server before the popup opens; with
        /// neither, the popup opens at once.
        /// </summary>
        private void CheckStageMissionInfo()
        {
            MissionDataInfo missionData = BF_DataManager.Instance.missionData.GetMissionDataInfoForSudden(inGame.tbStage.Index);

            if (missionData == null)
            {
                missionData = BF_DataManager.Instance.missionData.GetMissionDataInfoForNowStage(inGame.tbStage.Index);
            }

            if (missionData != null)
            {
                DorteTor.Service.MissionInfoService service = DorteTor.Service.MissionInfoService.Spawn();
                service.Context.mission_idx = missionData.missionIndex;
                service.Request().OnSuccess((context) => OnCompleteServerStageMissionInfo(context) );
            }
            else
            {
                OpenLandingFishHandleResult();
            }
        }

        private void OnCompleteServerStageMissionInfo(DorteTor.Service.MissionInfoService.ResponseContext res)
        {
            BF_DataManager.Instance.missionData.SetMissionDataInfo(res.mission, inGame.tbStage.Index);
            OpenLandingFishHandleResult();
        }

        /// <summary>
        /// The handle popup calls GoRestart when it finishes. The partner level check runs right
        /// after the popup opens, not after it closes.
        /// </summary>
        private void OpenLandingFishHandleResult()
        {
            BF_PopupManager.OpenLandingFishHandleResult(fishHandleResult_info, fishHandleResult_title, landingFishHandleType, fishHandleResult_getCoin, GoRestart);
            CheckPartnerLevelUp();
        }

        /// <summary>
        /// Shows the partner level-up popup once per rise, because oldPartnerLevel is moved up to
        /// the new level.
        /// </summary>
        private void CheckPartnerLevelUp()
        {
            int newLevel = GameIoc.PartnerViewModel.GetSelectedPartner().Level;
            if(oldPartnerLevel < newLevel)
            {
                BF_PopupManager.PopupPartnerLevelUp();
                oldPartnerLevel = newLevel;
            }
        }

        public void OnBtnEnjoy()
        {
            BF_Sound.Instance.PlayUiButtonSound();

            isEnjoy = !isEnjoy;
            SetEnjoy();
        }

        public void OnBtnShare()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            BF_App.Instance.ActiveShare(0);
        }

        private void DespawnAllMark()
        {
            for (int i = 0; i < markTrans.Length; ++i)
            {
                if (markTrans[i] != null)
                {
                    BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Ui, markTrans[i]);
                    markTrans[i] = null;
                }
            }
        }

        /// <summary>
        /// The fish-already-sent-to-aquarium error gets a notice popup whose confirm button reloads
        /// the fish list; any other code goes to the default network handler.
        /// </summary>
        private void ErrorConnectServer(int _resultCode)
        {
            DorteTor.Data.ProtocolResultCode codeResult = (DorteTor.Data.ProtocolResultCode)_resultCode;
            switch(codeResult)
            {
                case DorteTor.Data.ProtocolResultCode.ErrNetFishSendedToAquarium:

                    string title = BF_Localization.Instance.GetTextCommon("Common_Notify");
                    string msgDefault = BF_Localization.Instance.GetProtocolResult(_resultCode);

                    BasePopup popup = FlowNavigationHelper.PushSystem<BasePopup>("Popup");
                    popup.Open(ePopupType.ButtonType1, msgDefault, title, GetFishList);
                    break;

                default:
                    NetworkService.DefaultErrorHandler(_resultCode);
                    break;
            }
        }

        /// <summary>
        /// Replaces the local fish list with the server's by clearing it and refilling it, then
        /// leaves the result screen through GoRestart.
        /// </summary>
        private void GetFishList()
        {
            FishTankViewModel fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
            DorteTor.Service.FishListService fishListService = DorteTor.Service.FishListService.Spawn();
            fishListService.Context.aquarium_idx = 0;
            fishListService.Request().OnSuccess((context) =>
            {
                fishTankViewModel.ClearHaveFishList();
                fishTankViewModel.UpdateHaveFishes(context.fishes);
                GoRestart();
            });
        }

    }
}
