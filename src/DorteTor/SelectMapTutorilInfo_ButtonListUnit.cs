/*
 * Shows one row in the tutorial chapter list. SetData stores the chapter index, fills the
 * localized texts and sets both buttons by comparing the chapter with
 * TutorialManager.lastChapterIndex. The reward button pushes the tutorial reward popup for this
 * chapter, and the select button forwards the chapter to SelectMapTutorialInfo.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class SelectMapTutorilInfo_ButtonListUnit : MonoBehaviour
    {
        [SerializeField] private SelectMapTutorialInfo selectMapTutorialInfo;

        [SerializeField] private Text textChapter;
        [SerializeField] private Text textTitle;
        [SerializeField] private Text textClear;
        [SerializeField] private Button btnSelect;
        [SerializeField] private Button btnReward;

        /// <summary>
        /// Set by SetData and read by both button handlers, so SetData must run before either
        /// button is used.
        /// </summary>
        private int chapterIndex;
        #region public

        public void SetData(int _chapterIndex)
        {
            chapterIndex = _chapterIndex;
            string chapter = BF_Singleton<BF_Localization>.Instance.GetText("Tutorial_Chapter", eTextCategory.Tutorial);
            textChapter.text = string.Format(chapter, chapterIndex);
            textTitle.text = BF_Singleton<BF_Localization>.Instance.GetText($"Tutorial_Chapter_Name_{chapterIndex}", eTextCategory.Tutorial);
            // With lastChapterIndex 3, chapters 1 to 3 are selectable. Chapters 1 and 2 count as
            // cleared, so they show the clear text and hide the reward button. Chapter 3 shows the
            // reward button.
            btnSelect.interactable = chapterIndex <= BF_Singleton_MonoBehaviour<TutorialManager>.Instance.lastChapterIndex;

            bool isRewardSuccess = chapterIndex < BF_Singleton_MonoBehaviour<TutorialManager>.Instance.lastChapterIndex;
            btnReward.gameObject.SetActive(!isRewardSuccess);
            textClear.gameObject.SetActive(isRewardSuccess);


            // Chapter 1 never shows the reward button, whatever its clear state.
            if (chapterIndex == 1)
            {
                btnReward.gameObject.SetActive(false);
            }
         
            // The row's CanvasGroup is created if it is missing, and its alpha is reset to fully
            // visible on every SetData.
            gameObject.AddOrGetComponent<CanvasGroup>().alpha = 1;
        }


        public void OnBtnReward()
        {
            string title = BF_Singleton<BF_Localization>.Instance.GetText("Tutorial_Popup_RewardInfo", eTextCategory.Tutorial);
            var popup = FlowNavigationHelper.PushPopup<Popup_TutorialReward>(ePopupUi.Popup_TutorialReward);
            popup.Open(chapterIndex, title);
        }

        public void OnBtnSelect()
        {
            selectMapTutorialInfo.OnBtnStartTutorial(chapterIndex);
        }

        #endregion
    }
}
