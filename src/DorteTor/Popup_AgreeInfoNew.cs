/*
 * Shows one agreement section with a title, a scrollable explanation and a confirm button that
 * toggles a check mark. After each toggle it asks the owning Popup_AgreeInfoObj to check whether
 * every section is now agreed. Open clears the check mark each time it runs, so reopening the
 * popup asks for agreement again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	public class Popup_AgreeInfoNew : MonoBehaviour
	{
		[SerializeField]
		private Popup_AgreeInfoObj		agreeInfoObj;
		[SerializeField]
		private GameObject				agreeContent;

		[SerializeField]
		private Text					_titleLabel;          // 타이틀
		[SerializeField]
		private Text					_explainLabel;        // 설명
		[SerializeField]
		private Button					_confirmButton;        // 확인 버튼
		[SerializeField]
		private Image					_checkMark;

		#region MonoBehaviour
		private void Awake()
		{
			if (null != _confirmButton)
			{
				// The listener is added only when a button is assigned; with no button,
				// OnClickConfirm never runs for this section.
				_confirmButton.onClick.AddListener (OnClickConfirm);
			}
		}
		#endregion

		#region 모달
		public void Open(string title, string explain)
		{
			// Hidden on every Open, so an earlier agreement does not carry over.
			SetActiveCheckMark (false);

			// 제목이 지정되지 않은 경우 기본 문구 사용
			if (string.IsNullOrEmpty(title) == false)
			{
				_titleLabel.text = title;
			}

			// 설명
			_explainLabel.text = explain;
		}

		private void SetActiveCheckMark (bool _isActive)
		{
			_checkMark.gameObject.SetActive (_isActive);
		}

		public bool IsActiveCheckMark()
		{
			return _checkMark.gameObject.activeSelf;
		}
		#endregion 모달

		public void InitScrollContentPos()
		{
			// Setting the content to zero scrolls the explanation back to its start before new
			// text is shown.
			agreeContent.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
		}

		#region callback
		/// <summary>
		/// A second tap removes the check again; the parent runs its check after either change, so
		/// it can close only on a tap that turns a mark on.
		/// </summary>
		private void OnClickConfirm()
		{
			if (!_checkMark.gameObject.activeSelf)
				SetActiveCheckMark (true);
			else
				SetActiveCheckMark (false);

			agreeInfoObj.CheckAllAgree ();
		}
		#endregion callback
	}
}
