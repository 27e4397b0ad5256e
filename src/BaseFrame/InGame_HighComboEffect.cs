using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// 높은 콤보 이펙트. _isInit이면 콤보 상태(켜짐/꺼짐)를 정하고,
	/// 아니면 잠시 숨기거나(false) 콤보 상태일 때만 다시 보인다(true).
	/// </summary>
	public class InGame_HighComboEffect : MonoBehaviour
	{
		private bool isHighCombo;

		public void SetActive(bool _isActive, bool _isInit)
		{
			if (_isInit)
			{
				isHighCombo = _isActive;
			}
			gameObject.SetActive(_isActive && isHighCombo);
		}
	}
}
