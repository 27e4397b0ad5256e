/*
 * Drives the selected partner character during fishing. Init loads the partner model from
 * CharacterManager, parents it here and subscribes to animation-change messages. SetStatus and
 * SetFightingEvent then move it to fixed poses and start animations. They also attach pooled
 * accessories such as the sunglasses and the skill weapon. Update sends the pending animation
 * value to the Animator once and then clears it. During Landing a random 7.5–9.5 second timer
 * triggers a surprise reaction and a fish struggle. Init must run before the other calls, and
 * ReleaseCharacter returns the model and drops the subscription.
 */
using System;
using BaseFrame;
using DG.Tweening;
using DorteTor;
using UniRx;
using UnityEngine;

namespace BaseFrame
{
	public class FF_NPC : MonoBehaviour
	{
		FF_InGame_Ui inGame;

		Animator _partnerAnimator;
		int npcAniValue;
		Transform sunGlasses;

		eInGameStatus nowStatus;
		eFightingEvent nowFightingEvent;

		float landing_fish_touchTime;
		float landingTime;

		Animator weaponAni;
		Transform weapon;

		int partnerIndex;
		CharacterSystem _characterSystem;
		PartnerCommonSkillDesc activeSkillInfo;

		/// <summary>
		/// Each row is one eMotion value: column 0 is the world position and column 1 is the world
		/// Euler rotation. SetNpcPosRot indexes rows by (int)eMotion, so the enum values must stay
		/// 0–4 in this row order.
		/// </summary>
		Vector3[,] npcPosRot = 
		{ 
			{ new Vector3(1.100f, 0.329f, 0.200f), new Vector3(0.00f, -91.80f, 0.00f) },
			{ new Vector3(1.690f, 0.520f, 0.600f), new Vector3(0.00f, -131.27f, 0.00f) },
			{ new Vector3(1.960f, 0.540f, 0.275f), new Vector3(0.00f, 4.000f, 0.00f) },
			{ new Vector3(0.930f, 0.520f, 1.150f), new Vector3(0.00f, -35.000f, 0.00f) },
			{ new Vector3(2.027078f, 0.520f, 0.7162035f), new Vector3(0.00f, -123.270f, 0.00f) },
		};
		enum eMotion
		{
			hiFive = 0, ready = 1, brake = 2, landing = 3, partnerView = 4
		}
		
		public void Init(FF_InGame_Ui _inGame)
		{
			inGame = _inGame;

			SetPartner();
		}

		/// <summary>
		/// Any previously loaded character is released before the new one is fetched, so calling
		/// Init again does not leave an extra model behind.
		/// </summary>
		void SetPartner()
		{
			partnerIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;

			if (_characterSystem != null)
			{
				MonoBehaviourSingleton<CharacterManager>.Instance.ReleaseCharacter(_characterSystem);
				_characterSystem = null;
			}

			_characterSystem = MonoBehaviourSingleton<CharacterManager>.Instance.GetCharacter(partnerIndex);
			_characterSystem.transform.SetParentLocalReset(gameObject.transform);
			_partnerAnimator = _characterSystem.GetComponentInChildren<Animator>();

			activeSkillInfo = GameIoc.PartnerViewModel.GetPartnerSkill().Active;

			// Existing subscriptions for this instance are disposed before the new one is added,
			// so repeated Init calls keep only one message handler.
			DisposableManager.Dispose(this);
			DisposableManager.Add(
				this,
				MessageBroker.Default.Receive<Partner3DObjectViewController.ChangeAnimationMessage>()
					.Subscribe(msg =>
					{
						SetNpcAniValue(msg.AniValue);
					})
			);
		}


		public void ReleaseCharacter()
		{
			if (_characterSystem != null)
			{
				MonoBehaviourSingleton<CharacterManager>.Instance.ReleaseCharacter(_characterSystem);
				_characterSystem = null;
			}

			DisposableManager.Dispose(this);
		}

		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}

