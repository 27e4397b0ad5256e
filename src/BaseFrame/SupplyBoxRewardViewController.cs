/*
 * Shows the rewards of the supply box just opened and lets the player reveal them one at a time or
 * all at once. Each Show rebuilds one unit per rewarded item from the shared view model. Each unit
 * reports back through CheckItemAllView, which enables closing only after every reward is
 * revealed. It then requests box info again so the all-view button can turn into a reopen button.
 * Closing by any route hides this view and has the owning SupplyBoxViewController rebuild its box
 * list.
 */
using DorteTor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class SupplyBoxRewardViewController : ViewController
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Button _okBtn;
        [SerializeField] private Button _allViewBtn;
        [SerializeField] private Button _closeBtn;
        [SerializeField] private RectTransform _content;
        /// <summary>
        /// Template cloned once per rewarded item under _content; each clone must carry a
        /// SupplyBoxRewardUnitController.
        /// </summary>
        [SerializeField] private GameObject _itemPrefeb;
        /// <summary>
        /// Owning list view, used to reopen the selected box and to rebuild its list after this
        /// view closes.
        /// </summary>
        [SerializeField] private SupplyBoxViewController _sbVc;
        
        private SupplyBoxViewModel _supplyVm;

        /// <summary>
        /// Close and OK keep fixed handlers, so they are wired once here; the all-view button is
        /// rewired in Init and later because its role switches.
        /// </summary>
        void Awake()
        {
            _closeBtn.onClick.AddListener(ButtonClose);
            _okBtn.onClick.AddListener(ButtonOk);
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            Init() ;
        }

        private void Init()
        {
            _supplyVm = GameIoc.SupplyBoxViewModel;
            SupplyBoxDesc desc = _supplyVm.GetSupplyBoxInfo(_supplyVm.CurrentSelectIndex);
            // The title key is built from the box's shop item index, e.g. index 5 gives
            // "tb_Item_name_5".
            _titleText.text = BF_Localization.Instance.GetText(string.Format("tb_Item_name_{0}", desc.ShopItemIndex), eTextCategory.tb_Item);
            
            // Puts the button back in reveal-all mode, since an earlier round may have left it as
            // the reopen button.
            _allViewBtn.onClick.RemoveAllListeners();
            _allViewBtn.onClick.AddListener(ButtonAllView);
            _allViewBtn.interactable = true;
            _allViewBtn.GetComponentInChildren<Text>().text = BF_Localization.Instance.GetText("SupplyBox_Popup_Button_2", eTextCategory.SupplyBox);

            
            SetSupplyBoxRewardedItemList();
        }

        private void SetSupplyBoxRewardedItemList()
        {
            // Removes units from a previous round so a reopen does not add a second set.
            DestroySupplyItemUnits();
            
            List<SupplyBoxRewardedItemDesc> list = _supplyVm.GetRewardedSupplyBoxItemList();
            for (int i = 0; i < list.Count; i++)
            {
                GameObject obj = Instantiate(_itemPrefeb, _content);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.Euler(0f,0f,0f);
                obj.transform.localScale = Vector3.one;
                obj.SetActive(true);
                
                SupplyBoxRewardUnitController srUnitCon = obj.GetComponent<SupplyBoxRewardUnitController>();
                // Units are indexed by list position; SetInfo reads the reward at that index and
                // calls CheckItemAllView, so the reveal state is rechecked once per unit built.
                srUnitCon.SetInfo(i);
            }
        }

        private void DestroySupplyItemUnits()
        {
            // Destroy takes effect at the end of the frame, so destroying children inside this
            // foreach over the transform does not disturb the loop.
            foreach (Transform t in _content.transform)
            {
                Destroy(t.gameObject);
            }
        }

        /// <summary>
        /// Reveals every unit, including ones already revealed, whose open animation plays again.
        /// </summary>
        public void ButtonAllView()
        {
            foreach (Transform t in _content.transform)
            {
                SupplyBoxRewardUnitController srUnitCon = t.GetComponent<SupplyBoxRewardUnitController>();
                srUnitCon.ButtonShowImg();
            }
        }

        /// <summary>
        /// Reopens the same selected box through the list view; the request is asynchronous, so the
        /// close button state read here reflects the rewards still shown until a successful open
        /// shows this view again.
        /// </summary>
        public void ButtonReOpen()
        {
            _sbVc.ButtonSupplyBoxOpen();
            
            bool isAllConfirmation = _supplyVm.IsAllSupplyBoxItemConfirmation();
            _closeBtn.interactable = isAllConfirmation;
        }
        
        /// <summary>
        /// Called by each unit after it is built or revealed. Close and OK stay disabled while any
        /// reward is hidden; once all are revealed the box info is requested again, otherwise the
        /// all-view button is reset to reveal-all mode.
        /// </summary>
        public void CheckItemAllView()
        {
            bool isAllConfirmation = _supplyVm.IsAllSupplyBoxItemConfirmation();
            _closeBtn.interactable = isAllConfirmation;
            _okBtn.interactable = isAllConfirmation;

            if (isAllConfirmation)
            {
                StartCoroutine(ReqeustSupplyBoxInfo());
            }
            else
            {
                _allViewBtn.onClick.RemoveAllListeners();
                _allViewBtn.onClick.AddListener(ButtonAllView);
                _allViewBtn.GetComponentInChildren<Text>().text = BF_Localization.Instance.GetText("SupplyBox_Popup_Button_2", eTextCategory.SupplyBox);
                _allViewBtn.interactable = true;
            }
        }

        /// <summary>
        /// Each exit hides this view, then has the list view rebuild its cells from the view model.
        /// </summary>
        public void ButtonClose()
        {
            Hide();
            _sbVc.SetSupplyBoxInfo();
        }

        public void ButtonOk()
        {
            Hide();
            _sbVc.SetSupplyBoxInfo();
        }

        public override void OnBackKey()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            Hide();
            _sbVc.SetSupplyBoxInfo();
        }

        /// <summary>
        /// Runs once every reward is revealed. On success the all-view button becomes a reopen
        /// button, enabled only when IshaveNextSupplyItem is true; on failure it keeps its current
        /// listener and label.
        /// </summary>
        private IEnumerator ReqeustSupplyBoxInfo()
        {
            DorteTor.Service.WaitForResponse waitFor = GameIoc.SupplyBoxViewModel.RequestSupplyBoxInfo();
			
            yield return waitFor;
			
            if (waitFor.IsSuccess())
            {
                _allViewBtn.onClick.RemoveAllListeners();
                _allViewBtn.onClick.AddListener(ButtonReOpen);
                _allViewBtn.GetComponentInChildren<Text>().text = BF_Localization.Instance.GetText("SupplyBox_Popup_Button_4", eTextCategory.SupplyBox);
                if (_supplyVm.IshaveNextSupplyItem())
                {
                    _allViewBtn.interactable = true;
                }
                else
                {
                    _allViewBtn.interactable = false;
                }
            }
        }

    }
}
