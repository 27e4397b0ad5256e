/*
 * Builds the stage-mission panel of the mission popup: a horizontal row of stage tabs and a
 * recycled vertical list of the selected stage's missions. Init filters the stage table, shifts
 * the tab row to the popup's selected tab, and builds the tabs once. ShowMission and each tab
 * change then reload the missions for nowTabStageIndex. The sorted list is placed on the data
 * manager's tempMissionDataList, and the scroll is refilled from its count.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;

namespace BaseFrame
{
    public class MissionStageObj : IBaseUi
    {
        /// <summary>
        /// 확인
        /// </summary>
        private Action m_didOk;

        [HideInInspector]
        public Popup_Mission ui;

        [HideInInspector]
        public int nowTabStageIndex;
        /// <summary>
        /// Horizontal offset per tab, used to shift the tab row so the selected tab is in view.
        /// </summary>
        private int tabMoveGapX = -150;
        [SerializeField]
        private GameObject contentTab;
        [SerializeField]
        private GameObject m_slotTabPrefeb;


        /// <summary>
        /// Stages shown as tabs: every stage row except the tutorial stage and rows whose
        /// UpdateType is not 0.
        /// </summary>
        private List<tb_Stage> tabList;
        private List<StageMissionTabListUnit> stageMissionTabListUnitList;

        [SerializeField]
        private GameObject content;
        [SerializeField]
        private GameObject m_slotPrefeb;
        private List<StageMissionListUnit> stageMissionListUnitList;

        private List<MissionDataInfo> stageMissionList;
        public LoopVerticalScrollRect scroll;

        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
        }

        public void SetActive(bool _isActive)
        {
            gameObject.SetActive(_isActive);
        }

        public void Init(Popup_Mission _ui)
        {
            ui = _ui;

            tabList = TableData.Instance.GetStageToList().FindAll(x => (x.Index != BF_Define.TUTORIAL_STAGE_INDEX) && (x.UpdateType == 0));

            m_slotTabPrefeb.SetActive(false);
            m_slotPrefeb.SetActive(false);
            stageMissionTabListUnitList = new List<StageMissionTabListUnit>();

            RectTransform rt = contentTab.GetComponent<RectTransform>();
            // Example: a selectStageMissionTabIndex of FIRST_MAP_INDEX + 2 moves the row to x =
            // -300, keeping its y and setting z to 0.
            rt.anchoredPosition3D = new Vector3(tabMoveGapX * (ui.selectStageMissionTabIndex - BF_Define.FIRST_MAP_INDEX), rt.anchoredPosition3D.y);
            // The selected tab is tracked by stage index, the same value OnSelectFromTabSlot
            // compares with tb_Stage.Index.
            nowTabStageIndex = ui.selectStageMissionTabIndex;

            stageMissionListUnitList = new List<StageMissionListUnit>();
            
            // Tabs are built only here; mission rows wait for ShowMission.
            SetTabData();

            SetActive(false);
        }

		public void ShowMission()
		{
			Show();

            SetActive(true);
			SetData();
		}

        private void SetTabData()
        {
            DictionaryToTabList();
        }

        private void DictionaryToTabList()
        {
            ClearTabListChild();

            for (int i = 0; i < tabList.Count; i++)
            {
                SetTabListObj(tabList[i], i);
            }
        }

        private void SetTabListObj(tb_Stage _tbStage, int _slotIndex)
        {
            GameObject _slotObj = CreateChild(contentTab, m_slotTabPrefeb);
            _slotObj.SetActive(true);
            _slotObj.name = "tab" + _slotIndex;

            StageMissionTabListUnit _slotCell = _slotObj.GetComponent<StageMissionTabListUnit>();
            _slotCell.Init(this, _tbStage, _slotIndex);
            stageMissionTabListUnitList.Add(_slotCell);
        }

        private void ClearTabListChild()
        {
            foreach (Transform child in contentTab.transform)
            {
                if (m_slotTabPrefeb != child.gameObject)
                    Destroy(child.gameObject);
            }

            stageMissionTabListUnitList.Clear();
        }

        public void OnSelectFromTabSlot(tb_Stage _tbStage)
        {
            // Choosing the tab that is already selected returns early, so the list is not rebuilt.
            if (nowTabStageIndex == _tbStage.Index)
                return;
            else                
                nowTabStageIndex = _tbStage.Index;

            // Every tab unit is refreshed after the selection changes, not only the old and new
            // ones.
            for (int i=0; i< stageMissionTabListUnitList.Count; i++)
            {
                stageMissionTabListUnitList[i].Refresh();
            }

            SetData();
        }

        private void SetData()
        {
            // Scroll content returns to the top before the new tab's missions load.
            content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            DictionaryToList();

            // A stage with no missions clears the recycled cells instead of refilling them.
            if(0 < stageMissionList.Count)
            {
                scroll.RefillCells();
            }
            else
            {
                scroll.ClearCells();
            }
        }

        private void DictionaryToList()
        {
            stageMissionList = BF_DataManager.Instance.missionData.GetMissionDataInfolistForStage(nowTabStageIndex);
            // Uses the daily panel's order: missionListSortType descending, then missionIndex
            // ascending.
            stageMissionList = stageMissionList.OrderByDescending(data => data.missionListSortType).ThenBy(data => data.missionIndex).ToList();

            // The sorted list is stored on the data manager before totalCount is set, so the field
            // and the manager refer to the same list.
            BF_DataManager.Instance.missionData.tempMissionDataList = stageMissionList;
            scroll.totalCount = stageMissionList.Count;
        }

        /// <summary>
        /// Asks each tab unit rather than the loaded list, so the answer covers stages other than
        /// the one shown.
        /// </summary>
        public bool ExistRewardMission()
        {
            bool exist = false;

            for(int i=0; i< stageMissionTabListUnitList.Count; i++)
            {
                if(stageMissionTabListUnitList[i].ExistRewardMission())
                {
                    exist = true;
                    break;
                }
            }

            return exist;
        }

        #region [Button Event] On Click
        public void OnBtnClose()
        {
            FlowNavigationHelper.Pop(this);
        }

        public override void Hide()
        {
            base.Hide();
            BF_Sound.Instance.PlayUiButtonSound();

            m_didOk.CallSafe();
        }
        #endregion
    }
}
