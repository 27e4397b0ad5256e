/*
 * Shows the player character in the lobby holding a wine glass. The first Init adds a
 * PlayerCharacterSystem, loads the rod and reel model, parents it under this object and hides its
 * reel distance canvas. It also caches the Animator and spawns the glass on the left hand dummy.
 * Each Init subscribes to the player's watch index so that the watch model is replaced when the
 * index changes, and OnDisable ends that subscription. Update pulses ROD_ACTION to h_glass_shake
 * on a random 10–15 timer; on every other frame it writes h_tug_brake_loop.
 */
using System;
using UnityEngine;
using UniRx;
using DorteTor;

namespace BaseFrame
{
	public class FF_RodLobby : MonoBehaviour
	{
		private LobbyViewController	lobby					= null;
		private Animator			rodAni					= null;
		private int					rodAniValue;

		// 시간 관련
		private float				lobbyFlowTime			= 0;
		private float				glassShakeTime			= 0;	// 샴페인 흔들기
		
		private Transform			wineGlass				= null;
		private Transform			watch					= null;
		
		private GameObject			playerObj				= null;
		
		private PlayerCharacterSystem _playerCharacterSystem = null;
		
		private IDisposable 		watchDispose;
		
		private void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}
		
		void OnDisable()
		{
			// Watch updates stop here and come back only when Init is called again.
			watchDispose.DisposeSafe();
		}

		public void Init(LobbyViewController _lobby)
		{
			lobby = _lobby;

			// The model, Animator and glass are set up only on the first Init. Later calls only
			// replace the lobby and subscribe again.
			if(!_playerCharacterSystem)
			{
				_playerCharacterSystem = gameObject.AddComponent<DorteTor.PlayerCharacterSystem>();

				playerObj = _playerCharacterSystem.LoadRodAndReel(BF_Define.PLAYER_MESH_TYPE, BF_Define.PLAYER_BASE_PARTS_INDEX, 0, 0);
				_playerCharacterSystem.ExchangePlayerParts(BF_Define.PLAYER_MESH_TYPE, 1);
				
				playerObj.transform.SetParentLocalReset(gameObject.transform);

				FF_ReelDistanceInfo reelDistanceInfo = BF_Util.FindObject(playerObj, "Canvas").GetComponent<FF_ReelDistanceInfo>();
				if(reelDistanceInfo)
				{
					reelDistanceInfo.SetActive(false);
				}
			}
			
			if(!rodAni)
			{
				// playerObj is assigned only in the first-time block above, so this lookup depends
				// on that block having run.
				rodAni = playerObj.GetComponent<Animator>();
			}
			
			if(!wineGlass)
			{
				wineGlass = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnAccessories(BF_PoolManager.ePoolMgrCategory.PlayerAccessories, "WineGlass");
				wineGlass.SetParent(BF_Util.FindObject(gameObject, "L_Hand_Dummy").transform);
				wineGlass.localPosition = Vector3.zero;
				wineGlass.localEulerAngles = new Vector3(0f, 0f, 90f);
				wineGlass.localScale = Vector3.one;
			}
			
			PlayerViewModel playerViewModel = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
			watchDispose = playerViewModel.WatchIndex.Subscribe(value => SetWatch(value));
			
			RodAniPlay(BF_Enum.eRodAniValue.h_glass_loop);
			SetRandomGlassShakeTime();
		}
		
		/// <summary>
		/// The previous watch goes back to the pool before the new one is spawned, so only one
		/// stays attached. Example: index 3 spawns "watch_3" under Watch_Root.
		/// </summary>
		void SetWatch(int watchIndex)
		{
			if(watch)
			{
				BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.PlayerAccessories, watch);
			}

			watch = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnAccessories(BF_PoolManager.ePoolMgrCategory.PlayerAccessories, "watch_" + watchIndex);
			watch.SetParent(BF_Util.FindObject(gameObject, "Watch_Root").transform);
			watch.localPosition = Vector3.zero;
			watch.localEulerAngles = Vector3.zero;
			watch.localScale = Vector3.one;
		}
		
		private void SetRandomGlassShakeTime()
		{
			glassShakeTime = BF_Util.RandomRange(10, 15);
		}
		
		private void RodAniPlay(BF_Enum.eRodAniValue _aniName)
		{
			rodAni.Play(_aniName.ToString());
		}
		
		private void SetRodAniValue(BF_Enum.eRodAniValue _rodAniValue)
		{
			rodAniValue = (int)_rodAniValue;
		}
		
		public void SetActiveWineGlass(bool _isActive)
		{
			wineGlass.gameObject.SetActive(_isActive);
		}
		
		void Update()
		{	
			// 시간 지나가고
			lobbyFlowTime += UnityEngine.Time.deltaTime;
			
			// Before Init, glassShakeTime is 0, so the check 0 < glassShakeTime stops any shake.
			// Example: with a wait of 12, the glass shakes once after 12 seconds and a new wait is
			// drawn.
			if(glassShakeTime <= lobbyFlowTime && 0f < glassShakeTime)
			{
				lobbyFlowTime = 0f;
				SetRandomGlassShakeTime();
				
				SetRodAniValue(BF_Enum.eRodAniValue.h_glass_shake);
			}
			
			if(rodAni)
			{
				rodAni.SetInteger(BF_Define.ROD_ACTION, rodAniValue);
				// Setting the value back right after writing it means a shake is sent for one
				// frame only.
				SetRodAniValue(BF_Enum.eRodAniValue.h_tug_brake_loop);
			}
		}
	}
}
