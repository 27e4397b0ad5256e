/*
 * Shows the ranking reward table as a popup with a looping vertical scroll list. Show clears the
 * list's cells and sets its total count to the number of reward chart entries. The close button,
 * the blind button and the back key all play the button sound and pop the popup.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;


namespace DorteTor
{	
	public class Ranking_PopupRewardInfo : ViewController
	{
		[SerializeField]
		private LoopVerticalScrollRect _scrollRect = null;

		[SerializeField]
		private Button _closeBtn = null;

		[SerializeField]
		private Button _blindBtn = null;

    private RankingViewModel _rankingVm = null;
    
    private void Awake()
		{
			_closeBtn.onClick.AddListener(ButtonClose);
			_blindBtn.onClick.AddListener(ButtonBlind);
		}

    public override void Show(Parameters parameters)
    {
      base.Show(parameters);

      Init();
    }

    private void Init()
    {
      _rankingVm = GameIoc.RankingViewModel;
      
      SetRankingChartCreateObjects();
    }

    private void SetRankingChartCreateObjects()
    {
      _scrollRect.ClearCells();
      // Rows are built by the scroll rect from this count. Clearing first keeps cells from a
      // previous opening from staying on screen.
      _scrollRect.totalCount = _rankingVm.GetRankingRewardChartCount();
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
		/// The base handler runs first, then the popup closes the same way as with the close
		/// button.
		/// </summary>
		public override void OnBackKey()
		{
			base.OnBackKey();
			ButtonClose();
		}
	}
}
