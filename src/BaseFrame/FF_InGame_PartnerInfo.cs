/*
 * Gathers partner stats for one in-game session and hosts the active-skill widget and the partner
 * buff list. Init creates the two 33-slot ability tables and remembers the buff list's starting
 * position. SetPartnerSkill, called after Init, fills the base table from all partners' status
 * entries. It also sums the passive skills and the first selected cheer into the buff table and
 * hands the active skill to the widget. GetBaseAbility and GetBuffAbility index those tables by
 * ability type. Fever values are forwarded unchanged to the widget.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor;

namespace BaseFrame
{
	public class FF_InGame_PartnerInfo : MonoBehaviour 
	{
		public FF_InGame_Ui					inGame;

		[SerializeField] private AtlasImage iconActiveSkill;

		[SerializeField] private GameObject	activeSkillInfoObj;			// Turn off this object when you use it.
		[SerializeField] private PartnerCommonSkillDesc	activeSkill;
		public FF_InGame_PartnerActiveSkill	activeSkillInfo;

		[Header("Partner Buff")]
		[SerializeField]
		AllBuffListViewController _allBuffListVc;
		private RectTransform rectTransform;

		/// <summary>
		/// Both tables are indexed by the integer value of eAbilityType, so every type used must be
		/// below 33.
		/// </summary>
		private float[] partnerBaseAbility;
		private float[] partnerBuffAbility;

		private Vector3 initPartnerBuffListPos;	// 최초 생성~ 한판 플레이 모드엔 고정 

		void Awake()
		{
			rectTransform = GetComponent<RectTransform>();
		}

		public void SetActive(bool _isActive)
		{
			this.gameObject.SetActive(_isActive);
		}

		public void Init(FF_InGame_Ui _inGame)
		{
			inGame = _inGame;

			this.gameObject.SetActive(true);
			activeSkillInfoObj.SetActive( false );	// Turn off this object when you use it.

			// The widget is given this object so its button handler can reach inGame through it.
			activeSkillInfo.Init( this );

			partnerBaseAbility = new float[33];
			partnerBuffAbility = new float[33];

			// The position is captured on the first Init while y is still zero; later moves of 70
			// units are then measured from it.
			if (initPartnerBuffListPos.y == 0f)
			{
				initPartnerBuffListPos = _allBuffListVc.transform.localPosition;
			}
		}

		public void SetPartnerSkill()
		{
			SetBaseAbility();
			SetBuffAbility();

			this.activeSkill = GameIoc.PartnerViewModel.GetPartnerSkill().Active;
			activeSkillInfo.SetActive( true );
			activeSkillInfo.SetPartnerSkill( activeSkill );

			CheckActiveSkillForFever(0f);
		}

		private void SetBaseAbility()
		{
			for (int i = 0; i < partnerBaseAbility.Length; i++)
			{
				partnerBaseAbility[i] = 0f;
			}

			PartnerStatusInfo[] partnerAbilityList = GameIoc.PartnerViewModel.GetStatus(PartnerStatusFilter.AllPartner, true);
			foreach (PartnerStatusInfo partnerAbility in partnerAbilityList)
			{
				// A later entry of the same type overwrites an earlier one, and types with no
				// entry stay 0.
				partnerBaseAbility[(int)partnerAbility.Type] = partnerAbility.Value;
			}
		}

		public float GetBaseAbility(BF_Enum.eAbilityType _eAbilityType)
		{
			return partnerBaseAbility[(int)_eAbilityType];
		}

		private void SetBuffAbility()
		{
			for (int i = 0; i < partnerBuffAbility.Length; i++)
			{
				partnerBuffAbility[i] = 0f;
			}

			PartnerPassiveSkillDesc[] passiveSkills = GameIoc.PartnerViewModel.GetPartnerSkill().Passive;
			for (int i = 0; i < passiveSkills.Length; i++)
			{
				// Each passive skill's Ability array is added slot by slot, so it needs at least
				// 33 entries.
				for (int j = 0; j < partnerBuffAbility.Length; j++)
				{
					partnerBuffAbility[j] += passiveSkills[i].Item.Ability[j];
				}
			}

			// 추가. 파트너 응원 응원에 선택된 능력치를 모두 추가한다.
			var partnerCheer = GameIoc.PartnerViewModel.GetPartnerCheerData();

			for( int i = 0; i < partnerCheer.Length; ++i )
			{
				// Only the first selected cheer entry is added; the loop stops after it.
				if ( partnerCheer[i].Selected)
				{
					for (int j = 0; j < partnerBuffAbility.Length; j++)
					{
						partnerBuffAbility[j] += partnerCheer[i].Item.Ability[j];
					}
					break;
				}
			}
		}

		public float GetBuffAbility(BF_Enum.eAbilityType _eAbilityType)
		{
			return partnerBuffAbility[(int)_eAbilityType];
		}

		public void SetReadyPartnerActiveSkill(bool _active, bool _enablePress)
		{
			// Shows or hides the widget's holder and sets whether a press is accepted.
			activeSkillInfoObj.SetActive( _active );
			activeSkillInfo.SetBtnEnablePress(_enablePress);
		}



		/// <summary>
		/// 액티브 스킬 - 피버게이지
		/// </summary>
		/// <param name="_nowFever"></param>
		public void CheckActiveSkillForFever(float _nowFever)
		{
			activeSkillInfo.CheckActiveSkillActiveForFever( _nowFever);
		}

		public void SetActivePartnerBuffParent( bool _isActive )
		{
			_allBuffListVc.gameObject.SetActive(_isActive);
		}
		public void SetPartnerBuffImage()
		{
			_allBuffListVc.Setup();
		}

		public void SetPartnerBuffListPosition(eInGameStatus _status)
		{
			// In Cast_ready the list sits at its captured position; in every other status it is
			// raised 70 units.
			if (_status == eInGameStatus.Cast_ready)
			{
				_allBuffListVc.transform.localPosition = initPartnerBuffListPos;
			}
			else
			{
				_allBuffListVc.transform.localPosition = new Vector3(initPartnerBuffListPos.x, initPartnerBuffListPos.y + 70, initPartnerBuffListPos.z);
			}
		}
	}
}
