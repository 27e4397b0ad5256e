/*
 * Shows a partner's inventory popup with three category toggles. It fills a scroll list from a
 * spawn pool with one unit per item that the view model returns for the chosen category. Each Show
 * resets the scroll, despawns the old units, selects clothes and re-registers animation-event
 * handlers on the selected partner's model. Clothes and etc units get callbacks that rebuild the
 * list and spawn a gift box in the partner's right hand; the start and finish animation events
 * then show and despawn that box through the shared _tempGiftObjTrans. Closing despawns the box,
 * publishes a main-interaction message and pops the view.
 */
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using UniRx;

namespace DorteTor
{
    public class Partner_PopupInventory : ViewController
    {
        [Header("Button")]
        [SerializeField] Toggle _giftBtn;
        [SerializeField] Toggle _clothBtn;
        [SerializeField] Toggle _etcBtn;
        [SerializeField] Button _closeBtn;
        [Header("Item Info")]
        [SerializeField] GameObject _giftPrefeb;
        [SerializeField] GameObject _clotOrEtcPrefeb;
        [SerializeField] RectTransform _scrollContent;
        [SerializeField] SpawnPool _itemPool;
        [SerializeField] Text _emptyText;
        [Header("New Mark")]
        [SerializeField] GameObject _clothNewMark;       
        [SerializeField] GameObject _giftNewMark;
        [SerializeField] GameObject _etcNewMark;
        

        PartnerViewModel _partnerVm;
        /// <summary>
        /// The scroll content position captured in Awake; it is restored on every Show so a
        /// reopened popup starts from that same position.
        /// </summary>
        Vector2 _defaultContentValue;
        /// <summary>
        /// The one gift box currently attached to the partner's hand, or null. PartnerGiftSpawnObj
        /// sets it and PartnerGiftDespawnObj clears it.
        /// </summary>
        Transform _tempGiftObjTrans;
        
        /// <summary>
        /// Listeners are added once here while Show may run many times, so Init must not add them
        /// again.
        /// </summary>
        void Awake()
        {
            _giftBtn.onValueChanged.AddListener(ButtonGift);
            _clothBtn.onValueChanged.AddListener(ButtonCloth);
            _etcBtn.onValueChanged.AddListener(ButtonEtc);
            _closeBtn.onClick.AddListener(ButtonClose);

            _defaultContentValue = _scrollContent.anchoredPosition;


        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            Init();
        }

        void Init()
        {
            _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();


            _scrollContent.anchoredPosition = _defaultContentValue;
            DeSpawnPool();
            // Setting isOn to the value it already has does not raise onValueChanged, so
            // ButtonCloth would not run when clothes is already selected; in that case the list is
            // loaded here. Otherwise the assignment below fires ButtonCloth, which loads it.
            if (_clothBtn.isOn == true)
            {
                _partnerVm.SetPartenrInvenDisableNewIcon(PartnerInventoryCategory.Clothes);
                SetItemList(PartnerInventoryCategory.Clothes);
            }
            _clothBtn.isOn = true;       
            // The four event keys are unregistered before PartnerAniResist registers them, so each
            // Show starts from no handlers on those keys for the currently selected partner.
            PartnerAniDelete();
            PartnerAniResist();
        }

