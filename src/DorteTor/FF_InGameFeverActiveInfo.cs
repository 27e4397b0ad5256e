/*
 * Runs the fever-time gauge. Activating it resets the total damage, fills the bar, allows damage,
 * and cancels Angry and Runaway fish events. Update drains the bar at a quarter of MAX_FEVER per
 * second, so a full bar empties in 4 seconds and then raises Fever_result. Other code can clear
 * enableFeverDamage, and Update sets it back to true once inGame.feverTouchTime has passed.
 */
using BaseFrame;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	public class FF_InGameFeverActiveInfo : MonoBehaviour
	{
		private FF_InGame_Ui inGame = null;
		
		[HideInInspector] public bool isActive;

		public Image feverBar = null;
		[HideInInspector] public int totalDamage = 0;
		public Text textTotalDamage = null;

		private float enableFeverDamageTime = 0.0f;
		[HideInInspector] public bool enableFeverDamage = false;

		private float nowFeverValue = 0.0f;

		private float MAX_FEVER = 1000f;

		public void Init(FF_InGame_Ui _inGame)
		{
			if(null == inGame)
			{
				inGame = _inGame;
			}
		}

		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
			isActive = _isActive;

			if(_isActive)
			{
				totalDamage = 0;
				// Calling AddDamage with 0 refreshes the label to 0 and plays its pop.
				AddDamage(0);
				nowFeverValue = MAX_FEVER;
				SetFeverBar();

				// 리드 라인이 끊어지는 시간과 데미지를 줄수 있는 상태 체크를 위한 변수 초기화
				enableFeverDamageTime = 0;
				enableFeverDamage = true;
                
				// 전체 피버타임동안 도망가는 이벤트와 화냄 이벤트가 발생하지 않도록 해준다.
				BF_Singleton<BF_DataManager>.Instance.fishEventData.CancelFishEvent(eFishEventType.Angry);
				BF_Singleton<BF_DataManager>.Instance.fishEventData.CancelFishEvent(eFishEventType.Runaway);
			}
		}
		
		private void SetFeverBar()
		{
			feverBar.fillAmount = nowFeverValue / MAX_FEVER;
			
			// 0이 됐으면 결과 알림 띄워줌
			if(0 == feverBar.fillAmount)
			{
				SetFeverModeResult();
			}
		}

		private void Update()
		{
			if(isActive)
			{
				// 리드줄 끊김방지 시간 체크
				if(!enableFeverDamage)
				{
					// The timer counts only while damage is blocked and resets to 0 when damage is
					// re-enabled.
					enableFeverDamageTime += Time.deltaTime;
					
					if(inGame.feverTouchTime <= enableFeverDamageTime)
					{
						enableFeverDamageTime = 0;
						enableFeverDamage = true;
					}
				}
				
				nowFeverValue -= Time.deltaTime * (MAX_FEVER / 4f);
				
				SetFeverBar();
			}
		}
		private void SetFeverModeResult()
		{
			inGame.SetFightingEvent(eFightingEvent.Fever_result);
		}
		
		public void AddDamage(int _damage)
		{
			totalDamage += _damage;

			textTotalDamage.text = totalDamage.ToString();

			textTotalDamage.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
			// The label pops to 1.2x scale and shrinks back over 0.1 seconds.
			textTotalDamage.transform.DOScale(1.0f, 0.1f);
		}
	}
}
