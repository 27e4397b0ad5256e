/*
 * Shows or hides the tutorial info panel through its GameObject and writes a condition count into
 * its text label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
	public class FF_InGame_TutorialInfo : MonoBehaviour
	{
		[SerializeField] private FF_InGame_Ui inGame = default;

		[SerializeField] private Text textTensionDamageCount = default;

		/// <summary>インフォメーション表示有無を設定する</summary>
		/// <param name="_active">インフォメーションを表示する場合はTrue、隠す場合はFalse</param>
		public void SetActive(bool _active)
		{
			this.gameObject.SetActive(_active);
		}

		public void SetTutorialConditionCount(int _count)
		{
			// The count is written as its plain decimal string.
			textTensionDamageCount.text = _count.ToString();
		}
	}
}