        /// <summary>
        /// Spawns one unit per item of itemType under _scrollContent. Callers must despawn the old
        /// units first, because nothing here clears them. An empty result only sets the localized
        /// empty text and returns, leaving the new marks as they were.
        /// </summary>
        void SetItemList(PartnerInventoryCategory itemType, bool isForce = false)
        {
            var partnerSlot = _partnerVm.GetPartnerItems(itemType);
            if (partnerSlot.Length <= 0)
            {
                _emptyText.text = BF_Singleton<BF_Localization>.Instance.GetText("Common_EmptyItem", eTextCategory.Common);
                return;
            }

            _emptyText.text = string.Empty;

            if (itemType == PartnerInventoryCategory.Gift)
            {
                foreach (var item in partnerSlot)
                {
                    // Units are parented to _scrollContent so DeSpawnPool can find them as its
                    // children. Their local z is set to 0 so they sit in the content's plane.
                    Transform obj = _itemPool.Spawn(_giftPrefeb, _scrollContent);
                    obj.gameObject.SetActive(true);
                    obj.SetLocalPositionZ(0f);
                    var giftItemUnit = obj.GetComponent<PartnerInvenGiftViewController>();
                    // Gift units get ButtonClose as their callback, so acting on a gift closes the
                    // popup.
                    giftItemUnit.SetInfo(item, itemType, ButtonClose);
                }
                
            }
            else
            {
                foreach (var item in partnerSlot)
                {
                    Transform obj = _itemPool.Spawn(_clotOrEtcPrefeb, _scrollContent);
                    obj.gameObject.SetActive(true);
                    obj.SetLocalPositionZ(0f);
                    var giftItemUnit = obj.GetComponent<PartnerInvenClothOrEtcViewController>();
                    // Clothes and etc units get one callback that rebuilds the list for a category
                    // and one that spawns the hand-held gift box.
                    giftItemUnit.SetInfo(item, itemType, RefreshCurrentInvenCategory,PartnerGiftSpawnObj);
                }

            }
            // New marks are refreshed for all three categories, not just the one shown, so a mark
            // cleared by SetPartenrInvenDisableNewIcon disappears here.
            _clothNewMark.SetActive(_partnerVm.IsNewItemInBag(PartnerInventoryCategory.Clothes));
            _giftNewMark.SetActive(_partnerVm.IsNewItemInBag(PartnerInventoryCategory.Gift));
            _etcNewMark.SetActive(_partnerVm.IsNewItemInBag(PartnerInventoryCategory.Etc));
        }

        /// <summary>
        /// Rebuilds one category after a unit changes it. The old units go back to the pool first
        /// so items are not listed twice.
        /// </summary>
        void RefreshCurrentInvenCategory(PartnerInventoryCategory caterory)
        {
            DeSpawnPool();
            SetItemList(caterory, true);
        }

        void DeSpawnPool()
        {
            // Children are copied first because Despawn reparents each one to the pool transform,
            // which would shift the indices and shrink childCount during the loop.
            List<Transform> despawnObj = new List<Transform>(_scrollContent.childCount);

            for (int i = 0; i < _scrollContent.childCount; i++)
            {
                despawnObj.Add(_scrollContent.GetChild(i));
            }

            foreach (var item in despawnObj)
            {
                _itemPool.Despawn(item, _itemPool.transform);
            }
        }



        /// <summary>
        /// Hooks the selected partner's animation events: each start key enables the spawned box,
        /// and each finish key despawns it.
        /// </summary>
        void PartnerAniResist()
        {
            int partnerTableIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
            var values = MonoBehaviourSingleton<CharacterManager>.Instance.GetCharaterAncherTrans(partnerTableIndex);
            values.BaseObject.GetComponent<AnimationEventObserver>().Register(BF_Define.GRACE_GIFT_L_OBJ_START_ANY_TIME, PartnerGiftEnableObj);
            values.BaseObject.GetComponent<AnimationEventObserver>().Register(BF_Define.GRACE_GIFT_L_OBJ_FINISH_ANY_TIME, PartnerGiftDespawnObj);
            values.BaseObject.GetComponent<AnimationEventObserver>().Register(BF_Define.DIANA_GIFT_L_OBJ_START_ANY_TIME, PartnerGiftEnableObj);
            values.BaseObject.GetComponent<AnimationEventObserver>().Register(BF_Define.DIANA_GIFT_L_OBJ_FINISH_ANY_TIME, PartnerGiftDespawnObj);

        }
        void PartnerAniDelete()
        {
            int partnerTableIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
            var values = MonoBehaviourSingleton<CharacterManager>.Instance.GetCharaterAncherTrans(partnerTableIndex);
            values.BaseObject.GetComponent<AnimationEventObserver>().Unregister(BF_Define.GRACE_GIFT_L_OBJ_START_ANY_TIME);
            values.BaseObject.GetComponent<AnimationEventObserver>().Unregister(BF_Define.GRACE_GIFT_L_OBJ_FINISH_ANY_TIME);
            values.BaseObject.GetComponent<AnimationEventObserver>().Unregister(BF_Define.DIANA_GIFT_L_OBJ_START_ANY_TIME);
            values.BaseObject.GetComponent<AnimationEventObserver>().Unregister(BF_Define.DIANA_GIFT_L_OBJ_FINISH_ANY_TIME);
        }   

