/*
 * Popup that shows a title and explanation and hides when its confirm button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFrame;

namespace DorteTor
{
    //출석 누적형 이벤트 팝업
    public class Popup_ScrollInfo : ViewController
    {
        [SerializeField] private Text _titleLabel;
        [SerializeField] private Text _explainLabel;
        [SerializeField] private Button _confirmButton;

        private void Awake()
        {
            if(null != _confirmButton)
            {
                _confirmButton.onClick.AddListener(OnClickConfirm);
            }
        }

        private void OnClickConfirm()
        {
            Hide();
        }        

        public void Open(string title, string explain)
        {
            Show();
            // A null or empty title leaves the previous text, so a reused popup can show an older
            // title.
            if (!string.IsNullOrEmpty(title))
            {
                _titleLabel.text = title;
            }
            _explainLabel.text = explain;
        }
    }
}
