/*
 * Runs the title screen's startup as a chain in which each stage starts the next. Initialize sets
 * the version label and starts the agreement step, which shows two agreement texts for Korean
 * users who have not yet agreed. The chain then checks the network, offering a retry, and may show
 * a more-game panel on return visits. Next it asks the server for the CDN and game-server
 * addresses. With those set, CoTitle starts data loading and the update check, which either opens
 * a download popup or calls StartLoading. This object is passed as the ILoadingStepper, so the
 * loaders drive its bar, and FinishLoading opens the certification view for platform login.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using Newtonsoft.Json;

using BaseFrame;
using static BaseFrame.PlatformService;

namespace DorteTor
{
	public class TitleViewController : ViewController, ILoadingStepper
	{
		private BF_ProjectInformation			projectInformation = null;

		[SerializeField] private Text			_versionLbl;
		
		[SerializeField] private Popup_AgreeInfo				agreeInfo;
		[SerializeField] private Popup_AgreeCompleteInfo		completeAgreeInfo;
		
		//============================
		// Game Logic View
		//============================
		[SerializeField] private GameObject		TitleInfo       = null;
		[SerializeField] private GameObject		agreeContent    = null;
		[SerializeField] private Slider			loadingBar      = null;
		[SerializeField] private Text			_completeAgreeInfoLbl;
		
		/// <summary>
		/// Titles for the two agreement popups, next to the names of their text assets under
		/// Resources/AgreeData.
		/// </summary>
		private const string TITLE_PRIVACY_POLICY = "개인정보취급방침";
		private const string TITLE_TERMS_OF_SERVICE = "이용약관 수집 안내";
		private const string FILENAME_PRIVACY_POLICY = "agree_person";
		private const string FILENAME_TERMS_OF_SERVICE = "agree_use";
		
		//============================

		public Popup_UpdateData				popupUpdateData;
		[SerializeField] private Popup_UpdateDataLoadingBar			popupUpdateDataLoadingBar;
		
		[SerializeField] private CertificationViewController _certificationVc;
		
		//==========================================================  
		#region ILoadingStepper implements
		
		public void StartLoading()
		{
			// Called from CheckUpdate when nothing needs downloading.
			loadingBar.gameObject.SetActive(true);
		}
		
		public void SetLoadingStep(float value)
		{
			// Feeds the loader's progress straight into the slider.
			loadingBar.value = value;
		}
		
		public void FinishLoading()
		{
			// The end of loading leads straight to platform login.
			PlatformLogin();
		}
		#endregion ILoadingStepper implements
		//==========================================================  
		
		//==========================================================
		#region GDPR
		
		//GDPR 팝업
		[SerializeField] private GameObject gdprPopObj = null;
		[SerializeField] private Text gdprWithDrawIdText = null;
		#endregion
		//==========================================================  
		
		//==========================================================
		#region MORE GAME
		
		[SerializeField] private GameObject moregameObj = null;
		#endregion
		//==========================================================  

		//---------------------------------------------------------------------------------------------

		private void Awake()
		{
			// Kept hidden until CoTitle and PlatformLogin reach their stages.
			TitleInfo.SetActive(false);
			_certificationVc.gameObject.SetActive(false);
		}
		
		public void Initialize()
		{
			Input.multiTouchEnabled = false;
			// The view models are installed before any popup or service in the chain needs them.
			GameIoc.InstallViewModel();
			
			gameObject.SetActive(true);
			BF_UiManager.Instance.topInfo.SetActive(false);
			
			popupUpdateData.SetActive(false);
			popupUpdateDataLoadingBar.SetActive(false);
	
			// Load Project Information
			projectInformation	= Resources.Load<BF_ProjectInformation>("ProjectInformation");
			if(null != projectInformation)
			{
				BF_App.Instance.displayVersion	= projectInformation.GetDisplayVersion();
				
				// The service flag picks the public display version; otherwise the build version
				// is shown.
				if (true == BF_App.Instance.isServiceVersionDisplay)
				{
					_versionLbl.text				= BF_App.Instance.displayVersion;	// 서비스용 버전 표시
				}
				else
				{
					_versionLbl.text				= projectInformation.GetDisplayBuildVersion();
				}
			}
			else
			{
				BF_App.Instance.displayVersion	= projectInformation.GetDisplayVersion();
				_versionLbl.text				= BF_App.Instance.displayVersion;
			}


			// Starts the chain: agreements, network check, more-game panel, client init, then data
			// and updates.
			StartCoroutine(CoPrivacyAndTerms());

		} // Initialize        
		
		private IEnumerator coTryPopMoreGame()
		{		
			// The "MoreGame" pref marks a return visit; first visits skip the panel and go
			// straight to client init.
			BF_App.Instance.isSecondJoin = BF_PlayerPrefs.GetBool("MoreGame");
			
			if(BF_App.Instance.isSecondJoin == true) //재접속 
			{
				// Cleared before waiting, so a close left over from before does not end the wait
				// at once.
				BF_App.Instance.isMoreGameClose = false;
				yield return new WaitUntil(() => 
				{
					return MoreManager.Instance.isMoreViewOk();
				});

				var parentTrans = GameObject.Find("Canvas (System-Overlay)");

				var moreObj = Instantiate(moregameObj);
				moreObj.transform.SetParentLocalReset(parentTrans.transform);

				// With a zero sizeDelta the rect is exactly the size its anchors give it inside
				// the overlay canvas.
				moreObj.transform.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

				moreObj.SetActive(true);
			 
				// Client init does not start until isMoreGameClose is true again.
				yield return new WaitUntil(() => 
				{
					return BF_App.Instance.isMoreGameClose;
				});
			}

			CheckClientInitService();
		}
		private void CheckClientInitService()
		{
			var req = DorteTor.Service.ClientInitService.Spawn();

			req.Context.device = "a";


			// Sends the bundle version and version code, which the server checks before handing
			// out addresses.
			req.Context.ver_name = projectInformation.GetBundleVersion();
			req.Context.ver_code = projectInformation.GetVersionCode();

			req.Request().OnSuccess(res => {
				BF_App.Instance.serverCdnVersionName = res.gd_ver_name;
				BF_App.Instance.serverCdnVersionCode = res.gd_ver_code;
				BF_App.Instance.serverCdnUrl		 = res.gd_cdn_url;
				if( string.IsNullOrEmpty(res.gs_host) )
				{
					BF_App.Instance.serverUrl        = string.Empty;
				}
				else
				{
					// Builds "host:port" from the reply, e.g. host "gs" and port 7000 give
					// "gs:7000"; an empty host leaves serverUrl empty.
					BF_App.Instance.serverUrl        = string.Format("{0}:{1}", res.gs_host, res.gs_port);
				}
				
				// GameData Download 처리
				StartCoroutine(CoTitle());
			
			}).OnError(res => {
				// GM BAN
				if( res.code == 9999 )
				{
					string message = BF_Localization.Instance.GetProtocolResult(res.code);
					popupUpdateData.OpenPopup(message, BF_App.Instance.GameQuit);
				}
				else if( res.code == 1091 )
				{
					// 서버 버전이 높을 때
					string message = BF_Localization.Instance.GetText("Update_Go_Market", eTextCategory.Update);
					popupUpdateData.OpenPopup(message, BF_App.Instance.GoUpdate);
				}
				else
				{
					string title = BF_Localization.Instance.GetTextCommon("Common_Notify");
					string message = BF_Localization.Instance.GetProtocolResult(res.code);
					// Any other error shows the network popup, which is handed
					// CheckClientInitService to send the request again.
					BF_UiManager.Instance.popupNetworkConnectError.Open(ePopupType.ButtonType1, message, title, CheckClientInitService);
				}
			});
		}
		
		IEnumerator CoPrivacyAndTerms()
		{
			// A missing key counts as not agreed.
			bool isAgreed = BF_PlayerPrefs.GetBool(BF_Define.KEY_AGREE, false);

			if(BF_App.Instance.IsKorean() && isAgreed == false)
			{
				// Each yield waits on the popup's task, so the terms appear only after the privacy
				// text is finished.
				yield return OpenAgreeInfo(TITLE_PRIVACY_POLICY, FILENAME_PRIVACY_POLICY);
				yield return OpenAgreeInfo(TITLE_TERMS_OF_SERVICE, FILENAME_TERMS_OF_SERVICE);

				agreeInfo.gameObject.SetActive(false);

				var now		 = BF_Util.GetNowDateTime(true);
				var title	 = BF_Localization.Instance.GetText("Title_AppName", eTextCategory.Title);
				string strFormat = BF_Localization.Instance.GetText("Option_Popup_PushSelect_On", eTextCategory.Option);
				// The format string takes the current time as {0} and the app name as {1}.
				string explain = string.Format(strFormat, now, title);
				completeAgreeInfo.gameObject.SetActive(true);
				completeAgreeInfo.Open(null, explain);
				
				// Saved right away, so later launches skip both agreement popups.
				BF_PlayerPrefs.SetBool(BF_Define.KEY_AGREE, true);

				// The confirmation stays up for one second before the network check.
				yield return new WaitForSeconds(1.0f);
				completeAgreeInfo.Hide();
				completeAgreeInfo.gameObject.SetActive(false);

			}
			else
			{
				// Users who have already agreed, or who are not Korean, get both popups hidden and
				// move straight on.
				agreeInfo.gameObject.SetActive(false);
				completeAgreeInfo.gameObject.SetActive(false);
			}

			CheckNetwork();
		}


		private void CheckNetwork()
		{
			if(BF_Util.CheckConnectNetwork() == false)
			{
				BF_UiManager.Instance.SetLoading(false);

				string title = BF_Localization.Instance.GetTextCommon("Common_Notify");
				string desc = BF_Localization.Instance.GetText("ProtocolResult_0", eTextCategory.ProtocolResult);
				// The retry button runs CheckNetwork again, so the chain stays here until a
				// connection is found.
				BF_UiManager.Instance.popupNetworkConnectError.Open(ePopupType.ButtonType1, desc, title, CheckNetwork);
			}
			else
			{
				StartCoroutine(coTryPopMoreGame());
			}
		}

		private IEnumerator CoTitle()
		{
			TitleInfo.SetActive(true);
			loadingBar.gameObject.SetActive(false);

			// The loading indicator stays on until CheckUpdate turns it off or login takes over.
			BF_UiManager.Instance.SetLoading(true);

			//-----------------------------------------------------
			yield return new WaitForSeconds(0.1f);

			// Data loading and the update check run side by side as separate coroutines.
			StartCoroutine(BF_App.Instance.LoadDataAsync (this));
			
			StartCoroutine(CheckUpdate());		
		}
		
		IEnumerator CheckUpdate()
		{
			// Init is started but not waited for; the access mode is read from its settings right
			// away.
			StartCoroutine(XUpdate.Instance.Init (this , popupUpdateDataLoadingBar));
			
			if( XUpdate.Instance.Settings.eFileAccess == XUpdate.FileAccess.LocalFirst ||
			    XUpdate.Instance.Settings.eFileAccess == XUpdate.FileAccess.LocalOnly )
			{
				// 로컬 And 서버 로컬 사용할 때
				StartLoading();
				BF_App.Instance.isStartUpdateData = true;
			}
			else
			{
				// Waits while the count is -1 or lower, then branches on the value Init has set.
				yield return new WaitUntil(() => -1 < XUpdate.Instance.totalUpdateDataCount);
				// A positive count means files must be downloaded, so the download popup opens
				// with this object as its stepper and isStartUpdateData stays false.
				if( 0 < XUpdate.Instance.totalUpdateDataCount )
				{
					BF_UiManager.Instance.SetLoading(false);
					popupUpdateDataLoadingBar.SetActive(true);
					BF_App.Instance.isStartUpdateData = false;

					popupUpdateDataLoadingBar.Open(this, null);
				}
				else
				{
					// 업데이트 할게 없으면 진행
					StartLoading();
					BF_App.Instance.isStartUpdateData = true;
				}
			}
		}		
		
		
		//-------------------------------------------------------
		
		private WaitForTask<int> OpenAgreeInfo(string title, string fileName)
		{
			agreeInfo.gameObject.SetActive(true);

			// Resets the scroll content so each agreement text starts from the same place.
			agreeContent.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			
			TextAsset text = Resources.Load<TextAsset>("AgreeData/" + fileName);
			agreeInfo.Open(title, text.text);
			// The caller yields on this task until the user finishes with the popup.
			return agreeInfo.WaitForRun;		
		}

		//==========================================================
		private void PlatformLogin()
		{
			Facebook.LogEvent(eFacebookEventType.Title, eFacebookEventParam.Title_Enter, "Success");

			TitleInfo.SetActive(true);
			loadingBar.gameObject.SetActive(false);
			BF_UiManager.Instance.SetLoading(true);

			_certificationVc.gameObject.SetActive(true);
			// Opens the certification view with false as its only argument, after the loading bar
			// is hidden.
			_certificationVc.Open (false);
		}
		//========================================================

		//========================================================
		#region GDPR
		public void OpenGDPR( string nickname)
		{
			// E.g. nickname "Kay" shows "Your Account : Kay".
			gdprWithDrawIdText.text = "Your Account : " + nickname  ;
			gdprPopObj.SetActive(true);
		}
		#endregion

	}
}
