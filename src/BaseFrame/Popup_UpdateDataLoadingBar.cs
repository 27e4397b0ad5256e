/*
 * Slider-only variant of the update progress view. Open stores the stepper and callback and
 * immediately sets the app's isStartUpdateData flag, and SetUpdateBarMaxCount resets the count.
 * Each AddUpdateCount then advances the slider until the maximum is reached, when the object hides
 * and the stepper's StartLoading runs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

using DorteTor.Service;

namespace BaseFrame
{
    public class Popup_UpdateDataLoadingBar : MonoBehaviour, IXUpdateProgress
    {
        [SerializeField] private Slider sliderBar;

        private ILoadingStepper _loadingStepper;
        private System.Action m_didOk;

        private float maxUpdateCount;
        private int nowUpdateCount = 0;
        private float totalUpdateDataKbyteSize = 0f;

        public void SetActive(bool _isActive)
        {
            gameObject.SetActive(_isActive);
        }

        public void Open(ILoadingStepper loadingStepper, Action _didOk = null)
        {
            m_didOk = _didOk;
            _loadingStepper = loadingStepper;

            SetStartUpdateData();
        }

        public void SetUpdateBarMaxCount(int _max, float _totalUpdateDataByteSize)
        {
            nowUpdateCount = 0;
            maxUpdateCount = _max;
            totalUpdateDataKbyteSize = (_totalUpdateDataByteSize) / 1000.0f;
        }

        public void AddUpdateCount()
        {
            nowUpdateCount++;
            // Float division because maxUpdateCount is a float: 2 of 5 items sets the slider to
            // 0.4.
            sliderBar.value = nowUpdateCount / maxUpdateCount;
            if (maxUpdateCount <= nowUpdateCount)
            {
                SetActive(false);
                _loadingStepper.StartLoading();
            }
        }

        ///data장착용
        void SetStartUpdateData()
        {
            BF_App.Instance.isStartUpdateData = true;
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
            // The start flag is set again after the callback runs, as Open already did.
            SetStartUpdateData();
        }

        private void ClosePopup()
        {
            SetActive(false);
        }
    }
}
