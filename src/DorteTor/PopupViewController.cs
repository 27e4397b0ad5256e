using BaseFrame;
using UnityEngine;

namespace DorteTor
{
  /// <summary>
  /// 팝업 기본 구현 스크립트
  /// 사운드처리 입력 예시
  /// </summary>
  public class PopupViewController : IBaseUi
  {
    /// <summary>
    /// 팝업이 나타날 때 사운드 출력
    /// </summary>
    /// <param name="parameters">Parameter.</param>
    public override void Show(Parameters parameters)
    {
      base.Show(parameters);

      BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pop_Open);
    }

    /// <summary>
    /// 팝업이 사라질 때 사운드 출력
    /// </summary>
    public override void Hide()
    {
      base.Hide();

      BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pop_Close);
    }
  }
}
