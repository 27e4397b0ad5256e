/*
 * Test version of the lobby NPC. On Start it finds the child "NPC_Test" Animator, plays
 * w_sit_standby and draws a random wait from BF_Util.RandomRange(2f, 8f). When the wait runs out,
 * Update queues the idle action that matches the current standby state and writes it to
 * NPC_ACTION. After each write the pending value falls back to w_stand_standby, so every other
 * action lasts one frame.
 */
using UnityEngine;
using DorteTor;

namespace BaseFrame
{
	public class FF_NPCLobbyTest : MonoBehaviour
	{
		private LobbyViewController	lobby					= null;
		// Animator
		[HideInInspector]
		private Animator			npcAni					= null;
		private int					npcAniValue;

		private AnimatorStateInfo 	animatorStateInfo		= new AnimatorStateInfo();
		
		[HideInInspector]
		public Transform			npcHeadDummy			= null;
		
		// 시간 관련
		private float				lobbyFlowTime			= 0;
		private float				aniIdleTime				= 0;
		
		void Start()
		{
			Setting();
		}
		
		private void Setting()
		{
			if(!npcAni)
			{
				GameObject npcObj = BF_Util.FindObject(gameObject, "NPC_Test");
				npcAni = npcObj.GetComponent<Animator>();
			}

			RodAniPlay(BF_Enum.eNpcAniValue.w_sit_standby);
			SetRandomAniIdleTime();
		}

		private void SetRandomAniIdleTime()
		{
			aniIdleTime = BF_Util.RandomRange(2f, 8f);
		}
		
		private void RodAniPlay(BF_Enum.eNpcAniValue _aniName)
		{
			npcAni.Play(_aniName.ToString());
		}
		
		private void SetNpcAniValue(BF_Enum.eNpcAniValue _rodAniValue)
		{
			// Choosing any of the three move actions also draws a new wait.
			if(_rodAniValue == BF_Enum.eNpcAniValue.w_sit_move 
				|| _rodAniValue == BF_Enum.eNpcAniValue.w_stand_move 
				|| _rodAniValue == BF_Enum.eNpcAniValue.w_bend_move)
			{
				SetRandomAniIdleTime();
			}
			
			npcAniValue = (int)_rodAniValue;
		}

		private void Update()
		{
			if(npcAni)
			{
				// 랜덤 동작
				lobbyFlowTime += UnityEngine.Time.deltaTime;

				if(aniIdleTime <= lobbyFlowTime)
				{
					// 기다린 시간 초기화
					lobbyFlowTime = 0f;

					// 다음에 기다려야하는 시간
					SetRandomAniIdleTime();

					// 현재 동작과 다르면 Ani플레이
					animatorStateInfo = npcAni.GetCurrentAnimatorStateInfo(0);
					// Sit standby maps to sit idle, stand to stand idle, and bend standby to bend
					// idle. Any other state queues nothing.
					if(animatorStateInfo.IsName(BF_Enum.eNpcAniValue.w_sit_standby.ToString()))
					{
						SetNpcAniValue(BF_Enum.eNpcAniValue.w_sit_idle);
					}
					else if(animatorStateInfo.IsName(BF_Enum.eNpcAniValue.w_stand.ToString()))
					{
						SetNpcAniValue(BF_Enum.eNpcAniValue.w_stand_idle);
					}
					else if(animatorStateInfo.IsName(BF_Enum.eNpcAniValue.w_bend_standby.ToString()))
					{
						SetNpcAniValue(BF_Enum.eNpcAniValue.w_bend_idle);
					}
				}

				// 초기화
				npcAni.SetInteger(BF_Define.NPC_ACTION, 0);

				npcAni.SetInteger(BF_Define.NPC_ACTION, npcAniValue);
				// The default that gets written on every frame with no newer action.
				SetNpcAniValue(BF_Enum.eNpcAniValue.w_stand_standby);
			}
		}
	}
}
