/*
 * Keeps a slowly rotating sky. A parent object is spun forever by a DOTween loop, and two pooled
 * sky objects parented to it are crossfaded from the current one to the next. Start must run
 * before SetSkyForLobby or SetSkyForInGame, because it allocates the slot arrays that
 * CommonSetting fills. In game mode, Update counts play time and raises the change flag;
 * UpdateChangeSky then runs each frame until the fade ends and the slots advance. Sky numbers
 * cycle 0 to 3, and SetLight follows the current one.
 */
using UnityEngine;
using DG.Tweening;

namespace BaseFrame
{
	public class SkyManager : BF_Singleton_MonoBehaviour<SkyManager>
	{
		#region 멤버 변수...

		public GameObject skyRotObj;

		// 하늘 관련...
		GameObject[] m_pSky;
		Material[] m_pSkyMaterial;

		/// <summary>
		/// True only in game mode. In the lobby the sky never changes on its own, though the Space
		/// key in Update still forces a change.
		/// </summary>
		bool isFlowTime;

		bool m_flagSkyChange;
		/// <summary>
		/// Seconds of play since the last change, compared against changeSkyPlayTime.
		/// </summary>
		public float m_fSkyTime;
		/// <summary>
		/// Seconds elapsed in the current crossfade; reset to 0 when the fade completes.
		/// </summary>
		float m_fSkyChangeTime;
		public float changeSkyTime = 10.0f;
		int m_nSkyNum;
		int m_nNextSkyNum;

		/// <summary>
		/// With the default 480, an in-game sky change starts after every 8 minutes of play,
		/// followed by a crossfade of changeSkyTime seconds.
		/// </summary>
		public float changeSkyPlayTime = 480.0f;	// 맵 바뀌는 시간...
		public float SkyMoveTime = 100.0f;
		public Vector3 SkyRotDirection = new Vector3(0, -180, 0);

		/// <summary>
		/// Slot indices into m_pSky and m_pSkyMaterial. Only the two Sky slots are filled, and Max
		/// sizes both arrays to four.
		/// </summary>
		enum eSky_Cloud
		{
			Sky_Now,
			Sky_Next,

			Cloud_Now,
			Cloud_Next,

			Max,
		}

		#endregion


		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}

