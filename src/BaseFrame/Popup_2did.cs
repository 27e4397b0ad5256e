namespace BaseFrame
{
	/// <summary>
	/// 취소와 확인 콜백이 따로 있는 시스템 팝업 (BF_PopupManager.Open2did).
	/// </summary>
	public class Popup_2did : BasePopup
	{
	}
}
