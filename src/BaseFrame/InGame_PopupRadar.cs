/*
 * Lets the player pick one of two predator radars for the current stage and choose whether its
 * cost is paid in the default item or in tickets. Show copies the stored radar settings into
 * tempPredatorRadarData, and that one object is handed to both InGame_RadarInfo slots, so every
 * slot edit lands in the same copy. Slots call back into SetRadarType to redraw all slots and into
 * OnBtnOk to save. OnBtnOk writes the copy back to player data unless the selected radar's default
 * cost can't be paid. The popup stays open after a save; only OnBackKey or OnBtnCancel closes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorteTor;
using DorteTor.Data;

#region BaseFrame - UI
namespace BaseFrame
{
    public class InGame_PopupRadar : PopupViewController
    {
        [SerializeField]
        private GameObject content;             // list 를 보여줄 content

        [SerializeField]
        private GameObject m_slotPrefeb;        // List를 보여줄 prefeb

        [SerializeField]
        private Text textUseExplain;

        private FF_InGame_Ui inGame;

        private Action m_didOk;

        private List<InGame_RadarInfo> radarInfoList;

        /// <summary>
        /// Working copy shared with every slot; created once in Awake and overwritten on each Show.
        /// </summary>
        private PredatorRadarData tempPredatorRadarData;

        private void Awake()
        {
            tempPredatorRadarData = new PredatorRadarData();

            // The prefab may sit under content, so it is hidden to keep it from showing as an
            // extra slot.
            if (m_slotPrefeb.activeInHierarchy)                 // 비활성일 경우, 있을 경우 끔
                m_slotPrefeb.SetActive(false);

            radarInfoList = new List<InGame_RadarInfo>();
        }

        public override void OnBackKey()
        {
            m_didOk.CallSafe();
            FlowNavigationHelper.Pop(this);
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            inGame = parameters.GetValue<FF_InGame_Ui>("ingame_ui", true);
            // The callback is optional; CallSafe in OnBackKey is used so a missing one is
            // tolerated.
            m_didOk = parameters.GetValueOrDefault<Action>("did_ok", null, true);            

            textUseExplain.text = BF_Singleton<BF_Localization>.Instance.GetText("InGame_Rader_Info", eTextCategory.InGame);

            var predatorRadarData = BF_Singleton<BF_DataManager>.Instance.playerData.GetPredatorRadar(inGame.tbStage.Index);

            tempPredatorRadarData.active = predatorRadarData.active;            
            tempPredatorRadarData.stageIndex = predatorRadarData.stageIndex;
            tempPredatorRadarData.radarType = predatorRadarData.radarType;
            tempPredatorRadarData.selectRadarCostType = predatorRadarData.selectRadarCostType;

            // Bounded by the copy's array length, so the stored arrays must be at least as long.
            for(int i = 0; i < tempPredatorRadarData.radarCostType.Length; i++)
            {
                tempPredatorRadarData.radarCostType[i] = predatorRadarData.radarCostType[i];
            }            

            for(int i = 0; i < tempPredatorRadarData.failCount.Length; i++)
            {
                tempPredatorRadarData.failCount[i] = predatorRadarData.failCount[i];
            }

            SetData();


            if (TutorialManager.Instance.isTutorialPredatorRadar)
            {
                TutorialManager.Instance.CheckTutorialCondition(eTutorialNextConditionType.InGame_Predator_Radar, 1);
            }
        }

        // 생성...(파밍할때 처럼...)
        private void SetData()
        {
            ClearListChild();

            radarInfoList.Clear();

            // Exactly two slots, indices 0 and 1, which each slot casts to its radar type.
            for(int i = 0; i < 2; i++)
            {
                SetListObj(i);
            }        
        }

        private void SetListObj(int _slotIndex)
        {
            GameObject gameObject = IBaseUi.CreateChild(content, m_slotPrefeb);
            gameObject.SetActive(true);
            gameObject.name = "slot" + _slotIndex;

            InGame_RadarInfo radarInfo = gameObject.GetComponent<InGame_RadarInfo>();
            radarInfo.SetData(this, _slotIndex, tempPredatorRadarData);

            radarInfoList.Add(radarInfo);
        }

        private void ClearListChild()
        {
            // Destroy is deferred to the end of the frame, so iterating the children while
            // destroying them does not skip any.
            foreach (Transform child in content.transform)
            {
                if (m_slotPrefeb != child.gameObject)               // 프리펩은 삭제하지 않도록.
                    Destroy(child.gameObject);
            } 
        }

        public void SetRadarType()
        {
            for(int i = 0; i < radarInfoList.Count; i++)
            {
                radarInfoList[i].SetRadarType();
            }            
        }


        public void OnBtnCancel()
        {
            OnBackKey();
        }

        public void OnBtnOk()
        {
            var tbPredationInfo = TableData.Instance.GetPredationInfo(tempPredatorRadarData.stageIndex, (int)tempPredatorRadarData.radarType);

            // The item check runs only for an active radar whose selected cost type is Default; an
            // inactive radar or a ticket cost saves straight away.
            if(tempPredatorRadarData.active && tempPredatorRadarData.radarCostType[(int)tempPredatorRadarData.radarType] == BF_Enum.eRadarCostType.Default)
            {
                // 필요소모량
                if (!DorteTor.GameIoc.PlayerViewModel.CompareConsumeItemCount(tbPredationInfo.CostIndex, tbPredationInfo.CostCount))
                {
                    var msg = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Common_Lack", eTextCategory.Common), BF_Singleton_MonoBehaviour<BF_App>.Instance.GetConsumeItemName(tbPredationInfo.CostIndex));

                    BF_PopupManager.Open(ePopupType.ButtonType1, msg, string.Empty, null, false);
                    return;
                }

            }
            
            
            SuccessRadarSetting();
        }

        // 설정 성공!! 
        private void SuccessRadarSetting()
        {
            // Copies the edited settings back to player data; nothing is stored until this runs.
            BF_Singleton<BF_DataManager>.Instance.playerData.SetPredatorRadar(tempPredatorRadarData);   
        }
    }
}
#endregion
