using System.Collections;
using System.Linq;
using UnityEngine;
using PathologicalGames;
using DorteTor.Data;

namespace BaseFrame
{
	public class BF_PoolManager : BF_Singleton_MonoBehaviour<BF_PoolManager>
	{
		[HideInInspector]
		public bool bLoaded = false;

		private System.DateTime mStartTime;
		private System.TimeSpan mDelay;

		private ILoadingStepper _loadingStepper;
		private float startLoadingBarValue;
		private float endLoadingBarValue;

		bool isAllLoad = false;
		private System.Collections.Generic.List<DorteTor.Data.tb_Pool> PoolList;

		public void Init( ILoadingStepper loadingStepper, float startLoadingBarValue, float endLoadingBarValue )
		{
			_loadingStepper = loadingStepper;
			this.startLoadingBarValue = startLoadingBarValue;
			this.endLoadingBarValue = endLoadingBarValue;

			if (bLoaded)
			{
				return;
			}

			StartCoroutine(Init2());
		}

		IEnumerator Init2()
		{
			StartCoroutine(InitSpawnPool());

			while (!isAllLoad)
			{
				yield return new WaitForSeconds(0.001f);
			}

			bLoaded = true;
		}

		/// <summary>
		/// 특별히 여기 말고 코드따로 설정 할 필요 없는 Pool
		/// 원하는 프리팹을 얻을 수 있는 Spawn
		/// _prefabName은 파일 네임 그대로 입력
		/// _isResetTransform - default : true / true : 4값 다 적용, false : 다른값 살림
		/// </summary>
		public Transform Spawn(ePoolMgrCategory _category, string _prefabName, bool _isResetTransform = true)
		{
			if (_isResetTransform)
			{
				return PathologicalGames.PoolManager.Pools[_category.ToString()].Spawn(_prefabName, Vector3.zero, Quaternion.identity);
			}
			else
			{
				return PathologicalGames.PoolManager.Pools[_category.ToString()].Spawn(_prefabName, true);
			}
		}

		/// <summary>
		/// Spawn Fish or eFishList.Number(물고기)
		/// </summary>
		public Transform SpawnFish(int _index, bool _isResetTransform = true)
		{
			return CustomSpawn(ePoolMgrCategory.Fish, string.Empty, _index, _isResetTransform);
		}

		/// <summary>
		/// Spawn Accessories(악세서리)
		/// </summary>
		public Transform SpawnAccessories(ePoolMgrCategory _category, string _prefabName, bool _isResetTransform = true)
		{
			return CustomSpawn(_category, _prefabName, 0, _isResetTransform);
		}
		/// <summary>
		/// Spawn Map
		/// </summary>
		public Transform SpawnMap(string _prefabName, bool _isResetTransform = true)
		{
			return CustomSpawn(ePoolMgrCategory.Map, _prefabName, 0, _isResetTransform);
		}

		/// <summary>
		/// Spawn parts(파츠)
		/// </summary>
		public Transform SpawnParts(ePoolMgrCategory _category, string _prefabName, bool _isResetTransform = true)
		{
			return CustomSpawn(_category, _prefabName, 0, _isResetTransform);
		}
		/// <summary>
		/// Spawn Story
		/// </summary>
		public Transform SpawnStory(ePoolMgrCategory _category, string _prefabName, bool _isResetTransform = true)
		{
			return CustomSpawn(_category, _prefabName, 0, _isResetTransform);
		}
		/// <summary>
		/// Spawn Effect
		/// </summary>
		public Transform SpawnEffect(ePoolMgrCategory _category, string _prefabName, bool _isResetTransform = true)
		{
			return Spawn(_category, _prefabName, _isResetTransform);
		}
		/// <summary>
		/// Spawn Sky(그 배경 하늘)
		/// </summary>
		public Transform SpawnSky(ePoolMgrCategory _category, string _prefabName, bool _isResetTransform = true)
		{
			return CustomSpawn(_category, _prefabName, 0, _isResetTransform);
		}
		/// <summary>
		/// Spawn Weapon
		/// </summary>
		public Transform SpawnWeapon(ePoolMgrCategory _category, string _prefabName, bool _isResetTransform = true)
		{
			return CustomSpawn(_category, _prefabName, 0, _isResetTransform);
		}
		/// <summary>
		/// Spawn Object
		/// </summary>
		public Transform SpawnObject(ePoolMgrCategory _category, string _prefabName, bool _isResetTransform = true)
		{
			return CustomSpawn(_category, _prefabName, 0, _isResetTransform);
		}

