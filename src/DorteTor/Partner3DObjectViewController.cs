/*
 * Shows the currently selected partner as a pooled 3D character, with its fish bowl, show weapon
 * and an option menu, and drives its animator and voice effects. Show calls Setup, which resets
 * state, builds the character through ChangePartner and subscribes to message-bus and view-model
 * streams. Hide undoes this: it stops the idle coroutine, disposes those subscriptions and returns
 * the pooled weapon and bowl. Animation requests go through npcAniValue: SetNpcAniValue stores a
 * value and the next Update sends it to the animator once. Clicks on the partner and on the option
 * buttons publish ActivePartnerMainInteraction flags that decide which surrounding UI stays
 * interactive.
 */
using System;
using System.Collections;
using BaseFrame;
using DG.Tweening;
using DorteTor.Data;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public partial class Partner3DObjectViewController : ViewController
    {
        [SerializeField] private Button _partnerClickBtn;
        [SerializeField] private GameObject _partnerAnchorObject;
        [SerializeField] private GameObject _weaponAnchorObject;

        /// <summary>
        /// Option menu that PartnerOnClick opens. Its five buttons are scaled to zero and then
        /// revealed by _partnerOptionStartTeewn.
        /// </summary>
        [Header("Partner Option")] [SerializeField]
        private GameObject _partnerOptionObj;

        [SerializeField] private Button _partnerCheerBtn;
        [SerializeField] private Button _partnerGiftBtn;
        [SerializeField] private Button _partnerClothBtn;
        [SerializeField] private Button _partnerSkillBtn;
        [SerializeField] private Button _partnerOptionCloseBtn;
        [SerializeField] private DOTweenAnimation _partnerOptionStartTeewn;

        /// <summary>
        /// Fish bowl panel. _partnerBowl3DRoot parents the pooled bowl model, and the gauge and
        /// gift icon follow SelectedFishbowlPointNormalize.
        /// </summary>
        [Header("Partner Fish Bowl")] [SerializeField]
        private GameObject _partnerBowlInfoObj;

        [SerializeField] private GameObject _partnerBowlObj;
        [SerializeField] private GameObject _partnerBowlGiftIcon;
        [SerializeField] private GameObject _partnerBowl3DRoot;
        [SerializeField] private Image _partnerBowlGauge;
        [SerializeField] private Text _partnerBowlGaugeText;
        [SerializeField] private Text _partnerBowlNameText;

        /// <summary>
        /// Badges that are refreshed from the view model on Setup and whenever PartnerOptionObj is
        /// set.
        /// </summary>
        [SerializeField] private GameObject _cheerNewMark;
        [SerializeField] private GameObject _skillNewMark;

        private GameObject npcObject;
        private CharacterSystem _characterSystem;
        
        [HideInInspector]
        private Animator _partnerAnimator;

        /// <summary>
        /// Pending animator action, stored as the int of a BF_Enum.eNpcAniValue. Update consumes it
        /// each frame and sets it back to None.
        /// </summary>
        private int npcAniValue;

        /// <summary>
        /// Handle of the running RandomAniPlay coroutine, or null when idle animation is off. The
        /// null check in SetWhethertoAniPlay keeps it to a single instance.
        /// </summary>
        private IEnumerator _randomAniPlay;

        /// <summary>
        /// The setter also re-evaluates the cheer and skill badges. It reads _partnerVm, so it
        /// needs Setup to have run first.
        /// </summary>
        public bool PartnerOptionObj
        {
            get => _partnerOptionObj.activeInHierarchy;
            set
            {
                _partnerOptionObj.SetActive(value);
                _cheerNewMark.SetActive(_partnerVm.IsItCheerUpgradeable());
                _skillNewMark.SetActive(_partnerVm.IsItAllSkillUpUpgradeable());
            }
        }

        public bool PartnerClickBtn
        {
            set => _partnerClickBtn.gameObject.SetActive(value);
        }

        public bool PartnerBowlObj
        {
            set
            {
                _partnerBowlObj.SetActive(value);
            }
        }

        /// <summary>
        /// Write-only switch that starts or stops the random idle animation loop.
        /// </summary>
        public bool IsPartnerRandomAni
        {
            set => SetWhethertoAniPlay(value);
        }
        

        private PartnerViewModel _partnerVm;

        /// <summary>
        /// Pooled instances owned by this view. Each is despawned before it is replaced and again
        /// on Hide.
        /// </summary>
        private Transform _fishBowlInst;
        private Transform _weaponInst;

        private void Awake()
        {
            _partnerClickBtn.onClick.AddListener(PartnerOnClick);
            _partnerCheerBtn.onClick.AddListener(ButtonPartnerCheer);
            _partnerGiftBtn.onClick.AddListener(ButtonPartnerGift);
            _partnerClothBtn.onClick.AddListener(ButtonPartnerCloth);
            _partnerSkillBtn.onClick.AddListener(ButtonPartnerSkill);
            _partnerOptionCloseBtn.onClick.AddListener(ButtonPartnerOptionClose);
        }
        
        /// <summary>
        /// Sends npcAniValue to the animator every frame, first resetting the parameter to -1. The
        /// value is then cleared to None, so each request set through SetNpcAniValue is pushed for
        /// one frame only, and later frames send None until the next request.
        /// </summary>
        private void Update()
        {
            if (_partnerAnimator)
            {
                _partnerAnimator.SetInteger(BF_Define.NPC_ACTION, -1);
                _partnerAnimator.SetInteger(BF_Define.NPC_ACTION, npcAniValue);
                SetNpcAniValue(BF_Enum.eNpcAniValue.None);
            }
        }

        public override void Show(Parameters parameters = null)
        {
            base.Show(parameters);
            Setup();
        }

        /// <summary>
        /// The coroutine is stopped but _randomAniPlay is not cleared here. Setup clears it on the
        /// next Show so that SetWhethertoAniPlay can start a new loop.
        /// </summary>
        public override void Hide()
        {
            if (_randomAniPlay != null)
            {
                StopCoroutine(_randomAniPlay);
            }
            base.Hide();
            DisposableManager.Dispose(this);

            if (_weaponInst != null)
            {
                BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Weapon, _weaponInst, 0.0f);
            }

            if (_fishBowlInst != null)
            {
                BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Object, _fishBowlInst, 0.0f);
            }
        }

        /// <summary>
        /// The order matters. The view model must be fetched before ChangePartner, which uses
        /// _partnerVm for the bowl and the skill.
        /// </summary>
        private void Setup()
        {
            _partnerBowlInfoObj.SetActive(true);
            _partnerBowl3DRoot.SetActive(true);
            _partnerBowlObj.SetActive(true);

            _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();
            npcObject  = null;
            ChangePartner();

            _randomAniPlay = null;
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction
            {
                isPartnerClick = true,
                isMainmenu = true,
                isPartnerbowl = true,
                isPartnerOtion = false,
                isPullView = true,
                isInfo = true,
            });
            
            // Any subscriptions left from an earlier Show are disposed before new ones are added,
            // so repeated Show calls do not stack handlers.
            DisposableManager.Dispose(this);
            
            DisposableManager.Add(this, MessageBroker.Default.Receive<ChangePartnerMessage>().Subscribe(msg => { ChangePartner(); }));
            DisposableManager.Add(this, MessageBroker.Default.Receive<Partner_PopupFishBowl.ChangeMessage>().Subscribe(_ =>
            {
                SetFishBowlInfo();
            }));
            
            // Values above 1 are split into whole points and a remainder. For example, 2.35 gives
            // point 2, a gauge of 0.35 and "35.0%". Exactly 1 does not enter the loop, so it shows
            // "100.0%" with point 0. When at least one whole point exists the gift icon is fully
            // opaque; otherwise its alpha is 100/255.
            DisposableManager.Add(this, _partnerVm.SelectedFishbowlPointNormalize.Subscribe(value =>
            {
                int point = 0;
                while (value > 1)
                {
                    point++;
                    value--;
                }
                _partnerBowlGauge.fillAmount = value;
                _partnerBowlGaugeText.text = $"{value * 100:f1}%";

                if (point >= 1)
                {
                    _partnerBowlGiftIcon.GetComponent<Image>().color = new Color(0, (float)168 / 255, 1, 1);
                }
                else
                {
                    _partnerBowlGiftIcon.GetComponent<Image>().color = new Color(0, (float)168 / 255, 1, (float)100 / 255);
                }
                
            }));

            // The message carries a PartnerItemType, which is cast to BF_Enum.ePartnerItemType, so
            // the two enums' numbering must line up.
            DisposableManager.Add(this, MessageBroker.Default.Receive<ChangeCostumeMessage>().Subscribe(msg =>
            {
                ChangePartnerParts((BF_Enum.ePartnerItemType) msg.ItemType, msg.ItemIndex);

            }));

            DisposableManager.Add(this, MessageBroker.Default.Receive<ChangeAnimationMessage>().Subscribe(msg =>
            {
                SetNpcAniValue(msg.AniValue);
            }));

            _cheerNewMark.SetActive(_partnerVm.IsItCheerUpgradeable());
            _skillNewMark.SetActive(_partnerVm.IsItAllSkillUpUpgradeable());
        }

        /// <summary>
        /// Waits a random 5 to 10 seconds, then picks one of the three RandomAny values. It
        /// requests the eNpcAniValue member with the same name, so Enum.Parse throws if a RandomAny
        /// name has no match there. It then plays the matching voice effect and starts a fresh copy
        /// of itself, which keeps the loop going until it is stopped.
        /// </summary>
        private IEnumerator RandomAniPlay()
        {
            var randomSec = BF_Util.RandomRange(5, 10);
            yield return new WaitForSeconds(randomSec);

            var randomAniInx = BF_Util.RandomRange(0, 3);
            var type = (RandomAny) randomAniInx;
            var stringtype = type.ToString();
            
            var aniType = (BF_Enum.eNpcAniValue)Enum.Parse(typeof(BF_Enum.eNpcAniValue), stringtype);
            SetNpcAniValue(aniType);

            switch (type)
            {
                case RandomAny.stand_idle01:
                {
                    // In an interpolated string, {{0}} yields a literal "{0}".
                    // PlayPartnerPartsChangeSound fills it with the partner index, so index 3
                    // gives "VC_Stand_Idle_1_3".
                    var fxName = $"VC_Stand_Idle_1_{{0}}";
                    PlayPartnerPartsChangeSound(fxName);
                }
                    break;
                case RandomAny.stand_idle02:
                {
                    var fxName = $"VC_Stand_Idle_2_{{0}}";
                    PlayPartnerPartsChangeSound(fxName);
                }
                    break;
                case RandomAny.fishbowl_look_loop:
                {
                    var fxName = $"VC_Fishbowl_{{0}}";
                    PlayPartnerPartsChangeSound(fxName);
                }
                    break;
            }

            StopCoroutine(_randomAniPlay);
            _randomAniPlay = null;
            _randomAniPlay = RandomAniPlay();
            StartCoroutine(_randomAniPlay);
        }

        private void SetWhethertoAniPlay(bool acitve)
        {
            if (acitve)
            {
                if (_randomAniPlay == null)
                {
                    _randomAniPlay = RandomAniPlay();
                    StartCoroutine(_randomAniPlay);
                }
            }
            else
            {
                if (_randomAniPlay != null)
                {
                    StopCoroutine(_randomAniPlay);
                    _randomAniPlay = null;
                }
            }
        }

        /// <summary>
        /// Formats partsName with the selected partner's index and parses the result as a
        /// BF_Enum.eSound name. If no member has that name, Enum.Parse throws and no sound plays.
        /// </summary>
        private void PlayPartnerPartsChangeSound(string partsName)
        {
            var selectedCostume = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
            var Fx_name = string.Format(partsName,selectedCostume);
            var type = (BF_Enum.eSound)Enum.Parse(typeof(BF_Enum.eSound), Fx_name);
            BF_Singleton<BF_Sound>.Instance.PlayEffect(type);
        }

        /// <summary>
        /// Refreshes the bowl name and replaces the pooled bowl model. The model's prefab key is
        /// FishBowl_ followed by the bowl item's ResourceId. The new model is parented under
        /// _partnerBowl3DRoot and initialised with the bowl's current normalized point value.
        /// </summary>
        private void SetFishBowlInfo()
        {
            var name = _partnerVm.GetFishBowlName();
            _partnerBowlNameText.text = name;

            if (_fishBowlInst != null)
            {
                BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Object, _fishBowlInst, 0.0f);
            }
            
            var fishBowl = _partnerVm.GetFishBowlByPartnerIndex();
            _fishBowlInst = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnObject(BF_PoolManager.ePoolMgrCategory.Object, $"FishBowl_{fishBowl.Item.ResourceId}");
            _fishBowlInst.SetParentLocalReset(_partnerBowl3DRoot.transform);

            var fishBowl3D = _fishBowlInst.GetComponentInChildren<Partner_FishBowl>();
            fishBowl3D.Init(fishBowl.PointNormalize.Value);
        }

        /// <summary>
        /// Releases any previous character back to CharacterManager and fetches one for the
        /// selected partner's index. The character is parented under the anchor while the anchor is
        /// inactive, and the anchor is re-enabled afterwards. The animator is then taken from the
        /// character's BaseObject. Finally the bowl and the show weapon, keyed by the active skill
        /// id, are rebuilt, and RefreshPartnerInfo is published.
        /// </summary>
        public void ChangePartner()
        {
            var vmPartner = GameIoc.PartnerViewModel;
            var selectedPartner = vmPartner.GetSelectedPartner();
            if (_characterSystem != null)
            {
                MonoBehaviourSingleton<CharacterManager>.Instance.ReleaseCharacter(_characterSystem);
                _characterSystem = null;
            }
            _partnerAnchorObject.SetActive(false);
            _characterSystem = MonoBehaviourSingleton<CharacterManager>.Instance.GetCharacter(selectedPartner.PartnerIndex);
            _characterSystem.transform.SetParentLocalReset(_partnerAnchorObject.transform);
            npcObject = _characterSystem.BaseObject;
            _partnerAnchorObject.SetActive(true);
            _partnerAnimator = npcObject.GetComponent<Animator>();
            NpcAniPlay(BF_Enum.eNpcAniValue.stand_basic_loop);
            
            _partnerBowlInfoObj.SetActive(true);
            _partnerBowl3DRoot.SetActive(true);
            SetFishBowlInfo();

            var partnerSkill = _partnerVm.GetPartnerSkill();
            SetupWeapon(partnerSkill.Active.SkillId);
            
            MessageBroker.Default.Publish(new RefreshPartnerInfo());
        }

        /// <summary>
        /// An index of 0 is ignored. Body swaps need the partner index as well. Face, Hair, Head,
        /// Top and Arm all go through ExchangeAccessories with the item index alone. Any other type
        /// does nothing.
        /// </summary>
        public void ChangePartnerParts(BF_Enum.ePartnerItemType partsType, int partsIndex)
        {
            if (partsIndex == 0)
            {
                return;
            }

            var canSelectedPartner = GameIoc.PartnerViewModel.GetSelectedPartner();

            switch (partsType)
            {
                case BF_Enum.ePartnerItemType.Body:
                    _characterSystem.ExchangeBody(canSelectedPartner.PartnerIndex, partsIndex);
                    break;
                case BF_Enum.ePartnerItemType.Face:
                {
                    _characterSystem.ExchangeAccessories(partsIndex);
                }
                    break;
                case BF_Enum.ePartnerItemType.Hair:
                {
                    _characterSystem.ExchangeAccessories(partsIndex);
                }
                    break;
                case BF_Enum.ePartnerItemType.Head:
                case BF_Enum.ePartnerItemType.Top:
                case BF_Enum.ePartnerItemType.Arm:
                {
                    _characterSystem.ExchangeAccessories(partsIndex);
                }
                    break;
            }
        }

        public struct ChangeAnimationMessage
        {
            public BF_Enum.eNpcAniValue AniValue;
        }

        public struct ChangeCostumeMessage
        {
            public PartnerItemType ItemType;
            public int ItemIndex;
        }

        /// <summary>
        /// Plays the animator state named after the enum member immediately, unlike SetNpcAniValue,
        /// which waits for Update to pass the value through the action parameter.
        /// </summary>
        public void NpcAniPlay(BF_Enum.eNpcAniValue _aniName)
        {
            _partnerAnimator.Play(_aniName.ToString());
        }

        public void SetNpcAniValue(BF_Enum.eNpcAniValue _AniValue)
        {
            npcAniValue = (int) _AniValue;
        }

        public enum RandomAny
        {
            stand_idle01 = 0,
            stand_idle02,
            fishbowl_look_loop
        }

        /// <summary>
        /// The prefab key is Show_Weapon_ followed by weaponId, taken from the Weapon pool. Any
        /// previous weapon is returned to the pool first.
        /// </summary>
        private void SetupWeapon(int weaponId)
        {
            if (_weaponInst != null)
            {
                BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Weapon, _weaponInst, 0.0f);
            }

            _weaponInst = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnWeapon(BF_PoolManager.ePoolMgrCategory.Weapon, $"Show_Weapon_{weaponId}");
            _weaponInst.SetParentLocalReset(_weaponAnchorObject.transform);
        }

        /// <summary>
        /// Opens the option menu and disables the surrounding main UI. The buttons are set to zero
        /// scale before the tween restarts, so every opening begins from the same state. The
        /// partner is asked to play look_start, and the VC_Touch_ sound for the selected partner
        /// index plays.
        /// </summary>
        private void PartnerOnClick()
        {
            
            
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction
            {
                isPartnerClick = false,
                isMainmenu = false,
                isPartnerbowl = false,
                isPartnerOtion = true,
                isPullView = false,
                isInfo = false,
            });
            
            _partnerCheerBtn.transform.localScale = Vector3.zero;
            _partnerGiftBtn.transform.localScale = Vector3.zero;
            _partnerClothBtn.transform.localScale = Vector3.zero;
            _partnerSkillBtn.transform.localScale = Vector3.zero;
            _partnerOptionCloseBtn.transform.localScale = Vector3.zero;

            _partnerOptionStartTeewn.DORestart(false);
            
            SetNpcAniValue(BF_Enum.eNpcAniValue.look_start);

            var selectparnter = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
            var fxname = $"VC_Touch_{selectparnter}";
            var type = (BF_Enum.eSound) Enum.Parse(typeof(BF_Enum.eSound), fxname);
            BF_Singleton<BF_Sound>.Instance.PlayEffect(type);
            
        }

        private void ButtonPartnerCheer()
        {
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction
            {
                isPartnerClick = false,
                isMainmenu = false,
                isPartnerbowl = false,
                isPartnerOtion = false,
                isPullView = false,
                isInfo = false,
            });
            FlowNavigationHelper.PushPopup<PartnerCheerViewController>(ePopupUi.Popup_PartnerCheer);
        }

        /// <summary>
        /// Unlike the other option buttons, this one leaves isInfo true while the gift popup is
        /// open.
        /// </summary>
        private void ButtonPartnerGift()
        {
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction
            {
                isPartnerClick = false,
                isMainmenu = false,
                isPartnerbowl = false,
                isPartnerOtion = false,
                isPullView = false,
                isInfo = true,
            });
            FlowNavigationHelper.PushPopup<Partner_PopupGift>(ePopupUi.Popup_PartnerGift);
        }

        private void ButtonPartnerCloth()
        {
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction
            {
                isPartnerClick = false,
                isMainmenu = false,
                isPartnerbowl = false,
                isPartnerOtion = false,
                isPullView = false,
                isInfo = false,
            });
            FlowNavigationHelper.PushPopup<Partner_PopupCloth>(ePopupUi.Popup_PartnerCloth);
            
            SetNpcAniValue(BF_Enum.eNpcAniValue.style_loop);
        }

        private void ButtonPartnerSkill()
        {
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction
            {
                isPartnerClick = false,
                isMainmenu = false,
                isPartnerbowl = false,
                isPartnerOtion = false,
                isPullView = false,
                isInfo = false,
            });
            FlowNavigationHelper.PushPopup<PartnerSkillViewController>(ePopupUi.Popup_PartnerSkill);
        }

        /// <summary>
        /// Restores the same interaction flags that Setup publishes and puts the partner back in
        /// stand_basic_loop.
        /// </summary>
        private void ButtonPartnerOptionClose()
        {
            MessageBroker.Default.Publish(new ActivePartnerMainInteraction
            {
                isPartnerClick = true,
                isMainmenu = true,
                isPartnerbowl = true,
                isPartnerOtion = false,
                isPullView = true,
                isInfo = true,
            });
            SetNpcAniValue(BF_Enum.eNpcAniValue.stand_basic_loop);
        }
    }
}
