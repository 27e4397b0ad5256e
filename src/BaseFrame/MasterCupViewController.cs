/*
 * Runs the Master Cup screen. Show starts a server request through the view model, and when it
 * succeeds one unit object is built for each schedule entry under _content, with one unit selected
 * by status priority. SetMasterCupDetailInfo takes an index into the loaded schedule list, stores
 * it and fills the detail panel: fish, title, countdown, player standing, news line, button states
 * and rule text. Every button handler reads that stored index. Each handler starts a request
 * coroutine, and when all of its requests succeed it either opens a popup or, for entering, writes
 * the match setup into BF_DataManager and switches to the in-game scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DorteTor;
using DorteTor.Service;
using DorteTor.Data;

namespace BaseFrame
{
    public class MasterCupViewController : ViewController
    {
        /// <summary>
        /// Inspector-assigned references for the detail panel's texts, fish image and buttons.
        /// Awake wires the five buttons, and the detail methods rewrite the texts and button
        /// states.
        /// </summary>
        [System.Serializable]
        public class MasterCupInfo
        {
            public UnityEngine.UI.Text MasterCupName;
            public AtlasImage FishImage;
            public UnityEngine.UI.Text FishName;
            public UnityEngine.UI.Text RemainTime;
            public UnityEngine.UI.Button RewardBtn;
            public UnityEngine.UI.Button EnterBtn;
            public UnityEngine.UI.Button ResultBtn;
            public UnityEngine.UI.Button RankingViewBtn;
            public UnityEngine.UI.Button HelpBtn;
            public UnityEngine.UI.Text MentionInfo;
            public UnityEngine.UI.Text NewsInfo;
            public UnityEngine.UI.Text CupExplanation;
        }
        [UnityEngine.SerializeField] MasterCupInfo _info;
        [UnityEngine.SerializeField] UnityEngine.RectTransform _content;
        /// <summary>
        /// Template for one cup entry; SetMaseterCupUnitList instantiates one copy of it under
        /// _content for each schedule entry.
        /// </summary>
        [UnityEngine.SerializeField] UnityEngine.GameObject _marterCupUnitPrefeb;

        /// <summary>
        /// Taken from GameIoc in Init. It performs every server request, supplies the schedule list
        /// and receives the selected cup type.
        /// </summary>
        MasterCupViewModel _masterCupVm;
        /// <summary>
        /// Last action passed to RegisteredCallbackNonSelected; it is invoked at the moment a
        /// different action replaces it.
        /// </summary>
        System.Action _callbackNonSelect;
        /// <summary>
        /// Index into _mscScheduleDecs of the cup shown in the detail panel. It starts at 0,
        /// changes only in SetMasterCupDetailInfo, and all button handlers read it.
        /// </summary>
        int _currentArrayIndex;
        /// <summary>
        /// Schedule entries as last returned by the view model. Unit indices and _currentArrayIndex
        /// are positions in this list, so it is replaced only together with rebuilding the units in
        /// SetMaseterCupUnitList.
        /// </summary>
        List<MasterCupScheduleDesc> _mscScheduleDecs;
        /// <summary>
        /// Running countdown coroutine, kept so PlayerEntryTimeCheck can stop it before starting
        /// another; otherwise two coroutines could write RemainTime for different cups.
        /// </summary>
        IEnumerator _coPlayerEntryTime;

        #region Built-in
        /// <summary>
        /// Adding listeners here runs once per object, so repeated Show calls add no duplicate
        /// handlers. The list is created here so that Init can clear it.
        /// </summary>
        void Awake()
        {
            _info.RewardBtn.onClick.AddListener(ButtonReward);
            _info.EnterBtn.onClick.AddListener(ButtonEnterGame);
            _info.ResultBtn.onClick.AddListener(ButtonResult);
            _info.RankingViewBtn.onClick.AddListener(ButtonRankingView);
            _info.HelpBtn.onClick.AddListener(ButtonHelp);
            _mscScheduleDecs = new List<MasterCupScheduleDesc>();
        }

        /// <summary>
        /// Reapplies the top menu title when this view regains the foreground, since that title is
        /// shared and Hide clears it.
        /// </summary>
        public override void OnForeground(string closedName)
        {
            base.OnForeground(closedName);

            SetUiTitle();
        }

        void SetUiTitle()
        {
            BF_UiManager.Instance.topInfo.SetTopMenuTitle(BF_Localization.Instance.GetText("InGame_Menu_MasterCup", eTextCategory.InGame));
        }
        #endregion

        #region Implementations of ViewController
        /// <summary>
        /// Base Show runs first, then the tutorial check, then Init, which starts the asynchronous
        /// data load.
        /// </summary>
        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckContentsTutorial(9);

            Init();
        }

        /// <summary>
        /// Units from an earlier Show stay in place until the request succeeds, when
        /// SetMaseterCupUnitList destroys and rebuilds them; after a failed request they remain.
        /// </summary>
        void Init()
        {
            SetUiTitle();
            _masterCupVm = GameIoc.MasterCupViewModel;           
            _mscScheduleDecs.Clear();
            StartCoroutine(RequestMasterCupAllInfo());            
        }

        void SetMasterCupInfo()
        {
            SetMaseterCupUnitList();
            
        }

        /// <summary>
        /// Rebuilds the units and picks which cup to select, by priority: any IN_PROGRESS cup
        /// first, else any IN_SETTLEMENT or WAITING_RESULT cup, else any END cup, else the first
        /// entry. Every entry that matches the chosen tier gets ButtonSelectObj, in list order.
        /// Example: statuses [END, PREPARING, IN_PROGRESS] select only index 2, while [PREPARING,
        /// END, END] call it on indices 1 and 2.
        /// </summary>
        void SetMaseterCupUnitList()
        {
            // Unity's Destroy takes effect at the end of the frame, so the old units are still
            // children while the new ones are added in this frame.
            DestroyMasterCupUnits();

            _mscScheduleDecs = _masterCupVm.GetMasterCupListDesc();

            // The three flags are computed over the whole list before the loop, so each unit's
            // branch depends on all entries and not only on those already built.
            bool isContains = _mscScheduleDecs.Any(x => x.Status == MasterCupStatus.IN_SETTLEMENT ||
                                x.Status == MasterCupStatus.WAITING_RESULT);
            bool isInProregress = _mscScheduleDecs.Any(x => x.Status == MasterCupStatus.IN_PROGRESS);
            bool isMasterCupEnd = _mscScheduleDecs.Any(x => x.Status == MasterCupStatus.END);

            for (int i = 0; i < _mscScheduleDecs.Count; i++)
            {
                var unitObj = Instantiate(_marterCupUnitPrefeb, _content);
                // Resets the local transform so each unit sits at _content's origin, unrotated and
                // at unit scale, whatever the template's saved transform is.
                unitObj.transform.localPosition = UnityEngine.Vector3.zero;
                unitObj.transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 0);
                unitObj.transform.localScale = UnityEngine.Vector3.one;
                // The copy is activated explicitly, so it shows even when the template object is
                // inactive.
                unitObj.SetActive(true);
                var cupUnit = unitObj.GetComponent<MasterCupUnitViewController>();
                // Each unit receives its position i in _mscScheduleDecs, which is the index form
                // SetMasterCupDetailInfo expects. Levels are passed as strings.
                cupUnit.SetInfo(i, _mscScheduleDecs[i].MasterCupType, _mscScheduleDecs[i].Status, _mscScheduleDecs[i].BeginDate, _mscScheduleDecs[i].EndDate,
                    _mscScheduleDecs[i].MasterCups.MinLevel.ToString(), _mscScheduleDecs[i].MasterCups.MaxLevel.ToString());
                
                if(isInProregress)
                {
                    if(_mscScheduleDecs[i].Status == MasterCupStatus.IN_PROGRESS)
                    {
                        cupUnit.ButtonSelectObj();
                    }
                }
                else if(isContains)
                {
                    if(_mscScheduleDecs[i].Status == MasterCupStatus.IN_SETTLEMENT ||
                        _mscScheduleDecs[i].Status == MasterCupStatus.WAITING_RESULT)
                    {
                        cupUnit.ButtonSelectObj();
                    }
                }
                else if(isMasterCupEnd)
                {
                    if (_mscScheduleDecs[i].Status == MasterCupStatus.END)
                    {
                        cupUnit.ButtonSelectObj();
                    }
                }
                else
                {
                    // With no cup running, settling or ended, the first cup is selected.
                    if (i == 0)
                    {
                        cupUnit.ButtonSelectObj();
                    }
                }
            }
        }

        void DestroyMasterCupUnits()
        {
            foreach (UnityEngine.Transform child in _content.transform)
            {
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Invokes the previously stored action before storing the new one. Passing the delegate
        /// already stored does nothing, since delegates with the same target and method compare
        /// equal.
        /// </summary>
        public void RegisteredCallbackNonSelected(System.Action callbackNonSelect)
        {
            if (_callbackNonSelect != callbackNonSelect)
            {
                _callbackNonSelect.CallSafe();

                _callbackNonSelect = callbackNonSelect;
            }
        }

        /// <summary>
        /// Precondition: arrayIndex must be a valid index into the current _mscScheduleDecs. The
        /// method stores the index, publishes the cup type to the view model, then fills the panel.
        /// The fish name key is built from the fish index, so FishIndex 12 gives tb_Fish_name_12,
        /// and the title key is built from the numeric cup type value.
        /// </summary>
        public void SetMasterCupDetailInfo(int arrayIndex)
        {
            _currentArrayIndex = arrayIndex;
            _masterCupVm.SelectMstCupType = _mscScheduleDecs[_currentArrayIndex].MasterCupType;

            _info.FishName.text = BF_Localization.Instance.GetText(string.Format("tb_Fish_name_{0}",
                _mscScheduleDecs[_currentArrayIndex].MasterCups.FishIndex), eTextCategory.tb_Fish);
            tb_FishEx fish = TableData.Instance.GetFish(_mscScheduleDecs[_currentArrayIndex].MasterCups.FishIndex);
            _info.FishImage.spriteName = fish.Code;
            _info.FishImage.gameObject.SetActive(true);
            
            BF_Enum.eMasterCupType type = _mscScheduleDecs[_currentArrayIndex].MasterCups.MasterCupType;
            _info.MasterCupName.text = BF_Localization.Instance.GetText("MasterCup_Title_" + (int)type, eTextCategory.MasterCup);

            // These calls must follow the assignment of _currentArrayIndex, because each one reads
            // the selected entry through it.
            PlayerEntryTimeCheck();
            SetMentionInfo();
            SetNewsAnnounce();
            SetResultAOrJoinToGame(); 
            SetMasterCupExplanation();
        }

        /// <summary>
        /// Stops any earlier countdown before starting one for the newly selected cup, so only one
        /// coroutine updates RemainTime.
        /// </summary>
        void PlayerEntryTimeCheck()
        {
            if(_coPlayerEntryTime != null)
            {
                StopCoroutine(_coPlayerEntryTime);
            }

            _coPlayerEntryTime = null;

            DateTime endTime = BF_Util.GetDateTimeCheck(_mscScheduleDecs[_currentArrayIndex].EndDate);
            _coPlayerEntryTime = PlayerEntryTime(endTime);

            StartCoroutine(_coPlayerEntryTime);
        }

        /// <summary>
        /// Status is read once, at the start. A cup whose status changes while it is shown keeps
        /// its old text until SetMasterCupDetailInfo runs again. Only IN_PROGRESS loops; every
        /// other case writes one text and ends.
        /// </summary>
        IEnumerator PlayerEntryTime(DateTime endTime)
        {
            MasterCupStatus status = _mscScheduleDecs[_currentArrayIndex].Status;

            switch (status)
            {
                case MasterCupStatus.PREPARING:                    
                    _info.RemainTime.text = BF_Localization.Instance.GetText("MasterCup_Preparation", eTextCategory.MasterCup);                    
                    break;
                case MasterCupStatus.IN_PROGRESS:
                    DateTime currentTime = BF_Util.GetNowDateTime(true);
                    TimeSpan Timedifference = endTime - currentTime;

                    // Counts down once per second. Whole days are counted into the hours: 26h10m
                    // remaining displays as 26 hours, 10 minutes.
                    while (Timedifference.TotalSeconds > 0)
                    {
                        currentTime = BF_Util.GetNowDateTime(true);
                        Timedifference = endTime - currentTime;
                        // Example: 2h05m30s left gives (int)TotalHours 2 and Minutes 5. Seconds
                        // are not shown, so the text changes at most once a minute.
                        _info.RemainTime.text = string.Format(BF_Localization.Instance.GetText("MasterCup_LimitTime", eTextCategory.MasterCup), (int)Timedifference.TotalHours, Timedifference.Minutes);
                        yield return new UnityEngine.WaitForSeconds(1f);
                    }
                    
                    // Once the remaining time is zero or below, the display is pinned to zeros,
                    // passed as strings instead of the last computed numbers. If the end time had
                    // already passed on entry, the loop body never runs and only this line writes.
                    _info.RemainTime.text = string.Format(BF_Localization.Instance.GetText("MasterCup_LimitTime", eTextCategory.MasterCup), "00", "00");
                    break;
                case MasterCupStatus.IN_SETTLEMENT:
                    _info.RemainTime.text = BF_Localization.Instance.GetText("MasterCup_Calculating", eTextCategory.MasterCup);
                    break;
                case MasterCupStatus.WAITING_RESULT:
                    _info.RemainTime.text = BF_Localization.Instance.GetText("MasterCup_Calculating", eTextCategory.MasterCup);
                    break;
                case MasterCupStatus.END:
                    _info.RemainTime.text = BF_Localization.Instance.GetText("MasterCup_End", eTextCategory.MasterCup);
                    break;
            }
        }

        /// <summary>
        /// When the player has joined, the text shows score and rank formatted for the cup type,
        /// and a rank of 0 or below then replaces it with the refresh message. Otherwise the text
        /// depends only on the cup's status.
        /// </summary>
        void SetMentionInfo()
        {
            bool isJoined = _mscScheduleDecs[_currentArrayIndex].MasterCups.IsPlayerJoined;

            if (isJoined)
            {
                BF_Enum.eMasterCupType type = _mscScheduleDecs[_currentArrayIndex].MasterCupType;
                int ranking = _mscScheduleDecs[_currentArrayIndex].MasterCups.MyRankingInfo.Rank;
                int userScore = _mscScheduleDecs[_currentArrayIndex].MasterCups.MyRankingInfo.UserScore;


                switch (type)
                {
                    case BF_Enum.eMasterCupType.UFF:
                        _info.MentionInfo.text = string.Format(BF_Localization.Instance.GetText("MasterCup_Damage_Info", eTextCategory.MasterCup), userScore, ranking);
                        break;
                    case BF_Enum.eMasterCupType.BIG_FISH:
                        // The score is converted by BF_Util.ConvertUnitFishSize, and the template
                        // is chosen by distanceUnitType. With a unit other than m or ft, the
                        // previous text stays.
                        float fishSize = BF_Util.ConvertUnitFishSize(userScore);

                        if (BF_DataManager.Instance.distanceUnitType == BF_Enum.eUnitType.m)
                        {
                            _info.MentionInfo.text = string.Format(BF_Localization.Instance.GetText("MasterCup_BigFish_CmInfo", eTextCategory.MasterCup), fishSize, ranking);
                        }
                        else if (BF_DataManager.Instance.distanceUnitType == BF_Enum.eUnitType.ft)
                        {
                            _info.MentionInfo.text = string.Format(BF_Localization.Instance.GetText("MasterCup_BigFish_YdInfo", eTextCategory.MasterCup), fishSize, ranking);
                        }
                        break;
                    case BF_Enum.eMasterCupType.TIME_ATTACK:
                        // TIME_ATTACK scores are milliseconds. Example: 83450 gives Minutes 1,
                        // Seconds 23 and Milliseconds 450, so milsec is 0.45 and milStr is
                        // "23.45". The text then receives 1, "23.45" and the rank.
                        TimeSpan time = TimeSpan.FromMilliseconds(userScore);
                        float milsec = (time.Milliseconds * 0.001f);
                        string milStr = string.Format("{0:F2}", time.Seconds + milsec);

                        _info.MentionInfo.text = string.Format(BF_Localization.Instance.GetText("MasterCup_TimeAttack_Info", eTextCategory.MasterCup), time.Minutes, milStr, ranking);
                        break;
                }

                // Checked after the switch, so it overrides any score text written above.
                if(ranking <= 0)
                {
                    _info.MentionInfo.text = BF_Localization.Instance.GetText("MasterCup_RefreshText", eTextCategory.MasterCup);
                }
            }
            else
            {
                switch (_mscScheduleDecs[_currentArrayIndex].Status)
                {
                    case MasterCupStatus.PREPARING:
                        _info.MentionInfo.text = BF_Localization.Instance.GetText("MasterCup_Waiting", eTextCategory.MasterCup);
                        break;
                    case MasterCupStatus.IN_PROGRESS:
                        _info.MentionInfo.text = BF_Localization.Instance.GetText("MasterCup_NonAttend", eTextCategory.MasterCup);
                        break;
                    case MasterCupStatus.WAITING_RESULT:
                        _info.MentionInfo.text = BF_Localization.Instance.GetText("MasterCup_Calculating_Notice", eTextCategory.MasterCup);
                        break;
                    case MasterCupStatus.IN_SETTLEMENT:
                        _info.MentionInfo.text = BF_Localization.Instance.GetText("MasterCup_Calculating_Notice", eTextCategory.MasterCup);
                        break;
                    case MasterCupStatus.END:
                        _info.MentionInfo.text = BF_Localization.Instance.GetText("MasterCup_End_Notice", eTextCategory.MasterCup);
                        break;
                }
            }
        }

        /// <summary>
        /// The news line does not depend on the selected cup. It names the first IN_PROGRESS entry
        /// in the list when there is one; otherwise it shows a generic notice.
        /// </summary>
        void SetNewsAnnounce()
        {
            bool isInClude = _mscScheduleDecs.Any(x => x.Status == MasterCupStatus.IN_PROGRESS);

            if (isInClude)
            {
                int idx = _mscScheduleDecs.FindIndex(x => x.Status == MasterCupStatus.IN_PROGRESS);
                BF_Enum.eMasterCupType type = _mscScheduleDecs[idx].MasterCups.MasterCupType;

                _info.NewsInfo.text = string.Format(BF_Localization.Instance.GetText("MasterCup_Notice_Text", eTextCategory.MasterCup), 
                    BF_Localization.Instance.GetText("MasterCup_Title_" + (int)type, eTextCategory.MasterCup));
            }
            else
            {
                _info.NewsInfo.text = BF_Localization.Instance.GetText("MasterCup_Notice_Text2", eTextCategory.MasterCup);
            }
        }

        /// <summary>
        /// Enter is shown but disabled while preparing, and enabled while in progress. For
        /// WAITING_RESULT, IN_SETTLEMENT and END it is hidden and Result is shown instead. Ranking
        /// view is enabled in every status except PREPARING. Any status not listed leaves the
        /// buttons as they were.
        /// </summary>
        void SetResultAOrJoinToGame()
        {
            switch (_mscScheduleDecs[_currentArrayIndex].Status)
            {
                case MasterCupStatus.PREPARING:
                    _info.EnterBtn.gameObject.SetActive(true);
                    _info.EnterBtn.interactable = false;
                    _info.RankingViewBtn.interactable = false;
                    _info.ResultBtn.gameObject.SetActive(false);                       
                    break;
                case MasterCupStatus.IN_PROGRESS:
                    _info.EnterBtn.gameObject.SetActive(true);
                    _info.EnterBtn.interactable = true;
                    _info.RankingViewBtn.interactable = true;
                    _info.ResultBtn.gameObject.SetActive(false);
                    break;
                case MasterCupStatus.WAITING_RESULT:
                case MasterCupStatus.IN_SETTLEMENT:
                case MasterCupStatus.END:
                    _info.EnterBtn.gameObject.SetActive(false);
                    _info.RankingViewBtn.interactable = true;
                    _info.ResultBtn.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// None shares the UFF explanation text.
        /// </summary>
        void SetMasterCupExplanation()
        {
            switch (_mscScheduleDecs[_currentArrayIndex].MasterCupType)
            {
                case BF_Enum.eMasterCupType.None:
                    _info.CupExplanation.text = BF_Localization.Instance.GetText("MasterCup_Uff_Explain", eTextCategory.MasterCup);
                    break;
                case BF_Enum.eMasterCupType.UFF:
                    _info.CupExplanation.text = BF_Localization.Instance.GetText("MasterCup_Uff_Explain", eTextCategory.MasterCup);
                    break;
                case BF_Enum.eMasterCupType.BIG_FISH:
                    _info.CupExplanation.text = BF_Localization.Instance.GetText("MasterCup_Big_Explain", eTextCategory.MasterCup);
                    break;
                case BF_Enum.eMasterCupType.TIME_ATTACK:
                    _info.CupExplanation.text = BF_Localization.Instance.GetText("MasterCup_TimeAttack_Explain", eTextCategory.MasterCup);
                    break;
            }
        }

        public override void OnBackKey()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }

        /// <summary>
        /// Each handler passes the Idx of the entry at _currentArrayIndex. The coroutine runs on
        /// this component, so it stops if the component's object is deactivated or destroyed.
        /// </summary>
        public void ButtonReward()
        {
            StartCoroutine(ReqeustMasterCupRankingReward(_mscScheduleDecs[_currentArrayIndex].Idx));
        }

        public void ButtonEnterGame()
        {
            StartCoroutine(ReqeustMasterCupJoinToGame(_mscScheduleDecs[_currentArrayIndex].Idx));
        }

        /// <summary>
        /// Result and ranking view start the same request and open the same popup.
        /// </summary>
        public void ButtonResult()
        {
            StartCoroutine(ReqeustMasterCupRankingResult(_mscScheduleDecs[_currentArrayIndex].Idx));
        }

        public void ButtonRankingView()
        {
            StartCoroutine(ReqeustMasterCupRankingResult(_mscScheduleDecs[_currentArrayIndex].Idx));
        }

        public void ButtonHelp()
        {
        }

        /// <summary>
        /// Waits for the view model's info request. Only on success are the units rebuilt and the
        /// Master Cup notification checked; a failed request leaves the previous units in place.
        /// </summary>
        IEnumerator RequestMasterCupAllInfo()
        {
            WaitForResponse waitFor = _masterCupVm.RequestMasterCupInfo();

            yield return waitFor;

            if (waitFor.IsSuccess())
            {
                SetMasterCupInfo();
                BF_UiManager.Instance.notifyMessage.CheckMasterCupNotify();
            }
        }

        /// <summary>
        /// Runs two requests in sequence for the same idx: reward info, then the ranking chart. The
        /// reward popup opens only when both succeed; a failure at either step ends the coroutine
        /// with no UI change.
        /// </summary>
        IEnumerator ReqeustMasterCupRankingReward(int idx)
        {
            WaitForResponse waitFor = _masterCupVm.RequestMasterCupRankingRewardInfo(idx);

            yield return waitFor;

            if (waitFor.IsSuccess())
            {
                WaitForResponse waitForRank = _masterCupVm.RequestMasterCupRankingChart(idx);

                yield return waitForRank;

                if (waitForRank.IsSuccess())
                {
                    FlowNavigationHelper.PushPopup<MasterCup_PopupRankRewardInfo>(ePopupUi.Popup_MasterCupRankingRewardInfo);
                }
            }
        }

        /// <summary>
        /// Loads the ranking chart for idx and opens the result popup only on success.
        /// </summary>
        IEnumerator ReqeustMasterCupRankingResult(int idx)
        {
            WaitForResponse waitFor = _masterCupVm.RequestMasterCupRankingChart(idx);

            yield return waitFor;

            if (waitFor.IsSuccess())
            {
                FlowNavigationHelper.PushPopup(ePopupUi.Popup_MasterCupResult);
            }
        }

        /// <summary>
        /// Joins the cup, then requests the estimated ranking, and sets up the game only after both
        /// succeed. BF_DataManager fields and the player's stage data are written before the scene
        /// change. This view is popped first, so it is off the navigation stack when the InGame
        /// scene loads.
        /// </summary>
        IEnumerator ReqeustMasterCupJoinToGame(int idx)
        {
            WaitForResponse waitFor = _masterCupVm.RequestMasterCupJoin(idx);

            yield return waitFor;

            if (waitFor.IsSuccess())
            {
                WaitForResponse waitForRanking = _masterCupVm.RequestMasterCupEstimatedRanking(idx);

                yield return waitForRanking;

                if (waitForRanking.IsSuccess())
                {
                    BF_Sound.Instance.StopNowBgm();
                    BF_Sound.Instance.PlayUiButtonSound();

                    BF_DataManager.Instance.isInGameStartSunglasses = true;
                    // Stage and cup table rows are looked up by the selected entry's indices, and
                    // the cup row's EventName is sent with the Facebook event.
                    tb_Stage stage = TableData.Instance.GetStage(_mscScheduleDecs[_currentArrayIndex].MasterCups.StageIndex);
                    BF_DataManager.Instance.playerData.SetStageData(stage);
                    BF_DataManager.Instance.inGameType = BF_Enum.eInGameType.MasterCup;
                    BF_DataManager.Instance.masterCupType = _mscScheduleDecs[_currentArrayIndex].MasterCupType;

                    tb_Mastercup mastercup = TableData.Instance.GetMastercup(_mscScheduleDecs[_currentArrayIndex].MasterCups.MasterCupIndex);
                    PlatformService.Facebook.LogEvent(eFacebookEventType.Mastercup, eFacebookEventParam.Play_Mastercup, mastercup.EventName);

                    FlowNavigationHelper.Pop(this);
                    FlowNavigationHelper.ChangeScene(eScene.InGame);
                }
            }
        }
        #endregion

        #region Implementations of IBaseView
        /// <summary>
        /// Clears the shared top menu title before the base hide, undoing SetUiTitle.
        /// </summary>
        public override void Hide()
        {
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.topInfo.SetTopMenuTitle(string.Empty);
            base.Hide();
        }
        #endregion
    }
}