        /// <summary>
        /// Any earlier box is returned first, so at most one is held at a time. Only partner
        /// indices 70001 and 70002 get a box, each with its own local pose under the right-hand
        /// bone; any other index leaves _tempGiftObjTrans null.
        /// </summary>
        void PartnerGiftSpawnObj()
        {
            PartnerGiftDespawnObj();

            int partnerTableIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
            if (partnerTableIndex == 70001)
            {
                Transform obj = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnAccessories(BF_PoolManager.ePoolMgrCategory.PartnerAccessories, "PresentBox_L", true);
                //그레이스 선물상자 내려놓는 모션 

                var graceVal = MonoBehaviourSingleton<CharacterManager>.Instance.GetCharaterAncherTrans(partnerTableIndex);
                obj.SetParent(BF_Util.FindObject(graceVal.BaseObject, "DM_Arm_Right_Hand", false).transform);
                obj.localPosition = new Vector3(0.07f, -0.072f, 0.215f);
                obj.localEulerAngles = new Vector3(-173.561f, -77.272f, 2.943985f);
                obj.localScale = Vector3.one;
                _tempGiftObjTrans = obj;
            }
            else if (partnerTableIndex == 70002)
            {
                Transform obj = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnAccessories(BF_PoolManager.ePoolMgrCategory.PartnerAccessories, "PresentBox_L", true);
                var dianaVal = MonoBehaviourSingleton<CharacterManager>.Instance.GetCharaterAncherTrans(partnerTableIndex);
                obj.SetParent(BF_Util.FindObject(dianaVal.BaseObject, "DM_Arm_Right_Hand", false).transform);
                obj.localPosition = new Vector3(0.02f, 0.085f, -0.146f);
                obj.localEulerAngles = new Vector3(3.216f, 83.902f, 15.548f);
                obj.localScale = Vector3.one;
                _tempGiftObjTrans = obj;
            }
        }

        /// <summary>
        /// Runs on a start animation event. It does nothing if no box was spawned or the box was
        /// already despawned.
        /// </summary>
        void PartnerGiftEnableObj()
        {
            if (_tempGiftObjTrans != null)
            {
                _tempGiftObjTrans.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Also runs before each spawn and on close, so the field ends up null whether or not a box
        /// existed.
        /// </summary>
        void PartnerGiftDespawnObj()
        {
            BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.PartnerAccessories, _tempGiftObjTrans, 0f);
            _tempGiftObjTrans = null;
        }

        /// <summary>
        /// Toggles raise onValueChanged when they turn off as well, so only the toggle being turned
        /// on reloads the list.
        /// </summary>
        void ButtonGift(bool value)
        {
            if (value == false) return;
            DeSpawnPool();


            // The category's new icon is cleared before the list is built, so the new-mark refresh
            // in SetItemList already reflects it.
            _partnerVm.SetPartenrInvenDisableNewIcon(PartnerInventoryCategory.Gift);
            SetItemList(PartnerInventoryCategory.Gift);
        }

        void ButtonCloth(bool value)
        {
            if (value == false) return;
            DeSpawnPool();

            _partnerVm.SetPartenrInvenDisableNewIcon(PartnerInventoryCategory.Clothes);

            SetItemList(PartnerInventoryCategory.Clothes);
        }
        void ButtonEtc(bool value)
        {
            if (value == false) return;
            DeSpawnPool();

            _partnerVm.SetPartenrInvenDisableNewIcon(PartnerInventoryCategory.Etc);
            SetItemList(PartnerInventoryCategory.Etc);
        }

        /// <summary>
        /// Reached from the close button, the back key and the gift units' callback. The box is
        /// despawned before leaving so it does not stay on the model after the popup pops.
        /// </summary>
        public void ButtonClose()
        {
            PartnerGiftDespawnObj();
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction()
            {
                isPartnerClick = true,
                isMainmenu = true,
                isPartnerbowl = true,
                isPartnerOtion = false,
                isPullView = true,
                isInfo = true,
            });
            
            FlowNavigationHelper.Pop(this);
        }
        public override void OnBackKey()
        {
            ButtonClose();
        }

    }
}
