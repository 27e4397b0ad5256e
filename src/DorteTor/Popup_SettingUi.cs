/*
 * Settings popup that toggles music, sound effects, vibration and push, switches the distance unit
 * between cm and ft, and picks a language from a nested sub-popup. Each toggle reads its stored
 * flag, saves the opposite value, then calls RefreshSettingInfo so every label is rebuilt from
 * stored state. Show hides the sub-popup and keeps an optional did_ok callback, which Hide invokes
 * after base.Hide.
 */
using UnityEngine;
using BaseFrame;
using System;
using System.Collections.Generic;
using DorteTor;

namespace DorteTor
{
	public class Popup_SettingUi : IBaseUi
	{
		public GameObject PopupLanguage;

		void Awake()
		{
			InitInternalLabel();
		}

		private Action m_didOk;

		public override void Show(Parameters parameters)
		{
			base.Show(parameters);
			PopupLanguage.SetActive(false);
			RefreshSettingInfo();
			m_didOk = parameters.GetValueOrDefault<Action>("did_ok", null, true);
		}

		/// <summary>
		/// Rebuilds all six labels. The four toggles show the localized Common_On or Common_Off
		/// text, the distance label shows the enum name (cm or ft), and the language label is
		/// looked up in the current language.
		/// </summary>
		void RefreshSettingInfo()
		{
			//Sound 
			Labels["Text_SoundBgmOnOff"].text = BF_Singleton<BF_Sound>.Instance.LoadBGMOnOff() ? BF_Singleton<BF_Localization>.Instance.GetText("Common_On", eTextCategory.Common) : BF_Singleton<BF_Localization>.Instance.GetText("Common_Off", eTextCategory.Common);
			Labels["Text_SoundEffectOnOff"].text = BF_Singleton<BF_Sound>.Instance.LoadEffectOnOff() ? BF_Singleton<BF_Localization>.Instance.GetText("Common_On", eTextCategory.Common) : BF_Singleton<BF_Localization>.Instance.GetText("Common_Off", eTextCategory.Common);
			Labels["Text_VibrationOnOff"].text = BF_Vibration.LoadOnOff() ? BF_Singleton<BF_Localization>.Instance.GetText("Common_On", eTextCategory.Common) : BF_Singleton<BF_Localization>.Instance.GetText("Common_Off", eTextCategory.Common);
			Labels["Text_PushOnOff"].text = BF_Singleton_MonoBehaviour<BaseFrame.BF_Platform>.Instance.LoadPushOnOff() ? BF_Singleton<BF_Localization>.Instance.GetText("Common_On", eTextCategory.Common) : BF_Singleton<BF_Localization>.Instance.GetText("Common_Off", eTextCategory.Common);
			Labels["Text_DistanceUnit"].text = BF_Singleton<BF_DataManager>.Instance.distanceUnitType.ToString();
			Labels["Text_LanguageType"].text = BF_Singleton<BF_Localization>.Instance.GetText("Setting_Language_Type", eTextCategory.Setting);
		}

		public void OnBtnClose()
		{
			BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
			FlowNavigationHelper.Pop(this);
		}

		/// <summary>
		/// The back key first closes the language sub-popup if it is open, and pops the settings
		/// popup only when the sub-popup is already hidden.
		/// </summary>
		public override void OnBackKey()
		{
			if (PopupLanguage.activeSelf)
			{
				OnBtnSetPopupLanguage();
			}
			else
			{
				FlowNavigationHelper.Pop(this);
			}
		}

		public override void Hide()
		{
			base.Hide();
			m_didOk.CallSafe();
		}

		public void OnBtnSetPopupLanguage()
		{
			if (PopupLanguage.activeSelf)
			{
				PopupLanguage.SetActive(false);
			}
			else
			{
				PopupLanguage.SetActive(true);
			}
		}

		public void OnBtnVibration()
		{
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
				// The click sound plays only when effects are being switched on, after the new
				// value is saved.
				BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
			}
			RefreshSettingInfo();
		}

		public void OnBtnPush()
		{
			if (BF_Singleton_MonoBehaviour<BaseFrame.BF_Platform>.Instance.LoadPushOnOff())
			{
				BF_Singleton_MonoBehaviour<BaseFrame.BF_Platform>.Instance.SavePushOnOff(false);
			}
			else
			{
				BF_Singleton_MonoBehaviour<BaseFrame.BF_Platform>.Instance.SavePushOnOff(true);
			}
			RefreshSettingInfo();
		}

		/// <summary>
		/// _language indexes BF_Define.aLanguage. The index is set on the app, applied to
		/// localization and saved, and the labels are refreshed in the new language.
		/// OnBtnSetPopupLanguage then toggles the sub-popup, closing it when it is open.
		/// </summary>
		public void OnBtnSetLanguage(int _language)
		{
			BF_Singleton_MonoBehaviour<BaseFrame.BF_App>.Instance.language = _language;
			BF_Singleton<BF_Localization>.Instance.SetCurrentLanguage(BF_Define.aLanguage[_language]);
			BF_Singleton_MonoBehaviour<BaseFrame.BF_App>.Instance.SaveLanguage(_language);
			RefreshSettingInfo();
			OnBtnSetPopupLanguage();
		}

		/// <summary>
		/// Flips cm to ft; any other value becomes cm. SaveDistanceUnitType takes no argument, so
		/// it is called only after the field has changed.
		/// </summary>
		public void OnBtnSetDistanceUnitType()
		{
			if (BF_Singleton<BF_DataManager>.Instance.distanceUnitType == BF_Enum.eUnitType.cm)
			{
				BF_Singleton<BF_DataManager>.Instance.distanceUnitType = BF_Enum.eUnitType.ft;
			}
			else
			{
				BF_Singleton<BF_DataManager>.Instance.distanceUnitType = BF_Enum.eUnitType.cm;
			}

			BF_Singleton_MonoBehaviour<BaseFrame.BF_App>.Instance.SaveDistanceUnitType();
			RefreshSettingInfo();
		}
	}
}
