/*
 * Shows one line of dialogue from the selected partner after it levels up, typing the line out a
 * character at a time. Show picks the table row whose level range holds the partner's level and
 * SetNextStory spawns that partner's story character from the pool. SetTextStory then loads the
 * localized line, and Update reveals it on an unscaled timer. A tap either finishes the typing at
 * once or, once the line is complete, moves on. Because maxStoryCount is 1, moving on closes the
 * popup and runs the did_ok callback.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DorteTor;
using DorteTor.Data;

namespace BaseFrame
{
    public class Popup_PartnerLevelUpNoti : PopupViewController
    {
        [SerializeField]
        private CanvasGroup canvasGroupNpc;
        [SerializeField]
        private CanvasGroup canvasGroupTalk;
        [SerializeField]
        private Transform characterParent;
        [SerializeField]
        private Text textNpcName;
        [SerializeField]
        private Text textStory;
        [SerializeField]
        private GameObject nextMarkObj;
        [SerializeField]
        private float storyTextSpeedTime;

        /// <summary>
        /// Callback taken from the did_ok parameter and run in OnBtnClose.
        /// </summary>
        private Action m_didOk;

        private StoryCharacter storyCharacter;
        private tb_Partnerlevelupnoti tbPartnerlevelupnoti;

        private int storyId;
        private string npcAni;
        private int npcId;
        private int npcFaceId;

        private Sequence sqMakerAni;
        private float autoProgressWaitTime;
        /// <summary>
        /// Count of lines already started. SetTextStory increments it, and SetNextStory closes once
        /// it reaches maxStoryCount.
        /// </summary>
        private int storyProgressIndex;
        private int maxStoryCount;
        private float textWaitTimer;

        //텍스트 연출
        private string wholeText;
        /// <summary>
        /// Index of the next character of wholeText to type; it equals wholeText.Length once the
        /// line is fully shown.
        /// </summary>
        private int currentTextIndex;
        /// <summary>
        /// The part of wholeText revealed so far.
        /// </summary>
        private string typeText;
        /// <summary>
        /// Set by a tap so the next timer tick shows the rest of the line at once.
        /// </summary>
        private bool bSkipTextAni;
        /// <summary>
        /// Gate for Update: false while a line is being set up, true once wholeText is ready.
        /// </summary>
        private bool enableUpdateStoryText;


        public Popup_PartnerLevelUpNoti()
        {
        }

        void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
        }

        /// <summary>
        /// The back key acts like a tap on the dialogue.
        /// </summary>
        public override void OnBackKey()
        {
            OnBtnNext();
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            m_didOk = parameters.GetValueOrDefault<Action>("did_ok");

            // Clears characters left under characterParent before a new one is spawned.
            DespawnNpc();
            
            var partner = GameIoc.PartnerViewModel.GetSelectedPartner();
            npcId = partner.PartnerIndex;
            int partnerLevel = partner.Level;
            // Picks the row whose Minlevel..Maxlevel range includes the level, with both ends
            // inclusive, so level 7 matches a 5–9 row. If several rows overlap, Find returns the
            // first in enumeration order.
            tbPartnerlevelupnoti = TableData.Instance.GetPartnerlevelupnotiRaw().ToList()
                .Find(x => (x.Value.Minlevel <= partnerLevel && partnerLevel <= x.Value.Maxlevel)).Value;
            // Only one line is shown per opening, so the next advance after it closes the popup.
            maxStoryCount = 1;

            storyProgressIndex = 0;
            textStory.text = string.Empty;

            SetNextStory();
        }

        private void SetText(string _txt)
        {
            typeText = string.Empty;
            textWaitTimer = 0f;
            bSkipTextAni = false;
            currentTextIndex = 0;
            // Resetting the index, timer and typed text makes the typing start again from the
            // first character.
            wholeText = CheckStoryText(_txt);
        }

        private string CheckStoryText(string _str)
        {
            // A '|' in table text marks a line break, so "Hi|there" shows on two lines.
            _str = _str.Replace("|", "\n");
            return _str;
        }

        private void SetNextStory()
        {
            // Reached when the single line was already started; this is where a tap after the full
            // text ends up.
            if (maxStoryCount <= storyProgressIndex)
            {
                OnBtnClose();
            }
            else
            {
                SetActiveNextMark(false);
                enableUpdateStoryText = false;

                // Stops a running sqMakerAni tween before the next line is set up.
                if (sqMakerAni != null && sqMakerAni.IsActive())
                {
                    sqMakerAni.Kill();
                }

                storyId = tbPartnerlevelupnoti.StoryId;
                npcAni = tbPartnerlevelupnoti.NpcAni;

                npcFaceId = tbPartnerlevelupnoti.NpcFace;                

                SpawnNpc();

                textStory.text = string.Empty;
                textNpcName.gameObject.SetActive(false);

                SetTextStory();
            }
        }

        private void SpawnNpc()
        {
            DespawnNpc();

            string npcName = "StoryCharacter" + "_" + npcId;
            Transform trsNpc = BF_PoolManager.Instance.SpawnStory(BF_PoolManager.ePoolMgrCategory.Story, npcName, true);
            trsNpc.SetParent(characterParent);
            // Places the character 180 units right of characterParent's origin, with scale and
            // rotation reset after parenting.
            trsNpc.localPosition = new Vector3(180f, 0f, 0f);
            trsNpc.localScale = Vector3.one;
            trsNpc.localEulerAngles = Vector3.zero;

            storyCharacter = trsNpc.GetComponent<StoryCharacter>();
            storyCharacter.SetDataForPartnerLevelUpNoti(npcId, npcFaceId, npcAni);
        }

        private void DespawnNpc()
        {
            for (int i = 0; i < characterParent.childCount; i++)
            {
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Story, characterParent.GetChild(0));
            }
        }

        private void SetTextStory()
        {
            string txt = string.Empty;

            // For storyId 0 or below no text is loaded, so the line is empty and the next tap
            // closes the popup.
            if (0 < storyId)
            {
                // The name label stays hidden when npcAni is the string "0".
                textNpcName.gameObject.SetActive(!string.Equals(npcAni, "0"));
                // The key combines partner index and story id, so partner 12 with story 3 gives
                // "Partner_LevelUp_Dialogue_12_3".
                txt = BF_Localization.Instance.GetText("Partner_LevelUp_Dialogue_" + npcId + "_" +  storyId, eTextCategory.Partner);
            }

            SetText(txt);

            enableUpdateStoryText = true;
            // Counted when a line starts, so with maxStoryCount 1 the next SetNextStory call
            // closes.
            storyProgressIndex++;
        }

        private void Update()
        {
            if (false == textStory.gameObject.activeSelf)
            {
                return;
            }

            if (false == enableUpdateStoryText)
            {
                return;
            }

            // Unscaled time keeps the typing going even when Time.timeScale is 0.
            textWaitTimer += Time.unscaledDeltaTime;

            // Types one character per storyTextSpeedTime seconds, so 0.05 gives about 20
            // characters a second. A skip also waits for this timer, so it takes effect on the
            // first tick after it elapses.
            if (storyTextSpeedTime <= textWaitTimer)
            {
                if (currentTextIndex < wholeText.Length)
                {
                    if (bSkipTextAni)
                    {
                        // Jumps to the end and shows the whole line; an index equal to Length also
                        // lets SetStoryText finish the line.
                        currentTextIndex = wholeText.Length;
                        SetStoryText(wholeText);
                    }
                    else
                    {
                        typeText += wholeText[currentTextIndex];
                        textWaitTimer = 0F;
                        currentTextIndex++;
                        SetStoryText(typeText);
                    }
                }
            }
        }

        private void SetStoryText(string _text)
        {
            //ex) //<color=#fffdce>문서</color>
            /*
             * <color=#fffdce>
             * 문서
             * </color>
             */
            if (_text[currentTextIndex - 1].ToString() == "<")
            {
                // Becomes true at the first '<' after the opening one, so the loop stops only at a
                // '>' that follows a second '<', the end of a closing tag. For
                // "<color=#fffdce>Doc</color>", typing the first '<' pulls in everything through
                // the final '>' at once, so tag markup never shows half-typed.
                bool isContinue = false;

                for (int i = currentTextIndex; i < wholeText.Length; i++)
                {
                    typeText += wholeText[i];

                    if (wholeText[i].ToString() == "<")
                    {
                        isContinue = true;
                    }
                    else
                    {
                        if (isContinue)
                        {
                            if (wholeText[i].ToString() == ">")
                            {
                                _text = typeText;
                                // Counts the '>' itself, since the break skips the increment at
                                // the end of the loop.
                                currentTextIndex++;
                                break;
                            }
                        }
                    }

                    currentTextIndex++;
                }
            }

            textStory.text = _text;

            // True once the last character is revealed, whether by typing or by skipping.
            if (currentTextIndex == wholeText.Length)
            {
                CheckClickInfoText();
            }
        }

        public void OnBtnNext()
        {
            if (null != textStory)
            {
                // Taps are ignored until the first character of non-empty text has appeared.
                if (string.Equals(textStory.text, string.Empty) && !string.IsNullOrEmpty(wholeText))
                {
                    return;
                }
            }

            // With the full line shown, a tap advances, which closes the popup because there is
            // only one line.
            if (wholeText.Length <= currentTextIndex)
            {
                if (autoProgressWaitTime == 0F)
                {
                    SetNextStory();
                }
            }
            else
            {
                // Otherwise the tap asks Update to finish the typing on its next tick instead of
                // advancing.
                bSkipTextAni = true;
                CheckClickInfoText();
            }
        }

        private void CheckClickInfoText()
        {
        }

        private void SetActiveNextMark(bool _isActive)
        {
            nextMarkObj.SetActive(_isActive);
        }

        public void OnBtnClose()
        {
            // The callback runs before the popup is popped.
            m_didOk.CallSafe();
            FlowNavigationHelper.Pop(this);
        }        
    }
}
