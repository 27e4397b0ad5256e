/*
 * Implements the achievement mission panel inside Popup_Mission. Init must run before ShowMission:
 * it stores the popup, builds one tab unit for each of the two tab values 0 and 1, subscribes to
 * RefreshAllMessage and hides the panel. ShowMission and tab changes both go through SetData.
 * SetData loads the missions for nowTabIndex from BF_DataManager's missionData, sorts them, shares
 * the sorted list through tempMissionDataList and refills the looped scroll view. RefreshAll runs
 * on each RefreshAllMessage and refreshes the popup, the current tab unit and the list.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DorteTor;

namespace BaseFrame
{
    public partial class MissionAchieveObj : IBaseUi
    {
        private Action m_didOk = null;
        /// <summary>
        /// Back-reference set by Init; RefreshAll calls its Refresh.
        /// </summary>
        [HideInInspector]
        public Popup_Mission ui;
        /// <summary>
        /// Selected tab value, 0 until another tab is chosen. It is compared with the tab units'
        /// repeatInfo and passed to the mission data query.
        /// </summary>
        [HideInInspector]
        public int nowTabIndex;

        [SerializeField]
        GameObject contentTab;
        [SerializeField]
        GameObject m_slotTabPrefeb;

        List<AchieveMissionTabListUnit> achieveMissionTabListUnitList;
        
        [SerializeField]
        GameObject content;
        [SerializeField]
        GameObject m_slotPrefeb;
        List<AchieveMissionListUnit> achieveMissionListUnitList;

        private List<MissionDataInfo> achieveMissionList;
        private List<int> tabList = new List<int>();
        public UnityEngine.UI.LoopVerticalScrollRect scroll;

        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
        }

        public void SetActive(bool _isActive)
        {
            this.gameObject.SetActive(_isActive);
        }

        public void Init(Popup_Mission _ui)
        {
            // Registration happens on every Init call, with this object as the subscriber.
            GameMessenger.Instance.Register<RefreshAllMessage>(this, (msg) => RefreshAll());

            ui = _ui;

            tabList.Clear();
            for (int i = 0; i < 2; i++)
            {
                tabList.Add(i);
            }

            // The templates are deactivated so that only the clones made from them show.
            m_slotTabPrefeb.SetActive(false);
            m_slotPrefeb.SetActive(false);

            achieveMissionTabListUnitList = new List<AchieveMissionTabListUnit>();
            RectTransform rectTransformTab = contentTab.GetComponent<RectTransform>();
            // Resets the tab strip's x offset to 0, keeps its y, and sets z to 0.
            rectTransformTab.anchoredPosition3D = new Vector3(0, rectTransformTab.anchoredPosition3D.y);            

            achieveMissionListUnitList = new List<AchieveMissionListUnit>();

            SetTabData();
            SetActive(false);
        }

        public void ShowMission()
        {
            Show(null);
            SetActive(true);

            SetData();
        }

        private void SetTabData() {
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

        private void SetTabListObj(int _contents, int _slotIndex)
        {
            GameObject item = CreateChild(contentTab, m_slotTabPrefeb);
            item.SetActive(true);
            item.gameObject.name = "tab" + _slotIndex;
            AchieveMissionTabListUnit unit = item.GetComponent<AchieveMissionTabListUnit>();
            unit.Init(this, _contents, _slotIndex);
            achieveMissionTabListUnitList.Add(unit);
        }

        private void ClearTabListChild()
        {
            foreach (Transform child in contentTab.transform)
            {
                // Skips the template in case it sits among contentTab's children.
                if (m_slotTabPrefeb != child.gameObject) {
                    Destroy(child.gameObject);
                }
            }
            achieveMissionTabListUnitList.Clear();
        }

        public void OnSelectFromTabSlot(int _repeatInfo)
        {
            // Selecting the current tab does nothing; otherwise every tab unit refreshes and then
            // the list reloads.
            if (nowTabIndex == _repeatInfo)
            {
                return;
            }

            nowTabIndex = _repeatInfo;

            foreach (var item in achieveMissionTabListUnitList)
            {
                item.Refresh();
            }

            SetData();
        }

        private void SetData()
        {
            // Resets the content position to zero before reloading.
            content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            DictionaryToList();

            // RefillCells(0) rebuilds cells from the first item, using the totalCount set in
            // DictionaryToList; an empty list clears the cells instead.
            if (0 < achieveMissionList.Count)
            {
                scroll.RefillCells(0);
            }
            else
            {
                scroll.ClearCells();
            }
        }

        private void DictionaryToList()
        {
            achieveMissionList = BF_DataManager.Instance.missionData.GetMissionDataInfolistForAchieve(nowTabIndex);
                
            // Higher missionListSortType values come first, and ties are ordered by ascending
            // missionIndex. For example, (2,5),(2,3),(1,1) becomes (2,3),(2,5),(1,1).
            achieveMissionList =
                achieveMissionList.OrderByDescending(data => data.missionListSortType)
                    .ThenBy(data => data.missionIndex).ToList();
            BF_DataManager.Instance.missionData.tempMissionDataList = achieveMissionList;

            scroll.totalCount = achieveMissionList.Count;
        }
        
        /// <summary>
        /// True as soon as any tab unit reports a reward mission; false when none does.
        /// </summary>
        public bool ExistRewardMission()
        {
            bool result = false;

            for (int i = 0; i < achieveMissionTabListUnitList.Count; i++)
            {
                if (achieveMissionTabListUnitList[i].ExistRewardMission())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        public void RefreshAll()
        {
            ui.Refresh();
            RefreshForContents(nowTabIndex);
        }

        public void RefreshForContents(int _repeatInfo)
        {
            // Precondition: some tab unit must have this repeatInfo, because Find returns null
            // when none matches.
            var unit = achieveMissionTabListUnitList.Find(x => x.repeatInfo == _repeatInfo);
            unit.Refresh();

            SetData();
        }

        public void OnBtnClose()
        {
            FlowNavigationHelper.Pop(this);
        }

        public override void Hide()
        {
            base.Hide();
            m_didOk.CallSafe();
        }
    }
}
