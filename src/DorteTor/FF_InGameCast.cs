/*
 * Runs the casting minigame: two pins start at random angles and rotate in opposite directions,
 * and StopMovePin grades the angular gap between them (≤ 9 Perfect, ≤ 30 Good, otherwise Miss).
 * The grade is stored as BF_DataManager's castResult and sets the in-game status to Casting.
 * During auto play, SetActive picks a target gap inside the requested grade's band, and Update
 * stops the pins once the gap falls below that target while staying outside the better bands.
 */
using BaseFrame;
using UnityEngine;

namespace DorteTor
{
	public class FF_InGameCast : MonoBehaviour
	{
		private FF_InGame_Ui inGame = null;

		private bool isActive;
		private bool isPinMove;
		
		[SerializeField] private GameObject insidePin = null;
		[SerializeField] private GameObject outsidePin = null;
		
		[SerializeField] private Animator castingEffect;

		private float insidePinValue;
		private float outsidePinValue;
		
		private const int MAX_PIN_VALUE = 360;
		private const int MIN_PIN_VALUE = 0;

		private const int PERFECT_INTERVAL = 9;
		private const int GOOD_INTERVAL = 30;

		private int pinMoveDirect;
		
		// 죽기살기 모드에서 사용
		private int pinStopValueForAutoPlay;
		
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
			
			if(isActive)
			{
				insidePinValue = BF_Util.RandomRange(MIN_PIN_VALUE, MAX_PIN_VALUE);
				insidePin.transform.localEulerAngles = new Vector3(0, 0, insidePinValue);
				
				outsidePinValue = BF_Util.RandomRange(MIN_PIN_VALUE, MAX_PIN_VALUE);
				outsidePin.transform.localEulerAngles = new Vector3(0, 0, outsidePinValue);
				
				// The start direction is chosen by the parity of the outside angle: an even value
				// gives +1, anything else gives -1.
				pinMoveDirect = (outsidePinValue % 2 == 0) ? 1 : -1;

				// 자동플레이 체크
				if(BF_Singleton<BF_DataManager>.Instance.CheckAutoPlay())
				{
					// 퍼펙트일때는 퍼펙트 범위중 랜덤한 타이밍에 멈춘다.
					if(eCastResult.Perfect == BF_Singleton<BF_DataManager>.Instance.autoPlayCastResult)
					{
						pinStopValueForAutoPlay = BF_Util.RandomRange(1, PERFECT_INTERVAL);
					}
					// 굿일때는 굿 범위중 랜덤한 타이밍에 멈춘다.
					else if(eCastResult.Good == BF_Singleton<BF_DataManager>.Instance.autoPlayCastResult)
					{
						pinStopValueForAutoPlay = BF_Util.RandomRange(PERFECT_INTERVAL + 1, GOOD_INTERVAL);
					}
					// 미스일때는 굿 범위 밖에서 랜덤한 타이밍에 멈춘다.
					else if(eCastResult.Miss == BF_Singleton<BF_DataManager>.Instance.autoPlayCastResult)
					{
						// 180 is the largest possible wrapped gap, so a Miss target lies between
						// 31 and 180.
						pinStopValueForAutoPlay = BF_Util.RandomRange(GOOD_INTERVAL + 1, 180);
					}
				}

				isPinMove = true;
			}
		}

		public void StopMovePin()
		{
			castingEffect.Play("fx_casting");
			
			isPinMove = false;
			
			eCastResult result = GetAreaResult();
			
			BF_Singleton<BF_DataManager>.Instance.castResult = result;
			
			BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pin_Stop);
			
			// 퍼펙트 또는 굿일 경우 알림 표시
			if(eCastResult.Perfect == result)
			{
				BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Perfect);
			}
			else if(eCastResult.Good == result)
			{
				BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Good);
			}

			if(eCastResult.Miss != result)
			{
				// Only Perfect and Good show the result notice; Miss shows nothing.
				inGame.noticeCastResult.SetActive(true, result);
			}
			
			// 1초 뒤 캐스팅 화면을 비활성화 시킨다.
			Invoke("InvokeHide", 1.0f);
			
			// The status is set right after grading, while the casting screen stays visible for
			// the one-second hide delay.
			inGame.SetStatus(eInGameStatus.Casting);
		}

		private void InvokeHide()
		{
			SetActive(false);
		}

		private eCastResult GetAreaResult()
		{
			eCastResult result = eCastResult.Miss;
			
			// 안쪽핀 각도
			float insidePinAngle = insidePin.transform.localEulerAngles.z;
			
			// 바깥핀 각도
			float outsidePinAngle = outsidePin.transform.localEulerAngles.z;
			
			// Transform angles read back in the 0 to 360 range, so the raw difference can be up to
			// 359.
			float diff = Mathf.Abs(insidePinAngle - outsidePinAngle);

			// 360 - 359 이런 경우에 차이를 359가 아니라 1로 인식하기 위한 코드
			if(180 < diff)
			{
				// Gaps over 180 wrap the short way around: with pins at 359 and 1, diff is 358,
				// which becomes 2.
				diff = Mathf.Abs(diff - 360);
			}

			// Perfect 체크
			if(diff <= PERFECT_INTERVAL)
			{
				result = eCastResult.Perfect;
			}
			// Good 체크
			else if(diff <= GOOD_INTERVAL)
			{
				result = eCastResult.Good;
			}

			return result;
		}
		
		private void Update()
		{
			if(isActive && isPinMove)
			{
				// The pins move opposite ways, so the gap changes at twice CAST_PIN_MOVE_SPEED.
				insidePinValue += BF_Define.CAST_PIN_MOVE_SPEED * Time.deltaTime * pinMoveDirect;
				outsidePinValue -= BF_Define.CAST_PIN_MOVE_SPEED * Time.deltaTime * pinMoveDirect;
				SetPin();
				
				if(BF_Singleton<BF_DataManager>.Instance.CheckAutoPlay())
				{
					// The stored values are unbounded floats, so they are first wrapped into 0 to
					// 360; for example, 725 and -10 give 735, which wraps to 15.
					float diff = Mathf.Repeat(Mathf.Abs(insidePinValue - outsidePinValue), 360f);
					
					if(180 < diff)
					{
						diff = Mathf.Abs(diff - 360);
					}
					// 퍼펙트일 때
					if(eCastResult.Perfect == BF_Singleton<BF_DataManager>.Instance.autoPlayCastResult && diff < pinStopValueForAutoPlay)
					{
						StopMovePin();
					}
					// 굿일 때
					else if(eCastResult.Good == BF_Singleton<BF_DataManager>.Instance.autoPlayCastResult &&
					        diff < pinStopValueForAutoPlay && PERFECT_INTERVAL < diff)
					{
						StopMovePin();
					}
					// 미스일 때
					else if(eCastResult.Miss == BF_Singleton<BF_DataManager>.Instance.autoPlayCastResult &&
					        diff < pinStopValueForAutoPlay && GOOD_INTERVAL < diff)
					{
						StopMovePin();
					}
				}
			}
		}

		private void SetPin()
		{
			insidePin.transform.localEulerAngles = new Vector3(0, 0, insidePinValue);
			outsidePin.transform.localEulerAngles = new Vector3(0, 0, outsidePinValue);
		}
	}
}
