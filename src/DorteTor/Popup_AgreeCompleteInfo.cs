/*
 * Confirmation popup that shows an explanation text and hides itself when its confirm button is
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFrame;

namespace DorteTor
{
    public class Popup_AgreeCompleteInfo : ViewController
    {
        [SerializeField] private Text _explainLabel;
        [SerializeField] private Button _confirmButton;

        private void Awake()
        {
            // The null check lets a prefab omit the confirm button.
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
            _explainLabel.text = explain;
        }
    }
}
