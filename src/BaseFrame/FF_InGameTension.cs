/*
 * Runs the tension gauge during a fight. Each frame, while the gauge is active and the game is in
 * Fighting, Update does the following: it raises the tension while moveType is Up and fills the
 * fever gauge at the same time, or it lowers the tension otherwise. It then clamps the tension to
 * the MAX_TENSION global, redraws the bar, raises or clears the run-away warning, and, under auto
 * play, presses or releases the reel at the stored tension threshold. Init must come first,
 * because the fever, warning and final pin code calls inGame. CheckFinalPin turns the tension
 * ratio into a combo and a tension cut.
 */
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
	/// <summary>
	/// 대결 중 텐션 바. 릴을 누르면 오르고 놓으면 내려가며, 누르는 동안 피버 게이지가 찬다.
	/// 최대 텐션에 닿으면 도망 경고, 피버 게이지가 차면 피버 알림, 놓을 때 파이널 핀 판정(콤보)을 한다.
	/// </summary>
	public class FF_InGameTension : MonoBehaviour
	{
		/// <summary>
		/// The fill amount is nowTensionValue / MAX_TENSION, so it reads as a 0..1 ratio.
		/// </summary>
		public Image tensionBar = null;				// 텐션 채움 이미지
		[SerializeField] private Image feverBar = null;
		[SerializeField] private Text textCombo = null;
		[SerializeField] private Text textDamageLineStack = null;
		[SerializeField] private GameObject[] damageLineEffects = null;	// 데미지 라인 순서
		[SerializeField] private InGame_Tension_EffectFinalPin effectFinalPin = null;

		/// <summary>
		/// Kept in 0..MAX_TENSION by Update. CheckFinalPin also lowers this value directly.
		/// </summary>
		[HideInInspector] public float nowTensionValue;
		[HideInInspector] public float addTensionUpValue;	// 누르는 동안 초당 오르는 텐션

		/// <summary>
		/// A combo of 5 or more shows the high-combo effect: a combo of 4 hides it, and 5 shows it.
		/// </summary>
		private const int HIGH_COMBO_COUNT = 5;

		private FF_InGame_Ui inGame = null;
		private bool isActive;
		/// <summary>
		/// Starts as Down, so the bar only falls until SetTensionBarMoveType(Up) is called.
		/// </summary>
		private eTensionBarMoveType moveType = eTensionBarMoveType.Down;
		private float feverValue;
		private int comboCount;
		private int damageLineStackCount;

		public void Init(FF_InGame_Ui _inGame)
		{
			inGame = _inGame;
		}

		/// <summary>
		/// _isInit이면 텐션, 콤보, 스택을 처음으로 되돌린다.
		/// </summary>
		public void SetActive(bool _isActive, bool _isInit)
		{
			gameObject.SetActive(_isActive);
			isActive = _isActive;

			// This reset leaves the fever gauge as it is; InitFever clears the gauge separately.
			if (_isInit)
			{
				nowTensionValue = 0f;
				addTensionUpValue = 0f;
				moveType = eTensionBarMoveType.Down;
				damageLineStackCount = 0;
				SetComboCount(0);
				// -1 is below every index, so all damage-line effects turn off.
				CheckedDamageLineEffect(-1);
				SetDamageLineStackText();
				SetTensionBar();
			}
		}

		public void SetTensionBarMoveType(eTensionBarMoveType _moveType)
		{
			moveType = _moveType;
		}

		public float GetTensionBarFillAmount()
		{
			return tensionBar.fillAmount;
		}

		/// <summary>
		/// 오토 플레이에서 릴을 놓을(높음) 또는 다시 누를(낮음) 텐션 값.
		/// </summary>
		public float GetAutoPlayCheckTensionValue(bool _isHigh)
		{
			// Each call draws a new value between the min and max globals of the chosen side.
			var app = BF_App.Instance;
			if (_isHigh)
				return BF_Util.RandomRange(app.GetGlobal(BF_Enum.eGlobal.AUTO_HIGH_TENSION_MIN_VALUE), app.GetGlobal(BF_Enum.eGlobal.AUTO_HIGH_TENSION_MAX_VALUE));
			return BF_Util.RandomRange(app.GetGlobal(BF_Enum.eGlobal.AUTO_LOW_TENSION_MIN_VALUE), app.GetGlobal(BF_Enum.eGlobal.AUTO_LOW_TENSION_MAX_VALUE));
		}

		private void Update()
		{
			// If Init was never called, the gauge is inactive, or the fight state is anything
			// other than Fighting, the bar stays frozen at its current value.
			if (!isActive || inGame == null || !inGame.IsGameStatus(eInGameStatus.Fighting)) return;

			var app = BF_App.Instance;
			float maxTension = app.GetGlobal(BF_Enum.eGlobal.MAX_TENSION);

			if (moveType == eTensionBarMoveType.Up)
			{
				// The default speed is kept inside the min..max globals. For example, a default of
				// 30 with a minimum of 10 and a maximum of 25 gives 25 per second.
				addTensionUpValue = Mathf.Clamp(app.GetGlobal(BF_Enum.eGlobal.DEFAULT_TENSION_UP_SPEED),
					app.GetGlobal(BF_Enum.eGlobal.MIN_TENSION_UP_SPEED), app.GetGlobal(BF_Enum.eGlobal.MAX_TENSION_UP_SPEED));
				nowTensionValue += addTensionUpValue * Time.deltaTime;

				// Above MAX_NORMAL_TENSION the fever gauge uses the high increment. Either
				// increment is scaled by 1 plus the player's ability; for example, an increment of
				// 10 with an ability of 0.2 fills 12 per second.
				bool isHigh = app.GetGlobal(BF_Enum.eGlobal.MAX_NORMAL_TENSION) < nowTensionValue;
				float feverInc = isHigh
					? app.GetGlobal(BF_Enum.eGlobal.HIGH_FEVER_DEFAULT_INC) * (1f + inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.HighFeverInc))
					: app.GetGlobal(BF_Enum.eGlobal.NORMAL_FEVER_DEFAULT_INC) * (1f + inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.NormalFeverInc));
				AddFeverValue(feverInc * Time.deltaTime);
			}
			else
			{
				addTensionUpValue = 0f;
				nowTensionValue -= app.GetGlobal(BF_Enum.eGlobal.DEFAULT_TENSION_DOWN_SPEED) * Time.deltaTime;
			}

			// The clamp runs after both branches, so the value can never go below zero or above
			// the maximum. Warning and auto play then read the clamped value.
			nowTensionValue = Mathf.Clamp(nowTensionValue, 0f, maxTension);
			SetTensionBar();
			CheckMaxTension(maxTension);
			CheckAutoPlay();
		}

		private void SetTensionBar()
		{
			float maxTension = BF_App.Instance.GetGlobal(BF_Enum.eGlobal.MAX_TENSION);
			// Guards the division so a maximum of zero or less shows an empty bar.
			tensionBar.fillAmount = 0f < maxTension ? nowTensionValue / maxTension : 0f;
		}

		// 최대 텐션이면 도망 경고, 내려오면 경고 해제
		private void CheckMaxTension(float _maxTension)
		{
			// Reaching the maximum (equal counts) raises the warning only when no other fighting
			// event is running. Falling below the maximum clears only its own warning, so other
			// events are left untouched.
			bool isMax = _maxTension <= nowTensionValue;
			var fightingEvent = inGame.GetFightingEvent();

			if (isMax && fightingEvent == eFightingEvent.None)
			{
				inGame.SetWarningEffect(true);
				inGame.SetFightingEvent(eFightingEvent.RunAway_warning);
			}
			else if (!isMax && fightingEvent == eFightingEvent.RunAway_warning)
			{
				inGame.SetWarningEffect(false);
				inGame.SetFightingEvent(eFightingEvent.None);
			}
		}

		private void CheckAutoPlay()
		{
			var dataManager = BF_DataManager.Instance;
			if (!dataManager.CheckAutoPlay()) return;

			// While the reel is pressed and the tension reaches the threshold, auto play releases
			// the reel and stores a new low threshold. While the reel is released and the tension
			// falls to that threshold or below, auto play presses the reel.
			if (inGame.isReelPress && dataManager.autoPlayCheckTensionValue <= nowTensionValue)
			{
				dataManager.eAutoPlayTensionCheck = BF_Enum.eAutoPlayTensionCheck.High;
				dataManager.autoPlayCheckTensionValue = GetAutoPlayCheckTensionValue(false);
				inGame.AutoPlayControlReelRelease();
			}
			else if (!inGame.isReelPress && nowTensionValue <= dataManager.autoPlayCheckTensionValue)
			{
				dataManager.eAutoPlayTensionCheck = BF_Enum.eAutoPlayTensionCheck.Low;
				inGame.AutoPlayControlReelPress();
			}
		}

		#region 피버
		public void InitFever()
		{
			feverValue = 0f;
			SetFeverBar();
		}

		/// <summary>
		/// 게이지가 가득 차면 피버 알림으로 넘어가고 게이지는 비운다. 음수는 게이지를 줄인다.
		/// </summary>
		public void AddFeverValue(float _value)
		{
			// A negative value lowers the gauge, which can go no lower than 0.
			feverValue = Mathf.Clamp(feverValue + _value, 0f, BF_Define.MAX_FEVER);

			// A full gauge fires Fever_notice only while Fighting with no other event running;
			// otherwise it stays full and fires on a later call once those conditions hold.
			if (BF_Define.MAX_FEVER <= feverValue && inGame.IsGameStatus(eInGameStatus.Fighting) && inGame.GetFightingEvent() == eFightingEvent.None)
			{
				feverValue = 0f;
				inGame.SetFightingEvent(eFightingEvent.Fever_notice);
			}
			SetFeverBar();
		}

		private void SetFeverBar()
		{
			if (feverBar) feverBar.fillAmount = feverValue / BF_Define.MAX_FEVER;
		}
		#endregion

		#region 콤보, 파이널 핀
		public void AddComboCount()
		{
			SetComboCount(comboCount + 1);
		}

		public void SetComboCount(int _count)
		{
			comboCount = _count;
			// A combo of 0 shows empty text instead of "0".
			if (textCombo) textCombo.text = 0 < comboCount ? comboCount.ToString() : string.Empty;
			if (inGame != null) inGame.highComboEffect.SetActive(HIGH_COMBO_COUNT <= comboCount, true);
		}

		/// <summary>
		/// 릴을 놓은 순간의 텐션 비율로 파이널 핀을 판정한다: 성공이면 콤보, 실패(Miss)면 콤보를 잃는다.
		/// </summary>
		public void CheckFinalPin()
		{
			// If the stage's final pin group has no rows, nothing is judged and the combo stays as
			// it was.
			int finalPinGroup = inGame.tbStage.FinalFinGroupMatch;
			if (TableData.Instance.GetTbFinalPinInfo(finalPinGroup).Count == 0) return;

			// The row is picked by the bar's 0..1 fill ratio, not by the raw tension value.
			var finalPin = TableData.Instance.GetTbFinalPinInfo(finalPinGroup, GetTensionBarFillAmount());
			if (finalPin.Result == (int)BF_Enum.eFinalPinResult.Miss || finalPin.Result == (int)BF_Enum.eFinalPinResult.None)
			{
				SetComboCount(0);
				return;
			}

			AddComboCount();
			// The tension drops by the row's rate; for example, 80 with a rate of 0.25 becomes 60,
			// and the bar shows it on the next Update.
			nowTensionValue -= nowTensionValue * finalPin.TensionDecRate;
			if (effectFinalPin) effectFinalPin.PlayTouchEffect();
		}

		public void AddDamageLineStackCount()
		{
			damageLineStackCount++;
			SetDamageLineStackText();
		}

		private void SetDamageLineStackText()
		{
			if (textDamageLineStack) textDamageLineStack.text = 0 < damageLineStackCount ? damageLineStackCount.ToString() : string.Empty;
		}

		/// <summary>
		/// 지나간 데미지 라인(0부터 _lineIndex까지)을 켠다. -1이면 모두 끈다.
		/// </summary>
		public void CheckedDamageLineEffect(int _lineIndex)
		{
			if (damageLineEffects == null) return;
			for (int i = 0; i < damageLineEffects.Length; i++)
			{
				// For example, an index of 1 turns on effects 0 and 1 and turns off the rest.
				damageLineEffects[i].SetActive(i <= _lineIndex);
			}
		}
		#endregion
	}
}
