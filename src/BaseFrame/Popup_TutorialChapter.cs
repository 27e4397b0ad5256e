/*
 * Runs one step group of a tutorial chapter as a dialogue popup. Show selects the table rows for
 * the given chapter index and step, and each SetNextStory call applies the next row's talk box,
 * NPC pose and highlighted object. Update types the story text one character at a time, OnBtnNext
 * either finishes the typing or moves on, and SetStoryText keeps rich-text tags whole while
 * typing. The target* fields back up a scene object that SetAtiveTutorialObject moves or hides, so
 * each show must be undone before the row fields change. After the rows run out, the popup either
 * completes the chapter (directly, through a reward popup, or after a server step-up) or hands
 * play back to the game.
 */
using DG.Tweening;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame {
    public class Popup_TutorialChapter : PopupViewController {
        [SerializeField] private CanvasGroup canvasGroupNpc;
        /// <summary>
        /// Indexed by a row's ChatImageId. Box 0 carries no story text; higher boxes provide the
        /// text, NPC name and next-mark references.
        /// </summary>
        [SerializeField] private TutorialChapter_TalkBoxInfo[] talkBoxInfo;

        [SerializeField] private StoryCharacter storyCharacter;
        [SerializeField] private Button btnNext;

        [SerializeField] private Color playerNameColor;
        [SerializeField] private Transform targetObjectTutorialParent;
        [SerializeField] private GameObject[] tutorialObjects;

        /// <summary>
        /// Seconds of unscaled time between typed characters. At most one character is added per
        /// frame, so 0.05 types a 20-character line in about one second.
        /// </summary>
        [SerializeField] private float storyTextSpeedTime;

        private Text textNpcName;
        private Text textStory;
        private GameObject nextMark;

        /// <summary>
        /// Rows of the current chapter and step, in the order the table's values enumerate;
        /// storyProgressIndex walks this list.
        /// </summary>
        private List<tb_TutorialChapter> tbTutorialChapterList;

        private int storyId;
        private int chatImageId;
        private string chatImageAni;
        private string npcAni;
        private int npcFaceId;
        /// <summary>
        /// Copied from the current row in SetNextStory and read by SetAtiveTutorialObject. They
        /// must still describe the shown row when its object is hidden again.
        /// </summary>
        private eTutorialObjectType tutorialObjectType;
        private string tutorialObjectName;
        private string tutorialObjectAni;

        private float autoProgressWaitTime;

        /// <summary>
        /// Index of the next row to show. SetTalkBox or SetTextStory advances it while a row is
        /// being set up, so while a row is on screen this already points one past it, and index
        /// minus one is the current row.
        /// </summary>
        private int storyProgressIndex;
        private int maxStoryCount;
        /// <summary>
        /// Typewriter state, reset by SetText. wholeText is the full line, typeText is the part
        /// shown so far, and currentTextIndex counts the characters of wholeText already consumed.
        /// </summary>
        private float textWaitTimer;
        private string wholeText;
        private int currentTextIndex;
        private string typeText;
        private bool bSkipTextAni;
        private bool enableUpdateStoryText;

        /// <summary>
        /// Backup of the scene object being highlighted, taken when it is shown so the hide call
        /// can restore its parent, sibling order and visibility.
        /// </summary>
        private CanvasGroup targetObjectCanvasGroup;
        private GameObject targetObject;
        private Transform targetObjectTrans;
        private int targetObjectSiblingIndex;
        private Vector3 targetObjectPosition;
        private Vector3 targetObjectLocalPosition;
        private Vector3 targetObjectLocalScale;
        private Vector3 targetObjectLocalEulerAngles;
        private Transform targetObjectParentTrans;

        /// <summary>
        /// The copy of the highlighted object that lives inside this popup, found by the same name
        /// as the scene object.
        /// </summary>
        private CanvasGroup tutorialObjectCanvasGroup;
        private Transform tutorialObjectTrans;

        /// <summary>
        /// Passed to TutorialManager on completion; set to true only when lastChapterIndex is 1 at
        /// the moment the chapter completes.
        /// </summary>
        private bool isGoToLobby;

        private void Awake() {
            InitInternalButton();
            InitInternalLabel();
        }

        /// <summary>
        /// The back key acts as a tap on the next button, so it cannot close the tutorial directly.
        /// </summary>
        public override void OnBackKey() {
            OnBtnNext();
        }

        public override void Show(Parameters parameters) {
            base.Show(parameters);

            // These two keys select which rows of the chapter table this popup plays.
            int chapterIndex = parameters.GetValue<int>("index");
            int step = parameters.GetValue<int>("step");

            // Cleared again in PopTutorialChapter.
            TutorialManager.Instance.isTutorialChapter = true;

            // Keeps every row whose chapter index and step group both match.
            tbTutorialChapterList = TableData.Instance.GetTutorialChapterRaw().Values.ToList().FindAll(x => {
                return x.TutorialChapterIndex == chapterIndex && x.StepGroupIndex == step;
            });

            maxStoryCount = tbTutorialChapterList.Count;
            storyProgressIndex = 0;
            // Objects left active by an earlier use of the popup are hidden before the first row
            // can show one.
            SetHideAllTutorialObjects();
            SetNextStory();
        }

        /// <summary>
        /// 모든 튜토리얼 오브젝트를 숨긴다.
        /// </summary>
        private void SetHideAllTutorialObjects() {
            for (int index = 0; index < tutorialObjects.Length; index++) {
                tutorialObjects[index].SetActive(false);
            }
        }

        private void SetText(string _txt) {
            typeText = string.Empty;
            textWaitTimer = 0;
            bSkipTextAni = false;
            currentTextIndex = 0;
            wholeText = CheckStoryText(_txt);
        }

        private string CheckStoryText(string _str) {
            _str = _str.Replace("|", "\n");
            return _str;
        }

        /// <summary>
        /// Advances one row per call. Once every row has been used, it looks at the row just shown:
        /// if that row is flagged as the last story, the chapter is completed; otherwise the row's
        /// object type and next-step condition decide how play resumes.
        /// </summary>
        private void SetNextStory() {
            if (maxStoryCount <= storyProgressIndex) {
                // storyProgressIndex already points past the final row, so minus one is the row
                // just shown.
                tb_TutorialChapter tb = tbTutorialChapterList[storyProgressIndex - 1];
                if (tb.LastStory == 1) {
                    // Test mode completes the chapter locally with no server call.
                    if (BF_App.Instance.isTutorialTest) {
                        if (TutorialManager.Instance.isTutorialPrologue) {
                            TutorialManager.Instance.SetEndTutorialPrologue();
                        }
                        else if (TutorialManager.Instance.isTutorialPredatorRadar) {
                            TutorialManager.Instance.SetEndTutorialPredatorRadar();
                        }
                        else {
                            // Computed before lastChapterIndex is incremented below, so it
                            // reflects the chapter just played.
                            isGoToLobby = TutorialManager.Instance.lastChapterIndex == 1 ? true : false;
                            // A reward is given only when the chapter played is the furthest one
                            // reached; replaying an earlier chapter completes at once. The reward
                            // popup's close callback completes the chapter.
                            if (TutorialManager.Instance.lastChapterIndex == TutorialManager.Instance.nowChapterIndex) {
                                string rewardText = BF_Localization.Instance.GetText("Tutorial_Popup_RewardGet", eTextCategory.Tutorial);
                                FlowNavigationHelper.PushPopup<Popup_TutorialReward>(ePopupUi.Popup_TutorialReward).Open(TutorialManager.Instance.nowChapterIndex, rewardText, SetCompleteTutorialChapter);
                                TutorialManager.Instance.lastChapterIndex++;
                            }
                            else {
                                SetCompleteTutorialChapter();
                            }
                        }

                        // Closes this popup after each test-mode completion branch; passing true
                        // skips the sound in PopTutorialChapter.
                        PopTutorialChapter(true);
                    }
                    else if (BF_App.Instance.IsConnectServer()) {
                        if (TutorialManager.Instance.isTutorialPrologue) {
                            TutorialManager.Instance.SetEndTutorialPrologue();
                            PopTutorialChapter(true);
                        }
                        else if (TutorialManager.Instance.isTutorialPredatorRadar) {
                            TutorialManager.Instance.SetEndTutorialPredatorRadar();
                            PopTutorialChapter(true);
                        }
                        else if (TutorialManager.Instance.nowChapterIndex == TutorialManager.Instance.lastChapterIndex) {
                            // The furthest chapter is first recorded on the server. This popup is
                            // closed by OnCompleteServerTutorialChapter once the request succeeds.
                            UserTutorialStepUpService service = UserTutorialStepUpService.Spawn();
                            service.Context.step_idx = TutorialManager.Instance.nowChapterIndex;
                            service.Request(true).OnSuccess(res => {
                                OnCompleteServerTutorialChapter(res);
                            });
                        }
                        else {
                            PopTutorialChapter(true);
                            SetCompleteTutorialChapter();
                        }
                    }
                }
                else {
                    // Only these four object types hand control back to the game from here.
                    if (tb.TutorialObjectType == (int)eTutorialObjectType.None || tb.TutorialObjectType == (int)eTutorialObjectType.Tutorial_Ui ||
                        tb.TutorialObjectType == (int)eTutorialObjectType.Game_Button || tb.TutorialObjectType == (int)eTutorialObjectType.Game_List_Button) {
                        /// 바리게이트의 경우, NextStepConditionType: 9 or 10을 타겟팅 할 때 실행시켜준다.
                        Time.timeScale = 1f;

                        // The object shown for the final row is hidden before the popup closes;
                        // None has nothing to hide.
                        if (tb.TutorialObjectType == (int)eTutorialObjectType.Tutorial_Ui || tb.TutorialObjectType == (int)eTutorialObjectType.Game_Button || tb.TutorialObjectType == (int)eTutorialObjectType.Game_List_Button) {
                            SetAtiveTutorialObject(false);
                        }

                        // With a next-step condition, the game rather than a tap triggers the
                        // following step group, so the row is stored on TutorialManager for it to
                        // check.
                        if (tb.NextStepConditionType != (int)eTutorialNextStepConditionType.None) {
                            TutorialManager.Instance.nextTbTutorialChapter = tb;

                            // Shooting conditions count up from 0, and the in-game info panel
                            // displays that count.
                            if (tb.NextStepConditionType == (int)eTutorialNextStepConditionType.Shoot_Count || tb.NextStepConditionType == (int)eTutorialNextStepConditionType.Shoot_To_Sea_Life) {
                                TutorialManager.Instance.tutorialConditionCount = 0;
                                TutorialManager.Instance.inGameUi.tutorialInfo.SetActive(true);
                                TutorialManager.Instance.inGameUi.tutorialInfo.SetTutorialConditionCount(TutorialManager.Instance.tutorialConditionCount);
                            }

                            // Step group 110 closes as an ended tutorial and restarts through the
                            // result popup instead of resuming play.
                            if (tb.StepGroupIndex == 110) {
                                PopTutorialChapter(true);
                                TutorialManager.Instance.inGameUi.popupResult.GoRestart();
                                return;
                            }
                        }

                        PopTutorialChapter();
                    }
                }
            }
            else {
                // Progress is logged only for the furthest chapter reached, with the row number as
                // the value, so replays send no events. For chapter 3 the parameter is
                // Progress_Tutorial followed by 3.
                if (TutorialManager.Instance.nowChapterIndex == TutorialManager.Instance.lastChapterIndex) {
                    string eventParam = string.Format("{0} {1}", eFacebookEventParam.Progress_Tutorial.ToString(), TutorialManager.Instance.nowChapterIndex);
                    PlatformService.Facebook.LogEvent(eFacebookEventType.Tutorial, eventParam, storyProgressIndex);
                }

                // Hides the previous row's object before tutorialObjectType is overwritten below,
                // because the hide path reads the old type and backup fields.
                if (0 < storyProgressIndex && tbTutorialChapterList[storyProgressIndex - 1].TutorialObjectType != (int)eTutorialObjectType.None) {
                    SetAtiveTutorialObject(false);
                }

                // Pauses typing until SetTalkBox has reset the text state for the new row.
                enableUpdateStoryText = false;
                storyId = tbTutorialChapterList[storyProgressIndex].StoryId;
                chatImageId = tbTutorialChapterList[storyProgressIndex].ChatImageId;
                chatImageAni = tbTutorialChapterList[storyProgressIndex].ChatImageAni;
                npcAni = tbTutorialChapterList[storyProgressIndex].NpcAni;
                npcFaceId = tbTutorialChapterList[storyProgressIndex].NpcFace;
                tutorialObjectType = (eTutorialObjectType)tbTutorialChapterList[storyProgressIndex].TutorialObjectType;
                tutorialObjectName = tbTutorialChapterList[storyProgressIndex].TutorialObjectName;
                tutorialObjectAni = tbTutorialChapterList[storyProgressIndex].TutorialObjectAni;

                // The row fields are copied above before this runs, because SetTalkBox may advance
                // storyProgressIndex.
                SetTalkBox();
                SetNpc();
                if (tutorialObjectType != eTutorialObjectType.None) {
                    SetAtiveTutorialObject(true);
                }
            }
        }

        private void InvokeAutoProgress(float _autoProgressTime) {
        }

        /// <summary>
        /// Activates only the box matching chatImageId and takes its text, name and next-mark
        /// references. Box 0 supplies none, so they stay null and no typing starts for it.
        /// </summary>
        private void SetTalkBox() {
            textStory = null;
            textNpcName = null;
            nextMark = null;

            for (int index = 0; index < talkBoxInfo.Length; index++) {
                talkBoxInfo[index].SetActive(index == chatImageId);
                /// 이야기 하는 상자라면,
                if (0 < index && index == chatImageId) {
                    textStory = talkBoxInfo[index].GetTextStory();
                    textNpcName = talkBoxInfo[index].GetTextNpcName();
                    nextMark = talkBoxInfo[index].GetNextObj();
                }
            }

            // A text row types out and keeps the next mark hidden until typing ends. A textless
            // row advances the index here, since SetTextStory is not called for it.
            if (0 < chatImageId) {
                textStory.text = string.Empty;
                textNpcName.gameObject.SetActive(false);
                SetTextStory();
                SetActiveNextMark(false);
            }
            else {
                SetActiveNextMark(true);
                storyProgressIndex += 1;
            }
        }

        private void SetNpc() {
            // An npcAni of "0" in the table means the row has no NPC; the character is hidden by
            // alpha rather than deactivated.
            bool isNpcExist = !string.Equals(npcAni, "0");
            if (isNpcExist) {
                canvasGroupNpc.alpha = 1f;
                storyCharacter.SetDataForTutorial(npcFaceId, npcAni);
            }
            else {
                canvasGroupNpc.alpha = 0f;
            }
        }

        /// <summary>
        /// Builds the localized line for storyId and starts typing it. A storyId of 0 or less gives
        /// an empty line, which OnBtnNext treats as already fully typed.
        /// </summary>
        private void SetTextStory() {
            string content = string.Empty;
            if (0 < storyId) {
                // Box 1 always shows the NPC name.
                if (chatImageId == 1) {
                    textNpcName.gameObject.SetActive(true);
                }
                else {
                    /// npc가 없는 텍스트라면 npc이름 쓰레기 값을 넣으니, 숨김처리.
                    bool isNpcExist = !string.Equals(npcAni, "0");
                    textNpcName.gameObject.SetActive(isNpcExist);
                }

                content = BF_Localization.Instance.GetText(string.Format("TutorialStory_{0}", storyId), eTextCategory.TutorialStory);
                // The {0} placeholder becomes the player nickname wrapped in a color tag of
                // playerNameColor, which SetStoryText later types as one unit.
                content = content.Replace("{0}", string.Format("<color={0}>{1}</color>", playerNameColor.ToRGBHex(), BF_DataManager.Instance.playerData.nickName));
            }

            SetText(content);

            enableUpdateStoryText = true;
            
            // Moves to the next row as soon as typing starts, not when it ends.
            storyProgressIndex += 1;
        }

        /// <summary>
        /// Typewriter loop. Unscaled time keeps typing running even while Time.timeScale is 0.
        /// </summary>
        private void Update() {
            if (enableUpdateStoryText == false) {
                return;
            }

            textWaitTimer += Time.unscaledDeltaTime;
            // The timer resets after each character, so each frame adds at most one character.
            if (storyTextSpeedTime <= textWaitTimer) {
                if (currentTextIndex < wholeText.Length) {
                    ///1) 텍스트의 애니메이션이 완료되지 않음
                    if (bSkipTextAni == true) {
                        ///1) 텍스트 애니메이션 스킵 완료
                        currentTextIndex = wholeText.Length;
                        SetStoryText(wholeText);
                    }
                    else {
                        ///1) 텍스트 애니메이션 처리
                        typeText += wholeText[currentTextIndex];
                        textWaitTimer = 0f;
                        currentTextIndex += 1;
                        SetStoryText(typeText);
                    }
                }
                else {
                    ///1) 텍스트의 애니메이션이 완료됨
                }
            }
        }

        /// <summary>
        /// Receives the text to display after a character was added. If that character opened a
        /// tag, it reads ahead and appends everything through the '&gt;' that follows the next
        /// '&lt;', so the whole colored span appears at once. For "Hi
        /// &lt;color=X&gt;Bob&lt;/color&gt;!", reaching '&lt;' pulls in
        /// "color=X&gt;Bob&lt;/color&gt;" and leaves currentTextIndex on '!'.
        /// </summary>
        private void SetStoryText(string _text) {
            if (_text[currentTextIndex - 1].ToString() == "<") {
                bool isColorAppend = false;
                ///////<< The problem that inserted "</color>" tag at the end against the tag "<~~>" at the middle of text when rendering text with TypeWriter. >>
                for (int index = currentTextIndex; index < wholeText.Length; index++) {
                    typeText += wholeText[index];
                    if (wholeText[index].ToString() == "<") {
                        isColorAppend = true;
                    }
                    else if (isColorAppend) {
                        if (wholeText[index].ToString() == ">") {
                            _text = typeText;
                            // Counts the closing '>' itself, since break skips the increment
                            // below.
                            currentTextIndex += 1;
                            break;
                        }
                    }
                    currentTextIndex += 1;
                }
            }
            textStory.text = _text;

            // Reaching the end of the line shows the next mark.
            if (currentTextIndex == wholeText.Length) {
                CheckClickInfoText();
            }
        }

        /// <summary>
        /// Tap handler, also used by the back key. A tap is ignored while none of a non-empty line
        /// has been typed yet.
        /// </summary>
        public void OnBtnNext() {
            if (textStory != null) {
                if (string.Equals(textStory.text, string.Empty) && !string.Equals(wholeText, string.Empty)) {
                    return;
                }
            }
            
            // A finished, empty or boxless row advances. Otherwise the tap only sets the skip
            // flag, and Update shows the full line when the timer next reaches storyTextSpeedTime.
            if (wholeText == null || wholeText.Length <= currentTextIndex || chatImageId == 0) {
                /// 다음 스토리 이동
                if (autoProgressWaitTime == 0) {
                    SetNextStory();
                }
            }
            else {
                /// 텍스트 연출 스킵!
                bSkipTextAni = true;
                CheckClickInfoText();
            }
        }

        private void CheckClickInfoText() {
            SetActiveNextMark(true);
        }

        private void SetActiveNextMark(bool _isActive) {
            // Textless box 0 provides no next mark, so the reference can be null.
            if (nextMark) {
                nextMark.gameObject.SetActive(_isActive);
            }
        }

        public void OnBtnClose() {
            PopTutorialChapter();
        }

        /// <summary>
        /// Shows or hides the highlight for the current row's object. Showing finds the scene
        /// object by name with GameObject.Find, which returns only active objects, and records its
        /// transform first. Hiding undoes the change for the same tutorialObjectType, so both calls
        /// must see the same row fields.
        /// </summary>
        public void SetAtiveTutorialObject(bool _isActive) {
            if (_isActive) {
                targetObject = GameObject.Find(tutorialObjectName);
                if (targetObject != null) {
                    /// 기존 타겟 백업 시작
                    targetObjectTrans = targetObject.transform;

                    targetObjectParentTrans = targetObjectTrans.parent;
                    targetObjectSiblingIndex = targetObjectTrans.GetSiblingIndex();
                    targetObjectLocalPosition = targetObjectTrans.localPosition;
                    targetObjectLocalScale = targetObjectTrans.localScale;
                    targetObjectLocalEulerAngles = targetObjectTrans.localEulerAngles;
                    targetObjectPosition = targetObjectTrans.position;
                }

                switch (tutorialObjectType) {
                    case eTutorialObjectType.Game_Ui: {
                        // Moves the real object under the tutorial parent so it is drawn with the
                        // tutorial; the hide path returns it to its old parent and sibling index.
                        targetObjectTrans.SetParent(targetObjectTutorialParent);

                        break;
                    }
                    case eTutorialObjectType.Game_Button:
                    case eTutorialObjectType.Game_List_Button: {
                        // Hides the real button by alpha and shows this popup's same-named copy at
                        // the button's world x and y. Tapping the copy invokes the real button's
                        // onClick listeners. These cases expect the scene object to exist.
                        targetObjectCanvasGroup = targetObjectTrans.gameObject.AddOrGetComponent<CanvasGroup>();
                        targetObjectCanvasGroup.alpha = 0f;

                        tutorialObjectTrans = BF_Util.FindObject(this.gameObject, tutorialObjectName).transform;
                        
                        tutorialObjectCanvasGroup = tutorialObjectTrans.gameObject.AddOrGetComponent<CanvasGroup>();
                        tutorialObjectCanvasGroup.alpha = 1f;
                        tutorialObjectCanvasGroup.gameObject.SetActive(true);
                        tutorialObjectTrans.position = new Vector3(targetObjectPosition.x, targetObjectPosition.y, 0);

                        /// 튜토리얼 버튼에 이벤트 달아주기
                        Button tb = targetObjectCanvasGroup.GetComponent<Button>();
                        if (tb) {
                            tutorialObjectTrans.GetComponent<Button>().onClick.RemoveAllListeners();
                            tutorialObjectTrans.GetComponent<Button>().onClick.AddListener(tb.onClick.Invoke);
                        }

                        break;
                    }
                    case eTutorialObjectType.Tutorial_Ui: {
                        // Tutorial_Ui may have no scene counterpart. The popup's own object is
                        // shown either way, and its animation plays unless the row names "0".
                        if (targetObject != null) {
                            targetObjectCanvasGroup = targetObjectTrans.gameObject.AddOrGetComponent<CanvasGroup>();
                            targetObjectCanvasGroup.alpha = 0f;
                        }

                        tutorialObjectTrans = BF_Util.FindObject(this.gameObject, tutorialObjectName).transform;

                        tutorialObjectCanvasGroup = tutorialObjectTrans.gameObject.AddOrGetComponent<CanvasGroup>();
                        tutorialObjectCanvasGroup.alpha = 1f;
                        tutorialObjectCanvasGroup.gameObject.SetActive(true);

                        /// 튜토리얼 이펙트에 대한 애니메이션 처리
                        Animator tutorialAnimator = tutorialObjectTrans.GetComponent<Animator>();
                        if (tutorialAnimator && !string.Equals(tutorialObjectAni, "0")) {
                            tutorialAnimator.Play(tutorialObjectAni);
                        }
                        break;
                    }
                }
            }
            else {
                switch (tutorialObjectType) {
                    case eTutorialObjectType.Game_Ui: {
                        /// 기존 데이터 복구 시작
                        targetObjectTrans.SetParent(targetObjectParentTrans);
                        targetObjectTrans.SetSiblingIndex(targetObjectSiblingIndex);

                        break;
                    }

                    case eTutorialObjectType.Game_Button:
                    case eTutorialObjectType.Game_List_Button:
                    case eTutorialObjectType.Tutorial_Ui: {
                        // Restores the real object's alpha, hides the copy and drops the forwarded
                        // click, so a later step cannot reach the old button.
                        if (targetObject != null) {
                            targetObjectCanvasGroup.alpha = 1f;
                        }
                        tutorialObjectCanvasGroup.alpha = 0f;
                        /// 튜토리얼 버튼 이벤트 제거
                        Button tb = tutorialObjectCanvasGroup.GetComponent<Button>();
                        if (tb) {
                            tb.onClick.RemoveAllListeners();
                        }

                        SetHideAllTutorialObjects();
                        // Tapping through a Game_Button ends the step, so hiding it also closes
                        // the popup.
                        if (tutorialObjectType == eTutorialObjectType.Game_Button) {
                            PopTutorialChapter();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the server accepted the step-up. isGoToLobby and the reward lookup use
        /// lastChapterIndex before it is replaced with the server's current_step, so both describe
        /// the chapter just finished. The popup closes before the reward popup opens, and closing
        /// the reward completes the chapter.
        /// </summary>
        private void OnCompleteServerTutorialChapter(UserTutorialStepUpService.ResponseContext res) {
            GameIoc.PlayerViewModel.UpdatePlayer(res.player);
            
            isGoToLobby = TutorialManager.Instance.lastChapterIndex == 1 ? true : false;
            
            tb_TutorialReward tutorialReward = TableData.Instance.GetTutorialReward(TutorialManager.Instance.lastChapterIndex);
            PlatformService.Facebook.LogEvent(eFacebookEventType.Tutorial, eFacebookEventParam.Complete_Tutorial, tutorialReward.EventName);

            TutorialManager.Instance.lastChapterIndex = res.tutorial.current_step;
            PopTutorialChapter(true);
            string rewardText = BF_Localization.Instance.GetText("Tutorial_Popup_RewardGet", eTextCategory.Tutorial);
            FlowNavigationHelper.PushPopup<Popup_TutorialReward>(ePopupUi.Popup_TutorialReward).Open(TutorialManager.Instance.nowChapterIndex, rewardText, SetCompleteTutorialChapter);
        }

        private void SetCompleteTutorialChapter() {
            TutorialManager.Instance.SetCompleteTutorialChapter(isGoToLobby);
        }

        /// <summary>
        /// Closes this popup and clears TutorialManager's chapter flag. When the tutorial is not
        /// ending and the in-game UI is in the Fighting state, the rod-unwind sound plays.
        /// </summary>
        private void PopTutorialChapter(bool _isEndTutorial = false) {
            FlowNavigationHelper.Pop(this);

            if (!_isEndTutorial) {
                if (TutorialManager.Instance.inGameUi) {
                    if (TutorialManager.Instance.inGameUi.GetStatus() == eInGameStatus.Fighting) {
                        BF_Sound.Instance.PlayEffect(BF_Enum.eSound.FX_Rod_Unwind);
                    }
                }
            }
            
            TutorialManager.Instance.isTutorialChapter = false;
        }
    }
}
