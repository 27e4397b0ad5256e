/*
 * Drives a popup whose title and body text are filled from localization on each Show. The close
 * button, the blind button and the hardware back key all pop it from the flow navigation stack,
 * while the question button hands off to the option view model.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 고객센터 팝업 ViewController.
/// </summary>
public class CsViewController : ViewController
{
	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text infoText;
	[SerializeField]
	private Button closeBtn;
	[SerializeField]
	private Button blindBtn;
	[SerializeField]
	private Button questionBtn;

	public override void Show(Parameters parameters)
	{
		base.Show(parameters);

		Init();
	}

	private void Awake()
	{
		// Listeners are added once in Awake, so repeated Show calls do not stack duplicate
		// handlers.
		blindBtn.onClick.AddListener(ButtonClose);
		closeBtn.onClick.AddListener(ButtonClose);
		questionBtn.onClick.AddListener(ButtonQuestion);
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	private void Init()
	{
		titleText.text = BF_Singleton<BF_Localization>.Instance.GetText("Option_Popup_Title", eTextCategory.Option);
		infoText.text = BF_Singleton<BF_Localization>.Instance.GetText("Option_Popup_text", eTextCategory.Option);
	}

	/// <summary>
	/// 닫기버튼 클릭.
	/// </summary>
	public void ButtonClose()
	{
		DorteTor.FlowNavigationHelper.Pop(this);
	}

	/// <summary>
	/// 1:1 문의하기 버튼 클릭.
	/// </summary>
	public void ButtonQuestion()
	{
		DorteTor.GameIoc.OptionViewModel.VelrovoCsUrl();
	}

	/// <summary>
	/// 안드로이드 하드웨어의 백 버튼 클릭.
	/// </summary>
	public override void OnBackKey()
	{
		base.OnBackKey();

		DorteTor.FlowNavigationHelper.Pop(this);
	}
}