		/// <summary>
		/// Spawn Ui
		/// </summary>
		public Transform SpawnUi(ePoolMgrCategory _category, string _prefabName, bool _isResetTransform = true)
		{
			return CustomSpawn(_category, _prefabName, 0, _isResetTransform);
		}

		/// <summary>
		/// Spawn Effect
		/// </summary>
		public Transform SpawnEffect(string prefabName, float duration, Vector3 pos, Quaternion rot, Transform parent)
		{
			SpawnPool pool = PathologicalGames.PoolManager.Pools[ePoolMgrCategory.Effect.ToString()];
			Transform t = pool.Spawn(prefabName);
			t.transform.SetParentLocalReset(parent);
			t.transform.localPosition = pos;
			t.transform.localRotation = rot;
			t.gameObject.SetActive(true);
			var particle = t.GetComponent<ParticleSystem>();
			particle.Play();

			pool.Despawn(t, duration, pool.transform);

			return t;
		}

		/// <summary>
		/// DeSpawn 단독 사용시 이팩트가 켜진채 풀에 들어갈 수 있으니 쓰지마시고 BF_MemberManager.Instance.spawnEffect호출해서 연출락 이펙트 Activa
		/// </summary>
		public void DeSpawn(ePoolMgrCategory _category, Transform _inst, float _seconds = 0)
		{
			if (_inst != null && PathologicalGames.PoolManager.Pools[_category.ToString()].IsSpawned(_inst))
			{
				if (_seconds > 0)
				{
					PathologicalGames.PoolManager.Pools[_category.ToString()].Despawn(_inst, _seconds, PathologicalGames.PoolManager.Pools[_category.ToString()].transform);
				}
				else
				{
					PathologicalGames.PoolManager.Pools[_category.ToString()].Despawn(_inst, PathologicalGames.PoolManager.Pools[_category.ToString()].transform);
				}
			}
		}

		IEnumerator InitSpawnPool()
		{
			LoadingTimeCheckBegin();
			
			PoolList = TableData.Instance.GetPoolRaw().Values.ToList();

			System.Collections.Generic.List<DorteTor.Data.tb_Pool> TempPrefabList =
				PoolList.FindAll( x => x.Category.Equals("Effect") );

			float totalCount = TempPrefabList.Count;
			int pooledCount = 0;
			
			isAllLoad = false;

			foreach( tb_Pool tempPrefab in TempPrefabList )
			{
				SpawnPool TempPool;
				if( !PathologicalGames.PoolManager.Pools.ContainsKey( tempPrefab.Category ) )
				{
					TempPool = PathologicalGames.PoolManager.Pools.Create( tempPrefab.Category );
					TempPool.group.SetParent( transform );
				}
				else
				{
					TempPool = PathologicalGames.PoolManager.Pools[tempPrefab.Category];
				}

				// PrefabPool 생성
				GameObject LoadObj = Resources.Load(tempPrefab.Path + tempPrefab.PrefabName) as GameObject;
				if (LoadObj)
				{
					PrefabPool TempPrefabPool = new PrefabPool(LoadObj.transform);
					TempPrefabPool.preloadAmount = tempPrefab.PreloadAmount;
					TempPrefabPool.limitInstances = tempPrefab.LimitInstances == 0 ? false : true;
					TempPrefabPool.limitAmount = tempPrefab.LimitAmount;
					TempPrefabPool.limitFIFO = tempPrefab.LimitFIFO == 0 ? false : true;

					TempPool.CreatePrefabPool(TempPrefabPool);
				}
				else
				{
					Debug.LogError("[BF_PoolManager] InitSawnPool Resource Load FALSE : " + tempPrefab.Path + tempPrefab.PrefabName);
				}

				pooledCount++;
				_loadingStepper.SetLoadingStep((pooledCount / totalCount) * (endLoadingBarValue - startLoadingBarValue) + startLoadingBarValue);

				yield return new WaitForSeconds(0.0001f);
			}

			Resources.UnloadUnusedAssets();

			LoadingTimeCheckEnd("SpawnPool List : ");

			isAllLoad = true;
		}

		public void LoadingTimeCheckBegin()
		{
			mStartTime = System.DateTime.Now;
		}

