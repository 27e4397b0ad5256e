/*
 * Drives the shared UI canvas: the top info bar, the background image and the loading overlay,
 * plus helpers that size or parent views to fit the canvas. It is also the ILoadingStepper that
 * BF_PoolManager.Init can receive. BF_SceneManager turns its loading overlay on and off around
 * scene loads. PostChangeUI sets the top bar's visibility and mode for each page type.
 */
using UnityEngine;
using UnityEngine.UI;

using DorteTor;

namespace BaseFrame
{
	public class BF_UiManager : BF_Singleton_MonoBehaviour<BF_UiManager>, ILoadingStepper
	{
		[SerializeField] RectTransform uiRectTransform = null;

		[SerializeField] Image uiBg = null;

		public FF_TopInfo topInfo;

		[SerializeField] GameObject innerLoading = null;

		public NotifyCompleteMissionObj notifyCompleteMissionObj;
		public NotifyMessage notifyMessage;
		public Popup_NetworkConnectError popupNetworkConnectError;

		public Image[] imageBI;

		Transform LodingTrans;

		#region UNITY FUNCTION
		void OnEnable()
		{
			topInfo.SetActive(false);
		}

		void Start()
		{
			// When no image was assigned in the inspector, falls back to the child object named
			// "Ui_Bg".
			if (uiBg == null)
			{
				uiBg = BF_Util.FindObject(gameObject, "Ui_Bg", true).GetComponent<Image>();
			}
		}
		#endregion

		#region SETTING
		public void PostChangeUI(DorteTor.ePageUi _eUI, GameObject activeObject = null)
		{
			// Title hides the bar and returns before any mode is set; InGame keeps the bar's
			// current visibility; every other page shows it.
			if( _eUI == DorteTor.ePageUi.Title_Ui )
			{
				topInfo.SetActive(false);
				return;
			}
			else if( _eUI == DorteTor.ePageUi.InGame_Ui )
			{}
			else
			{
				topInfo.SetActive(true);
			}

			if(_eUI == DorteTor.ePageUi.Lobby_Ui)
			{
				topInfo.SetMode(eTopInfoMode.Lobby);

				if (activeObject != null)
				{
					// Lobby and InGame pages move the active object 100 units along local z;
					// Contents pages leave it where it is.
					activeObject.transform.localPosition = new Vector3(0, 0, 100.0f);
				}
			}
			else if (_eUI == DorteTor.ePageUi.InGame_Ui)
			{
				topInfo.SetMode(eTopInfoMode.InGame);

				if (activeObject != null)
				{
					activeObject.transform.localPosition = new Vector3(0, 0, 100.0f);
				}
			}
			else
			{
				topInfo.SetMode(eTopInfoMode.Contents);
			}
		}

		public void SetUiBg(bool _activeBg, string _bgPath = "NoBg")
		{
			if (uiBg)
			{
				uiBg.gameObject.SetActive(_activeBg);
				// "NoBg" is a sentinel that keeps the current sprite, so a real path equal to it
				// would never load. Resources.Load returns null for an unknown path, which leaves
				// the image with no sprite.
				if (!_bgPath.Equals("NoBg"))
				{
					uiBg.sprite = Resources.Load<Sprite>(_bgPath);
				}
			}
		}

		public void SetInnerLoading( bool _isActive, bool _isActiveBg = true)
		{
			innerLoading.SetActive(_isActive);
			// Passing "NoBg" means only the background's visibility changes here, never its
			// sprite.
			SetUiBg( _isActiveBg, "NoBg");
		}

		public void SetLoading( bool _isActive )
		{
			// The background is hidden both when the overlay turns on and when it turns off.
			SetInnerLoading(_isActive, false);
		}

		public void StartLoading()
		{
			SetLoading(true);
		}

		public void SetLoadingStep( float value )
		{
		}

		public void FinishLoading()
		{	
			SetLoading(false);
		}


		public void ExtendScreenFullSize(Image _image)
		{
			_image.rectTransform.sizeDelta = new Vector2(uiRectTransform.sizeDelta.x, uiRectTransform.sizeDelta.y);
		}

		public void ExtendScreenFullSize(GameObject _go)
		{
			if (uiRectTransform == null)
			{
				// Falls back to this object's own RectTransform when none was assigned.
				uiRectTransform = this.rectTransform();
			}

			_go.transform.rectTransform().sizeDelta = new Vector2(uiRectTransform.sizeDelta.x, uiRectTransform.sizeDelta.y);
		}

		public Vector2 GetScreenFullSize()
		{
			if(uiRectTransform == null)
			{
				uiRectTransform = this.rectTransform();
			}

			return uiRectTransform.sizeDelta;
		}

		/// <summary>
		/// UI 캔버스의 자식으로 설정하고 topInfo 의 위치 순서에 배치한다
		/// </summary>
		public void SetUiCanvasChild(Transform _trans)
		{
			_trans.SetParent(transform);
			_trans.localPosition = Vector3.zero;
			_trans.localScale = Vector3.one;
			// SetParent put the child last; moving it to topInfo's index places it just before
			// topInfo, so topInfo is still drawn over it.
			_trans.gameObject.GetComponent<RectTransform>().SetSiblingIndex(BF_UiManager.Instance.topInfo.GetSiblingIndex());
		}
		#endregion
	}
}
