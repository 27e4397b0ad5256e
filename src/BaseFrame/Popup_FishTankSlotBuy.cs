/*
 * Fish-tank screens: a popup that buys one extra slot for a tank, row units for the tank-change
 * list, the tank list and a tank's fish slots, and static helpers for view-model lookup, logging
 * and messaging. The popup and row units read static records through TableData.Instance, and they
 * read owned item counts and tank state through the view models resolved by GameIoc. The change
 * row forwards clicks to an IFishTankChangeDataSource. The list and slot rows instead publish
 * small message structs on UniRx MessageBroker.Default, and the slot row also listens there for
 * busy flags. Each unit must be filled (Open, Setup or Init) before its buttons are used, and
 * GameIoc.InstallViewModel registers the view models those units look up.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    /// <summary>
    /// Confirmation popup for buying the next extra slot of a tank; its cost item and price come
    /// from table arrays indexed by the tank's current extension count plus one.
    /// </summary>
    public class Popup_FishTankSlotBuy : DorteTor.PopupViewController
    {
        [SerializeField] AtlasImage iconCost;

        /// <summary>
        /// Set by Open and read by OnBtnOk, so Open must run before the Ok button can be pressed.
        /// </summary>
        DorteTor.FishTankInfo fishTankInfo;

        /// <summary>
        /// Optional callback run after a successful purchase; CallSafe is used because it may be
        /// null.
        /// </summary>
        private Action m_didOk;

        private int costItemIndex;
        private int cost;

        /// <summary>
        /// Open reads Labels and Buttons by key, so these base initializers are expected to have
        /// run before it.
        /// </summary>
        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        public void Open(DorteTor.FishTankInfo _itemInfo, Action _didOk = null)
        {
            fishTankInfo = _itemInfo;

            DorteTor.Data.tb_FishTank fishTank = DorteTor.Data.TableData.Instance.GetFishTank(_itemInfo.index);

            Labels["Text_FishTankName"].text = fishTank.GetName();

            // Entry slotExtendCount + 1 is the price of the next slot: with no extensions yet,
            // element 1 is read and element 0 is never used here. Both arrays need at least
            // slotExtendCount + 2 entries or this throws.
            costItemIndex = fishTank.BuySlotItemIndex[fishTankInfo.slotExtendCount + 1];
            iconCost.spriteName = DorteTor.ResourceHelper.ItemSpriteName(costItemIndex);

            int consumeItemCount = DorteTor.GameIoc.PlayerViewModel.GetConsumeItemCount(costItemIndex);
            cost = fishTank.BuySlotCost[fishTankInfo.slotExtendCount + 1];

            // Affordability is checked only here: with cost 5 and 3 items held, Ok is disabled and
            // the cost turns red; with 5 held it is enabled and white.
            Buttons["Button_Ok"].interactable = cost <= consumeItemCount;

            Labels["Text_Cost"].text = cost.ToString();
            Labels["Text_Cost"].color = (cost <= consumeItemCount ? Color.white : Color.red);

            m_didOk = _didOk;
            Show();
        }

        /// <summary>
        /// Closes without running the callback.
        /// </summary>
        public void OnBtnCancel()
        {
            DorteTor.FlowNavigationHelper.Pop(this);
        }

        /// <summary>
        /// Only the success path is chained, so on a failed request the popup stays open and the
        /// callback is not run.
        /// </summary>
        public void OnBtnOk()
        {
            var viewModel = DorteTor.GameIoc.ViewModel.GetInstance<DorteTor.FishTankViewModel>();

            viewModel.RequestBuyAquariumSlot(fishTankInfo.index).OnSuccessContinueWith(SuccessAddSlot);
        }


        /// <summary>
        /// The callback runs before the pop, while this popup is still on the navigation stack.
        /// </summary>
        private void SuccessAddSlot()
        {
            m_didOk.CallSafe();
            DorteTor.FlowNavigationHelper.Pop(this);
        }
    }
}

namespace DorteTor
{
    /// <summary>
    /// Row in the tank-change list; its three buttons hand the row index to the data source given
    /// in Setup, which does the actual work.
    /// </summary>
    public class FishTankChangeListUnit : MonoBehaviour
    {
        [SerializeField] AtlasImage iconFishTank;

        [SerializeField] Text textFishTankName;
        [SerializeField] Text textFishCount;

        [SerializeField] Button BtnAddSlot;     // 각인하기
        [SerializeField] Button BtnChange;      // 교체하기
        [SerializeField] Button BtnBuy;         // 구매

        [SerializeField] AtlasImage iconBuyItem;
        [SerializeField] Text textBuyCost;

        /// <summary>
        /// Purchase item and price, filled only when the row's tank is not yet open.
        /// </summary>
        private int _buyItemIndex;
        private int _cost;
        private int _index;

        private IFishTankChangeDataSource _dataSource;

        /// <summary>
        /// The lambdas read _dataSource and _index when clicked, so Setup must have run before any
        /// click, and a later Setup retargets them without re-adding listeners.
        /// </summary>
        void Start()
        {
            BtnAddSlot.onClick.AddListener(() =>
            {
                _dataSource.AddSlot(_index);
            });

            BtnChange.onClick.AddListener(() =>
            {
                _dataSource.ChangeFishTank(_index);
            });

            BtnBuy.onClick.AddListener(() =>
            {
                _dataSource.BuyFishTank(_index);
            });

        }

        /// <summary>
        /// Fills the row for the tank at index in the data source and decides which buttons show
        /// and which are clickable, comparing it with the tank currently in use.
        /// </summary>
        public void Setup(IFishTankChangeDataSource dataSource, int index)
        {
            _dataSource = dataSource;
            _index = index;

            // The current tank is excluded from both slot adding and changing below.
            FishTankInfo nowFishTankInfo = _dataSource.GetNowFishTankInfo();
            FishTankInfo fishTankInfo = _dataSource.GetFishTankInfo(index);

            DorteTor.Data.tb_FishTank fishTank = DorteTor.Data.TableData.Instance.GetFishTank(fishTankInfo.index);

            iconFishTank.spriteName = BF_App.Instance.GetAtlasSpriteName(BaseFrame.BF_Enum.eIconType.FishTankList, fishTank.Index);

            textFishTankName.text = fishTank.GetName();

            var fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
            int nowFishCount = fishTankViewModel.GetFishCountForFishTank(fishTankInfo.index);
            int nowFishTankSlotCount = fishTankViewModel.GetFishTankSlotCount(fishTankInfo);
            // Shown as "[3/5]" for 3 fish in a tank with 5 slots.
            textFishCount.text = string.Format("[{0}/{1}]", nowFishCount, nowFishTankSlotCount);

            bool isOpen = fishTankInfo.isOpen;
            bool isMaxFishTankSlotCount = fishTankViewModel.IsMaxFishTankSlotCount(fishTankInfo);

            // Add-slot shows only for an open tank that is not at its slot maximum and is not the
            // current tank.
            if(isOpen && !isMaxFishTankSlotCount && fishTankInfo.index != nowFishTankInfo.index)
            {
                BtnAddSlot.gameObject.SetActive(true);
            }else
            {
                BtnAddSlot.gameObject.SetActive(false);
            }

            // Exactly one of Buy and Change is visible: Buy for a closed tank, Change for an open
            // one.
            BtnBuy.gameObject.SetActive(!isOpen);
            BtnChange.gameObject.SetActive(isOpen);

            // Changing needs free room in the target: at 3/5 the button is active, at 5/5 it is
            // disabled, and it is always disabled for the current tank.
            BtnChange.interactable = (nowFishCount < nowFishTankSlotCount && fishTankInfo.index != nowFishTankInfo.index);

            // For an open tank the buy icon and cost text are left as they were, so a reused row
            // keeps the values of its previous Setup.
            if (!isOpen)
            {
                // 교환하기 재료
                _buyItemIndex = fishTank.BuyItemIndex;
                iconBuyItem.spriteName = ResourceHelper.ItemSpriteName(_buyItemIndex);
                _cost = fishTank.BuyCost;
                textBuyCost.text = _cost.ToString();
                // 교환 재료 보유갯수
                int haveItemCount = GameIoc.PlayerViewModel.GetConsumeItemCount(_buyItemIndex);
                // 원하는 수량보다 작을때 글자 색 빨갛게
                if (_cost <= haveItemCount)
                {
                    BtnBuy.interactable = true;
                    textBuyCost.color = Color.white;
                }else
                {
                    BtnBuy.interactable = false;
                    textBuyCost.color = Color.red;
                }
            }
        }
    }

    /// <summary>
    /// Row in the tank list; it shows name, icon, representative mark, fish count or buy price and
    /// buff text, and it reports clicks as MessageBroker messages rather than acting on them.
    /// </summary>
    public class FishTankListUnit : MonoBehaviour
    {
        /// <summary>
        /// Owning list controller: this row reads its selected tank index and writes back the row
        /// position of that tank.
        /// </summary>
        [SerializeField] FishTank_FishTankListViewController ui;

        [SerializeField] AtlasImage iconFishTank;

        [SerializeField] Text textFishTankName;

        [SerializeField] GameObject fishCountInfo;      // 물고기 수/방 칸수  info // 개장되어 있을때
        [SerializeField] Text textFishCount;

        [SerializeField] AtlasImage iconBuyItem;        // 구매하기    // 개장되어 있지 않을때
        [SerializeField] Text textBuyCost;

        [SerializeField] Image iconMaxFishGrowth;

        [SerializeField] GameObject selectMark;
        /// <summary>
        /// Two marks, element 0 for a non-representative open tank and element 1 for the
        /// representative one; at least two entries are needed.
        /// </summary>
        [SerializeField] Image[] representMark;

        [SerializeField] Button _representButton;
        [SerializeField] Button _addSlotButton;
        [SerializeField] Button _enterButton;
        [SerializeField] Button _buyButton;
        
        [SerializeField] GameObject fishTankBuffInfo;
        [SerializeField] Text textFishTankBuff;
        
        private FishTankInfo _fishTankInfo;
        private tb_FishTank _fishtankRecord;
        
        private int _index;

        private float flowTime;

        /// <summary>
        /// Changed through SetActiveSelectMark so it matches the visible mark; OnBtnEnter ignores
        /// clicks while it is true.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Buy and Enter messages carry the row index, while Represent and AddSlot messages carry
        /// the tank info itself.
        /// </summary>
        public struct BuyMessage
        {
            public int Index;
        }

        public struct EnterMessage
        {
            public int Index;
        }

        public struct RepresentMessage
        {
            public FishTankInfo Info;
        }

        public struct AddSlotMessage
        {
            public FishTankInfo Info;
        }

        private void Start()
        {
            _representButton.onClick.AddListener(OnBtnRepresent);
            _addSlotButton.onClick.AddListener(OnBtnAddSlot);
            _enterButton.onClick.AddListener(OnBtnEnter);
            _buyButton.onClick.AddListener(OnBtnBuy);
        }

        /// <summary>
        /// Stores the tank and its row position and draws the row; SetInfo can be called again
        /// later to redraw from the same info.
        /// </summary>
        public void Init(FishTankInfo fishTankInfo, int index)
        {
            _fishTankInfo = fishTankInfo;

            _index = index;

            SetInfo();
        }

        /// <summary>
        /// Redraws every part of the row from _fishTankInfo, the table record and the fish-tank
        /// view model.
        /// </summary>
        public void SetInfo()
        {
            var fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();

            _fishtankRecord = TableData.Instance.GetFishTank(_fishTankInfo.index);

            // The controller's selection is a tank index, so it is compared with the record's
            // Index; on a match the row position is written back so the controller also knows
            // which row is selected.
            if (ui.selectFishTankIndex == _fishtankRecord.Index)
            {
                ui.selectFishTankListIndex = _index;
                SetActiveSelectMark(true);
            }else
                SetActiveSelectMark(false);
            
            iconFishTank.spriteName = BF_App.Instance.GetAtlasSpriteName(BaseFrame.BF_Enum.eIconType.FishTankList, _fishtankRecord.Index);

            textFishTankName.text = _fishtankRecord.GetName();

            // Both marks are hidden first; a closed tank shows neither, and an open tank shows
            // exactly one, chosen by isRepresent.
            representMark[0].gameObject.SetActive(false);
            representMark[1].gameObject.SetActive(false);

            if (_fishTankInfo.isOpen)
            {
                representMark[0].gameObject.SetActive(!_fishTankInfo.isRepresent);
                representMark[1].gameObject.SetActive(_fishTankInfo.isRepresent);
            }

            bool isMax = fishTankViewModel.IsExistMaxGrowthFishForFishTank(_fishTankInfo.index);
            iconMaxFishGrowth.gameObject.SetActive(isMax);

            bool isMaxFishTankSlotCount = fishTankViewModel.IsMaxFishTankSlotCount(_fishTankInfo);
            // Add-slot shows only for an open tank below its slot maximum.
            _addSlotButton.gameObject.SetActive(_fishTankInfo.isOpen && (!isMaxFishTankSlotCount));

            var isActiveFishTankBuffInfo = true;
            fishTankBuffInfo.SetActive(isActiveFishTankBuffInfo);
            // The localization key is built from the buff type's integer value, giving e.g.
            // "FishTank_Buff_2", and the buff value fills the format's first placeholder; with no
            // buff the text is disabled but the panel stays active.
            if (_fishtankRecord.FishtankBuffType != FishTankBuffType.None)
            {
                textFishTankBuff.enabled = true;
                var str = BF_Localization.Instance.GetText($"FishTank_Buff_{(int) _fishtankRecord.FishtankBuffType}", eTextCategory.FishTank);
                textFishTankBuff.text = string.Format(str, _fishtankRecord.FishtankBuffValue);
            }else
            {
                textFishTankBuff.enabled = false;
            }

            // active 상태에 따라 세팅
            bool isOpen = _fishTankInfo.isOpen;

            _buyButton.gameObject.SetActive(!isOpen);
            _enterButton.gameObject.SetActive(isOpen);
            fishCountInfo.SetActive(isOpen);

            if (isOpen)
            {
                // Count Info
                var fishCount = fishTankViewModel.GetFishCountForFishTank(_fishTankInfo.index);
                var fishTankSlotCount = fishTankViewModel.GetFishTankSlotCount(_fishTankInfo);
                // Plain "3/5" here, without the brackets used by the change-list row.
                textFishCount.text = $"{fishCount}/{fishTankSlotCount}";
            }
            else
            {
                // buy Info
                iconBuyItem.spriteName = ResourceHelper.ItemSpriteName(_fishtankRecord.BuyItemIndex);

                // The cost starts red and turns white only when the held count covers it: cost 10
                // with 10 held is white, with 9 held it stays red.
                int cost = _fishtankRecord.BuyCost;
                textBuyCost.color = Color.red;
                textBuyCost.text = cost.ToString();

                int consumeItemCount = GameIoc.PlayerViewModel.GetConsumeItemCount(_fishtankRecord.BuyItemIndex);

                // 원하는 수량보다 작을때 글자 색 빨갛게
                if (cost <= consumeItemCount)
                {
                    textBuyCost.color = Color.white;
                }
            }
        }

        /// <summary>
        /// Keeps IsSelected and the visible mark in step; every selection change in this class goes
        /// through here.
        /// </summary>
        public void SetActiveSelectMark(bool _isActive)
        {
            IsSelected = _isActive;
            selectMark.SetActive(_isActive);
        }

        /// <summary>
        /// Only announces the request with this row's index; the purchase itself is left to
        /// subscribers.
        /// </summary>
        private void OnBtnBuy()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            // 구매하기
            var publisher = UniRx.MessageBroker.Default;
            publisher.Publish(new BuyMessage { Index = _index });
        }

        private void OnBtnEnter()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            // 이미 선택되어 있으면 무시
            if (IsSelected)
                return;

            // 수족관 상세 UI보기
            var publisher = UniRx.MessageBroker.Default;
            publisher.Publish(new EnterMessage { Index = _index });
        }

        /// <summary>
        /// Only a non-representative tank sends the switch request, and the message goes out only
        /// after the server call succeeds; this method does not change _fishTankInfo itself.
        /// </summary>
        private void OnBtnRepresent()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BaseFrame.BF_Enum.eSound.FX_BT_Tok);

            // 대표 수족관 교체
            if (!_fishTankInfo.isRepresent)
            {
                var request = DorteTor.Service.SwitchingAquariumService.Spawn();
                request.Context.aquarium_idx = _fishTankInfo.index;
                request.Request(true).OnSuccess(_ =>
                {
                    var publisher = UniRx.MessageBroker.Default;
                    publisher.Publish(new RepresentMessage() { Info = _fishTankInfo });
                });
            }
        }

        /// <summary>
        /// Announces the tank whose slot-adding screen should open; unlike Buy and Enter this
        /// passes the info, not the row index.
        /// </summary>
        private void OnBtnAddSlot()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BaseFrame.BF_Enum.eSound.FX_BT_Tok);

            // 각인 수족관 UI보기
            var publisher = UniRx.MessageBroker.Default;
            publisher.Publish(new AddSlotMessage() { Info = _fishTankInfo });
        }
    }
    
    public partial class FishTankSlotListUnit : MonoBehaviour
    {
        /// <summary>
        /// Indexed by the integer value of eFishTankSlotType; Init activates exactly the entry
        /// whose position equals the slot's type.
        /// </summary>
        [SerializeField] GameObject[] slotTypeObj;  // Enum FishTankSlotType 순서대로 // Fish, Add, Disable

        [SerializeField] AtlasImage           iconFish;
        [SerializeField] Text                 textName;
        [SerializeField] GameObject[]         rarity;         // 희귀도

        [SerializeField] GameObject iconLock;         // 잠금상태
        [SerializeField] GameObject iconTextMax;      // 완전 육성
        [SerializeField] Image growthBar;             // 육성도
        [SerializeField] Image growthBarMax;          // 완전 육성

        [SerializeField] Button     _selectButton;
        [SerializeField] Image      _highlightImage;
        [SerializeField] Button     _addSlotButton;

        public struct SelectMessage
        {
            public int SlotIndex;
        }

        private int _index;

        public float flowTime;
        /// <summary>
        /// enableGrowth is true only after Init of a Fish slot; isMaxGrowth is refreshed by
        /// CheckGrowth.
        /// </summary>
        public bool enableGrowth;
        public bool isMaxGrowth;
        public bool IsSelected { get; private set; }

        /// <summary>
        /// Kept by reference from Init; SetSelectedIcon writes the selection back into it.
        /// </summary>
        private HaveFishInfo _haveFishInfo;

        public int Index
        {
            get { return _index; }
        }

        /// <summary>
        /// Both flags are set from broadcast messages; while either is true OnBtnSelect ignores
        /// clicks.
        /// </summary>
        private bool _isBusyOfFishScrollView;   // index 리스트 업데이트 중 // 스크롤 뷰로 부터
        private bool _isBusyOfHideDetailView;   // 상세 뷰가 숨겨질 때

        /// <summary>
        /// Hooks the buttons and subscribes to the scroll view's and detail view's busy messages,
        /// which update the two busy flags.
        /// </summary>
        private void Start()
        {
            _selectButton.onClick.AddListener(OnBtnSelect);
            _addSlotButton.onClick.AddListener(OnBtnAddSlot);

            var publisher = UniRx.MessageBroker.Default;

            // 스크롤 UI 인덱스 리스트 업데이트 메시지
            var receiver = publisher.Receive<FishTank_FishScrollViewController.BusyMessage>();
            receiver.Subscribe(msg => { _isBusyOfFishScrollView = msg.IsBusy; });

            // Detail View 화면 안보일때까지 메시지
            var receive = publisher.Receive<FishTank_FishDetailViewController.HideBusyMessage>();
            receive.Subscribe(msg => { _isBusyOfHideDetailView = msg.IsBusy; });
        }

        /// <summary>
        /// Sets the slot position, clears IsSelected and shows the object for the slot type. Only a
        /// Fish slot also fills name, stars, icon, lock, growth and highlight; other types touch
        /// nothing else.
        /// </summary>
        public void Init(HaveFishInfo haveFishInfo, int slotIndex)
        {
            _index = slotIndex;
            IsSelected = false;
            _haveFishInfo = haveFishInfo;

            for (int i = 0; i < slotTypeObj.Length; i++)
            {
                slotTypeObj[i].SetActive( (int)_haveFishInfo.fishTankSlotType == i);
            }

            enableGrowth = false;
            switch (_haveFishInfo.fishTankSlotType)
            {
                case eFishTankSlotType.Fish:
                    {
                        var fishRecord = DorteTor.Data.TableData.Instance.GetFish(_haveFishInfo.fishIndex);

                        textName.text = fishRecord.GetName();

                        // The first Rarity entries are shown: Rarity 3 with five stars lights
                        // entries 0 to 2.
                        for (int i = 0; i < rarity.Length; i++)
                        {
                            rarity[i].SetActive( i < fishRecord.Rarity);
                        }
                        
                        iconFish.spriteName = fishRecord.Code;
                        
                        SetLockIcon(_haveFishInfo.isLock);
                        enableGrowth = true;
                        CheckGrowth();
                        // The highlight follows the flag stored in the info, while IsSelected was
                        // just set to false above.
                        SetSelectedMark(_haveFishInfo.isSelectedFishTankSlot);
                          
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Updates the highlight, the property and the stored info together, so a later Init of the
        /// same info restores the highlight.
        /// </summary>
        public void SetSelectedIcon(bool isSelect)
        {
            SetSelectedMark(isSelect);

            IsSelected = isSelect;

            _haveFishInfo.isSelectedFishTankSlot = isSelect;
        }

        private void SetSelectedMark(bool _isSelected)
        {
            _highlightImage.gameObject.SetActive(_isSelected);
        }

        public void SetLockIcon(bool _isLock)
        {
            iconLock.SetActive(_isLock);
        }

        /// <summary>
        /// Sets isMaxGrowth, toggles the max bar and max text, and sets the growth bar fill from
        /// the view model's growth rate.
        /// </summary>
        public void CheckGrowth()
        {
            var fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();

            isMaxGrowth = fishTankViewModel.IsMaxGrowthFish(_haveFishInfo);
            growthBarMax.gameObject.SetActive(isMaxGrowth);
            iconTextMax.SetActive(isMaxGrowth);

            var fishTankVM = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
            growthBar.fillAmount = fishTankVM.GetFishGrowthRate(_haveFishInfo);
        }

        /// <summary>
        /// Toggles this slot's selection unless a busy flag is set. The message carries this slot
        /// index when selecting and -1 when deselecting: slot 4 publishes 4, then -1 on the next
        /// click. It is published before the local state changes.
        /// </summary>
        public void OnBtnSelect()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            // 상세 화면 갱신 동안.
            // 스크롤 뷰에서 잠깐 인덱스 리스트 업데이트 동안.
            if (_isBusyOfFishScrollView || _isBusyOfHideDetailView)
                return;

            var isSelect = !IsSelected;

            var selectSlotIndex = isSelect ? _index : -1;
            var publisher = UniRx.MessageBroker.Default;
            publisher.Publish(new SelectMessage { SlotIndex = selectSlotIndex });

            SetSelectedIcon(isSelect);
        }

        /// <summary>
        /// Publishes an AddSlotMessage with no fields set.
        /// </summary>
        private void OnBtnAddSlot()
        {
            var publisher = UniRx.MessageBroker.Default;
            publisher.Publish(new AddSlotMessage());
        }
    }
}

namespace DorteTor
{
    /// <summary>
    /// Holds the two SimpleIoc containers and caches the most used view models in static fields so
    /// repeated lookups skip the container.
    /// </summary>
    public static class GameIoc
    {
        private static GalaSoft.MvvmLight.Ioc.SimpleIoc _fightingIoc = new GalaSoft.MvvmLight.Ioc.SimpleIoc();
        private static GalaSoft.MvvmLight.Ioc.SimpleIoc _viewModelIoc = new GalaSoft.MvvmLight.Ioc.SimpleIoc();

        public static GalaSoft.MvvmLight.Ioc.SimpleIoc Fighting
        {
            get { return _fightingIoc; }
        }
        public static GalaSoft.MvvmLight.Ioc.SimpleIoc ViewModel
        {
            get { return _viewModelIoc; }
        }

        /// <summary>
        /// Resets the container and clears every cached field first, so that the properties below
        /// fetch instances from the freshly registered container instead of returning ones from
        /// before the reset.
        /// </summary>
        public static void InstallViewModel()
        {
            _viewModelIoc.Reset();
            _playerViewModel = null;
            _inventoryViewModel = null;
            _partnerViewModel = null;
            _attendanceViewModel = null;
            _rankingViewModel = null;
            _masterCupViewModel = null;
            _optionViewModel = null;
            _supplyBoxViewModel = null;
            
            // Global Scope
            _viewModelIoc.Register<CollectionViewModel>();
            _viewModelIoc.Register<ShopViewModel>();
            _viewModelIoc.Register<InventoryViewModel>();
            _viewModelIoc.Register<PartnerViewModel>();
            _viewModelIoc.Register<PlayerViewModel>();
            _viewModelIoc.Register<AttendanceViewModel>();
            _viewModelIoc.Register<RankingViewModel>();
            _viewModelIoc.Register<FishTankViewModel>();
            _viewModelIoc.Register<MasterCupViewModel>();
            _viewModelIoc.Register<OptionViewModel>();
            _viewModelIoc.Register<MyProfileViewModel>();
            _viewModelIoc.Register<GradeShopViewModel>();
            _viewModelIoc.Register<SupplyBoxViewModel>();
            _viewModelIoc.Register<PartnerFishingViewModel>();
        }

        /// <summary>
        /// Only clears the fighting container; nothing is registered here.
        /// </summary>
        public static void InstallFighting()
        {
            _fightingIoc.Reset();
        }
        
        /// <summary>
        /// Resolved on first access and cached until the next InstallViewModel; this and the other
        /// cached properties need InstallViewModel to have registered their type.
        /// </summary>
        public static PlayerViewModel PlayerViewModel
            => _playerViewModel ?? (_playerViewModel = ViewModel.GetInstance<PlayerViewModel>());

        private static PlayerViewModel _playerViewModel;

        public static InventoryViewModel InventoryViewModel
            => _inventoryViewModel ?? (_inventoryViewModel = ViewModel.GetInstance<InventoryViewModel>());

        private static InventoryViewModel _inventoryViewModel;

        public static PartnerViewModel PartnerViewModel
            => _partnerViewModel ?? (_partnerViewModel = ViewModel.GetInstance<PartnerViewModel>());

        private static PartnerViewModel _partnerViewModel;

        public static AttendanceViewModel AttendanceViewModel
            => _attendanceViewModel ?? (_attendanceViewModel = ViewModel.GetInstance<AttendanceViewModel>());

        private static AttendanceViewModel _attendanceViewModel;
        
        public static RankingViewModel RankingViewModel
            => _rankingViewModel ?? (_rankingViewModel = ViewModel.GetInstance<RankingViewModel>());

        private static RankingViewModel _rankingViewModel;

        public static MasterCupViewModel MasterCupViewModel
            => _masterCupViewModel ?? (_masterCupViewModel = ViewModel.GetInstance<MasterCupViewModel>());

        private static MasterCupViewModel _masterCupViewModel;

        public static OptionViewModel OptionViewModel
            => _optionViewModel ?? (_optionViewModel = ViewModel.GetInstance<OptionViewModel>());

        private static OptionViewModel _optionViewModel;

        public static SupplyBoxViewModel SupplyBoxViewModel
            => _supplyBoxViewModel ?? (_supplyBoxViewModel = ViewModel.GetInstance<SupplyBoxViewModel>());

        private static SupplyBoxViewModel _supplyBoxViewModel;
    }

    /// <summary>
    /// Logging helpers that prefix each message with its category in brackets.
    /// </summary>
    public static class GameLog
    {
        public enum Category
        {
            NoName,
            Title,
            Lobby,
            Partner,
            InventoryViewModel,
            InGame,
        }

        /// <summary>
        /// Produces e.g. "[Lobby] ", or "[NoName] " for the overloads without a category.
        /// </summary>
        private static string GetHeader(Category category)
        {
            return $"[{category}] ";
        }

        /// <summary>
        /// Because of Conditional, calls to every method here are removed at compile time,
        /// arguments included, unless BF_LOG is defined where the call is compiled.
        /// </summary>
        [System.Diagnostics.Conditional("BF_LOG")]
        public static void Verbose(Category category, object message)
        {
            UnityEngine.Debug.LogFormat("{0}{1}", GetHeader(category), message);
        }

        [System.Diagnostics.Conditional("BF_LOG")]
        public static void VerboseFormat(Category category, string format, params object[] args)
        {
            // The message is formatted first and passed as an argument, so braces in the formatted
            // result are not read as placeholders a second time.
            UnityEngine.Debug.LogFormat("{0}{1}", GetHeader(category), string.Format(format, args));
        }

        [System.Diagnostics.Conditional("BF_LOG")]
        public static void Warning(Category category, object message)
        {
            UnityEngine.Debug.LogWarningFormat("{0}{1}", GetHeader(category), message);
        }

        [System.Diagnostics.Conditional("BF_LOG")]
        public static void WarningFormat(Category category, string format, params object[] args)
        {
            UnityEngine.Debug.LogWarningFormat("{0}{1}", GetHeader(category), string.Format(format, args));
        }

        [System.Diagnostics.Conditional("BF_LOG")]
        public static void Error(Category category, object message)
        {
            UnityEngine.Debug.LogErrorFormat("{0}{1}", GetHeader(category), message);
        }

        [System.Diagnostics.Conditional("BF_LOG")]
        public static void ErrorFormat(Category category, string format, params object[] args)
        {
            UnityEngine.Debug.LogErrorFormat("{0}{1}", GetHeader(category), string.Format(format, args));
        }

        [System.Diagnostics.Conditional("BF_LOG")]
        public static void Verbose(object message)
        {
            UnityEngine.Debug.LogFormat("{0}{1}", GetHeader(Category.NoName), message);
        }

        [System.Diagnostics.Conditional("BF_LOG")]
        public static void VerboseFormat(string format, params object[] args)
        {
            UnityEngine.Debug.LogFormat("{0}{1}", GetHeader(Category.NoName), string.Format(format, args));
        }

        [System.Diagnostics.Conditional("BF_LOG")]
        public static void Warning(object message)
        {
            UnityEngine.Debug.LogWarningFormat("{0}{1}", GetHeader(Category.NoName), message);
        }
        
        [System.Diagnostics.Conditional("BF_LOG")]
        public static void WarningFormat(string format, params object[] args)
        {
            UnityEngine.Debug.LogWarningFormat("{0}{1}", GetHeader(Category.NoName), string.Format(format, args));
        }

        [System.Diagnostics.Conditional("BF_LOG")]
        public static void Error(object message)
        {
            UnityEngine.Debug.LogErrorFormat("{0}{1}", GetHeader(Category.NoName), message);
        }

        [System.Diagnostics.Conditional("BF_LOG")]
        public static void ErrorFormat(string format, params object[] args)
        {
            UnityEngine.Debug.LogErrorFormat("{0}{1}", GetHeader(Category.NoName), string.Format(format, args));
        }


        /// <summary>
        /// Logs the exception without a category header.
        /// </summary>
        [System.Diagnostics.Conditional("BF_LOG")]
        public static void Exception(Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
        }
   }
}

namespace DorteTor
{
    /// <summary>
    /// Lets a messenger be swapped in while defaulting to the MvvmLight shared one.
    /// </summary>
    public static class GameMessenger
    {
        private static GalaSoft.MvvmLight.Messaging.IMessenger _messengerInstance;

        /// <summary>
        /// Gets or sets the MvvmLight Messenger.
        /// </summary>
        public static GalaSoft.MvvmLight.Messaging.IMessenger Instance
        {
            // Falls back to Messenger.Default while no messenger is assigned, and assigning null
            // restores that fallback.
            get => _messengerInstance ?? GalaSoft.MvvmLight.Messaging.Messenger.Default;
            set => _messengerInstance = value;
        }

    }
}
