/*
 * Handles a click on a promotion-screen button according to its inspector-set type. GAME opens the
 * store page for packageInfo, MORE opens a fixed developer store page, and START flags the screen
 * closed, restores the canvas scale and destroys the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreButton : MonoBehaviour
{
	private enum MOREBUTTON_TYPE
	{
		GAME,
		MORE,
		START
	};
	[SerializeField]
	MOREBUTTON_TYPE _type;

	public Image _imgShadow;
	public Image _imgIcon;
	public Image _imgGotIt;

	public string packageInfo { get; set; }
	private string _appMarketUrl = "market://details?id=";

	public void OnClick()
	{
		switch (_type)
		{
			case MOREBUTTON_TYPE.GAME:
				string url = string.Empty;
				url = _appMarketUrl + packageInfo;
				Application.OpenURL(url);
				break;
			case MOREBUTTON_TYPE.MORE:
				Application.OpenURL("http://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
				break;
			case MOREBUTTON_TYPE.START:
				BaseFrame.BF_App.Instance.isMoreGameClose = true;
				GameObject moreCanvas = GameObject.Find("MoreSceneUI(Clone)");
				moreCanvas.GetComponent<UIMoregames>().SetDefaultCanvasScale();
				Destroy(moreCanvas);
				break;
		}
	}
}
