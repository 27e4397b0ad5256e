/*
 * Popup that lists the rank rewards of the currently selected master cup. Show runs Init, which
 * sets the title for the cup type and sizes the scroll list to the reward chart count. The close
 * button, the blind button and the back key each play the button sound and pop the popup.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class MasterCup_PopupRankRewardInfo : ViewController
    {
        [SerializeField]
        LoopVerticalScrollRect _scrollRect;

        [SerializeField]
        Button _closeBtn;

        [SerializeField]
        Text _title;

        [SerializeField]
        Button _blindBtn;

        MasterCupViewModel _masterCupVm;

        /// <summary>
        /// Listeners are added once here, while Init runs on every Show.
        /// </summary>
        void Awake()
        {
            _closeBtn.onClick.AddListener(ButtonClose);
            _blindBtn.onClick.AddListener(ButtonBlind);
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            Init();
        }

        void Init()
        {
            _masterCupVm = GameIoc.MasterCupViewModel;

            // Cup types not listed here leave the title text unchanged.
            switch (_masterCupVm.SelectMstCupType)
            {
                case BaseFrame.BF_Enum.eMasterCupType.UFF:
                    _title.text = BF_Singleton<BF_Localization>
                    .Instance.GetText("MasterCup_Uff_reward", eTextCategory.MasterCup);
                    break;
                case BaseFrame.BF_Enum.eMasterCupType.BIG_FISH:
                    _title.text = BF_Singleton<BF_Localization>
                    .Instance.GetText("MasterCup_Big_reward", eTextCategory.MasterCup);
                    break;
                case BaseFrame.BF_Enum.eMasterCupType.TIME_ATTACK:
                    _title.text = BF_Singleton<BF_Localization>
                    .Instance.GetText("MasterCup_TimeAttack_reward", eTextCategory.MasterCup);
                    break;
            }

            SetRankingRewardChartCreateObjects();
        }

        void SetRankingRewardChartCreateObjects()
        {
            // Cells are cleared before the new count is assigned, so the list is rebuilt for the
            // cup selected now.
            _scrollRect.ClearCells();
            _scrollRect.totalCount = _masterCupVm.GetMasterCupRankRewardChartCount();
        }

        public void ButtonClose()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }

        public void ButtonBlind()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }

        /// <summary>
        /// Base handling runs first, then ButtonClose, so the back key also plays the button sound
        /// before popping.
        /// </summary>
        public override void OnBackKey()
        {
            base.OnBackKey();

            ButtonClose();
        }
    }
}
