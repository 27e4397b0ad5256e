/*
 * Runs the gift-giving screen for the selected partner. It spawns one pooled row per gift item
 * from the partner view model and keeps a running total of Exp times the chosen GiftAmount over
 * all rows, and the give button is enabled only while that total is positive. Giving passes the
 * whole row array to the view model's gift request. On success, the screen is rebuilt through
 * Init, the partner plays a joy animation and a voice clip, a pooled present box is attached to
 * its hand, and a level-up popup appears if the level rose. Animation events on the partner model
 * show that box and return it to the pool.
 */
using BaseFrame;
using static BaseFrame.BF_Enum;
using DorteTor.Service;
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class Partner_PopupGift : ViewController
    {
        #region Inspector Fields

        [Header("Button")]
        [SerializeField]
        Button _giveGiftBtn;
        [SerializeField]
        Button _closeBtn;

        [Header("Item Info")]
        [SerializeField]
        Text _totalExp;
        [SerializeField]
        GameObject _giftPrefeb;
        [SerializeField]
        RectTransform _scrollContent;
        [SerializeField]
        SpawnPool _itemPool;
        [SerializeField]
        Text _emptyText;

        #endregion

        #region Private Fields
        private PartnerViewModel _partnerVm;
        private Vector2 _defaultContent;
        private PartnerItemSlotDesc[] _partnerDescArray;
        /// <summary>
        /// Holds one subscription per spawned row to that row's GiftAmount, and each change
        /// recomputes the displayed total.
        /// </summary>
        private List<IDisposable> _giftAmountDisposables = new List<IDisposable>();
        private bool _isCorutineActive;
        /// <summary>
        /// Set while a gift request is pending, so repeated presses cannot start a second request.
        /// </summary>
        private bool _isGiftRequesting;
        private IEnumerator coTotalstats;
        /// <summary>
        /// The total Exp currently shown. ButtonGiveGift refuses to send while it is zero.
        /// </summary>
        private int _currentTotalStats;

        /// <summary>
        /// The present box attached to the partner's hand, or null when none is spawned.
        /// </summary>
        private Transform _tempGiftObjTrans;
        #endregion

        #region Unity Method

        private void Awake()
        {
            _giveGiftBtn.onClick.AddListener(ButtonGiveGift);
            _closeBtn.onClick.AddListener(ButtonClose);

            // The content's starting position is captured once, so Init can scroll the list back
            // to it on every Show and after each gift.
            _defaultContent = _scrollContent.anchoredPosition;
        }

        #endregion


        #region Public Method

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            Init();

            MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage
            {
                AniValue = BF_Enum.eNpcAniValue.look_loop
            });
        }

        #endregion

        #region Private Method

        private void Init()
        {
            // The handlers for the four animation events are cleared and then registered again on
            // each Init, which also runs after every successful gift.
            PartnerAniDelete();
            PartnerAniResist();

            _currentTotalStats = 0;
            _isGiftRequesting = false;
            // The button stays disabled until ShowTotalExp computes a positive total.
            _giveGiftBtn.interactable = false;
            _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();
            _scrollContent.anchoredPosition = _defaultContent;
            _totalExp.text = 0.ToString();
            // Rows from the previous build go back to the pool before the list is rebuilt.
            DeSpawnPool();
            SetGiftItemList(PartnerInventoryCategory.Gift);
        }

        private void SetGiftItemList(PartnerInventoryCategory type)
        {
            PartnerItemSlotDesc[] _itemDesc = _partnerVm.GetPartnerItems(type);
            _partnerDescArray = _itemDesc;

            if (_itemDesc.Length <= 0)
            {
                _emptyText.text = BF_Singleton<BF_Localization>.Instance.GetText("Common_EmptyItem", eTextCategory.Common);
            }
            else
            {
                _emptyText.text = string.Empty;
            }

            // Subscriptions to the previous rows are disposed, so only the new rows drive the
            // total.
            _giftAmountDisposables.ForEach(x => x.DisposeSafe());
            foreach (PartnerItemSlotDesc item in _partnerDescArray)
            {
                var clone = _itemPool.Spawn(_giftPrefeb, _scrollContent);
                clone.gameObject.SetActive(true);
                clone.SetLocalPositionZ(0);

                var itemController = clone.gameObject.GetComponent<PartnerGiftViewController>();
                itemController.SetInfo(item);

                // Any row's amount change calls ShowTotalExp, which sums all rows again instead of
                // applying a difference.
                _giftAmountDisposables.Add(item.GiftAmount.Subscribe(_ => ShowTotalExp()));

            }
        }

        /// <summary>
        /// Sums Exp times the chosen amount over all rows. For example, rows with Exp 10 × 3 and
        /// Exp 25 × 2 give 80.
        /// </summary>
        private int GetTotalExp()
        {
            int totalExp = 0;

            foreach (PartnerItemSlotDesc item in _partnerDescArray)
            {
                totalExp += item.Exp * item.GiftAmount.Value;
            }

            return totalExp;
        }

        private void ShowTotalExp()
        {
            _currentTotalStats = GetTotalExp();
            _totalExp.text = "+ " + _currentTotalStats.GetThousandCommaText();

            _giveGiftBtn.interactable = _currentTotalStats > 0;
        }

        /// <summary>
        /// Moves the shown total one step per loop pass toward the new sum, yielding a frame
        /// between steps, and stops when the two meet. The button is enabled only when counting up
        /// reaches a positive value. For example, going from 3 to 6 shows 4, 5 and then 6.
        /// </summary>
        private IEnumerator CalculatorTotalStats()
        {
            _isCorutineActive = true;

            int changeTotalstats = GetTotalExp();

            if (changeTotalstats <= 0)
            {
                _giveGiftBtn.interactable = false;
            }

            while (true)
            {
                if (_currentTotalStats < changeTotalstats)
                {
                    _currentTotalStats++;
                    _totalExp.text = "+ " + _currentTotalStats.GetThousandCommaText();

                    if (_currentTotalStats == changeTotalstats)
                    {
                        _currentTotalStats = changeTotalstats;
                        _isCorutineActive = false;

                        if (_currentTotalStats > 0)
                        {
                            _giveGiftBtn.interactable = true;
                        }

                        yield break;
                    }
                }
                else if (_currentTotalStats > changeTotalstats)
                {
                    _currentTotalStats--;
                    _totalExp.text = "+ " + _currentTotalStats.GetThousandCommaText();

                    if (_currentTotalStats == changeTotalstats)
                    {
                        _currentTotalStats = changeTotalstats;
                        _isCorutineActive = false;
                        yield break;
                    }
                }
                yield return null;
            }
        }

        private void DeSpawnPool()
        {
            // Children are collected first because despawning moves each one under the pool's
            // transform, which would change childCount and the indices in the middle of the loop.
            List<Transform> items = new List<Transform>(_scrollContent.childCount);
            for (int i = 0; i < _scrollContent.childCount; i++)
            {
                items.Add(_scrollContent.GetChild(i));
            }

            foreach (var item in items)
            {
                _itemPool.Despawn(item, _itemPool.transform);
            }
        }

        public void ButtonGiveGift()
        {
            // These checks block sending an empty gift and block a second request while one is
            // pending.
            if (_currentTotalStats > 0 && !_isGiftRequesting)
            {
                _isGiftRequesting = true;
                _giveGiftBtn.interactable = false;
                StartCoroutine(ResultGiftPartner());
            }
        }

        private IEnumerator ResultGiftPartner()
        {
            // The level is read before the request so it can be compared with the level after the
            // response to detect a level-up.
            int preLevel = _partnerVm.SelectedPartnerLevel.Value;
            WaitForResponse waitFor = _partnerVm.RequestGiveToGift(_partnerDescArray);
            yield return waitFor;
            // The pending flag is cleared on both success and failure.
            _isGiftRequesting = false;
            if (waitFor.IsSuccess())
            {
                // Init rebuilds the list from the inventory the view model holds after the gift,
                // and it resets the total to 0 and disables the button.
                Init();
                MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage
                {
                    AniValue = BF_Enum.eNpcAniValue.joy01
                });

                // The box is spawned inactive. A start animation event shows it through
                // PartnerGiftEnableObj, and a finish event returns it to the pool.
                PartnerGiftSpawnObj();
                int partnerIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
                string effectText = string.Format("VC_Gift_1_{0}", partnerIndex);
                // The voice clip is found by building an eSound member name from the partner index
                // and parsing it. Enum.Parse throws if no eSound member has that name.
                eSound effectSound = (eSound)System.Enum.Parse(typeof(eSound), effectText);
                BF_Sound.Instance.PlayEffect(effectSound);
                int curLevel = _partnerVm.SelectedPartnerLevel.Value;
                CheckPartnerLevelUp(curLevel, preLevel);
            }
            else
            {
                // On failure, the button is enabled again only if there is still a positive total
                // to send.
                _giveGiftBtn.interactable = _currentTotalStats > 0;
            }
        }

        private void CheckPartnerLevelUp(int curlevel, int preLevel)
        {
            if (curlevel > preLevel)
            {
                BF_PopupManager.PopupPartnerLevelUp();
            }
        }


        void PartnerAniResist()
        {
            var partnerIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
            var charaterSystem = MonoBehaviourSingleton<CharacterManager>.Instance.GetCharaterAncherTrans(partnerIndex);
            // Both start events show the box and both finish events return it, whichever partner
            // is selected.
            charaterSystem.BaseObject.GetComponent<AnimationEventObserver>().Register(BF_Define.GRACE_GIFT_S_OBJ_START_ANY_TIME, PartnerGiftEnableObj);
            charaterSystem.BaseObject.GetComponent<AnimationEventObserver>().Register(BF_Define.GRACE_GIFT_S_OBJ_FINISH_ANY_TIME, PartnerGiftDespawnObj);
            charaterSystem.BaseObject.GetComponent<AnimationEventObserver>().Register(BF_Define.DIANA_GIFT_S_OBJ_START_ANY_TIME, PartnerGiftEnableObj);
            charaterSystem.BaseObject.GetComponent<AnimationEventObserver>().Register(BF_Define.DIANA_GIFT_S_OBJ_FINISH_ANY_TIME, PartnerGiftDespawnObj);
        }

        void PartnerAniDelete()
        {
            var partnerIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
            var charaterSystem = MonoBehaviourSingleton<CharacterManager>.Instance.GetCharaterAncherTrans(partnerIndex);
            charaterSystem.BaseObject.GetComponent<AnimationEventObserver>().Unregister(BF_Define.GRACE_GIFT_S_OBJ_START_ANY_TIME);
            charaterSystem.BaseObject.GetComponent<AnimationEventObserver>().Unregister(BF_Define.GRACE_GIFT_S_OBJ_FINISH_ANY_TIME);
            charaterSystem.BaseObject.GetComponent<AnimationEventObserver>().Unregister(BF_Define.DIANA_GIFT_S_OBJ_START_ANY_TIME);
            charaterSystem.BaseObject.GetComponent<AnimationEventObserver>().Unregister(BF_Define.DIANA_GIFT_S_OBJ_FINISH_ANY_TIME);
        }

        void PartnerGiftSpawnObj()
        {
            // Any box left from an earlier gift goes back to the pool first, so at most one box is
            // attached at a time.
            PartnerGiftDespawnObj();
            var partnerIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
            // Only these two partner indices get a box. For any other index nothing is spawned,
            // and the field stays null after the despawn above.
            if (partnerIndex == 70001)
            {
                Transform graceGiftObj = null;
                graceGiftObj = BF_PoolManager.Instance.SpawnAccessories(BF_PoolManager.ePoolMgrCategory.PartnerAccessories, "PresentBox_S", true);
                graceGiftObj.gameObject.SetActive(false);
                var charaterSystem = MonoBehaviourSingleton<CharacterManager>.Instance.GetCharaterAncherTrans(partnerIndex);
                // The box is parented to the object named DM_Arm_Right_Hand under the partner's
                // base object, with position and rotation offsets specific to this branch.
                graceGiftObj.SetParent(charaterSystem.BaseObject.FindObject("DM_Arm_Right_Hand").transform);
                graceGiftObj.localPosition = new Vector3(-0.029f, -0.149f, 0.066f);
                graceGiftObj.localEulerAngles = new Vector3(-170.216f, -86.43201f, 6.631989f);
                graceGiftObj.localScale = Vector3.one;
                _tempGiftObjTrans = graceGiftObj;
            }
            else if (partnerIndex == 70002)
            {
                Transform dianaGiftObj = null;
                dianaGiftObj = BF_PoolManager.Instance.SpawnAccessories(BF_PoolManager.ePoolMgrCategory.PartnerAccessories, "PresentBox_S", true);
                dianaGiftObj.gameObject.SetActive(false);
                var charaterSystem = MonoBehaviourSingleton<CharacterManager>.Instance.GetCharaterAncherTrans(partnerIndex);
                dianaGiftObj.SetParent(charaterSystem.BaseObject.FindObject("DM_Arm_Right_Hand").transform);
                dianaGiftObj.localPosition = new Vector3(-0.002f, 0.162f, -0.019f);
                dianaGiftObj.localEulerAngles = new Vector3(2.317f, 97.01f, 20.039f);
                dianaGiftObj.localScale = Vector3.one;
                _tempGiftObjTrans = dianaGiftObj;
            }
        }

        void PartnerGiftEnableObj()
        {
            // This guards against a start event that fires while no box is spawned, such as for a
            // partner index that gets no box.
            if (_tempGiftObjTrans != null)
            {
                _tempGiftObjTrans.gameObject.SetActive(true);
            }
        }

        void PartnerGiftDespawnObj()
        {
            // Returns the box to the pool and clears the field. ButtonClose and each new spawn
            // call this as well.
            BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.PartnerAccessories, _tempGiftObjTrans);
            _tempGiftObjTrans = null;
        }

        #endregion

        #region EventHandler

        public void ButtonClose()
        {
            // Closing returns any held box, puts the partner back in its standing loop and
            // re-enables the main partner screen interactions before this view is popped.
            PartnerGiftDespawnObj();
            MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage
            {
                AniValue = BF_Enum.eNpcAniValue.stand_basic_loop
            });

            MessageBroker.Default.Publish(new ActivePartnerMainInteraction
            {
                isPartnerClick = true,
                isMainmenu = true,
                isPartnerbowl = true,
                isPartnerOtion = false,
                isPullView = true,
                isInfo = true
            });

            FlowNavigationHelper.Pop(this);
        }

        public override void Hide()
        {
            base.Hide();
            ButtonClose();
        }

        public override void OnBackKey()
        {
            // The back key does the same as the close button.
            ButtonClose();
        }

        #endregion
    }
}
