/*
 * Info popup confirmed by ticking a check mark. Open shows the view, clears the mark and sets the
 * texts, and confirming shows the mark and hides the popup 0.3 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFrame;

namespace DorteTor
{
    //메뉴얼, 혜택 보기 팝업
    public class Popup_AgreeInfo : ViewController
    {
        [SerializeField] private Text _titleLabel;
        [SerializeField] private Text _explainLabel;
        [SerializeField] private Button _confirmButton;
        [SerializeField] private Image _checkMark;

        private void Awake()
        {
            if (null != _confirmButton)
            {
                _confirmButton.onClick.AddListener(OnClickConfirm);
            }
        }

        private void OnClickConfirm()
        {
            // Presses while the mark is already visible are ignored, so taps during the delay
            // queue no extra hides.
            if(false == _checkMark.gameObject.activeSelf)
            {
                SetActiveCheckMark(true);
                // Invoke finds the method by name, so renaming SetHide breaks the delayed hide.
                Invoke("SetHide", 0.3f);
            }                      
        }

        private void SetHide()
        {
            Hide();
        }

        public void Open(string title, string explain)
        {
            Show();
            SetActiveCheckMark(false);
            // A null or empty title keeps the label's previous text.
            if (!string.IsNullOrEmpty(title))
            {
                _titleLabel.text = title;
            }
            _explainLabel.text = explain;
        }

        private void SetActiveCheckMark(bool _isActive)
        {
            _checkMark.gameObject.SetActive(_isActive);
        }
    }
}
