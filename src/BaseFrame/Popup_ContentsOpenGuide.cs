/*
 * Shows a guide popup for the content code stored in BF_DataManager.Instance.unlockContentsType.
 * Show builds the message from that code and its unlock-condition count. OK switches to the Lobby
 * scene and closes the popup. Cancel resets the code to 0, runs the "did_ok" callback and closes.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BaseFrame
{
    public class Popup_ContentsOpenGuide : PopupViewController
    {
        [SerializeField]
        private Text txtGuide;
        [SerializeField]
        private Button btnCancel;
        [SerializeField]
        private Button btnOk;

        private System.Action m_didOk;

        void Start()
        {
            btnCancel.onClick.AddListener(OnBtnCancel);
            btnOk.onClick.AddListener(OnBtnOk);
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            m_didOk = parameters.GetValueOrDefault<System.Action>("did_ok", null, true);

            // Find returns the first row whose ContentsCode equals the stored code, or null when
            // no row matches, so the stored code must name an existing row.
            tb_Contentsunlock tb_Contentsunlock = TableData.Instance.GetContentsunlockRaw().Values.ToList().Find(x => x.ContentsCode == BF_DataManager.Instance.unlockContentsType);
            string text = BF_Localization.Instance.GetText(string.Format("Contents_Lock_MoveGuide_{0}", BF_DataManager.Instance.unlockContentsType), eTextCategory.ContentsUnlock);
            txtGuide.text = string.Format(text, tb_Contentsunlock.ContentsUnlockCondCount);
        }

        void OnBtnOk()
        {
            BF_Sound.Instance.PlayUiButtonSound();

            // Sound is stopped only when the active scene is InGame.
            if (SceneManager.GetActiveScene().name == eScene.InGame.ToString())
                BF_Sound.Instance.StopEverything();

            FlowNavigationHelper.ChangeScene(eScene.Lobby);
            FlowNavigationHelper.Pop(this);
        }

        void OnBtnCancel()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            BF_DataManager.Instance.unlockContentsType = 0;
            if (m_didOk != null)
                m_didOk();
            FlowNavigationHelper.Pop(this);
        }
    }
}
