/*
 * Runs the brake minigame: a pin sweeps back and forth between -100 and 100 on local x, the target
 * images are tinted by the pin's current zone, and StopMovePin grades the stop point into
 * areaResult for the caller to read. The zones are |pin| ≤ 20 for Perfect, ≤ 50 for Good, and Miss
 * beyond that. SetPinMoveTime drives an optional countdown label that SetActive and StopMovePin
 * hide again.
 */
using BaseFrame;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
	public class FF_InGameBrake : MonoBehaviour
	{
		[HideInInspector] public eBrakeResult areaResult;

		[SerializeField] private GameObject pin = null;
		
		[SerializeField] private Image targetPerfect = null;
		[SerializeField] private Image targetGood = null;
		
		[SerializeField] private Text pinMoveCount = null;
		
		private FF_InGame_Ui inGame = null;
		
		private bool isActive;
		private bool isPinMove;
		
		private const int MAX_PIN_VALUE = 100;
		private const int MIN_PIN_VALUE = -100;
		private float pinValue;

		private const int PERFECT_INTERVAL = 20;
		private const int GOOD_INTERVAL = 50;
		
		private int pinMoveDirect;
		
		private float pinPosY;

		private Color targetColor;
	
		public void Init(FF_InGame_Ui _inGame)
		{
			if(null == inGame)
			{
				inGame = _inGame;
				// The pin's y is cached once, so SetPin only ever changes x.
				pinPosY = pin.transform.localPosition.y;
			}
		}
		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
			isActive = _isActive;
			
			if(isActive)
			{
				BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Skill_Target);
				
				// 퀵 타임 시간 텍스트 비활성화
				SetActivePinMoveCount(false);
			
				pinValue = BF_Util.RandomRange(MIN_PIN_VALUE, MAX_PIN_VALUE);
				
				// The start direction comes from the start value's parity: 42 starts moving +1, 41
				// starts moving -1.
				pinMoveDirect = (pinValue % 2 == 0) ? 1 : -1;

				isPinMove = true;
			}
		}

		public void StopMovePin()
		{
			BF_Singleton<BF_Sound>.Instance.StopEffect(BF_Enum.eSound.FX_UI_Skill_Target);
			BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Skill_Target_On);

			isPinMove = false;
			
			SetActivePinMoveCount(false);

			areaResult = GetAreaResult();

			BF_Vibration.RunAway_PinStop();
		}
		
		private void SetActivePinMoveCount(bool _isActive)
		{
			pinMoveCount.gameObject.SetActive(_isActive);
		}
		private eBrakeResult GetAreaResult()
		{
			eBrakeResult result = eBrakeResult.Miss;
			
			if(-PERFECT_INTERVAL <= pinValue && pinValue <= PERFECT_INTERVAL)
			{
				result = eBrakeResult.Perfect;
			}
			else if(-GOOD_INTERVAL <= pinValue && pinValue <= GOOD_INTERVAL)
			{
				result = eBrakeResult.Good;
			}

			return result;
		}
		private void Update()
		{
			if(isActive && isPinMove)
			{
				pinValue += BF_Define.BRAKE_PIN_MOVE_SPEED * Time.deltaTime * pinMoveDirect;
				
				// The pin clamps at either end and reverses; for example, 103 becomes 100 and it
				// then moves down.
				if(MAX_PIN_VALUE < pinValue)
				{
					pinValue = MAX_PIN_VALUE;
					pinMoveDirect *= -1;
				}
				else if(pinValue < MIN_PIN_VALUE)
				{
					pinValue = MIN_PIN_VALUE;
					pinMoveDirect *= -1;
				}
				
				SetPin();

				SetTargetColor();
			}
		}

		private void SetPin()
		{
			// pinValue is used directly as the local x offset, so the sweep spans 200 local units.
			pin.transform.localPosition = new Vector3(pinValue, pinPosY, 0);
		}
	
		private void SetTargetColor()
		{
			// These are the same bands as GetAreaResult, so the tint previews the grade a stop
			// would give: red for Perfect, yellow for Good, white for Miss.
			if(-PERFECT_INTERVAL <= pinValue && pinValue <= PERFECT_INTERVAL)
			{
				targetColor = Color.red;
			}
			else if(-GOOD_INTERVAL <= pinValue && pinValue <= GOOD_INTERVAL)
			{
				targetColor = Color.yellow;;
			}
			else
			{
				targetColor = Color.white;
			}
			
			targetPerfect.color = targetColor;
			targetGood.color = targetColor;
		}

		/// <summary>
		/// A count of zero or less changes nothing, so the last shown number stays until the label
		/// is hidden.
		/// </summary>
		public void SetPinMoveTime(float _count)
		{
			if(0 < _count)
			{
				SetActivePinMoveCount(true);
				
				BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_UI_Pin_Cool);
				
				pinMoveCount.text = _count.ToString();
				pinMoveCount.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
				// The number pops in at 3x scale and eases back to normal size over one second.
				pinMoveCount.transform.DOScale(1.0f, 1.0f).SetEase(Ease.OutBack);
			}
		}
	}
}
