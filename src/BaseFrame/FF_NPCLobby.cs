/*
 * Runs one partner NPC in the lobby. Init stores the lobby, the partner data and the slot index,
 * then Setting loads the character model, adds a touch handler and a box collider to its body, and
 * caches its head bone and Animator. Taps are sorted into single and double: a single tap toggles
 * the NPC between its basic and look poses and asks the lobby to open the menu for this slot.
 * Update turns the pending npcAniValue into one frame of the Animator's NPC_ACTION integer, and on
 * a random timer it sends an idle action while the NPC is in basic_loop.
 */
using UnityEngine;
using DorteTor;
using HedgehogTeam.EasyTouch;

namespace BaseFrame
{
	public class FF_NPCLobby : MonoBehaviour
	{
		/// <summary>
		/// The lobby that OnTouchNpc(int) asks to open the NPC menu for arrIndex.
		/// </summary>
		private LobbyViewController	lobby					= null;
		public	PartnerDesc			partnerInfo				= null;
		// Animator
		private Animator			_partnerAnimator		= null;
		/// <summary>
		/// Pending action as an int from eNpcAniValue. Update writes it to the Animator and then
		/// resets it to None.
		/// </summary>
		private int					npcAniValue;
		
		private AnimatorStateInfo 	animatorStateInfo		= new AnimatorStateInfo();
		
		[HideInInspector]
		public Transform			npcHeadDummy			= null;
		
		// 시간 관련
		private float				lobbyFlowTime			= 0;
		private float				aniIdleTime				= 0;

		/// <summary>
		/// Slot index passed back to lobby.OnBtnNpc. RefreshInfo can change it without reloading
		/// the model.
		/// </summary>
		private int					arrIndex				= 0;
		private	QuickTouch			npcTouch				= null;
		private GameObject			npcSkinnedMeshRendererObj = null;
		private BoxCollider			npcCollider				= null;
		/// <summary>
		/// A second tap that comes sooner than this many seconds after the first counts as a double
		/// tap.
		/// </summary>
		private	float				timeBetweenTouchs		= 0.2f;
		private	float				firstTouchTime			= 0f;
		private	bool				doubleTouchInitialized	= false;
		private CharacterSystem		_characterSystem		= null;

		public void Init(LobbyViewController _lobby, PartnerDesc _partnerInfo, int _arrIndex)
		{
			lobby = _lobby;
			partnerInfo = _partnerInfo;
			arrIndex = _arrIndex;
			
			// Only these two partner indices get a hard-coded local offset; any other index keeps
			// its current local position.
			if(partnerInfo.PartnerIndex == 70001)
			{
				transform.localPosition = new Vector3(0.1f, -0.5f, 0.5f);
			}
			else if(partnerInfo.PartnerIndex == 70002)
			{
				transform.localPosition = new Vector3(0.07f, -0.54f, 0.31f);
			}

			// Setting reads partnerInfo.PartnerIndex, so it has to run after partnerInfo is
			// assigned.
			Setting();
		}

		/// <summary>
		/// Does nothing when no character is loaded, so calling it a second time has no effect.
		/// </summary>
		public void RelaseCharacter()
		{
			if(_characterSystem != null)
			{
				CharacterManager.Instance.ReleaseCharacter(_characterSystem);
				_characterSystem = null;
				
				SetDestroyTouchComponents();
			}
		}
		
		/// <summary>
		/// Uses Unity's bool conversion, so references that are unassigned or already destroyed are
		/// skipped. DestroyImmediate removes the components in the same frame.
		/// </summary>
		public void SetDestroyTouchComponents()
		{
			if (npcCollider)
				DestroyImmediate(npcCollider);
			if (npcTouch)
				DestroyImmediate(npcTouch);
		}
		
		/// <summary>
		/// Updates only the data; it does not call Setting, so the loaded model and the collider
		/// stay as they are.
		/// </summary>
		public void RefreshInfo(PartnerDesc _partnerInfo, int _arrIndex)
		{
			partnerInfo = _partnerInfo;
			arrIndex = _arrIndex;
		}

		private void Setting()
		{
			int npcIndex = partnerInfo.PartnerIndex;
			
			// When Setting runs again, the previous character and its touch components are removed
			// before the new one is fetched.
			if(_characterSystem != null)
			{
				CharacterManager.Instance.ReleaseCharacter(_characterSystem);
				_characterSystem = null;
				
				SetDestroyTouchComponents();
			}

			_characterSystem = CharacterManager.Instance.GetCharacter(npcIndex);
			_characterSystem.transform.SetParentLocalReset(transform);

			GameObject bodyObj = _characterSystem.BodyObject;
			npcTouch = bodyObj.AddOrGetComponent<QuickTouch>();
			// Replacing the event drops any listeners left on a reused body, so OnTouchNpc is
			// registered only once.
			npcTouch.onTouch = new QuickTouch.OnTouch();
			npcTouch.onTouch.AddListener(OnTouchNpc);
			npcCollider = bodyObj.AddOrGetComponent<BoxCollider>();
			// A unit box is the default; the two known partner indices then get their own center
			// and size.
			npcCollider.size = Vector3.one;
			
			if(npcIndex == 70001)
			{
				npcCollider.center = new Vector3(0.77f, 2.0f, 1f);
				npcCollider.size = new Vector3(1f, 0.1f, 1.5f);
			}
			else if(npcIndex == 70002)
			{
				npcCollider.center = new Vector3(-0.83f, 2.8f, 1f);
				npcCollider.size = new Vector3(0.84f, 0.1f, 2.35f);
			}
			// The head bone is looked up only once and is kept across later Setting calls.
			if (!npcHeadDummy)
				npcHeadDummy = BF_Util.FindObject(_characterSystem.gameObject, BF_Enum.eAccessoriesBone.DM_Head_Top.ToString ()).transform;
	
			_partnerAnimator = _characterSystem.GetComponentInChildren<Animator>();
			
			InitNpcAniPlay();
			SetRandomAniIdleTime();
		}

