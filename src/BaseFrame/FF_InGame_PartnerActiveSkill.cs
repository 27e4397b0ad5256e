/*
 * Drives the partner active-skill button from the fever gauge. The skill bar jumps straight to
 * fever divided by MAX_FEVER, while a follow bar climbs toward it in Update. The button becomes
 * pressable only when the follow bar is full and the skill is unlocked. Init must come first and
 * SetPartnerSkill must come before any press, since the press handler reads activeSkillInfo.
 * Pressing spends the whole gauge and, for a positive skill id, starts the RunAway_start fighting
 * event.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor;

namespace BaseFrame
{
	public class FF_InGame_PartnerActiveSkill : MonoBehaviour 
	{
		[SerializeField] private Button btnActiveSkill;
		[SerializeField] private AtlasImage activeSkillIcon;
		[SerializeField] private Image activeSkillCoolTimeBar;
		[SerializeField] private Image	skillBar;
		[SerializeField] private Image	skillBarFollow;
		[SerializeField] private GameObject	skillBarMoveEffect;
		[SerializeField] private GameObject skillReadyEffectObj;

		private FF_InGame_PartnerInfo				inGame_PartnerInfo;
		private PartnerCommonSkillDesc activeSkillInfo;

		private bool isPlayActiveSkill;
		private bool enableBtnActivePress;

		public GameObject lockObj;

		/// <summary>
		/// Target fill fraction, from fever divided by MAX_FEVER.
		/// </summary>
		private float skillBarValue;
		/// <summary>
		/// Lagging fill that only rises in Update and is reset to zero only when the fever reported
		/// is exactly 0.
		/// </summary>
		private float skillBarFollowValue;
		private float initPosX;
		private float gapX = -110f; // 110 = bar Height - icon Width
		private float nowFever;		//현재 피버 게이지 체크 .

		public void Init( FF_InGame_PartnerInfo _inGame_PartnerInfo )
		{
			inGame_PartnerInfo = _inGame_PartnerInfo;
			SetActive( false );
		}

		public void SetActive( bool _isActive )
		{
			this.gameObject.SetActive( _isActive );
		}

		public void SetBtnEnablePress(bool _enablePress)
		{
			enableBtnActivePress = _enablePress;
		}

		public void SetPartnerSkill( PartnerCommonSkillDesc _activeSkillInfo )
		{
			activeSkillInfo = _activeSkillInfo;
			activeSkillIcon.spriteName = ResourceHelper.GetPartnerActiveSkillName( activeSkillInfo.SkillId );

			SetInteractableActiveSkillButton( true );

			// The lock overlay is shown while the skill is not unlocked.
			lockObj.SetActive( !activeSkillInfo.Unlocked );

			// Starting from zero fever resets both bars.
			CheckActiveSkillActiveForFever( 0 );
		}

		// 액티브 스킬을 위한 피버게이지 체크. FF_InGame_Ui<<SetFever로 부터  interface형식으로 받아온 _nowFever 
		public void CheckActiveSkillActiveForFever(float _nowFever)
		{
			nowFever = _nowFever;
			SetSkillBar(_nowFever);

			// The follow bar drops only at exactly zero fever, such as right after a press spends
			// the gauge.
			if (_nowFever == 0f ) {
				skillBarFollowValue = 0f;
				SetSkillBarFollow(skillBarFollowValue);
			}
		}



		void SetActiveSkillReadyEffect(bool _isActive)
		{
			skillReadyEffectObj.SetActive(_isActive);
		}

		void SetSkillBar(float _nowFever)
		{
			// If MAX_FEVER were 100, a fever of 50 would fill half the bar.
			skillBarValue = _nowFever / BF_Define.MAX_FEVER;
			skillBar.fillAmount = skillBarValue;
		}

		void SetSkillBarFollow(float _value)
		{
			skillBarFollow.fillAmount = _value;
			// The follow bar and its moving effect are visible only while partly filled, and
			// hidden at both 0 and 1.
			skillBarFollow.gameObject.SetActive(0f < _value && _value < 1f);
			skillBarMoveEffect.SetActive(0f < _value && _value < 1f);
			SetRotationSkillBarMoveEffect(_value);

			// Update clamps the follow value to skillBarValue, so it reaches exactly 1 only when
			// fever is at its max.
			SetInteractableActiveSkillButton(_value == 1f);
		}

		void SetRotationSkillBarMoveEffect(float _value)
		{
			// The effect turns clockwise with the fill, making one full turn at 1.
			skillBarMoveEffect.transform.localEulerAngles = new Vector3(0f, 0f, -360f * _value);
		}

		public void OnBtnActiveSkill()
		{
			if (!enableBtnActivePress) { return; }
			if (inGame_PartnerInfo.inGame.GetFightingEvent() != eFightingEvent.None) { return; }
			if (inGame_PartnerInfo.inGame.fish.IsDie()) { return; }

			BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Skill);

			// Adding the negative max spends the whole gauge.
			inGame_PartnerInfo.inGame.tensionBar.AddFeverValue (-BF_Define.MAX_FEVER); 

			if (0 < activeSkillInfo.SkillId)
			{
				inGame_PartnerInfo.inGame.SetFightingEvent(eFightingEvent.RunAway_start);
			}
		}

		void SetActiveSkillBuffIcon(int _index)
		{
		}

		public void SetInteractableActiveSkillButton(bool _interactable)
		{
			if (_interactable)
			{
				// Even when asked to enable, the button is enabled only for an unlocked skill with
				// a full follow bar; the ready effect mirrors the result.
				btnActiveSkill.interactable = activeSkillInfo.Unlocked && skillBarFollow.fillAmount == 1f;
			}
			else
			{
				btnActiveSkill.interactable = _interactable;
			}

			SetActiveSkillReadyEffect(btnActiveSkill.interactable);
		}

		void Update()
		{
			if (skillBarFollowValue < skillBarValue)
			{
				// Each frame adds fixedDeltaTime times 0.2, and the result is clamped so it never
				// passes the target.
				skillBarFollowValue += Time.fixedDeltaTime * 0.2f;
				if (skillBarValue < skillBarFollowValue)
				{
					skillBarFollowValue = skillBarValue;
				}
				SetSkillBarFollow(skillBarFollowValue);
			}
		}
	}
}
