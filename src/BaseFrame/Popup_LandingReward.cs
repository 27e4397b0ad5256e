/*
 * Shows the items gained on landing as a scrolling list. Show plays a reward sound, reads the
 * fishing result passed in, and builds one slot per entry of its landingDropItemList. It then
 * shows a white flash for 0.4 seconds. OK runs the optional callback and closes the popup; Cancel
 * closes it without the callback.
 */
using BaseFrame;
using DG.Tweening;
using DorteTor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#region BaseFrame - UI

namespace BaseFrame
{
    /// <summary>
    /// MasterCupRankingContent.cs 참고
    /// </summary>
    public class Popup_LandingReward : DorteTor.PopupViewController
    {
        [SerializeField]
        private ScrollRect scrollRect;

        [SerializeField]
        private GameObject content; // list 를 보여줄 content

        [SerializeField]
        private GameObject m_slotPrefeb;    // List를 보여줄 prefeb

        [SerializeField]
        private GameObject whiteFadeEffect;

        private Action m_didOk;

        private FF_InGame_FishingResult fishingResultUi;

        private void Awake()
        {
            InitInternalSprite();
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Pop_Reward);

            // The prefab may be a child of content, so it is hidden and kept from being destroyed
            // when the list is rebuilt.
            if (m_slotPrefeb.activeInHierarchy)                 // 비활성일 경우, 있을 경우 끔
                m_slotPrefeb.SetActive(false);

            fishingResultUi = parameters.GetValue<FF_InGame_FishingResult>("ff_ingame_fishingresult", true);
            m_didOk = parameters.GetValueOrDefault<Action>("did_ok", null, true);

            SetData();

            whiteFadeEffect.SetActive(true);
            // Invoke looks the method up by name, so renaming HideWhiteFadeEffect stops the flash
            // from hiding.
            Invoke("HideWhiteFadeEffect", 0.4f);
        }

        private void HideWhiteFadeEffect()
        {
            whiteFadeEffect.SetActive(false);
        }

        // 생성...(파밍할때 처럼...)
        private void SetData()
        {
            // Moves the list back to its starting position before it is rebuilt.
            content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

            DictionaryToList();
        }

        private void DictionaryToList()
        {
            // Old slots are removed first, so showing the popup again does not pile up duplicates.
            ClearListChild();

            foreach(var listTemp in fishingResultUi.landingDropItemList)
            {
                SetListObjServer(listTemp.dropItemIndex, listTemp.dropItemCount);                
            }
        }

        private void SetListObjServer(int _dropIndex, int _dropCount)
        {
            // Each slot gets only an item index and count; how the item looks is decided by
            // LandingRewardListUnit.
            GameObject gameObject = IBaseUi.CreateChild(content, m_slotPrefeb);
            gameObject.SetActive(true);

            LandingRewardListUnit landingRewardListUnit = gameObject.GetComponent<LandingRewardListUnit>();
            landingRewardListUnit.Init(_dropIndex, _dropCount);
        }

        private void ClearListChild()
        {
            foreach (Transform child in content.transform)
            {
                if (m_slotPrefeb != child.gameObject)               // 프리펩은 삭제하지 않도록.
                    Destroy(child.gameObject);
            }
        }
        // ##################################################################################################################
        // UI 셋팅
        public void OnBtnCancel()
        {
            FlowNavigationHelper.Pop(this);
        }

        public void OnBtnOk()
        {
            m_didOk.CallSafe();
            FlowNavigationHelper.Pop(this);
        }
    }
}
#endregion
