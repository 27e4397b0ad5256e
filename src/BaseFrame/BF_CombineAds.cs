using System.Collections;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Singleton front for showing ads. Init runs once, then Show routes each request by type.
    /// Video requests check VideoLoadCheck. Any result other than 3 falls back to a full-screen ad
    /// and a call to Reward. Other types go to AdmobShow, which sends Band and Middle to
    /// AdmobBanner and Full to AdmobFull. Full-screen display waits on the isAdmobFullLoad flag,
    /// which the AdmobFull_Handle* methods set and clear.
    /// </summary>
    public class BF_CombineAds : BF_Singleton_MonoBehaviour<BF_CombineAds>
    {
        private bool isAdmobShow = false;
        private bool isInit = false;

        private bool isAdmobFullLoad = false;

        private const TextAnchor admobBandAnchor = TextAnchor.LowerCenter;
        private const TextAnchor admobMiddleAnchor = TextAnchor.UpperCenter;

        //실제 ID값.
        private string adMob_MiddleId = "YOUR_ADMOB_MIDDLE_UNIT_ID";
        private string adMob_BandId = "YOUR_ADMOB_BAND_UNIT_ID";
        private string adMob_FullId = "YOUR_ADMOB_FULL_UNIT_ID";

        private string adMob_RewardId = "YOUR_ADMOB_REWARD_UNIT_ID";
        private string unityAds_NomalZoneId = "video";
        private string unityAds_RewardZoneId = "rewardedVideo";
        
        private string unityAds_GameId = "YOUR_UNITY_ADS_GAME_ID";



        private bool isFaceBookShow = true;

        //애드몹 타입 구분
        private int[] admobType = new int[2];

        /// <summary>
        /// Repeat calls return at once, so setup runs only on the first call.
        /// </summary>
        public void Init(GameObject _object = null)
        {
            if (isInit)
            {
                return;
            }

            UnityAdsInit();
            AdmobInit();

            isInit = true;
        }


        public void Show(BF_Enum.eAdsShowType _type = BF_Enum.eAdsShowType.Band, bool _enable = true)
        {
            // VideoLoadCheck as shown returns 0, so a Video request takes the fallback branch.
            int _checkResult = VideoLoadCheck(_type);
            if (_type == BF_Enum.eAdsShowType.Video)
            {
                if (_checkResult == 3)
                {
                    UnityAdsShow(1);
                }
                else
                {
                    //리워드 광고 로드에 실패하면 대체 광고로 노출함
                    BannerShow(BF_Enum.eAdsShowType.Full, true);
                    Reward();
                }
            }
            else
            {
                BannerShow(_type, _enable);
            }
        }

        private int VideoLoadCheck(BF_Enum.eAdsShowType _type)
        {
            return 0;
        }
        
        private void BannerShow(BF_Enum.eAdsShowType _type, bool _enable)
        {
            AdmobShow(_type, _enable);
        }

        private void Reward()
        {
        }

        private void ShowFail()
        {
        }


        private void UnityAdsInit()
        {

        }

        //동영상 광고
        public void UnityAdsShow(int _type = 1)
        {
        }
       
        #region Admob


        private void AdmobInit()
        {
            AdmobFull_AddHandle();

            // Both banner type slots start at 0 after setup.
            admobType[0] = 0;
            admobType[1] = 0;
        }

        /// <summary>
        /// Types other than Band, Middle and Full do nothing here. Full ignores _enable.
        /// </summary>
        public void AdmobShow(BF_Enum.eAdsShowType _type = BF_Enum.eAdsShowType.Band, bool _enable = false)
        {
            if (_type == BF_Enum.eAdsShowType.Band)
            {
                AdmobBanner(_type, _enable);
            }
            else if (_type == BF_Enum.eAdsShowType.Middle)
            {
                AdmobBanner(_type, _enable);
            }
            else if (_type == BF_Enum.eAdsShowType.Full)
            {
                AdmobFull();
            }
        }

        //배너 광고 출력 및 숨김
        private void AdmobBanner(BF_Enum.eAdsShowType _type, bool _enable)
        {
        }

        //전면광고
        private void AdmobFull()
        {
            // Clears the load flag before polling, so the loop waits for a new HandleLoaded call
            // rather than a load from an earlier show.
            AdmobFull_AddHandle();
            StartCoroutine(AdmobFullLoop());
        }

        private IEnumerator AdmobFullLoop()
        {
            // Checks every 0.1 s. Only AdmobFull_HandleLoaded ends the loop; the closed and failed
            // handlers keep the flag false.
            while (isAdmobFullLoad == false)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }


        private void AdmobFull_AddHandle()
        {
            isAdmobFullLoad = false;
        }

        private void AdmobFull_HandleClosed()
        {
            isAdmobFullLoad = false;
        }

        private void AdmobFull_HandleLoaded()
        {
            isAdmobFullLoad = true;
        }

        private void AdmobFull_HandleLoadedFail()
        {
            isAdmobFullLoad = false;
        }
        #endregion

    }
}
