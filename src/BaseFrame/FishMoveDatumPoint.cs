using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// 물고기 좌우 이동 기준점. 기준점에서 limitX보다 멀어지면 벗어난 쪽을 알려준다.
	/// </summary>
	public class FishMoveDatumPoint : MonoBehaviour
	{
		public float limitX = 5f;

		/// <summary>
		/// -1 왼쪽으로 벗어남, 1 오른쪽으로 벗어남, 0 안쪽.
		/// </summary>
		public int CheckLimitPos(Vector3 _pos)
		{
			float x = _pos.x - transform.position.x;
			if (x < -limitX) return -1;
			if (limitX < x) return 1;
			return 0;
		}
	}
}
