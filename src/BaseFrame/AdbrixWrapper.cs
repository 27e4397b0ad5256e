using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using DorteTor;
using IgaworksUnityAOS;

namespace BaseFrame
{
	/// <summary>
	/// https://adbrix.igaworks.com/ 어드벡스 인터페이스 래퍼 클래스
	/// </summary>
	public class AdbrixWrapper : MonoBehaviour
	{
		#region var...
		private bool isStart = false;
		#endregion
		
		#region ios...
		private// iOS globals
		const string _appKeyForIos = "YOUR_IGAWORKS_APP_KEY";
		private const string _hashKeyForIos = "YOUR_IGAWORKS_HASH_KEY";
		
		//array
		List<LocalPushData> localPushDataList = new List<LocalPushData>();
		#endregion

		#region 유니티 라이프사이클 메서드...
		

		void Awake()
		{
			SetAndroid();
			StartSession();
			isStart = true;
		}

		void OnApplicationPause(bool pauseStatus) 
		{
			if (false == isStart) return;
			
			if(pauseStatus)
			{
				EndSession();
        	}
        	else
        	{
        		StartSession();
        	}
        }
		
		#endregion

		/// <summary>
		/// SetAndroid
		/// </summary>
		private void SetAndroid()
		{
			#if UNITY_ANDROID
			IgaworksUnityPluginAOS.InitPlugin();
			IgaworksUnityPluginAOS.Common.setUserId(BF_SystemInformation.USER_ID);
			
			IgaworksUnityPluginAOS.LiveOps.initialize();
			IgaworksUnityPluginAOS.LiveOps.setNotificationIconStyle("ic_liveops_01", "ic_liveops_02", string.Empty);
			string title = BF_Singleton<BF_Localization>.Instance.GetText("Push_More_Events", eTextCategory.Push);
			string expanded = BF_Singleton<BF_Localization>.Instance.GetText("Push_See_Detail", eTextCategory.Push);
			string allEvents = BF_Singleton<BF_Localization>.Instance.GetText("Push_All_events", eTextCategory.Push);
			string count = BF_Singleton<BF_Localization>.Instance.GetText("Push_For_Summary_Text", eTextCategory.Push);
			IgaworksUnityPluginAOS.LiveOps.setStackingNotificationOption(true, false, title, expanded, allEvents, count);
			IgaworksUnityPluginAOS.LiveOps.requestPopupResource();
			#endif
		}
		
		/// <summary>
		/// SetIos
		/// </summary>
		private void SetIos()
		{
			IgaworksCorePluginIOS.SetLogLevel(1);
			IgaworksCorePluginIOS.IgaworksCoreWithAppKey(_appKeyForIos, _hashKeyForIos);
			IgaworksCorePluginIOS.SetUserId(BF_SystemInformation.USER_ID);

			LiveOpsPluginIOS.LiveOpsInitPush();
			LiveOpsPluginIOS.LiveOpsPopupGetPopups();
		}

		/// <summary>
		/// 세션을 시작한다
		/// </summary>
		public void StartSession()
		{

			#if UNITY_ANDROID
			IgaworksUnityPluginAOS.Common.startSession();
			IgaworksUnityPluginAOS.LiveOps.resume();
			#endif
		}

		/// <summary>
		/// 세션을 종료한다
		/// </summary>
		public void EndSession()
		{
			#if UNITY_ANDROID
			IgaworksUnityPluginAOS.Common.endSession();
			#endif
		}

		/// <summary>
		/// 어드벡스 신규유저 등록
		/// </summary>
		/// <param name="message"></param>
		public void AdbirxNewUserSession(string message)
		{
			
			#if UNITY_ANDROID
			IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(message);
			#endif
		}

