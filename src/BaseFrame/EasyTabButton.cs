using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// 탭 버튼 묶음. 고른 탭의 켜짐 모양만 보이고 나머지는 꺼짐 모양을 보인다 (두 배열은 탭 순서).
	/// </summary>
	public class EasyTabButton : MonoBehaviour
	{
		[SerializeField] private GameObject[] tabOn = new GameObject[0];
		[SerializeField] private GameObject[] tabOff = new GameObject[0];

		public void SetActive(int _selectIndex)
		{
			for (int i = 0; i < tabOn.Length; i++)
			{
				tabOn[i].SetActive(i == _selectIndex);
			}
			for (int i = 0; i < tabOff.Length; i++)
			{
				tabOff[i].SetActive(i != _selectIndex);
			}
		}
	}
}
