using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// 낚싯줄. 장착한 줄의 색(시작, 끝)과 줄이 이어진 대상, 줄이 물에 떨어졌는지를 가진다.
	/// </summary>
	public class FF_RodLine : MonoBehaviour
	{
		[HideInInspector] public string startHexColor = string.Empty;
		[HideInInspector] public string endHexColor = string.Empty;
		[HideInInspector] public bool isFallDownWater;
		[HideInInspector] public Transform target;

		private FF_InGame_Ui inGame;
		private bool wasFallDownWater;

		public void Init(FF_InGame_Ui _inGame)
		{
			inGame = _inGame;
		}

		// 줄이 물에 떨어지면 잠시 뒤 입질 대기로 넘어간다.
		void Update()
		{
			if (isFallDownWater && !wasFallDownWater)
			{
				Invoke("SetBiteReady", 0.5f);
			}
			wasFallDownWater = isFallDownWater;
		}

		void SetBiteReady()
		{
			if (inGame != null && inGame.GetStatus() == eInGameStatus.Casting)
			{
				inGame.SetInvoke(eCoroutineType.InvokeSetBiteReady);
			}
		}
	}
}
