/*
 * Shows completed missions one at a time as a banner. Each banner scales open with an elastic ease
 * and stays for showTime. It then shrinks back, and its entry is removed from the front of the
 * list before the next one starts. The object hides itself once the list is empty. The caller's
 * list is kept by reference, so it is emptied as banners finish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DorteTor.Data;
using DorteTor.Service.Param;

namespace BaseFrame
{
    public class NotifyCompleteMissionObj : IBaseUi
    {
        [SerializeField]
        private Transform infoTrans;

        [SerializeField]
        private Text textTitle;

        [SerializeField]
        private Text textMissionInfo;

        [SerializeField]
        private float openTime = 1f;

        [SerializeField]
        private float showTime = 1f;
        
        [SerializeField]
        private float hideTime = 0.3f;


        private List<Mission> missionList;
        
        /// <summary>
        /// 확인
        /// </summary>
        private System.Action m_didOk;

        /// <summary>
        /// Start and end scale of each banner: full width and zero height, so it opens and closes
        /// vertically.
        /// </summary>
        private Vector3 initAniVec3 = new Vector3(1f, 0f, 1f);


        private void Awake()
        {
            SetActive(false);
        }
        public void SetActive(bool _isActive)
        {
            gameObject.SetActive(_isActive);
        }

        public void Open(List<Mission> _missionList)
        {
            SetActive(true);

            missionList = _missionList;

            SetStartAni();
        }

        private void SetStartAni()
        {
            if(0 < missionList.Count)
            {
                // Title and text come from the first entry only; the rest wait their turn.
                eMissionType _missionType = (eMissionType)missionList[0].type;
                string missionTypeName = BF_Localization.Instance.GetText("Mission_Tab_" + _missionType.ToString(), eTextCategory.Mission);
                string missionText = BF_Localization.Instance.GetText("Common_Mission", eTextCategory.Common);
                textTitle.text = string.Format("[{0} {1}]", missionTypeName, missionText);

                string completeText = BF_Localization.Instance.GetText("Mission_Button_3", eTextCategory.Mission);
                string missionName = BF_DataManager.Instance.missionData.GetCompleteMissionName(missionList[0]);
                textMissionInfo.text = string.Format("[{0}] {1}", completeText, missionName);

                infoTrans.transform.localScale = initAniVec3;
                // SetUpdate(true) runs the tween independently of Time.timeScale. The hide step is
                // scheduled showTime after the open starts, so with the default values it begins
                // as the open ends.
                infoTrans.transform.DOScale(1f, openTime).SetUpdate(true).SetEase(Ease.OutElastic);
                Invoke("OnCompleteAni", showTime);
            }
            else
            {
                SetActive(false);
            }
        }

        void OnCompleteAni()
        {
            // Scale is snapped to 1 in case the open tween has not finished.
            infoTrans.transform.localScale = Vector3.one;

            infoTrans.transform.DOScale(initAniVec3, hideTime).SetUpdate(true).OnComplete(() => CheckNextAni());
        }

        private void CheckNextAni()
        {
            // Removing the shown entry and calling SetStartAni again walks the list until it is
            // empty.
            missionList.RemoveAt(0);
            SetStartAni();
        }
    }
}