		public void SetStatus(eInGameStatus _status)
		{
			nowStatus = _status;

			switch (_status)
			{
				case eInGameStatus.Fishing_Prepare_Delay:
					// Turning the object off and then on in the same call runs its disable/enable
					// cycle even if it was already active.
					SetActive(false);
					SetActive(true);
					SetNpcPosRot(eMotion.hiFive);
					NpcAniPlay(BF_Enum.eNpcAniValue.stand_glass);

					// The pooled sunglasses are attached to the right-hand bone. Only partners
					// 70001 and 70002 get specific offsets; other partners keep whatever transform
					// the pool gave them.
					sunGlasses = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnAccessories(BF_PoolManager.ePoolMgrCategory.PlayerAccessories, "SunGlasses", true);
					sunGlasses.SetParent(BF_Util.FindObject(gameObject, "DM_Arm_Right_Hand", false).transform);
					if (partnerIndex == 70001)
					{
						sunGlasses.localPosition = new Vector3(-0.1174f, -0.0048f, 0.0704f);
						sunGlasses.localEulerAngles = new Vector3(68.92001f, -27.901f, 5.882f);
						sunGlasses.localScale = new Vector3(0.7f, 0.7f, 0.7f);
					}
					else if (partnerIndex == 70002)
					{
						sunGlasses.localPosition = new Vector3(-0.0686f, 0.0141f, -0.0685f);
						sunGlasses.localEulerAngles = new Vector3(-252.207f, 536.823f, -166.159f);
						sunGlasses.localScale = new Vector3(0.7f, 0.7f, 0.7f);
					}
					break;


				case eInGameStatus.Fishing_Sunglasses_Give:
					SetNpcAniValue(BF_Enum.eNpcAniValue.stand_glass_give);
					break;


				case eInGameStatus.Fishing_Sunglasses:
					break;


				case eInGameStatus.Fishing_Hifive:
					// At the high-five step the sunglasses spawned in Fishing_Prepare_Delay go
					// back to the pool.
					BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.PlayerAccessories, sunGlasses, 0);
					break;


				case eInGameStatus.Cast_ready:
					SetActive(true);
					SetNpcPosRot(eMotion.ready);
					SetNpcAniValue(BF_Enum.eNpcAniValue.stand_basic_loop);
					break;


				case eInGameStatus.Biting:
					SetActive(false);
					break;


				case eInGameStatus.Landing:
					SetActive(true);
					// Entering Landing restarts the random timer that Update checks.
					SetLandingFishTouchTime();
					SetNpcPosRot(eMotion.landing);
					NpcAniPlay(BF_Enum.eNpcAniValue.result);
					BF_Singleton<BF_Sound>.Instance.PlayEffect("VC_Result_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);
					break;


				case eInGameStatus.Partner_View:
					SetNpcPosRot(eMotion.partnerView);
					break;
			}
		}

		public void SetFightingEvent(eFightingEvent _event)
		{
			nowFightingEvent = _event;

			switch (nowFightingEvent)
			{
				case eFightingEvent.RunAway_brake_npcAni:
					SetActive(true);
					BF_Camera.Instance.SetPartnerActiveSkillCam();
					BF_Singleton<BF_Sound>.Instance.PlayEffect("VC_Skill_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);
					SetNpcPosRot(eMotion.brake);
					NpcAniPlay(BF_Enum.eNpcAniValue.skill);
					// The weapon prefab name comes from the active skill id. The bone it is
					// attached to, and its rotation, depend on the partner index.
					weapon = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnWeapon(BF_PoolManager.ePoolMgrCategory.Weapon, "NPC_Weapon_" + activeSkillInfo.SkillId, true);

					if (partnerIndex == 70001)
					{
						weapon.SetParent(BF_Util.FindObject(_characterSystem.BaseObject, "Weapon_Right", false).transform);
						weapon.localEulerAngles = Vector3.zero;
					}
					else if (partnerIndex == 70002)
					{
						weapon.SetParent(BF_Util.FindObject(_characterSystem.BaseObject, "Weapon_Attach", false).transform);
						weapon.localEulerAngles = new Vector3(90f, 0, 0);
					}

					weapon.localPosition = Vector3.zero;
					weapon.localScale = Vector3.one;
					weaponAni = weapon.gameObject.GetComponent<Animator>();
					// The weapon Animator is optional, and the weapon animation plays only when
					// one exists.
					if (weaponAni)
					{
						weaponAni.Play("weaponAni");
					}

					break;


				case eFightingEvent.RunAway_end:
					// weaponAni is cleared before despawning, so Update stops writing to the
					// pooled weapon's Animator.
					weaponAni = null;
					BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Weapon, weapon, 0f);
					SetActive(false);
					break;
			}
		}