		public void LoadingTimeCheckEnd( string _fuctionName )
		{
			mDelay = System.DateTime.Now - mStartTime;

#if DEBUG_LOG_REAL
			Debug.LogWarning(_fuctionName + " loading time : " + ( (int)mDelay.TotalSeconds ).ToString("D3") + "sec " + ( (int)mDelay.TotalMilliseconds ).ToString("D6") + "ms");
#endif
		}

		public enum ePoolMgrCategory
		{
			Fish,				// 물고기
			Ui,					// Ui Object
			Object,				// Wooden Box, ItemBox, FishingBox...
			PlayerParts,		// 캐릭터
			PartnerParts,
			PlayerAccessories,	// 악세사리
			PartnerAccessories,
			Effect,
			Map,
			Sky,
			Weapon,
			Story,
			MAX,
		}

		private Transform CustomSpawn( ePoolMgrCategory _category, string _prefabName, int _index, bool _isResetTransform )
		{
			SpawnPool TempPool;
			Transform returnTrans;

			string PrefabPath = string.Empty;
			string PrefabName = _prefabName;

			int preloadAmount = 0;
			bool limitInstances = false;
			int limitAmount = 5;
			bool limitFIFO = true;

			switch( _category )
			{

			case ePoolMgrCategory.Fish:
			{
				PrefabPath =  "Prefabs\\0_Pool\\Fish\\";

				tb_FishEx TbFish = TableData.Instance.GetFish(_index);
				PrefabName = TbFish.Code;
				
				limitAmount = 100;
			}
			break;
			case ePoolMgrCategory.PartnerParts:		{ PrefabPath =  "Prefabs\\0_Pool\\Partner\\Parts\\"; }					break;
			case ePoolMgrCategory.PartnerAccessories:	{ PrefabPath =  "Prefabs\\0_Pool\\Partner\\Accessories\\"; }			break;
			case ePoolMgrCategory.Map:					{ PrefabPath =  "Prefabs\\0_Pool\\Map\\"; }								break;
			case ePoolMgrCategory.PlayerParts:			{ PrefabPath =  "Prefabs\\0_Pool\\Player\\Parts\\"; }					break;
			case ePoolMgrCategory.PlayerAccessories:	{ PrefabPath =  "Prefabs\\0_Pool\\Player\\Accessories\\"; }				break;
			case ePoolMgrCategory.Weapon:				{ PrefabPath =  "Prefabs\\0_Pool\\Partner\\Weapon\\"; }					break;
			case ePoolMgrCategory.Story:				{ PrefabPath =  "Prefabs\\0_Pool\\Story\\"; }							break;
			case ePoolMgrCategory.Effect:				{ PrefabPath =  "Prefabs\\0_Pool\\Effect\\"; limitAmount = 10;}			break;
			case ePoolMgrCategory.Sky:					{ PrefabPath =  "Prefabs\\0_Pool\\Sky\\"; }								break;
			case ePoolMgrCategory.Object:				{ PrefabPath =  "Prefabs\\0_Pool\\Object\\"; }							break;
			case ePoolMgrCategory.Ui:					{ PrefabPath =  PoolList.Find(x => x.PrefabName.Equals(_prefabName)).Path; }	break;

			}
			// PoolManager 생성
			if (!PathologicalGames.PoolManager.Pools.ContainsKey(_category.ToString()))
			{
				TempPool = PathologicalGames.PoolManager.Pools.Create(_category.ToString());
				TempPool.group.SetParent(transform);
			}

			// Spawn 하기
			try
			{
				returnTrans = Spawn(_category, PrefabName, _isResetTransform);
			}
			catch (System.Exception)
			{
				// 없으면 PrefabPool 생성
				GameObject LoadObj = Resources.Load(PrefabPath + PrefabName) as GameObject;
				if (LoadObj)
				{
					PrefabPool TempPrefabPool = new PrefabPool(LoadObj.transform);
					TempPrefabPool.preloadAmount = preloadAmount;
					TempPrefabPool.limitInstances = limitInstances;
					TempPrefabPool.limitAmount = limitAmount;
					TempPrefabPool.limitFIFO = limitFIFO;

					TempPool = PathologicalGames.PoolManager.Pools[_category.ToString()];
					TempPool.CreatePrefabPool(TempPrefabPool);
				}
				else
				{
					Debug.LogError("[BF_PoolManager] CustomSpawn Resource Load FALSE : " + PrefabPath + PrefabName);
				}

				Resources.UnloadUnusedAssets();

				// 생성후 다시 Spawn
				returnTrans = Spawn(_category, PrefabName, _isResetTransform);
			}

			return returnTrans;
		}
	}
}
