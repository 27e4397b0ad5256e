/*
 * Sample buttons that drive the BF_CombineAds singleton, which Start first initializes with this
 * GameObject. The video and full-screen handlers call Show with true. The band and middle handlers
 * do the same, then start a coroutine that calls Show with false one second later, so those ads
 * appear only briefly. The AdMob handlers call AdmobShow with false; the band and middle ones
 * repeat that call after a second. The remaining handlers only write a log line.
 */
using BaseFrame;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace BaseFrame
{
    public class CombineAds_Sample : MonoBehaviour
    {
        void Awake()
        {

        }
        void Start()
        {
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.Init(this.gameObject);
        }

        #region Unity Ad
        public void Combine_Video_Show()
        {
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.Show(BF_Enum.eAdsShowType.Video, true);
        }

        public void Combine_Band_Show()
        {
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.Show(BF_Enum.eAdsShowType.Band, true);
            // The coroutine runs on this component, so deactivating this GameObject or destroying
            // the component before the one-second wait ends stops it, and the band stays shown.
            StartCoroutine(Combine_Band_Close());
        }

        /// <summary>
        /// Pressing the button twice starts two timers, and each one calls Show with false when it
        /// ends.
        /// </summary>
        IEnumerator Combine_Band_Close()
        {
            yield return new WaitForSeconds(1);
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.Show(BF_Enum.eAdsShowType.Band, false);
        }

        public void Combine_Middle_Show()
        {
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.Show(BF_Enum.eAdsShowType.Middle, true);
            StartCoroutine(Combine_Middle_Close());
        }

        IEnumerator Combine_Middle_Close()
        {
            yield return new WaitForSeconds(1);
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.Show(BF_Enum.eAdsShowType.Middle, false);
        }

        public void Combine_Full_Show()
        {
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.Show(BF_Enum.eAdsShowType.Full, true);
        }
        #endregion

        #region Detail Ad
        public void UnityAds_Show()
        {
            Debug.Log("Unity ADs Show");
        }
        public void Vungle_Show()
        {
            Debug.Log("Vungle ADs Show");
        }
        public void AdColony_Show()
        {
            Debug.Log("Adcolony ADs Show");
        }
        public void Facebook_Band_Show()
        {
            Debug.Log("facebook band show");
        }
        public void Facebook_Middle_Show()
        {
            Debug.Log("facebook Middle show");
        }

        IEnumerator wait(BF_Enum.eAdsShowType _type)
        {
            yield return new WaitForSeconds(1);
        }
        public void FaceBook_inti_Show()
        {
            Debug.Log("Facebook inti show");
        }

        #endregion

        #region adMob Ad
        public void Admob_Band_Show()
        {
            Debug.Log("Admob band show");
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.AdmobShow(BF_Enum.eAdsShowType.Band, false);
            StartCoroutine(wait2(BF_Enum.eAdsShowType.Band));
        }

        public void Admob_Midle_Show()
        {
            Debug.Log("Admob band show");
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.AdmobShow(BF_Enum.eAdsShowType.Middle, false);
            StartCoroutine(wait2(BF_Enum.eAdsShowType.Middle));
        }

        /// <summary>
        /// Repeats the AdmobShow call for the given type, with the same false argument, one second
        /// after the button handler made it.
        /// </summary>
        IEnumerator wait2(BF_Enum.eAdsShowType _type)
        {
            yield return new WaitForSeconds(1);
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.AdmobShow(_type, false);
        }

        public void Admob_inti_show()
        {
            Debug.Log("Admob inti show");
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.AdmobShow(BF_Enum.eAdsShowType.Full, false);
        }
        #endregion
    }
}