		public void NpcAniPlay(BF_Enum.eNpcAniValue _aniName)
		{
			_partnerAnimator.Play(_aniName.ToString());
		}

		/// <summary>
		/// This only stores the value; Update applies it on the next frame and then resets it to
		/// None.
		/// </summary>
		void SetNpcAniValue(BF_Enum.eNpcAniValue _rodAniValue)
		{
			npcAniValue = (int)_rodAniValue;
		}

		/// <summary>
		/// The Animator is driven only while its object is active in the hierarchy. Writing -1 and
		/// then the stored value means a requested action reaches NPC_ACTION for one frame, and
		/// later frames receive None until something new is requested.
		/// </summary>
		void Update()
		{
			if (_partnerAnimator && _partnerAnimator.gameObject.activeInHierarchy)
			{
				if (nowStatus == eInGameStatus.Landing)
				{
					landingTime += Time.deltaTime;
					// Example: with a threshold of 8.2 s, after about 8.2 s in Landing the
					// surprise value is queued. SetNpcAniValueFromLanding then resets landingTime
					// and draws a new threshold, so the reaction repeats once per cycle.
					if (landing_fish_touchTime < landingTime)
					{
						SetNpcAniValueFromLanding();
						// TouchFishStruggle is deferred through Invoke instead of being called
						// directly.
						Invoke("TouchFishStruggle", 0.0f);
					}

					_partnerAnimator.SetInteger(BF_Define.NPC_ACTION, -1);
					_partnerAnimator.SetInteger(BF_Define.NPC_ACTION, npcAniValue);
					SetNpcAniValue(BF_Enum.eNpcAniValue.None);
				}
				else
				{
					_partnerAnimator.SetInteger(BF_Define.NPC_ACTION, -1);
					_partnerAnimator.SetInteger(BF_Define.NPC_ACTION, npcAniValue);
					SetNpcAniValue(BF_Enum.eNpcAniValue.None);
				}
			}

			if (weaponAni)
			{
				weaponAni.SetInteger(BF_Define.WEAPON_ACTION, -1);
			}
		}

		void SetNpcAniValueFromLanding()
		{
			SetLandingFishTouchTime();
			SetNpcAniValue(BF_Enum.eNpcAniValue.surprise);
		}

		/// <summary>
		/// Called when the fish is touched. It restarts the landing timer, which postpones the next
		/// surprise by another 7.5–9.5 s, and queues the angry animation.
		/// </summary>
		public void SetNpcAniValueFromeFishTouch()
		{
			SetLandingFishTouchTime();
			SetNpcAniValue(BF_Enum.eNpcAniValue.angry);
			BF_Singleton<BF_Sound>.Instance.PlayEffect("VC_Angry_" + partnerIndex);
		}

		void SetLandingFishTouchTime()
		{
			landingTime = 0;
			// The threshold is drawn between 7.5 and 9.5 seconds with BF_Util.RandomRange.
			landing_fish_touchTime = BF_Util.RandomRange(7.5f, 9.5f);
		}

		void TouchFishStruggle()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("VC_Surprise_" + partnerIndex);
			// This depends on Init having set inGame.
			inGame.fish.PlayLandingStruggle(false);
		}

		/// <summary>
		/// These are world position and rotation, not local values, so the parent's transform does
		/// not offset them.
		/// </summary>
		void SetNpcPosRot(eMotion _motion)
		{
			gameObject.transform.position = npcPosRot[(int)_motion, 0];
			gameObject.transform.eulerAngles = npcPosRot[(int)_motion, 1];
		}
	}
}
