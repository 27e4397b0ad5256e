using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// 캐스팅 거리 표시.
	/// </summary>
	public class FF_CastingDistanceInfo : MonoBehaviour
	{
		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}
	}
}
