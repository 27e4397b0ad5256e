/*
 * Plays the tutorial intro as a sequence of story rows, each with a background animation, an
 * optional fading caption, an NPC pose and typed story text. SetNextStory applies a row and
 * schedules SetTextStory after the row's delay. Update then types the line character by character
 * in unscaled time, and OnBtnNext either finishes the typing or moves to the next row. After the
 * last row, the intro step is recorded (on the server, or locally in test mode) and
 * lastChapterIndex is set. The chapter at that index is then requested from TutorialManager before
 * the popup closes.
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
    public class Popup_TutorialIntro : DorteTor.PopupViewController {
        [SerializeField] private Animator bgAnimator;

        [SerializeField] private CanvasGroup canvasGroupMaker;
        [SerializeField] private CanvasGroup canvasGroupNpc;
        [SerializeField] private CanvasGroup canvasGroupTalk;
        [SerializeField] private StoryCharacter storyCharacter;

        [SerializeField] private Text textMaker;
        [SerializeField] private Text textNpcName;
        [SerializeField] private Text textStory;
        [SerializeField] private GameObject nextMarkObj;

        [SerializeField] private Color playerNameColor;
        /// <summary>
        /// Seconds for the caption to fade in and to fade out; makerDurationTime is the hold
        /// between the two fades.
        /// </summary>
        [SerializeField] private float makerShowHideTime;
        [SerializeField] private float makerDurationTime;
        [SerializeField] private float storyTextSpeedTime;

        /// <summary>
        /// All intro rows, in the order the table's values enumerate.
        /// </summary>
        private List<tb_TutorialIntro> tbTutorialIntroList;

        private int storyId;
        private int makerId;
        private string bgAni;
        private string npcAni;
        private int npcFaceId;
        private float delayViewStory;
        /// <summary>
        /// Caption fade tween. It is killed when the next row starts, so an old fade cannot
        /// overwrite the new alpha.
        /// </summary>
        private Sequence sqMakerAni;

        private float autoProgressWaitTime;

        /// <summary>
        /// Index of the next row. SetTextStory advances it only once the row's text starts, so it
        /// lags behind during each row's delay.
        /// </summary>
        private int storyProgressIndex;
        private int maxStoryCount;
        private float textWaitTimer;
        private string wholeText;
        private int currentTextIndex;
        private string typeText;
        private bool bSkipTextAni;
        private bool enableUpdateStoryText;

        private void Awake() {
            InitInternalButton();
            InitInternalLabel();
        }

        public override void OnBackKey() {
            OnBtnNext();
        }

        public override void Show(Parameters parameters) {
            base.Show(parameters);

            tbTutorialIntroList = TableData.Instance.GetTutorialIntroRaw().Values.ToList();

            maxStoryCount = tbTutorialIntroList.Count;
            storyProgressIndex = 0;
            // Starts empty, so taps before any text has typed are ignored by OnBtnNext.
            textStory.text = string.Empty;
            SetNextStory();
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
        /// At the end, test mode starts chapter 1 locally. A server session first records intro
        /// step 0 and continues in OnCompleteServerTutorialIntro.
        /// </summary>
        private void SetNextStory() {
            if (maxStoryCount <= storyProgressIndex) {
                if (BF_App.Instance.isTutorialTest) {
                    TutorialManager.Instance.lastChapterIndex = 1;
                    SetNextTutorial();
                }
                else if (BF_App.Instance.IsConnectServer()) {
                    UserTutorialStepUpService service = UserTutorialStepUpService.Spawn();
                    service.Context.step_idx = 0;
                    service.Request(true).OnSuccess(res => {
                        OnCompleteServerTutorialIntro(res);
                    });
                }
            }
            else {
                // Hides the next mark and pauses typing while the row's delay runs.
                SetActiveNextMark(false);
                enableUpdateStoryText = false;

                if (sqMakerAni != null && sqMakerAni.IsActive())
                    sqMakerAni.Kill();
                canvasGroupMaker.alpha = 0;
                storyId = tbTutorialIntroList[storyProgressIndex].StoryId;
                makerId = tbTutorialIntroList[storyProgressIndex].MakerId;
                bgAni = tbTutorialIntroList[storyProgressIndex].BgAni;
                npcAni = tbTutorialIntroList[storyProgressIndex].NpcAni;
                npcFaceId = tbTutorialIntroList[storyProgressIndex].NpcFace;
                delayViewStory = tbTutorialIntroList[storyProgressIndex].DelayStoryText;

                bgAnimator.Play(bgAni);
                SetMaker(makerId);
                SetNpc();
                textStory.text = string.Empty;
                textNpcName.gameObject.SetActive(false);
                // SetTextStory runs after DelayStoryText seconds. Until then the text is empty
                // while wholeText is non-empty or not yet set, so OnBtnNext ignores taps.
                Invoke("SetTextStory", delayViewStory);
            }
        }

        private void InvokeAutoProgress(float _autoProgressTime) {
        }

        /// <summary>
        /// Fades the caption in, holds it and fades it out by tweening the text's local z from 0 to
        /// 1, holding at 1, then back to 0; UpdateMakerAni copies z into the canvas group alpha.
        /// With a fade time of 0.5 and a hold of 2, the caption shows for about 3 seconds. A
        /// makerId of 0 leaves it hidden.
        /// </summary>
        private void SetMaker(int _makerId) {
            if (0 < _makerId) {
                textMaker.text = BF_Localization.Instance.GetText(string.Format("TutorialStory_Maker_{0}", _makerId), eTextCategory.TutorialStory);
                textMaker.transform.localPosition = Vector3.zero;
                sqMakerAni = DOTween.Sequence();
                sqMakerAni.Append(textMaker.transform.DOLocalMoveZ(1f, makerShowHideTime).OnUpdate(UpdateMakerAni));
                sqMakerAni.Append(textMaker.transform.DOLocalMoveZ(1f, makerDurationTime).OnUpdate(UpdateMakerAni));
                sqMakerAni.Append(textMaker.transform.DOLocalMoveZ(0f, makerShowHideTime).OnUpdate(UpdateMakerAni));   
            }
        }

        private void UpdateMakerAni() {
            canvasGroupMaker.alpha = textMaker.transform.localPosition.z;
        }

        /// <summary>
        /// A "0" npcAni leaves the NPC's alpha unchanged rather than hiding it.
        /// </summary>
        private void SetNpc() {
            if (!string.Equals(npcAni, "0")) {
                canvasGroupNpc.alpha = 1f;
                storyCharacter.SetDataForTutorial(npcFaceId, npcAni);
            }
        }

        /// <summary>
        /// Builds the intro line for storyId and starts typing it, with the nickname wrapped in a
        /// color tag that is typed as one unit. A storyId of 0 or less gives an empty line, which a
        /// tap advances at once.
        /// </summary>
        private void SetTextStory() {
            string content = string.Empty;
            if (0 < storyId) {
                /// npc가 없는 텍스트라면 npc이름 쓰레기 값을 넣으니, 숨김처리.
                bool isNpcExist = !string.Equals(npcAni, "0");
                textNpcName.gameObject.SetActive(isNpcExist);

                content = BF_Localization.Instance.GetText(string.Format("TutorialStory_Intro_{0}", storyId), eTextCategory.TutorialStory);
                content = content.Replace("{0}", string.Format("<color={0}>{1}</color>", playerNameColor.ToRGBHex(), BF_DataManager.Instance.playerData.nickName));
            }

            SetText(content);

            enableUpdateStoryText = true;

            storyProgressIndex += 1;
        }

        /// <summary>
        /// Typing is paused while the story text object is inactive. Otherwise it adds one
        /// character per storyTextSpeedTime of unscaled time, or the whole line once skipped.
        /// </summary>
        private void Update() {
            if (this.textStory.gameObject.activeSelf == false) {
                return;
            }

            if (enableUpdateStoryText == false) {
                return;
            }

            textWaitTimer += Time.unscaledDeltaTime;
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
        /// Same tag handling as in the chapter popup: a typed '&lt;' pulls in the text through the
        /// '&gt;' that ends the next tag, so a colored nickname appears whole.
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
                            currentTextIndex += 1;
                            break;
                        }
                    }
                    currentTextIndex += 1;
                }
            }
            textStory.text = _text;

            if (currentTextIndex == wholeText.Length) {
                CheckClickInfoText();
            }
        }

        /// <summary>
        /// A tap during typing sets the skip flag; a tap after typing ends moves to the next row.
        /// </summary>
        public void OnBtnNext() {
            if (textStory != null) {
                if (string.Equals(textStory.text, string.Empty) && !string.Equals(wholeText, string.Empty)) {
                    return;
                }
            }

            if (wholeText.Length <= currentTextIndex) {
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
            nextMarkObj.SetActive(_isActive);
        }

        public void OnBtnClose() {
            FlowNavigationHelper.Pop(this);
        }

        /// <summary>
        /// Logs the intro as completed, then takes the server's current step as lastChapterIndex.
        /// </summary>
        private void OnCompleteServerTutorialIntro(UserTutorialStepUpService.ResponseContext res) {
            PlatformService.Facebook.LogEvent(eFacebookEventType.Tutorial, eFacebookEventParam.Complete_Tutorial, "stage_tuto_0");

            TutorialManager.Instance.lastChapterIndex = res.tutorial.current_step;
            SetNextTutorial();
        }

        /// <summary>
        /// Starts the chapter at lastChapterIndex through TutorialManager, then closes the intro.
        /// </summary>
        private void SetNextTutorial() {
            int chapterIndex = TutorialManager.Instance.lastChapterIndex;
            TutorialManager.Instance.CheckTutorialChapter(chapterIndex);
            FlowNavigationHelper.Pop(this);
        }
    }
}
