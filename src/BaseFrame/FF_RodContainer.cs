using DorteTor;
using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// 인벤토리 화면의 낚싯대 모델. 켜질 때와 RefreshAll 때 장착한 낚싯대, 릴, 줄로 바꾼다.
	/// </summary>
	public class FF_RodContainer : MonoBehaviour
	{
		private PlayerCharacterSystem playerCharacterSystem = null;

		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);

			if (_isActive)
			{
				RefreshAll();
			}
		}

		public void RefreshAll()
		{
			if (playerCharacterSystem == null)
			{
				playerCharacterSystem = gameObject.AddComponent<PlayerCharacterSystem>();
				var playerObj = playerCharacterSystem.LoadRodAndReel(BF_Define.PLAYER_MESH_TYPE, BF_Define.PLAYER_BASE_PARTS_INDEX);
				playerObj.transform.SetParentLocalReset(transform);
			}

			playerCharacterSystem.RefreshRodAndReel();
		}
	}
}
