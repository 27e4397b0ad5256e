using DorteTor;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
	/// <summary>
	/// 화면 위쪽 정보 줄: 상태 바(레벨, 재화, 바늘), 메뉴 제목, 뒤로가기 글자, 플레이어 이미지.
	/// </summary>
	public class FF_TopInfo : MonoBehaviour
	{
		[SerializeField] private StatusBarViewController statusBar = null;
		[SerializeField] private Text textTitle = null;
		[SerializeField] private GameObject backText = null;
		[SerializeField] private RawImage playerImage = null;

		public StatusBarViewController StatusBar
		{
			get { return statusBar; }
		}

		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}

		public void SetTopMenuTitle(string _title)
		{
			textTitle.text = _title;
		}

		public void SetVisibleBackText(bool _isVisible)
		{
			backText.SetActive(_isVisible);
		}

		/// <summary>
		/// 제목은 컨텐츠 화면에서만 보인다.
		/// </summary>
		public void SetMode(eTopInfoMode _mode)
		{
			textTitle.gameObject.SetActive(_mode == eTopInfoMode.Contents);
		}

		public void SetPlayerImage()
		{
			playerImage.texture = GameIoc.ViewModel.GetInstance<MyProfileViewModel>().GetPlayerThumbnail();
		}

		public int GetSiblingIndex()
		{
			return transform.GetSiblingIndex();
		}
	}
}
