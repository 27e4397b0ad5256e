/*
 * Walks the player through a newly unlocked lobby feature one tap at a time. First comes a story
 * panel with a localized guide, then the button for that feature, and finally the feature's own
 * popup or page. The feature comes from BF_DataManager.unlockContentsType, which Show reads once.
 * step counts the taps OnBtnNext has handled. All five buttons call OnBtnNext, so whichever
 * highlighted button is tapped advances the same sequence. When a step opens the feature,
 * unlockContentsType is reset to 0 and the popup pops itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor;

namespace BaseFrame
{
    public class Popup_LobbyContentsOpen : PopupViewController
    {
        [SerializeField]
        private GameObject buttonObj;
        [SerializeField]
        private GameObject subMenuObj;
        [SerializeField]
        private GameObject storyObj;
        [SerializeField]
        private GameObject buttonBlind;
        [SerializeField]
        private Button btnMenu;
        [SerializeField]
        private Button btnPartnerFishing;
        [SerializeField]
        private Button btnItemTrade;
        [SerializeField]
        private Button btnGradeShop;
        [SerializeField]
        private Button btnMasterCup;
        [SerializeField]
        private Text txtGuide;

        /// <summary>
        /// The feature being introduced; OnBtnNext branches on it at every step.
        /// </summary>
        private BF_Enum.eContentsUnlockCode contentsType;
        /// <summary>
        /// Number of taps already handled. Init sets it to 0, and OnBtnNext adds one after each
        /// tap, whichever branch ran.
        /// </summary>
        private int step;
        private int maxStep;

        public Popup_LobbyContentsOpen()
        {
        }

        /// <summary>
        /// The back key can't dismiss this popup, so the tap sequence must be finished.
        /// </summary>
        public override bool IsCloseableAsBackKey()
        {
            return false;
        }

        private void Start()
        {
            btnMenu.onClick.AddListener(OnBtnNext);
            btnPartnerFishing.onClick.AddListener(OnBtnNext);
            btnItemTrade.onClick.AddListener(OnBtnNext);
            btnGradeShop.onClick.AddListener(OnBtnNext);
            btnMasterCup.onClick.AddListener(OnBtnNext);
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            // Read before Init because Init builds the guide text key from the same value.
            contentsType = (BF_Enum.eContentsUnlockCode)BF_DataManager.Instance.unlockContentsType;
            Init();
        }

        private void Init()
        {
            // Start state: only the story panel and the blocking overlay are visible, and every
            // feature button stays hidden until the first tap.
            buttonObj.SetActive(false);
            subMenuObj.SetActive(false);
            storyObj.SetActive(true);
            buttonBlind.SetActive(true);
            btnMenu.gameObject.SetActive(false);
            btnPartnerFishing.gameObject.SetActive(false);
            btnItemTrade.gameObject.SetActive(false);
            btnGradeShop.gameObject.SetActive(false);
            btnMasterCup.gameObject.SetActive(false);
            // The key is the prefix plus the integer unlock code, so code 3 gives
            // "Contents_Lock_LobbyGuide_3".
            txtGuide.text = BF_Localization.Instance.GetText("Contents_Lock_LobbyGuide_" + BF_DataManager.Instance.unlockContentsType, eTextCategory.ContentsUnlock);
            step = 0;
        }

        public void OnBtnNext()
        {
            bool isClose = false;

            // PartnerFishing, GradeShop and MasterCup finish on the second tap (step 1). ItemTrade
            // needs a third tap because it first opens a sub menu. For any other code no branch
            // closes, so taps only advance step.
            switch (step)
            {
                case 0:
                    buttonObj.SetActive(true);
                    storyObj.SetActive(false);

                    switch (contentsType)
                    {
                        case BF_Enum.eContentsUnlockCode.PartnerFishing:
                            btnPartnerFishing.gameObject.SetActive(true);
                            break;
                        // ItemTrade first highlights the general menu button; its own button
                        // appears inside the sub menu at step 1.
                        case BF_Enum.eContentsUnlockCode.ItemTrade:
                            btnMenu.gameObject.SetActive(true);
                            break;
                        case BF_Enum.eContentsUnlockCode.GradeShop:
                            btnGradeShop.gameObject.SetActive(true);
                            break;
                        case BF_Enum.eContentsUnlockCode.MasterCup:
                            btnMasterCup.gameObject.SetActive(true);
                            break;
                    }
                    break;
                case 1:
                    switch (contentsType)
                    {
                        case BF_Enum.eContentsUnlockCode.PartnerFishing:
                            {
                                var param = FlowNavigationHelper.SpawnParam();
                                param["did_ok"] = null;
                                FlowNavigationHelper.PushPopup(ePopupUi.Popup_PartnerFishing, param);
                                isClose = true;
                            }
                            break;
                        case BF_Enum.eContentsUnlockCode.ItemTrade:
                            // Removes the blocking overlay and reveals the sub menu holding the
                            // item trade button for the next tap.
                            buttonBlind.SetActive(false);
                            subMenuObj.SetActive(true);
                            btnItemTrade.gameObject.SetActive(true);
                            break;
                        case BF_Enum.eContentsUnlockCode.GradeShop:
                            FlowNavigationHelper.PushPopup(ePopupUi.Popup_GradeShop, null);
                            isClose = true;
                            break;
                        case BF_Enum.eContentsUnlockCode.MasterCup:
                            FlowNavigationHelper.PushPage(ePageUi.MasterCup_Ui, null, null);
                            isClose = true;
                            break;
                    }
                    break;
                case 2:
                    // Only ItemTrade acts on a third tap; for any other code a tap here just
                    // advances step.
                    if (contentsType == BF_Enum.eContentsUnlockCode.ItemTrade)
                    {
                        var param = FlowNavigationHelper.SpawnParam();
                        param["did_ok"] = null;
                        FlowNavigationHelper.PushPopup(ePopupUi.Popup_ItemTrade, param);
                        isClose = true;
                    }
                    break;
            }

            step++;

            if (isClose)
            {
                // Cleared so the stored value no longer names this feature once it has been
                // opened.
                BF_DataManager.Instance.unlockContentsType = 0;
                FlowNavigationHelper.Pop(this);
            }
        }
    }
}
