/*
 * Download-confirmation popup that shows the size of pending data and then a count-based progress
 * bar. A caller sets the expected item count and byte total with SetUpdateBarMaxCount, opens the
 * popup with a loading stepper, and reports each finished item through AddUpdateCount. When the
 * count reaches the maximum, the popup hides and hands control to the stepper's StartLoading. The
 * OK button only runs the callback given to Open or OpenPopup.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

using DorteTor.Service;

namespace BaseFrame
{
    public class Popup_UpdateData : MonoBehaviour, IXUpdateProgress
    {
        //BaseButton
        [SerializeField] Button btnOk;
        [SerializeField] GameObject barObj;
        [SerializeField] Image bar;
        [SerializeField] Text txtBarProgressInfo;

        [SerializeField] Text txtInfo;
        
        ILoadingStepper _loadingStepper;
        System.Action m_didOk;

        /// <summary>
        /// Kept as a float so nowUpdateCount / maxUpdateCount divides as floats; with two ints, 1/4
        /// would truncate to 0.
        /// </summary>
        float maxUpdateCount;
        int nowUpdateCount = 0;
        float totalUpdateDataKbyteSize = 0f;

        public void SetActive(bool _isActive)
        {
            gameObject.SetActive(_isActive);
        }

        //data용 팝업
        public void OpenPopup(string info, Action _didOk = null)
        {
            txtInfo.text = info;
            m_didOk = _didOk;
            SetActive(true);
        }

        //data용 팝업
        public void Open(ILoadingStepper loadingStepper, Action _didOk = null)
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pop_Open);

            m_didOk = _didOk;
            _loadingStepper = loadingStepper;

            string text = BF_Singleton<BF_Localization>.Instance.GetText("Update_DownloadFile", eTextCategory.Update);
            // The size is shown with one decimal place and a KB suffix, so SetUpdateBarMaxCount
            // has to run before Open or the popup shows 0.0KB.
            string formattedText = string.Format(text, string.Format("{0:f1}", totalUpdateDataKbyteSize) + "KB");

            txtInfo.text = formattedText;
            barObj.SetActive(false);
            btnOk.gameObject.SetActive(true);
        }

        public void SetUpdateBarMaxCount(int _max, float _totalUpdateDataByteSize)
        {
            nowUpdateCount = 0;
            maxUpdateCount = _max;
            // Divides by 1000, not 1024: 2,500,000 bytes become 2500.0 KB.
            totalUpdateDataKbyteSize = (_totalUpdateDataByteSize) / 1000.0f;
        }

        public void AddUpdateCount()
        {
            nowUpdateCount++;
            txtBarProgressInfo.text = string.Format("({0}KB / {1}KB)", string.Format("{0:f1}", totalUpdateDataKbyteSize * bar.fillAmount), string.Format("{0:f1}", totalUpdateDataKbyteSize));
            // Fill is the completed fraction: 3 of 4 items gives 0.75.
            bar.fillAmount = nowUpdateCount / maxUpdateCount;
            if (maxUpdateCount <= nowUpdateCount)
            {
                SetActive(false);
                // _loadingStepper is set only in Open, so Open must run before the last
                // AddUpdateCount call.
                _loadingStepper.StartLoading();
            }
        }

        ///data장착용
        void SetStartUpdateData()
        {
            BF_App.Instance.isStartUpdateData = true;
            btnOk.gameObject.SetActive(false);
            barObj.SetActive(true);
            txtInfo.text = BF_Singleton<BF_Localization>.Instance.GetText("Update_Downloading", eTextCategory.Update);
        }
        ///data장착용
        public void OnBtnCancel()
        {
            ClosePopup();
        }
        ///data장착용
        public void OnBtnOk()
        {
            m_didOk.CallSafe();
        }

        private void ClosePopup()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pop_Close);
            SetActive(false);
        }
    }
}