		void Start()
		{
			m_pSky = new GameObject[(int)eSky_Cloud.Max];
			m_pSkyMaterial = new Material[(int)eSky_Cloud.Max];

			// Incremental looping adds SkyRotDirection again on each loop, so with the defaults
			// the object turns a further -180 degrees every 100 seconds without stopping, one full
			// turn per 200 seconds.
			skyRotObj.transform.DORotate(SkyRotDirection, SkyMoveTime, RotateMode.Fast)
			.SetAs(new TweenParams().SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear));
		}

		public void SetSkyForLobby()
		{
			isFlowTime = false;
			CommonSetting();
		}

		public void SetSkyForInGame()
		{
			isFlowTime = true;
			CommonSetting();
		}

		void CommonSetting()
		{
			ClearAllSky();

			// Random.Range with int arguments excludes the upper bound, so the starting sky is 0
			// to 3; the next sky wraps, e.g. 3 gives 0.
			m_nSkyNum = UnityEngine.Random.Range(0, 4);

			m_pSky[(int)eSky_Cloud.Sky_Now] = SpawnSky(m_nSkyNum);
			m_pSky[(int)eSky_Cloud.Sky_Now].transform.SetParent(skyRotObj.transform);
			SetLight();

			m_nNextSkyNum = m_nSkyNum + 1;
			if (m_nNextSkyNum == 4)
				m_nNextSkyNum = 0;

			m_pSky[(int)eSky_Cloud.Sky_Next] = SpawnSky(m_nNextSkyNum);
			m_pSky[(int)eSky_Cloud.Sky_Next].transform.SetParent(skyRotObj.transform);
			
			m_pSkyMaterial[(int)eSky_Cloud.Sky_Now] = m_pSky[(int)eSky_Cloud.Sky_Now].GetComponent<MeshRenderer>().material;
			m_pSkyMaterial[(int)eSky_Cloud.Sky_Next] = m_pSky[(int)eSky_Cloud.Sky_Next].GetComponent<MeshRenderer>().material;


			// The current sky starts fully opaque and the next fully transparent, which is the
			// state the crossfade in UpdateChangeSky starts from.
			m_pSkyMaterial[(int)eSky_Cloud.Sky_Now].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			m_pSkyMaterial[(int)eSky_Cloud.Sky_Next].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}

		public void ClearAllSky()
		{
			// Max - 2 is 2, so only the Sky_Now and Sky_Next slots are returned to the pool.
			for (int i = 0; i < (int)eSky_Cloud.Max - 2; ++i)
			{
				if (m_pSky[i] != null)
				{
					DespawnSky(m_pSky[i]);
				}
			}
		}

		void Update()
		{
			// While a crossfade runs, play time does not accumulate.
			if (m_flagSkyChange)
            {
				UpdateChangeSky();
            }
            else
            {
				if (isFlowTime)
                {
					m_fSkyTime += Time.deltaTime;

					if (changeSkyPlayTime <= m_fSkyTime)
					{
						m_fSkyTime = 0;
						m_flagSkyChange = true;
					}
				}
            }

			if(Input.GetKeyDown(KeyCode.Space))
            {
				m_flagSkyChange = true;
            }
		}

		void UpdateChangeSky()
		{
			// Both alphas use the same fraction of changeSkyTime, which Color.Lerp clamps to 0..1.
			// With changeSkyTime 10, after 2.5 seconds the current sky is at alpha 0.75 and the
			// next at 0.25.
			m_fSkyChangeTime += Time.deltaTime;

			// 값 변경
			m_pSkyMaterial[(int)eSky_Cloud.Sky_Now].color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.0f), m_fSkyChangeTime / changeSkyTime);
			m_pSkyMaterial[(int)eSky_Cloud.Sky_Next].color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), m_fSkyChangeTime / changeSkyTime);

			// When the fade completes the slots advance: the faded-out sky goes back to the pool,
			// the visible one becomes current, and a fresh next sky is spawned transparent, e.g.
			// skies 1 and 2 become 2 and 3.
			if (changeSkyTime <= m_fSkyChangeTime)
			{
				m_nSkyNum = m_nNextSkyNum;
				m_nNextSkyNum = m_nSkyNum + 1;
				if (m_nNextSkyNum == 4)
					m_nNextSkyNum = 0;
				
				SetLight();
				
				DespawnSky(m_pSky[(int)eSky_Cloud.Sky_Now]);

				m_pSky[(int)eSky_Cloud.Sky_Now] = m_pSky[(int)eSky_Cloud.Sky_Next];

				m_pSky[(int)eSky_Cloud.Sky_Next] = SpawnSky(m_nNextSkyNum);
				m_pSky[(int)eSky_Cloud.Sky_Next].transform.SetParent(skyRotObj.transform);

				// Materials are read again because the slot objects changed; the old entries
				// belonged to the despawned sky.
				m_pSkyMaterial[(int)eSky_Cloud.Sky_Now] = m_pSky[(int)eSky_Cloud.Sky_Now].GetComponent<MeshRenderer>().material;
				m_pSkyMaterial[(int)eSky_Cloud.Sky_Next] = m_pSky[(int)eSky_Cloud.Sky_Next].GetComponent<MeshRenderer>().material;

				m_pSkyMaterial[(int)eSky_Cloud.Sky_Now].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				m_pSkyMaterial[(int)eSky_Cloud.Sky_Next].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

				m_fSkyChangeTime = 0;

				m_flagSkyChange = false;
			}
		}

		#region Sky Pooling System...

		GameObject SpawnSky(int _m_nSkyNum)
		{
			// Pool names are one-based, so sky number 2 requests SkyBox03.
			return BF_PoolManager.Instance.SpawnSky(BF_PoolManager.ePoolMgrCategory.Sky, "SkyBox0" + (_m_nSkyNum + 1), true).gameObject;
		}

		void DespawnSky(GameObject _skyObj)
		{
			BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Sky, _skyObj.transform, _seconds:0.0f);
		}

		GameObject SpawnCloud(int _m_nCloudNum)
		{
			return BF_PoolManager.Instance.SpawnSky(BF_PoolManager.ePoolMgrCategory.Sky, "Cloud0" + (_m_nCloudNum + 1), true).gameObject;
		}

		void DespawnCloud(GameObject _cloudObj)
		{
			BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Sky, _cloudObj.transform, _seconds:0.0f);
		}

		void SetLight()
        {
			GameObject _lightObject = BF_Util.FindObject(GameObject.Find("MapParent"), "LongBeam", true);
			if (_lightObject != null)
			{
				// Skies 0 and 1 hide the beam; 2 and 3 show it. Nothing happens when no such
				// object is found under MapParent.
				if (m_nSkyNum == 0 || m_nSkyNum == 1)
				{
					_lightObject.SetActive(false);
				}
				else
				{
					_lightObject.SetActive(true);
				}
			}
		}
        #endregion
    }
}
