using System.Collections.Generic;
using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// 수족관 물고기 무리. 수족관 목록의 물고기를 이 아래에 띄운다.
	/// </summary>
	public class SchoolController : MonoBehaviour
	{
		private readonly List<Transform> fishList = new List<Transform>();

		/// <summary>
		/// _slotIndex번째 칸의 물고기를 크기 _scale로 띄운다.
		/// </summary>
		public void FHAddFish(int _slotIndex, int _fishIndex, Vector3 _scale, bool _isSelected)
		{
			Transform fish = BF_PoolManager.Instance.SpawnFish(_fishIndex, true);
			fish.SetParent(transform, false);
			fish.localScale = _scale;
			fish.name = string.Format("fish_{0}", _slotIndex);
			fishList.Add(fish);
		}

		public void FHAllRemoveFish()
		{
			for (int i = 0; i < fishList.Count; i++)
			{
				BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Fish, fishList[i]);
			}
			fishList.Clear();
		}
	}
}
