/*
 * Drives a row of count indicators for the bite-timing window: StartTime hides every indicator and
 * shows this object, then while it is active FixedUpdate lights the next indicator once per
 * accumulated second and plays a count sound.
 */
using BaseFrame;

namespace BaseFrame
{
	using UnityEngine;

	public class FF_InGameBiteTime : MonoBehaviour
	{
		private FF_InGame_Ui inGame = null;

		public GameObject[] checkCount = null;

		private float flowTime = 0.0f;
		private int cnt = 0;

		public void Init(FF_InGame_Ui _inGame)
		{
			if(null == inGame)
			{
				inGame = _inGame;
			}
		}

		// 입질 타이밍을 체크하는 함수 시작
		public void StartTime()
		{
			// 인평변수를 초기화 해준다.
			flowTime = 0;
			cnt = 0;
			// 인디게이터를 꺼준다.
			for(int i = 0; i < checkCount.Length; ++i)
			{
				checkCount[i].SetActive(false);
			}
			// 활성화 시켜준다.
			SetActive(true);
		}

		private void FixedUpdate()
		{
			if(gameObject.activeSelf)
			{
				flowTime += Time.deltaTime;
				if(1.0f <= flowTime)
				{
					flowTime = 0;
					checkCount[cnt].SetActive(true);
					BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Bite_Count);
					// cnt stops at the last index, so after the row is full the last indicator is
					// re-lit and the sound replays every second.
					if(cnt < checkCount.Length - 1)
					{
						++cnt;
					}
				}
			}
		}

	
		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}

	}

}
