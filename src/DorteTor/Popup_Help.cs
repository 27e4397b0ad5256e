/*
 * Shows the help popup. Show rebuilds a button list from a hidden template, one button per entry
 * of TableData's help list, and selects the first entry. Selecting an entry puts its localized
 * name in the title and joins its detail texts, keyed Name_1 up to Name_HelpDetailCount, with
 * newlines. OnBtnSelect indexes helpList, so Show must fill that list first.
 */
using System.Collections.Generic;
using System.Text;
using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    /// <summary>
    /// 도움말. Help 테이블의 항목을 버튼 목록으로 보이고, 고른 항목의 상세 글(이름_1 … 이름_HelpDetailCount)을 보인다.
    /// </summary>
    public class Popup_Help : PopupViewController
    {
        [SerializeField] private GameObject content;
        [SerializeField] private GameObject m_slotPrefeb;     // Button + Text
        [SerializeField] private Text textTitle;
        [SerializeField] private Text textDetail;

        private List<tb_Help> helpList;

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            // The template is hidden. If it sits under content, the loop skips it while it
            // destroys the slots left from an earlier Show.
            m_slotPrefeb.SetActive(false);
            foreach (Transform child in content.transform)
            {
                if (m_slotPrefeb != child.gameObject)
                    Destroy(child.gameObject);
            }

            helpList = TableData.Instance.GetHelpList();
            for (int i = 0; i < helpList.Count; i++)
            {
                // The index is copied so that each listener captures its own value and not the
                // shared loop variable.
                int index = i;
                GameObject slot = CreateChild(content, m_slotPrefeb);
                slot.SetActive(true);
                slot.name = "slot" + i;
                slot.GetComponentInChildren<Text>().text = BF_Localization.Instance.GetText(helpList[i].Name, eTextCategory.Help);
                slot.GetComponent<Button>().onClick.AddListener(() => OnBtnSelect(index));
            }

            // An empty help list selects nothing and leaves the title and detail texts as they
            // were.
            if (0 < helpList.Count)
                OnBtnSelect(0);
        }

        public void OnBtnSelect(int _index)
        {
            tb_Help help = helpList[_index];
            textTitle.text = BF_Localization.Instance.GetText(help.Name, eTextCategory.Help);

            var sb = new StringBuilder();
            // A HelpDetailCount of 0 leaves the detail empty. A count of 3 joins Name_1, Name_2
            // and Name_3 on three lines.
            for (int page = 1; page <= help.HelpDetailCount; page++)
            {
                if (1 < page) sb.Append('\n');
                sb.Append(BF_Localization.Instance.GetText(string.Format("{0}_{1}", help.Name, page), eTextCategory.Help));
            }
            textDetail.text = sb.ToString();
        }

        public void OnBtnClose()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }
    }
}
