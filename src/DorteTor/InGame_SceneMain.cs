/*
 * Scene setup for fishing. It spawns the map of the last played stage, pushes the in-game UI page
 * and passes it the scene's objects. It then either restarts the prepare delay after a sunglasses
 * return or goes to cast-ready, and finally anchors the camera on the boat. Finalized puts the map
 * back in the pool.
 */
using UnityEngine;
using BaseFrame;
using DorteTor;
using DorteTor.Data;

namespace DorteTor
{
    public class InGame_SceneMain : SceneController
    {
        public Transform mapParent;

        Transform map;

        public Renderer waterRenderer;
        public WaterSplashOnCamera waterSplashOnCamera;
        public Transform boat;
        public FF_Rod rod;
        public FF_NPC npc;
        public FF_InGameRetryFishContainer retryFishContainer;
        public Transform brakeArrow;
        public FishMoveDatumPoint fishMoveDatumPoint;
        public int fishIndex;
        public float fishScale;
        public float feverTouchTime;

        public override void Initialize(Parameters parameters)
        {
            base.Initialize(parameters);        
            // The map is spawned before the UI page is pushed and set up.
            Spawn();        

            var inGameUi = FlowNavigationHelper.PushPage<FF_InGame_Ui>(ePageUi.InGame_Ui, null, null);
            inGameUi.InitSetting(waterRenderer, waterSplashOnCamera, boat, rod, npc, retryFishContainer, brakeArrow, fishMoveDatumPoint, fishIndex, fishScale, feverTouchTime);

            // 인게임 시작 시 선글라스 착용중이었다가 들어온 경우, PREPARE_DELAY 로직을 다시 시작해야 한다.
            if (BF_Singleton<BF_DataManager>.Instance.isInGameStartSunglasses)
            {
                // Both flags are cleared before Init, so the prepare-delay restart happens once
                // per entry.
                BF_Singleton<BF_DataManager>.Instance.isInGameStartSunglasses = false;

                BF_Singleton<BF_DataManager>.Instance.isFromInGamePopupMenu = false;

                inGameUi.Init(eInGameStatus.Fishing_Prepare_Delay);
            }
            // 출항 레디존 진입
            else
            {
                inGameUi.StartCastReady();
            }
            
            BF_Camera.Instance.GetCameraController().Anchor = boat;
        }

        private void Spawn()
        {
            var lastPlayStageIndex = BF_Singleton<BF_DataManager>.Instance.playerData.LoadLastPlayStageListIndex();
            // The saved value is a position in the stage list; the map name uses that stage's
            // Index, e.g. Index 3 gives "World_3".
            var mapId = TableData.Instance.GetStageToList()[lastPlayStageIndex].Index;


            map = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnMap(string.Format("World_{0}", mapId), true);
            map.SetParent(mapParent);
            map.localScale = Vector3.one;
            // Scale and position are reset after reparenting, so a pooled map does not keep a
            // previous transform.
            map.localPosition = Vector3.zero;
        }

        public override void Finalized()
        {
            base.Finalized();

            BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Map, map.transform, 0f);
        }
    }
}
