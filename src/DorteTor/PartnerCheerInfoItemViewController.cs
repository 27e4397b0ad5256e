/*
 * Displays one partner cheer slot. SetInfo copies the cheer's id, level and lock state, draws the
 * icon, lock overlay, level badge and new mark, and rebinds the select button. A click passes the
 * caller's selectIndex, not the cheer id, to the onClick callback together with this item, then
 * shows the selection highlight.
 */
using BaseFrame;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class PartnerCheerInfoItemViewController : MonoBehaviour
    {
        [SerializeField]
        private PartnerCheerInfoViewController _cheerVc;

        [SerializeField]
        private AtlasImage _iconImg;
        [SerializeField]
        private Button _selectBtn;
        [SerializeField]
        private GameObject _selectObj;
        [SerializeField]
        private Text _levelText;
        [SerializeField]
        private GameObject _lockObj;
        [SerializeField]
        private GameObject _newMark;
        [SerializeField]
        private GameObject _levelBg;

        public Action<int, PartnerCheerInfoItemViewController> onClick;

        private int _index;
        private int _selectIndex;
        private int _level;
        private bool _isSelected;
        private bool _isUnlocked;

        public void SetInfo(PartnerCheerDesc cheerDesc, int selectIndex)
        {
            _index = cheerDesc.CheerId;
            _selectIndex = selectIndex;
            _level = cheerDesc.CheerLv;
            _isSelected = cheerDesc.Selected;
            _isUnlocked = cheerDesc.Unlocked;

            // Listeners are cleared first so that a reused item does not add one more handler on
            // each SetInfo call.
            _selectBtn.onClick.RemoveAllListeners();
            _selectBtn.onClick.AddListener(ButtonSelectObj);

            _selectObj.SetActive(false);
            _lockObj.gameObject.SetActive(!_isUnlocked);
            _iconImg.spriteName = ResourceHelper.GetPartnerBuffName(_index);

            // Level 0 hides the badge, while level 3, for example, shows "Lv 3".
            if (_level == 0)
            {
                _levelText.text = string.Empty;
                _levelBg.SetActive(false);
            }
            else
            {
                _levelText.text = "Lv " + _level;
                _levelBg.SetActive(true);
            }

            _newMark.SetActive(GameIoc.PartnerViewModel.CheckCheerNotifications(cheerDesc));
        }

        public void ButtonSelectObj()
        {
            onClick.CallSafe(_selectIndex, this);
            // The highlight is turned on after the callback, so it stays on even if the callback
            // hides the highlight of every item.
            _selectObj.SetActive(true);
        }

        public void SetSelectObj(bool isActive)
        {
            _selectObj.SetActive(isActive);
        }
    }
}
