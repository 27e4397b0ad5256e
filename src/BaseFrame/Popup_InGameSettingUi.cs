/*
 * A settings popup used during play that shows saved toggles for background music, sound effects,
 * vibration and distance unit as pairs of on and off buttons. Show draws the saved values first,
 * then reads the in-game UI and a callback from the parameters. Each button handler flips one
 * saved value and then calls RefreshSettingInfo, so that only the matching button of each pair
 * stays visible. Hide calls the callback after the base hide.
 */
using System;

using DorteTor;

using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// InGame 환경 설정 팝업.
    /// </summary>
    public class Popup_InGameSettingUi : PopupViewController
    {
        /// <summary>
        /// Read from the "did_ok" parameter in Show and run from Hide each time the popup is
        /// hidden.
        /// </summary>
        private Action m_didOk;
        /// <summary>
        /// Set again from the "ingame_ui" parameter on every Show.
        /// </summary>
        private FF_InGame_Ui inGameUi;

        /// <summary>
        /// Root of the vibration row; RefreshSettingInfo updates the vibration buttons only while
        /// this object is active in the hierarchy.
        /// </summary>
        [SerializeField]
        private GameObject _vibrationObj;

        /// <summary>
        /// 초기화.
        /// </summary>
        private void Awake()
        {
            // 버튼 관련 초기화.
            InitInternalButton();

            // 텍스트 관련 초기화.
            InitInternalLabel();

            // 스프라이트 관련 초기화.
            InitInternalSprite();
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            // Called before the parameters are read because it depends only on saved settings, not
            // on inGameUi or m_didOk.
            RefreshSettingInfo();

            inGameUi = parameters.GetValue<FF_InGame_Ui>("ingame_ui", true);
            m_didOk = parameters.GetValue<Action>("did_ok", true);
        }

        /// <summary>
        /// For each setting, makes exactly one button of its pair visible: the On button when the
        /// setting is enabled and the Off button otherwise.
        /// </summary>
        private void RefreshSettingInfo()
        {
            bool isSoundBgmOn = BF_Singleton<BF_Sound>.Instance.LoadBGMOnOff();
            Buttons["Button_SoundBgmOn"].gameObject.SetActive(isSoundBgmOn);
            Buttons["Button_SoundBgmOff"].gameObject.SetActive(!isSoundBgmOn);

            bool isSoundEffectOn = BF_Singleton<BF_Sound>.Instance.LoadEffectOnOff();
            Buttons["Button_SoundEffectOn"].gameObject.SetActive(isSoundEffectOn);
            Buttons["Button_SoundEffectOff"].gameObject.SetActive(!isSoundEffectOn);

            // When the row or one of its parents is inactive, this is skipped and the two
            // vibration buttons keep their last state.
            if (_vibrationObj.activeInHierarchy)
            {
                // 진동 On/Off 화면 갱신.
                bool isVibrationOn = BF_Vibration.LoadOnOff();
                Buttons["Button_VibrationOn"].gameObject.SetActive(isVibrationOn);
                Buttons["Button_VibrationOff"].gameObject.SetActive(!isVibrationOn);
            }

            // 거리 표시 단위
            bool isDistanceUnitTypeCm = (BF_DataManager.Instance.distanceUnitType == BF_Enum.eUnitType.cm) ? true : false;
            Buttons["Button_DistanceUnitCm"].gameObject.SetActive(isDistanceUnitTypeCm);
            Buttons["Button_DistanceUnitFt"].gameObject.SetActive(!isDistanceUnitTypeCm);
        }

        /// <summary>
        /// 닫기 버튼.
        /// </summary>
        public void OnBtnClose()
        {
            FlowNavigationHelper.Pop(this);
        }

        public override void Hide()
        {
            base.Hide();

            // Runs each time Hide is called, after base.Hide.
            m_didOk.CallSafe();
        }

        public void OnBtnVibration()
        {
            // Reads the saved value and writes its opposite; the refresh then redraws the pair.
            if (BF_Vibration.LoadOnOff())
            {
                BF_Vibration.SaveOnOff(false);
            }
            else
            {
                BF_Vibration.SaveOnOff(true);
            }

            RefreshSettingInfo();
        }

        public void OnBtnSound()
        {

        }

        public void OnBtnSoundBgm()
        {
            if (BF_Singleton<BF_Sound>.Instance.LoadBGMOnOff())
            {
                BF_Singleton<BF_Sound>.Instance.SaveBGMOnOff(false);
            }
            else
            {
                BF_Singleton<BF_Sound>.Instance.SaveBGMOnOff(true);
            }

            RefreshSettingInfo();
        }

        public void OnBtnSoundEffect()
        {
            if (BF_Singleton<BF_Sound>.Instance.LoadEffectOnOff())
            {
                BF_Singleton<BF_Sound>.Instance.SaveEffectOnOff(false);
            }
            else
            {
                BF_Singleton<BF_Sound>.Instance.SaveEffectOnOff(true);
                // The click sound plays only on the branch that turns effects back on, so it can
                // be heard; turning effects off plays nothing.
                BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            }

            RefreshSettingInfo();
        }

        /// <summary>
        /// CM, FT 변환
        /// </summary>
        public void OnBtnSetDistanceUnitType()
        {
            // Flips between the two units; any value other than cm becomes cm.
            if (BF_DataManager.Instance.distanceUnitType == BF_Enum.eUnitType.cm)
            {
                BF_DataManager.Instance.distanceUnitType = BF_Enum.eUnitType.ft;
            }
            else
            {
                BF_DataManager.Instance.distanceUnitType = BF_Enum.eUnitType.cm;
            }

            // The new unit is set in memory on the data manager before it is saved, and the
            // refresh reads that in-memory value.
            BF_App.Instance.SaveDistanceUnitType();
            RefreshSettingInfo();
        }
    }
}
