/*
 * Shows or hides a lobby sub-menu panel. Showing activates the GameObject and then plays the
 * btn_sub_on animator state. The fish-book button plays a click sound, pushes the Collection_Ui
 * page, and then hides the panel.
 */
using UnityEngine;

#pragma warning disable 0219
namespace BaseFrame
{
    public class Lobby_SubMenu : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator = null;

        public void Show(bool _active, bool _animate = false)
        {
            if (_active)
            {
                gameObject.SetActive(true);
                _animator.Play("btn_sub_on");
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Any animation event deactivates the panel, whatever key it carries.
        /// </summary>
        public void OnAnimationEvent(string key)
        {
            gameObject.SetActive(false);
        }

        public void OnBtnFishBook()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            DorteTor.FlowNavigationHelper.PushPage(DorteTor.ePageUi.Collection_Ui);
            Show(false, true);
        }

        public void OnBtnMail()
        {
        }

        public void OnBtnSetting()
        {
        }
    }
}