		/// <param name="message"></param>
		public void AdbrixRetention(string message)
		{
			#if UNITY_ANDROID
			IgaworksUnityPluginAOS.Adbrix.retention(message);
			#endif
		}

		
		/// <summary>
		/// 로컬 푸시 등록
		/// </summary>
		/// <param name="message"></param>
		/// <param name="second"></param>
		public void RegisterLocalPush(string message, int second, int pushId)
		{
			SetLocalPushData( message,  second, pushId);

			if (false == BF_Singleton_MonoBehaviour<BF_Platform>.Instance.IsActivePush()) return;
			
			if (Application.platform == RuntimePlatform.Android)
			{
				IgaworksUnityPluginAOS.LiveOps.setNormalClientPushEvent(second, message, pushId, false);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				DateTime registDate = BF_Util.GetNowDateTime(true).AddSeconds(second);
				LiveOpsPluginIOS.LiveOpsRegisterLocalPushNotification(pushId, registDate.ToString("yyyyMMddHHmmss"), message, string.Empty, string.Empty, 0, string.Empty);
			}
		}

		/// <summary>
		/// 로컬 푸시 등록 해제
		/// </summary>
		public void UnregisterLocalPush(int _pushId)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				IgaworksUnityPluginAOS.LiveOps.cancelClientPushEvent(_pushId);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				LiveOpsPluginIOS.LiveOpsCancelLocalPush(_pushId);
			}
		}

		/// <summary>
		/// 로컬 푸시 전체 등록 해제
		/// </summary>
		public void AllUnregisterLocalPush()
		{
			UnregisterLocalPush(4);
			UnregisterLocalPush(3);
			UnregisterLocalPush(1);
		}

		/// <summary>
		/// 컨테인 푸시id
		/// </summary>
		/// <param name="_pushId"></param>
		/// <returns></returns>
		bool IsContainLocalPushDataKey(int _pushId)
		{
			//null이 아니면 들어있다
			LocalPushData res = localPushDataList.Find((LocalPushData x) => x.PushId == _pushId);
			if (res == null) return false;
			return true;
		}

		/// <summary>
		/// 푸시 데이터를 셋팅한다
		/// </summary>
		/// <param name="_pushData"></param>
		void SetLocalPushData(string _msg, int _seconds, int _pushId)
		{
			DateTime alarmTime = BF_Util.GetNowDateTime(true).AddSeconds(_seconds);

			//있는지 찾는다
			LocalPushData res = localPushDataList.Find((LocalPushData x) => x.PushId == _pushId);
			if (res != null)
			{
				//있으면 갱신한다
				res.SetData(_msg, alarmTime, _pushId);
			}
			else
			{
				//없으면 생성한다
				localPushDataList.Add(new LocalPushData(_msg, alarmTime, _pushId));
			}
		}

		/// <summary>
		/// 로컬 푸시데이터를 얻어온다
		/// </summary>
		/// <param name="_pushId"></param>
		/// <returns></returns>
		LocalPushData GetLocalPushData(int _pushId)
		{
			return localPushDataList.Find((LocalPushData x) => x.PushId == _pushId);
		}

		/// <summary>
		/// 로컬 푸시 전체 등록
		/// </summary>
		public void AllRegisterLocalPush()
		{
			DateTime nowDate = BF_Util.GetNowDateTime(true);

			int pushId = 0;
			int timerOffset = 0;
			foreach (LocalPushData data in localPushDataList)
			{
				pushId = data.PushId;
				if (data != null && nowDate < data.PushTime)
				{
					timerOffset = (int)(data.PushTime - nowDate).TotalSeconds;
					RegisterLocalPush(data.Message, timerOffset, pushId);
				}
			}
		}
	} //class AdbrixWrapper : MonoBehaviour

	/// <summary>
	/// LocalPushData
	/// </summary>
	public class LocalPushData
	{
		public string Message;
		public DateTime PushTime;
		public int PushId;

		public LocalPushData(string _msg, DateTime _pushTime, int _pushId)
		{
			this.Message = _msg;
			this.PushTime = _pushTime;
			this.PushId = _pushId;
		}

		/// <summary>
		/// 셋팅한다
		/// </summary>
		/// <param name="_msg"></param>
		/// <param name="_pushTime"></param>
		/// <param name="_pushId"></param>
		public void SetData(string _msg, DateTime _pushTime, int _pushId)
		{
			this.Message = _msg;
			this.PushTime = _pushTime;
			this.PushId = _pushId;
		}
	} //class LocalPushData
} //namespace BaseFrame
