/*
 * Swaps a fish's Animator controller by fish type and plays its states by name. Awake adds or
 * reuses the Animator and caches the controller list from BF_App, so both must exist before
 * SetFishAni runs, and _fishType must index into that list.
 */
using UnityEngine;

namespace BaseFrame
{
    public class FF_FishAni : MonoBehaviour
    {
        #region Fields
        private RuntimeAnimatorController[] fishAniList;
        private Animator fishAni;
		private AnimatorStateInfo animatorStateInfo;
        #endregion
        #region Methods - MonoBehaviour
        private void Awake()
        {
            fishAni = gameObject.AddOrGetComponent<Animator>();
            fishAniList = BF_App.Instance.fishAniList;
        }
        #endregion
        #region Methods
        public void SetFishAni(int _fishType)
        {
            fishAni.runtimeAnimatorController = fishAniList[_fishType];
        }

        public AnimatorStateInfo GetAnimatorStateInfo()
        {
            return fishAni.GetCurrentAnimatorStateInfo(0);
        }

        public void PlayAni(eFishAni _eAni)
        {
            // The enum's name must equal a state name in the controller currently assigned.
            fishAni.Play(_eAni.ToString());
        }
        #endregion
    }
}
