/*
 * Shows a scroll list of partner status lines, filtered either to the selected partner or to all
 * partners, with a second flag passed through to the view model. _currentStatus and _isAllStatus
 * hold that state. Each button changes one of them and calls SetPartnerStatusList, which despawns
 * the old rows, updates button states and titles, and spawns one pooled row per status entry. Show
 * resets the scroll and the filter, but keeps _isAllStatus from earlier opens. Close, blind and
 * back all publish the main-interaction message and pop the view.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using UnityEngine.UI;
using BaseFrame;
using System;
using UniRx;

namespace DorteTor
{
    public class Partner_PopupStatus : ViewController
    {
        [SerializeField] Text _bonusStatusText;
        [SerializeField] Text _titleStatusText;
        [SerializeField] Button _currenPartnerBtn;
        [SerializeField] Button _allPartnerBtn;
        [SerializeField] Button _allStatusViewBtn;        
        [SerializeField] GameObject _statusPrefeb;
        [SerializeField] GameObject _allStatusObj;
        [SerializeField] RectTransform _scrollContent;
        [SerializeField] SpawnPool _statusPool;
        [SerializeField] Button _blindBtn;

        PartnerViewModel _partnerVm;
        /// <summary>
        /// Not reset in Init, so this choice survives closing and reopening the popup.
        /// _allStatusObj is shown only while it is false.
        /// </summary>
        bool _isAllStatus;
        Vector2 _defalutValue;

        PartnerStatusFilter _currentStatus;
        void Awake()
        {
            _currenPartnerBtn.onClick.AddListener(ButtonPartnerStatus);
            _allPartnerBtn.onClick.AddListener(ButtonAllStatus);
            _allStatusViewBtn.onClick.AddListener(ButtonAllStatusView);
            _blindBtn.onClick.AddListener(ButtonBlind);


            _defalutValue = _scrollContent.anchoredPosition;
        }
        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            Init();
        }

        void Init()
        {
            _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();
            _scrollContent.anchoredPosition = _defalutValue; 
            _allStatusObj.SetActive(!_isAllStatus);

            _currentStatus = PartnerStatusFilter.SelectedPartner;
            SetPartnerStatusList(_currentStatus, _isAllStatus);
        }

        /// <summary>
        /// The switch reads _currentStatus rather than statusType; every caller passes
        /// _currentStatus, so the two agree. The button for the active filter is made
        /// non-interactable, so the same filter cannot be chosen twice in a row.
        /// </summary>
        void SetPartnerStatusList(PartnerStatusFilter statusType, bool isAllStatus)
        {
            DeSpawnPool();
            switch (_currentStatus)
            {
                case PartnerStatusFilter.SelectedPartner:
                    _currenPartnerBtn.interactable = false;
                    _allPartnerBtn.interactable = true;
                    _titleStatusText.text = BF_Singleton<BF_Localization>.Instance.GetText("PartnerStatus_BonusStatus", eTextCategory.Partner);
                    _bonusStatusText.text = BF_Singleton<BF_Localization>.Instance.GetText("PartnerStatus_ClothStatus", eTextCategory.Partner);
                    break;
                case PartnerStatusFilter.AllPartner:
                    _allPartnerBtn.interactable = false;
                    _currenPartnerBtn.interactable = true;
                    _titleStatusText.text = BF_Singleton<BF_Localization>.Instance.GetText("PartnerStatus_AllPartner_Status", eTextCategory.Partner);
                    _bonusStatusText.text = BF_Singleton<BF_Localization>.Instance.GetText("PartnerStatus_CurPartner_Status", eTextCategory.Partner);
                    break;
            }


            var status = _partnerVm.GetStatus(statusType, isAllStatus);
            // With no entries, the list stays empty after the despawn above.
            if (status.Length <= 0) return;

            foreach (var item in status)
            {
                Transform obj = _statusPool.Spawn(_statusPrefeb, _scrollContent);
                obj.gameObject.SetActive(true);
                obj.transform.localPosition = new Vector3(obj.transform.localRotation.x, obj.transform.localRotation.y, 0);

                var statusOption = obj.GetComponent<PartnerStatusListUnit>();
                statusOption.SetInfo(item.Name, item.Value, item.ExtraValue, item.Type);
            }
        }
        void DeSpawnPool()
        {
            // Children are copied first because Despawn moves each one under the pool transform,
            // which would change childCount and the indices mid-loop.
            List<Transform> despawnObj = new List<Transform>(_scrollContent.childCount);

            for (int i = 0; i < _scrollContent.childCount; i++)
            {
                despawnObj.Add(_scrollContent.GetChild(i));
            }

            foreach (var item in despawnObj)
            {
                _statusPool.Despawn(item, _statusPool.transform);
            }
        }
        public void ButtonClose()
        {
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction()
            {
                isPartnerClick = true,
                isMainmenu = true,
                isPartnerbowl = true,
                isPartnerOtion = false,
                isPullView = true,
                isInfo = true,
            });
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }
        /// <summary>
        /// A tap on the blind closes the popup the same way the close button does.
        /// </summary>
        public void ButtonBlind()
        {
            ButtonClose();
        }
        public override void OnBackKey()
        {
            ButtonClose();
        }
        public void ButtonPartnerStatus()
        {
            _currentStatus = PartnerStatusFilter.SelectedPartner;
            SetPartnerStatusList(_currentStatus, _isAllStatus);
        }
        public void ButtonAllStatus()
        {
            _currentStatus = PartnerStatusFilter.AllPartner;
            SetPartnerStatusList(_currentStatus, _isAllStatus);
        }
        public void ButtonAllStatusView()
        {
            // Each press flips the flag. The button object hides while the flag is true, and the
            // list reloads with the same partner filter.
            _isAllStatus = !_isAllStatus;
            _allStatusObj.SetActive(!_isAllStatus);
            SetPartnerStatusList(_currentStatus, _isAllStatus);
        }
    }
}
