/*
 * Plays a mission story as a sequence of dialogue steps from the list passed to Show, one step per
 * SetNextStory call. Each step sets the speaking side, the left and right characters, an optional
 * extra image, a delayed sound effect and the dialogue text. Update then types that text out one
 * character at a time while keeping rich-text color tags whole. A tap, the back key or an Invoke
 * timer advances to the next step; a tap while text is still typing first reveals the full line.
 * The back key is locked while the story runs and unlocked in SetEndStory, which pops the popup
 * and, unless replaying, opens the stage story info.
 */
using System;
using System.Collections.Generic;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class Popup_MissionStageStory : PopupViewController
    {
        /// <summary>
        /// Npc id 0 leaves a side empty and id 1 stands for the player, whose nickname is shown
        /// instead of a localized npc name.
        /// </summary>
        private enum eNpcId
        {
            None = 0,
            Player = 1
        }
        
        private System.Action m_didOk;
        [SerializeField]
        private StoryTalkBoxManager storyTalkBoxManager;
        [SerializeField]
        private Text textStory;
        [SerializeField]
        public Text[] characterName;
        [SerializeField]
        private Transform[] characterParent;
        [SerializeField]
        private Transform extraParent;
        [SerializeField]
        private GameObject nextMark;
        [SerializeField]
        private Color playerNameColor;
        private eMissionStoryActivePos activePos;
        /// <summary>
        /// Two-slot arrays: index 0 is the left side and index 1 the right, as filled in
        /// SetNextStory. The old values keep the previous step's ids so an unchanged character or
        /// image is reused instead of respawned.
        /// </summary>
        private int[] npcId;
        private int[] oldNpcId;
        private string[] npcAniName;
		private int[] npcFaceId;
		private Transform[] npcTrans;
		private StoryCharacter[] storyCharacter;
		private Transform extraTrans;
        private int extraImageId;
        private int oldExtraImageId;
	    /// <summary>
	    /// Holds the current step's sound until the next SetNextStory call, which uses it to stop
	    /// that sound; "0" means no sound.
	    /// </summary>
	    private string soundName;
        private float soundWaitTime;
		private int talkBoxId;
        private float autoProgressWaitTime;
		/// <summary>
		/// Index of the next step to show: SetNextStory reads this entry and then increments it, so
		/// it is 1 after the first step.
		/// </summary>
		private int storyProgressIndex;
		private List<MissionStoryData> missionStoryDataList;
		private int stageIndex;
		private bool isReplay;
		private int maxStoryCount;
        private bool isStageMission;		
        /// <summary>
        /// Seconds between typed characters. Update adds at most one character per frame, so below
        /// about 67 frames per second the frame rate limits the speed.
        /// </summary>
        private const float TEXT_WAIT_TIME = 0.015f;
		private float textWaitTimer;
		/// <summary>
		/// wholeText is the full line with '|' turned into newlines, typeText is the part revealed
		/// so far, and currentTextIndex is the position of the next character to reveal.
		/// </summary>
		private string wholeText;
		private int currentTextIndex;
		private string typeText;
        private bool bSkipTextAni = false;
		
        private void Awake()
        {            
            InitInternalButton();
            InitInternalLabel();
            // The arrays are created once here because Init and SetNextStory index both slots on
            // every Show.
            npcId = new int[2];
            oldNpcId = new int[2];
            npcAniName = new string[2];
            npcFaceId = new int[2];
            npcTrans = new Transform[2];
            storyCharacter = new StoryCharacter[2];
        }

        public override void OnBackKey()
        {
            // During a replay the back key ends the story at once; otherwise it acts like a tap on
            // the next button.
            if (isReplay)
            {
                SetEndStory();
            }
            else
            {
                OnBtnNext();
            }
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            // All parameters are read before Init, because Init shows the first step at once and
            // needs the list and the stage_mission flag.
            stageIndex = parameters.GetValue<int>("index", true);
            missionStoryDataList = parameters.GetValue<List<MissionStoryData>>("list", true);
            isReplay = parameters.GetValue<bool>("replay", true);
            maxStoryCount = missionStoryDataList.Count;
            isStageMission = parameters.GetValue<bool>("stage_mission", true);
            Init();
        }

        private void Init()
        {
            // Resets both sides and the extra image so a reused popup starts from an empty stage,
            // then shows step 0.
            storyProgressIndex = 0;
            for(int i=0; i<2; ++i)
            {
                npcId[i] = 0;
                oldNpcId[i] = 0;
                npcAniName[i] = string.Empty;
                npcFaceId[i] = 0;
                characterName[i].text = string.Empty;
                DespawnNpc(i);
            }
            activePos = eMissionStoryActivePos.Ready;
            textStory.text = string.Empty;
            DespawnExtraImage();
            extraImageId = 0;
            oldExtraImageId = 0;
            SetNextStory();
        }

		/// <summary>
		/// 일정 시간마다 순차적으로 한글자씩 출력
		/// </summary>
		/// <param name="_txt">UI 출력 텍스트.</param>
		private void SetText(string _txt)
        {
            typeText = string.Empty;
			textWaitTimer = 0f;
            bSkipTextAni = false;
			currentTextIndex = 0;
            wholeText = CheckStoryText(_txt);
        }

		private string CheckStoryText(string _str)
        {
            // Story text marks line breaks with '|'; for example, "Hello|there" becomes two lines.
            _str = _str.Replace("|", "\n");
            return _str;
        }

		private void SetNextStory()
        {
            BF_Singleton_MonoBehaviour<BF_App>.Instance.isLockBackKey = true;
            // At this point soundName still holds the previous step's value, so this stops the
            // sound started by the step just finished. The check is skipped on the first step,
            // before any sound has been set.
            if (storyProgressIndex > 0 && !string.Equals("0", soundName))
            {
                BF_Enum.eSound soundEnum = (BF_Enum.eSound)Enum.Parse(typeof(BF_Enum.eSound), soundName);
                BF_Singleton<BF_Sound>.Instance.StopEffect(soundEnum);
            } 
            // Running past the last step ends the story; storyProgressIndex is still incremented
            // below but is no longer read.
            if (maxStoryCount <= storyProgressIndex)
            {
                SetEndStory();
            }
            else
            {
                SetActiveNextMark(false);
                // Table positions start at one while the enum starts at zero, so an ActivePosition
                // of 1 maps to enum value 0.
                activePos = (eMissionStoryActivePos)(missionStoryDataList[storyProgressIndex].ActivePosition - 1);
                npcId[0] = missionStoryDataList[storyProgressIndex].LeftNpcId;
                npcId[1] = missionStoryDataList[storyProgressIndex].RightNpcId;
                npcAniName[0] = missionStoryDataList[storyProgressIndex].LeftNpcAni;
                npcAniName[1] = missionStoryDataList[storyProgressIndex].RightNpcAni;
                npcFaceId[0] = missionStoryDataList[storyProgressIndex].LeftNpcFace;
                npcFaceId[1] = missionStoryDataList[storyProgressIndex].RightNpcFace;
                extraImageId = missionStoryDataList[storyProgressIndex].ExtraImageId;
                autoProgressWaitTime = missionStoryDataList[storyProgressIndex].AutoProgressWaitTime;
                // A positive wait schedules the next step on a timer. OnBtnNext never advances
                // such a step, so it moves on by the timer alone.
                if (autoProgressWaitTime > 0f)
                {
                    Invoke("SetNextStory", autoProgressWaitTime);
                }
                soundName = missionStoryDataList[storyProgressIndex].SoundName;
                soundWaitTime = missionStoryDataList[storyProgressIndex].SoundWaitTime;
                SetSound();
                talkBoxId = missionStoryDataList[storyProgressIndex].ChatImageId;
                string talkBoxAni = missionStoryDataList[storyProgressIndex].ChatImageAni;
                // SetTextStory and SetCharacterName both read talkBoxId, so talkBoxId must be
                // assigned before they run.
                storyTalkBoxManager.SetData(talkBoxId, talkBoxAni, activePos);
                SetTextStory(storyProgressIndex);
                SetCharacterName(storyProgressIndex);
                SetNpcObj(storyProgressIndex);
                SetExtraImage(storyProgressIndex);
            }
            ++storyProgressIndex;
        }

        private void InvokeAutoProgress(float _autoProgressTime)
        {
            
        }

		private void SetEndStory()
        {
            BF_Singleton_MonoBehaviour<BF_App>.Instance.isLockBackKey = false;
            FlowNavigationHelper.Pop(this);
            // A replay only closes the popup; a first viewing continues into the stage story info
            // popup.
            if(isReplay == false)
            {
                BF_Singleton_MonoBehaviour<MissionStageStoryManager>.Instance.OpenPopupInfo();
            }
        }

        private void SetSound()
        {
            // "0" disables the sound; any other name makes PlaySound run after soundWaitTime
            // seconds.
            if (!string.Equals("0", soundName))
            {
                Invoke("PlaySound", soundWaitTime);
            }
        }

        private void PlaySound()
        {
            // Enum.Parse requires soundName to be the exact name of an eSound member, otherwise it
            // throws ArgumentException.
            BF_Enum.eSound soundEnum = (BF_Enum.eSound)Enum.Parse(typeof(BF_Enum.eSound), soundName);
            BF_Singleton<BF_Sound>.Instance.PlayEffect(soundEnum);
        }

        private void SetExtraImage(int _progressIndex)
        {
            // Only tracks whether an image is present. An id of 0 removes a shown image, a nonzero
            // id with none shown spawns one, and oldExtraImageId keeps this step's id for the next
            // comparison.
            if (extraImageId == 0)
            {
                if (oldExtraImageId > 0)
                {
                    DespawnExtraImage();
                }
            }
            else if (oldExtraImageId == 0)
            {
                SpawnExtraImage();
            }
            oldExtraImageId = extraImageId;
        }

        private void SetTextStory(int _progressIndex)
        {
            string str = string.Empty;
            // A step without a talk box shows no text. SetText still runs with an empty string, so
            // the typing state resets and the next tap advances immediately.
            if (talkBoxId == 0)
            {
                textStory.text = string.Empty;
            }
            else
            {
                // Stage missions and sudden missions use separate localization keys and
                // categories, both built from the step's StoryId.
                if (isStageMission)
                {
                    str = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("MissionStageStory_{0}", missionStoryDataList[_progressIndex].StoryId), eTextCategory.MissionStageStory);
                }
                else
                {
                    str = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("MissionSuddenStory_{0}", missionStoryDataList[_progressIndex].StoryId), eTextCategory.MissionSuddenStory);
                }
                
                // Every "{0}" in the line becomes the player's nickname wrapped in a color tag
                // built from playerNameColor; this tag is why SetStoryText treats '<' specially.
                str = str.Replace("{0}", string.Format("<color={0}>{1}</color>",playerNameColor.ToRGBHex(), BF_Singleton<BF_DataManager>.Instance.playerData.nickName));
            }
            SetText(str);
        }

        private void SetCharacterName(int _progressIndex)
        {
            string charName = string.Empty;
            // When the step has a talk box, id 1 takes the player's nickname and any other nonzero
            // id takes the localized "MissionNpc_" text for that id.
            for (int i = 0; i < npcId.Length; ++i)
            {
                if (npcId[i] == 0 || talkBoxId == 0)
                {
                }
                else if (npcId[i] == (int)eNpcId.Player)
                {
                    charName = BF_Singleton<BF_DataManager>.Instance.playerData.nickName;
                }
                else
                {
                    charName = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("MissionNpc_{0}", npcId[i]), eTextCategory.MissionNpc);
                }
                characterName[i].text = charName;
            }
            // Visibility depends only on activePos: Left shows label 0, Right shows label 1, All
            // shows both, and any other position shows neither.
            characterName[0].gameObject.SetActive(false);
            characterName[1].gameObject.SetActive(false);
            if (activePos == eMissionStoryActivePos.Left)
            {
                characterName[0].gameObject.SetActive(true);
            }
            else if (activePos == eMissionStoryActivePos.Right)
            {
                characterName[1].gameObject.SetActive(true);
            }
            else if (activePos == eMissionStoryActivePos.All)
            {
                characterName[0].gameObject.SetActive(true);
                characterName[1].gameObject.SetActive(true);
            }
        }

        private void SetNpcObj(int _progressIndex)
        {
            // Ready steps leave the characters and oldNpcId untouched.
            if (activePos == eMissionStoryActivePos.Ready)
            {
                return;
            }
            for (int i = 0; i < 2; ++i)
            {
                // Ids 0 and 1 neither spawn nor update a character object. A repeated id only
                // receives new face, animation and position data. A new id replaces the slot's
                // object through SpawnNpc.
                if (npcId[i] == 0)
                {
                }
                else if (npcId[i] == (int)eNpcId.Player)
                {
                }
                else if (oldNpcId[i] == npcId[i])
                {
                    if (storyCharacter[i])
                    {
                        storyCharacter[i].SetData(i, activePos, npcId[i], npcFaceId[i], npcAniName[i]);
                    }
                }
                else if (oldNpcId[i] != npcId[i])
                {
                    SpawnNpc(i, npcId[i]);
                }
                oldNpcId[i] = npcId[i];
            }
        }

        private void SpawnNpc(int i, int _npcId)
        {
            // Clears the slot first so each side's parent holds only the newly spawned character.
            DespawnNpc(i);            
            string npcName = "StoryCharacter_" + _npcId;
            // The pooled prefab name is built from the npc id; for example, id 12 loads
            // "StoryCharacter_12".
            npcTrans[i] = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnStory(BF_PoolManager.ePoolMgrCategory.Story, npcName, true);
            npcTrans[i].SetParent(characterParent[i]);
            npcTrans[i].localPosition = new Vector3(180f, 0f, 0f);
            npcTrans[i].localScale = Vector3.one;
            npcTrans[i].localEulerAngles = Vector3.zero;
            storyCharacter[i] = npcTrans[i].GetComponent<StoryCharacter>();

            storyCharacter[i].SetData(i, activePos, npcId[i], npcFaceId[i], npcAniName[i]);
        }

		private void DespawnNpc(int _pos)
        {
            for (int i = 0; i < characterParent[_pos].childCount; ++i)
            {
                BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Story, characterParent[_pos].GetChild(0));
            }
        }

        private void SpawnExtraImage()
        {
            string imageName = "StoryExtraImage_" + extraImageId;
            extraTrans = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnStory(BF_PoolManager.ePoolMgrCategory.Story, imageName, true);
            extraTrans.SetParent(extraParent);
            extraTrans.localPosition = Vector3.zero;
            extraTrans.localScale = Vector3.one;
            // Moves the extra image's parent to the end of its siblings; in Unity UI the last
            // sibling draws on top, so the image renders above them.
            extraTrans.parent.SetAsLastSibling();
            Animator anim = extraTrans.GetComponent<Animator>();
            // Plays the "image_on" state, so the spawned prefab must carry an Animator.
            anim.Play("image_on");
        }

		private void DespawnExtraImage()
        {
            for (int i = 0; i < extraParent.childCount; ++i)
            {
                BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Story, extraTrans);
            }
        }

        private void Update()
        {
            // Skips typing while the text object is hidden and before the first SetText call.
            if (!textStory.gameObject.activeSelf || wholeText == null)
            {
                return;
            }
            // Uses unscaled time so typing continues when Time.timeScale is changed or set to
            // zero.
            textWaitTimer += Time.unscaledDeltaTime;
            if (textWaitTimer >= TEXT_WAIT_TIME && currentTextIndex < wholeText.Length)
            {
                // Once the timer has passed, a skip request reveals the rest of the line in one
                // step; otherwise one character is appended and the timer restarts.
                if (bSkipTextAni == true)
                {
                    currentTextIndex = wholeText.Length;
                    SetStoryText(wholeText);
                }
                else
                {
                    typeText += wholeText[currentTextIndex];
                    textWaitTimer = 0f;
                    currentTextIndex++;
                    SetStoryText(typeText);
                }
            }
        }

        private void SetStoryText(string _text)
        {
            // When the character just revealed is '<', the loop copies ahead past a second '<' and
            // the '>' after it, so a whole tagged span appears at once and Text never shows a
            // half-written rich-text tag. For example, with "Hi <color=#F00>Bo</color>!", typing
            // the '<' at position 3 copies "color=#F00>Bo</color>" and moves currentTextIndex to
            // the '!'.
            if (_text[currentTextIndex - 1].ToString() == "<")
            {
                bool isOnColorCode = false;
                for (int i = currentTextIndex; i < wholeText.Length; ++i)
                {
                    typeText += wholeText[i];
                    if (wholeText[i].ToString() == "<")
                    {
                        isOnColorCode = true;
                    }
                    else if (isOnColorCode == true)
                    {
                        if (wholeText[i].ToString() == ">")
                        {
                            _text = typeText;
                            currentTextIndex++;
                            break;
                        }
                    }
                    currentTextIndex++;
                }
            }
            textStory.text = _text;
            // Reaching the end of the line, by typing or by skip, shows the next mark.
            if (currentTextIndex == wholeText.Length)
            {
                CheckClickInfoText();
            }
        }
        public void OnBtnNext()
        {
            // If the line is fully shown, the tap advances unless the step moves on by timer. If
            // it is still typing, the tap requests a skip and shows the next mark at once, so a
            // later tap moves on.
            if (wholeText.Length <= currentTextIndex)
            {
                if (autoProgressWaitTime == 0f)
                {
                    SetNextStory();
                }
            }
            else
            {
                bSkipTextAni = true;
                CheckClickInfoText();                
            }
        }

        private void CheckClickInfoText()
        {
            SetActiveNextMark(true);
        }

        private void SetActiveNextMark(bool _isActive)
        {
            nextMark.gameObject.SetActive(_isActive);
        }

        public void OnBtnClose()
        {
            FlowNavigationHelper.Pop(this);
        }

        public override void Hide()
        {
            m_didOk.CallSafe();
            base.Hide();
        }
    }
}
