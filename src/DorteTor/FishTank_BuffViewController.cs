/*
 * Fills a text panel with the buff of each fish tank that has one, listing open tanks first and
 * coloring closed tanks differently.
 */
using System.Linq;
using System.Text;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class FishTank_BuffViewController : ViewController
    {
        [SerializeField]
        private Text _explainText;
        [SerializeField]
        private Button _closeButton;

        /// <summary>
        /// Rich-text hex colors in RRGGBBAA form: white for open tanks, grey for closed ones.
        /// </summary>
        private const string OPEN_COLOR  = "ffffffff";
        private const string CLOSE_COLOR = "808080ff";
        
        private void Start()
        {
            _closeButton.onClick.AddListener(Hide);
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            var fishViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
            var fishTankInfoList = fishViewModel.GetFishTankInfoList();
                       
            // Booleans sort false before true, so descending order puts open tanks first, and ties
            // sort by ascending index. For example, open 5, open 2, closed 1 becomes 2, 5, 1.
            fishTankInfoList = fishTankInfoList.OrderByDescending(data => data.isOpen).ThenBy(data => data.index).ToList();
            var sb = new StringBuilder();
            
            foreach (var info in fishTankInfoList)
            {
                var fishTankTable = Data.tb_FishTank.Manager.GetItemByIndex(info.index);
                if (fishTankTable.FishtankBuffType == Data.FishTankBuffType.None)
                    continue;

                // The localization key uses the enum's numeric value, so type 3 gives
                // "FishTank_Buff_3". Its text is a format string in which {0} takes the buff value
                // and {1}, inside the color tag, takes the color.
                var buffKey = "FishTank_Buff_" + ((int) fishTankTable.FishtankBuffType);
                var buffFormat =
                    "<color=#{1}>" + BF_Localization.Instance.GetText(buffKey, eTextCategory.FishTank) + "</color>";
                sb.AppendLine(string.Format(
                    buffFormat, 
                    fishTankTable.FishtankBuffValue,
                    info.isOpen ? OPEN_COLOR : CLOSE_COLOR)
                );
            }
            _explainText.text = sb.ToString();
            // Rebuilds the layout right away so the panel's size matches the new text in this
            // frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_explainText.transform as RectTransform);
        }

        protected override void OnHideComplete()
        {
            base.OnHideComplete();
            
            // The object is deactivated only after the hide transition has finished.
            gameObject.SetActive(false);
        }
    }
}