		private void SetRandomAniIdleTime()
		{
			aniIdleTime = BF_Util.RandomRange(20, 28);
		}

		/// <summary>
		/// Example: a tap at t=1.00 records firstTouchTime and schedules SingleTouchNpc for t=1.20.
		/// A second tap at t=1.10 is 0.10 after the first, so CancelInvoke removes every pending
		/// SingleTouchNpc call and DoubleTouchNpc runs. If the second tap comes at t=1.30 instead,
		/// the single tap already ran at t=1.20 and cleared the flag, so that tap starts a new
		/// sequence.
		/// </summary>
		private void OnTouchNpc(Gesture _gesture)
		{
			Invoke("SingleTouchNpc", timeBetweenTouchs);
			
			if (!doubleTouchInitialized) 
			{
				doubleTouchInitialized = true;
				firstTouchTime = Time.time;
			} 
			else if (Time.time-firstTouchTime < timeBetweenTouchs) 
			{
				CancelInvoke ("SingleTouchNpc");
				DoubleTouchNpc();
			}
		}
		
		private void SingleTouchNpc()
		{
			doubleTouchInitialized = false;
			
			OnTouchNpc(1);
		}

		private void DoubleTouchNpc()
		{
			doubleTouchInitialized = false;
		}
		
		/// <summary>
		/// Only a touch count of 1 does anything. From basic_loop or basic_idle the NPC goes to
		/// look_start; from look_start or look_loop it goes back to basic_loop. Both cases open the
		/// lobby menu, and any other state is ignored.
		/// </summary>
		public void OnTouchNpc(int _touchCount)
		{
			animatorStateInfo = _partnerAnimator.GetCurrentAnimatorStateInfo(0);

			if(animatorStateInfo.IsName(BF_Enum.eNpcAniValue.lobby_basic_loop.ToString()) 
				|| animatorStateInfo.IsName(BF_Enum.eNpcAniValue.lobby_basic_idle.ToString()))
			{
				if(_touchCount == 1)
				{
					SetNpcAniValue(BF_Enum.eNpcAniValue.lobby_look_start);
					
					// 팝업페이지 호출(대화하기, 인연보기)
					lobby.OnBtnNpc(arrIndex);
				}
			}
			else if(animatorStateInfo.IsName(BF_Enum.eNpcAniValue.lobby_look_loop.ToString()) 
				|| animatorStateInfo.IsName(BF_Enum.eNpcAniValue.lobby_look_start.ToString()))
			{
				if(_touchCount == 1)
				{
					SetNpcAniValue(BF_Enum.eNpcAniValue.lobby_basic_loop);
	
					lobby.OnBtnNpc(arrIndex);
				}
			}
		}

		/// <summary>
		/// 초기 Ani 설정
		/// </summary>
		public void InitNpcAniPlay()
		{
			// During the tutorial the NPC starts in the look pose instead of the basic loop.
			if (BF_Singleton_MonoBehaviour<TutorialManager>.Instance.isTutorial)
			{
				SetNpcAniValue(BF_Enum.eNpcAniValue.lobby_look_start);
			}
			else
			{
				SetNpcAniValue(BF_Enum.eNpcAniValue.lobby_basic_loop);
			}
		}
		
		/// <summary>
		/// NPC Animator 재생
		/// </summary>
		private void NpcAniPlay(BF_Enum.eNpcAniValue _aniName)
		{
			_partnerAnimator.Play(_aniName.ToString());
		}

		/// <summary>
		/// Choosing lobby_look_loop also draws a new idle wait.
		/// </summary>
		private void SetNpcAniValue(BF_Enum.eNpcAniValue _rodAniValue)
		{
			// 초기화면 loop 돌때 기다리는 시간 랜덤 세팅
			if(_rodAniValue == BF_Enum.eNpcAniValue.lobby_look_loop)
			{
				SetRandomAniIdleTime();
			}
			
			npcAniValue = (int)_rodAniValue;
		}

		private void Update()
		{
			if(_partnerAnimator != null && _partnerAnimator.gameObject.activeInHierarchy)
			{
				// 랜덤 동작
				lobbyFlowTime += UnityEngine.Time.deltaTime;
		
				// Example: with aniIdleTime 24, after 24 seconds of active time the timer resets
				// to 0 and a new wait is drawn. The idle action is sent only if the state is
				// basic_loop at that moment.
				if(aniIdleTime <= lobbyFlowTime)
				{
					// 기다린 시간 초기화
					lobbyFlowTime = 0f;
		
					// 다음에 기다려야하는 시간
					SetRandomAniIdleTime();
		
					// 현재 동작과 다르면 Ani플레이
					animatorStateInfo = _partnerAnimator.GetCurrentAnimatorStateInfo(0);

					if(animatorStateInfo.IsName(BF_Enum.eNpcAniValue.lobby_basic_loop.ToString()))
					{
						SetNpcAniValue(BF_Enum.eNpcAniValue.lobby_basic_idle);
					}
				}
				
				// 초기화
				_partnerAnimator.SetInteger(BF_Define.NPC_ACTION, -1);
				// The parameter ends each Update holding npcAniValue.
				_partnerAnimator.SetInteger(BF_Define.NPC_ACTION, npcAniValue);
				// Resetting to None means each SetNpcAniValue call is sent for a single frame.
				SetNpcAniValue(BF_Enum.eNpcAniValue.None);
			}
		}
	}
}
