/*
 * Drives a cheat popup with two modes, picked by the "category" parameter in Show. The bite panel
 * requests a chosen fish at a chosen length for a stage. The player panel sets levels and currency
 * amounts, sets the partner level, grants items and sets rod or reel reinforcement. Each cheat
 * spawns a service, fills its Context and sends Request; the success handler updates a view model
 * or publishes a message, then pops the popup. Picking from the fish, item and enhance lists takes
 * two steps: list rows publish SelectedMessage events that only fill a pending field, and the
 * list's select button copies pending into selected and refreshes the labels and buttons.
 */
using System.Linq;
using BaseFrame;
using DG.Tweening;
using DorteTor.Data;
using DorteTor.Service;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class Popup_DeviceBiteCheat : PopupViewController
    {
        /// <summary>
        /// Chooses which panel Show activates; a value outside these two leaves both panels hidden.
        /// </summary>
        public enum Category
        {
            Bite,
            Player
        }
        
        [SerializeField] private Button _closeButton;

        [Header("물고기 입질")]
        [SerializeField] private GameObject _biteCategoryObject;
        [SerializeField] private Text _biteFishIdLabel;
        [SerializeField] private Button _biteFishIdListButton;
        [SerializeField] private Text _biteFishSizeLabel;
        [SerializeField] private Slider _biteFishSizeSlider;
        [SerializeField] private Button _biteButton;
        
        [Header("물고기 ID 리스트")]
        [SerializeField] private CanvasGroup _fishIdListCanvasGroup;
        [SerializeField] private LoopScrollRect _fishIdListScrollRect;
        [SerializeField] private Button _fishIdListSelectedButton;
        [SerializeField] private Button _fishIdListCloseButton;
        
        /// <summary>
        /// Filled from tb_Fish in SetupBiteCategory; the fish list reads its length and its rows by
        /// index, so it is null until the bite category has been shown.
        /// </summary>
        private tb_FishEx[] _fishes;
        private tb_FishEx _selectedFishRecord;
        private tb_FishEx _pendingFishRecord;
        /// <summary>
        /// Fish length sent with the bite request, recomputed in OnValueChangedBiteFishSize
        /// whenever the slider moves or a fish is confirmed.
        /// </summary>
        private int _selectedFishSize;
        /// <summary>
        /// Stage index from the "stage" parameter, or -1 when Show is given none; it is sent
        /// unchanged with the bite request.
        /// </summary>
        private int _selectedStageIndex;
        
        [Header("플레이어 설정")]
        [SerializeField] private GameObject _playerCategoryObject;
        [SerializeField] private Toggle _playerToggle;
        [SerializeField] private Toggle _playerLvToggle;
        [SerializeField] private Toggle _gradeLvToggle;
        [SerializeField] private Toggle _tierLvToggle;
        [SerializeField] private Toggle _hookAmountToggle;
        [SerializeField] private Toggle _coinAmountToggle;
        [SerializeField] private Toggle _coralAmountToggle;
        [SerializeField] private Toggle _pearlAmountToggle;
        [SerializeField] private Toggle _materialAmountToggle;
        [SerializeField] private InputField _playerLvInputField;
        [SerializeField] private InputField _gradeLvInputField;
        [SerializeField] private InputField _tierLvInputField;
        [SerializeField] private InputField _hookAmountInputField;
        [SerializeField] private InputField _coinAmountInputField;
        [SerializeField] private InputField _coralAmountInputField;
        [SerializeField] private InputField _pearlAmountInputField;
        [SerializeField] private InputField _materialAmountInputField;
        [SerializeField] private Button _playerSettingButton;

        [Header("파트너 설정")]
        [SerializeField] private InputField _partnerInputField;
        [SerializeField] private Button _partnerSettingButton;

        [Header("아이템 설정")] 
        [SerializeField] private Text _itemIdLabel;
        [SerializeField] private InputField _itemAmountInputField;
        [SerializeField] private Button _itemIdSettingButton;
        [SerializeField] private Button _itemIdListOpenButton;

        [Header("아이템 ID 리스트")]
        [SerializeField] private CanvasGroup _itemIdListCanvasGroup;
        [SerializeField] private LoopScrollRect _itemIdListScrollRect;
        [SerializeField] private Button _itemIdListSelectedButton;
        [SerializeField] private Button _itemIdListCloseButton;

        /// <summary>
        /// Together with _partnerItems this feeds one combined item list: cells 0 to _items.Length
        /// - 1 show regular items and the remaining cells show partner items.
        /// </summary>
        private tb_ItemEx[] _items;
        private tb_PartnerItemEx[] _partnerItems;

        /// <summary>
        /// Whenever both the regular and the partner item are set, the code prefers the regular
        /// item, both for the label and for the index sent in the request.
        /// </summary>
        private tb_ItemEx _selectedItem;
        private tb_PartnerItemEx _selectedPartnerItem;
        private tb_ItemEx _pendingItem;
        private tb_PartnerItemEx _pendingPartnerItem;

        [Header("아이템 강화")] 
        [SerializeField] private Text _itemEnhanceIdLabel;
        [SerializeField] private Text _itemEnhanceLvLabel;
        [SerializeField] private Slider _itemEnhanceLvSlider;
        [SerializeField] private Button _itemEnhanceSettingButton;
        [SerializeField] private Button _itemEnhanceListOpenButton;
        
        [Header("강화 아이템 리스트")]
        [SerializeField] private CanvasGroup _itemEnhanceListCanvasGroup;
        [SerializeField] private LoopScrollRect _itemEnhanceListScrollRect;
        [SerializeField] private Button _itemEnhanceListSelectedButton;
        [SerializeField] private Button _itemEnhanceListCloseButton;

        /// <summary>
        /// Rods and reels the player holds, minus default items, loaded in SetupPlayerCategory as
        /// the source for the enhance list.
        /// </summary>
        private ItemInfo[] _enhanceItems;

        private ItemInfo _selectedEnhanceItem;
        private ItemInfo _pendingEnhanceItem;

        /// <summary>
        /// Published after a successful bite cheat so that other subscribers receive the server
        /// response; this popup only sends it.
        /// </summary>
        public struct BiteCheatMessage
        {
            public CheatBitingFishService.ResponseContext ResponseContext;
        }
        
        /// <summary>
        /// Registers every listener once per component lifetime, and starts the bite panel with no
        /// fish so that the size slider and the bite button stay disabled until a fish is
        /// confirmed.
        /// </summary>
        private void Awake()
        {
            _closeButton.onClick.AddListener(() => { FlowNavigationHelper.Pop(this); });

            _biteFishIdListButton.onClick.AddListener(OnClickBiteFishList);
            _biteButton.onClick.AddListener(OnClickBite);
            
            _fishIdListSelectedButton.onClick.AddListener(OnClickFishIdListSelect);
            _fishIdListCloseButton.onClick.AddListener(OnClickFishIdListClose);
            
            _biteFishSizeSlider.onValueChanged.AddListener(OnValueChangedBiteFishSize);
            
            _playerSettingButton.onClick.AddListener(OnClickPlayerSetting);
            _partnerSettingButton.onClick.AddListener(OnClickPartnerSetting);
            
            _biteFishIdLabel.text = "선택한 물고기가 없다.";
            _biteFishSizeSlider.interactable = false;
            _biteButton.interactable = false;
            _selectedFishRecord = null;

            _itemIdLabel.text = "선택한 아이템이 없다.";
            _itemIdListOpenButton.onClick.AddListener(OnClickItemIdListOpen);
            _itemIdListSelectedButton.onClick.AddListener(OnClickItemIdListSelect);
            _itemIdListCloseButton.onClick.AddListener(OnClickItemIdListClose);
            _itemIdSettingButton.onClick.AddListener(OnClickItemIdSetting);

            _itemEnhanceIdLabel.text = "선택한 아이템이 없다.";
            _itemEnhanceListOpenButton.onClick.AddListener(OnClickItemEnhanceListOpen);
            _itemEnhanceListCloseButton.onClick.AddListener(OnClickItemEnhanceListClose);
            _itemEnhanceListSelectedButton.onClick.AddListener(OnClickItemEnhanceListSelect);
            _itemEnhanceSettingButton.onClick.AddListener(OnClickItemEnhanceSetting);
            // The label also stores the value: OnClickItemEnhanceSetting parses this text, not the
            // slider, to get the level it sends.
            _itemEnhanceLvSlider.onValueChanged.AddListener(x =>
            {
                _itemEnhanceLvLabel.text = x.ToString();
            });
        }

        private void OnClickFishIdListSelect()
        {
            // _pendingFishRecord is set only by the SelectedMessage subscription in
            // SetupBiteCategory; _selectedFishRecord takes it here, so it stays null until a list
            // row has published a selection.
            _selectedFishRecord = _pendingFishRecord;
            if (_selectedFishRecord == null)
            {
                _biteFishIdLabel.text = "선택한 물고기가 없다.";
                _biteFishSizeSlider.interactable = false;
                _biteButton.interactable = false;
                return;
            }
            
            _biteFishIdLabel.text = _selectedFishRecord.GetName();
            _biteFishSizeSlider.interactable = true;
            _biteButton.interactable = true;
            
            // Position 0 yields MinLength, so _selectedFishSize and its label match the newly
            // chosen fish before the slider is moved.
            OnValueChangedBiteFishSize(0.0f);
            OnClickFishIdListClose();
        }
        
        private void OnClickFishIdListClose()
        {
            // Raycasts are turned off only when the 0.2 s fade ends, so the list can still take
            // clicks while it fades out.
            _fishIdListCanvasGroup.DOFade(0.0f, 0.2f).OnComplete(() => { _fishIdListCanvasGroup.blocksRaycasts = false; });
        }

        private void OnClickBiteFishList()
        {
            // Raycasts turn on only after the fade-in completes, so clicks pass through the list
            // during its first 0.2 s.
            _fishIdListCanvasGroup.DOFade(1.0f, 0.2f).OnComplete(() => { _fishIdListCanvasGroup.blocksRaycasts = true; });
            // Each cell index maps directly to _fishes[idx], so totalCount has to match the array
            // length.
            _fishIdListScrollRect.totalCount = _fishes.Length;
            _fishIdListScrollRect.initializeCellFunc = (go, idx) =>
            {
                var unit = go.GetComponent<CheatFishIdListUnit>();
                unit.Setup(_fishes[idx]);
            };
        }
        
        /// <summary>
        /// Clears raycast blocking on all three list overlays and hides both panels before enabling
        /// one, so a reused popup keeps neither a list blocking input nor the previous category
        /// visible.
        /// </summary>
        public override void Show(BaseFrame.Parameters parameters)
        {
            base.Show(parameters);
            
            _fishIdListCanvasGroup.blocksRaycasts = false;
            _itemIdListCanvasGroup.blocksRaycasts = false;
            _itemEnhanceListCanvasGroup.blocksRaycasts = false;
            _biteCategoryObject.SetActive(false);
            _playerCategoryObject.SetActive(false);

            var category = parameters.GetValue<Category>("category");
            _selectedStageIndex = parameters.GetValueOrDefault("stage", -1);
            switch (category)
            {
                case Category.Bite:
                    SetupBiteCategory();
                    break;
                case Category.Player:
                    SetupPlayerCategory();
                    break;
            }
        }

        private void SetupBiteCategory()
        {
            _fishes = tb_Fish.Objects.ToArray();
            _fishIdListCanvasGroup.alpha = 0.0f;
            _fishIdListCanvasGroup.blocksRaycasts = false;
            
            // TakeUntilDisable ends this subscription when the popup is disabled, so a popup shown
            // again after that subscribes afresh.
            MessageBroker.Default.Receive<CheatFishIdListUnit.SelectedMessage>()
                .TakeUntilDisable(this)
                .Subscribe(msg =>
                {
                    _pendingFishRecord = msg.FishRecord;
                });
            
            _biteCategoryObject.SetActive(true);
        }
        
        /// <summary>
        /// Maps the slider value linearly onto the fish's length range and rounds the span part up:
        /// with MinLength 20 and MaxLength 50, value 0.5 gives 20 + 15 = 35 and 0.51 gives 20 +
        /// ceil(15.3) = 36. It reads _selectedFishRecord, and the slider is interactable only while
        /// a fish is confirmed.
        /// </summary>
        private void OnValueChangedBiteFishSize(float value)
        {
            var size = _selectedFishRecord.MinLength + Mathf.CeilToInt((_selectedFishRecord.MaxLength - _selectedFishRecord.MinLength) * value);
            // Shows the length converted by BF_Util.ConvertUnitFishSize with two decimals and the
            // current distance unit, while the stored size keeps the unconverted integer.
            _biteFishSizeLabel.text = $"{BF_Util.ConvertUnitFishSize(size):F2} {BF_Singleton<BF_DataManager>.Instance.distanceUnitType}";
            _selectedFishSize = size;
        }
        
        /// <summary>
        /// The bite button is enabled only while a fish is confirmed, so _selectedFishRecord and
        /// _selectedFishSize are set here.
        /// </summary>
        private void OnClickBite()
        {
            var service = CheatBitingFishService.Spawn();
            var req = service.Context;
            req.fish_index = _selectedFishRecord.Index;
            req.fish_size = _selectedFishSize;
            req.stage_idx = _selectedStageIndex;
            // The message is published and the popup closed only on success; no other outcome is
            // handled here.
            service.Request().OnSuccess(res =>
            {
                MessageBroker.Default.Publish(new BiteCheatMessage()
                {
                    ResponseContext = res
                });
                FlowNavigationHelper.Pop(this);
            });
        }

        /// <summary>
        /// Loads the item tables and the enhanceable items, subscribes to both list-selection
        /// streams, shows current values as placeholders and clears any earlier enhance selection.
        /// </summary>
        private void SetupPlayerCategory()
        {
            _items = tb_Item.Objects.ToArray();
            _partnerItems = tb_PartnerItem.Objects.ToArray();

            // Only Rod and Reel items pass, and the predicate also drops any item that
            // ItemData.IsDefaultItem reports for its type and index.
            _enhanceItems = GameIoc.InventoryViewModel.GetHaveItemList(new[] { BF_Enum.eItemType.Rod, BF_Enum.eItemType.Reel }, x => !ItemData.IsDefaultItem(x.itemType, x.itemIndex));
            
            MessageBroker.Default.Receive<CheatItemIdListUnit.SelectedMessage>()
                .TakeUntilDisable(this)
                .Subscribe(msg =>
                {
                    _pendingItem = msg.ItemRecord;
                    _pendingPartnerItem = msg.PartnerItemExRecord;
                });
            
            MessageBroker.Default.Receive<CheatEnhanceItemListUnit.SelectedMessage>()
                .TakeUntilDisable(this)
                .Subscribe(msg =>
                {
                    _pendingEnhanceItem = msg.Item;
                });
            
            _playerCategoryObject.SetActive(true);
            var playerData = BF_Singleton<BF_DataManager>.Instance.playerData;
            var myProfileViewModel = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();
            
            // Current values go into placeholders only, and the field text is not set here, so an
            // enabled toggle over an empty field fails int.TryParse and that value is not sent.
            SetPlaceHolder(_playerLvInputField, playerData.PlayerLevel.Value);
            SetPlaceHolder(_gradeLvInputField, myProfileViewModel.GetGradeLevel());
            SetPlaceHolder(_tierLvInputField, playerData.tier);
            
            // Amount fields start at "0", so an enabled amount toggle sends 0 unless another
            // number is typed.
            _hookAmountInputField.text = "0";
            _coinAmountInputField.text = "0";
            _coralAmountInputField.text = "0";
            _pearlAmountInputField.text = "0";
            _materialAmountInputField.text = "0";

            var partnerViewModel = GameIoc.PartnerViewModel;
            SetPlaceHolder(_partnerInputField, partnerViewModel.GetPartnerLevel());

            _playerToggle.isOn = true;

            _selectedEnhanceItem = null;
            _pendingEnhanceItem = null;
            // Enhance levels start at 1; the maximum is set per reinforce type when an item is
            // confirmed in OnClickItemEnhanceListSelect.
            _itemEnhanceLvSlider.minValue = 1.0f;
            _itemEnhanceLvSlider.interactable = false;
        }

        /// <summary>
        /// Builds one request from each field whose toggle is on and whose text parses as an int;
        /// this method writes no other fields. On success the returned player is handed to
        /// PlayerViewModel.UpdatePlayer and the popup closes.
        /// </summary>
        private void OnClickPlayerSetting()
        {
            var service = CheatService.Spawn();
            var req = service.Context;
            if (_playerLvToggle.isOn && int.TryParse(_playerLvInputField.text, out var playerLv))
            {
                req.level = playerLv;
            }

            if (_gradeLvToggle.isOn && int.TryParse(_gradeLvInputField.text, out var gradeLv))
            {
                req.grade = gradeLv;
            }

            if (_tierLvToggle.isOn && int.TryParse(_tierLvInputField.text, out var tierLv))
            {
                req.tier = tierLv;
            }

            if (_hookAmountToggle.isOn && int.TryParse(_hookAmountInputField.text, out var hookAmount))
            {
                req.hook = hookAmount;
            }

            if (_coinAmountToggle.isOn && int.TryParse(_coinAmountInputField.text, out var coinAmount))
            {
                req.coin = coinAmount;
            }

            if (_coralAmountToggle.isOn && int.TryParse(_coralAmountInputField.text, out var coralAmount))
            {
                req.coral = coralAmount;
            }

            if (_pearlAmountToggle.isOn && int.TryParse(_pearlAmountInputField.text, out var pearlAmount))
            {
                req.pearl = pearlAmount;
            }

            if (_materialAmountToggle.isOn && int.TryParse(_materialAmountInputField.text, out var materialAmount))
            {
                req.material = materialAmount;
            }

            service.Request().OnSuccess(res =>
            {
                GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                FlowNavigationHelper.Pop(this);
            });
        }

        private void OnClickPartnerSetting()
        {
            // Empty or non-integer input returns without sending any request.
            if (!int.TryParse(_partnerInputField.text, out var lv))
            {
                return;
            }
            var service = CheatPartnerLevelService.Spawn();
            var req = service.Context;
            req.change_lv = lv;
            service.Request().OnSuccess(res =>
            {
                GameIoc.PartnerViewModel.UpdatePartnerInfo(res.partner);
                FlowNavigationHelper.Pop(this);
            });
        }
        
        /// <summary>
        /// Mirrors OnClickFishIdListSelect for the combined item list, taking both pending fields
        /// from the last published row.
        /// </summary>
        private void OnClickItemIdListSelect()
        {
            _selectedItem = _pendingItem;
            _selectedPartnerItem = _pendingPartnerItem;
            if (_selectedItem == null && _selectedPartnerItem == null)
            {
                _itemIdLabel.text = "선택한 아이템이 없다.";
                _itemIdSettingButton.interactable = false;
                return;
            }

            _itemIdLabel.text = _selectedItem != null ? _selectedItem.GetName() : _selectedPartnerItem.GetName();
            _itemIdSettingButton.interactable = true;
            
            OnClickItemIdListClose();
        }
        
        private void OnClickItemIdListClose()
        {
            _itemIdListCanvasGroup.DOFade(0.0f, 0.2f).OnComplete(() => { _itemIdListCanvasGroup.blocksRaycasts = false; });
        }
        
        private void OnClickItemIdListOpen()
        {
            _itemIdListCanvasGroup.DOFade(1.0f, 0.2f).OnComplete(() => { _itemIdListCanvasGroup.blocksRaycasts = true; });
            // Partner items follow the regular items: with 100 items and 10 partner items,
            // totalCount is 110 and cell 103 shows _partnerItems[3].
            _itemIdListScrollRect.totalCount = _items.Length + _partnerItems.Length;
            _itemIdListScrollRect.initializeCellFunc = (go, idx) =>
            {
                var unit = go.GetComponent<CheatItemIdListUnit>();
                if (idx < _items.Length)
                {
                    unit.Setup(_items[idx]);
                }
                else
                {
                    unit.Setup(_partnerItems[idx - _items.Length]);
                }
            };
        }
        
        /// <summary>
        /// Sends the chosen item's Index together with the typed count. The success handler passes
        /// the response to the first non-null of item, partner_inven or supply_box, and pops the
        /// popup even when none of them is set.
        /// </summary>
        private void OnClickItemIdSetting()
        {
            if (_selectedItem == null && _selectedPartnerItem == null)
            {
                return;
            }

            if (!int.TryParse(_itemAmountInputField.text, out var amount))
            {
                return;
            }

            var service = CheatItemInsertService.Spawn();
            var req = service.Context;
            req.item_idx = _selectedItem != null ? _selectedItem.Index : _selectedPartnerItem.Index;
            req.item_count = amount;
            service.Request().OnSuccess(res =>
            {
                if (res.item != null)
                {
                    GameIoc.InventoryViewModel.AddItem(res.item);
                }
                else if (res.partner_inven != null)
                {
                    GameIoc.PartnerViewModel.AddItem(res.partner_inven);
                }
                else if(res.supply_box != null)
                {
                    GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>().AddSupplyBox(res.supply_box);
                }
                
                FlowNavigationHelper.Pop(this);
            });
        }
        
        /// <summary>
        /// Confirms the pending enhance item, looks up its name through tb_Item by itemIndex, and
        /// caps the level slider at the highest ReinforceLv among tb_ItemReinforce rows with the
        /// item's reinforceType.
        /// </summary>
        private void OnClickItemEnhanceListSelect()
        {
            _selectedEnhanceItem = _pendingEnhanceItem;
            if (_selectedEnhanceItem == null)
            {
                _itemEnhanceIdLabel.text = "선택한 아이템이 없다.";
                _itemEnhanceSettingButton.interactable = false;
                _itemEnhanceLvSlider.interactable = false;
                return;
            }
            
            var itemData = tb_Item.Manager.GetItemByIndex(_selectedEnhanceItem.itemIndex);
            _itemEnhanceIdLabel.text = itemData.GetName();
            _itemEnhanceSettingButton.interactable = true;
            _itemEnhanceLvSlider.interactable = true;
            _itemEnhanceLvSlider.maxValue = tb_ItemReinforce.Objects.Where(x => x.ReinforceType == _selectedEnhanceItem.reinforceType).Max(x => x.ReinforceLv);
            OnClickItemEnhanceListClose();
        }
        
        private void OnClickItemEnhanceListClose()
        {
            _itemEnhanceListCanvasGroup.DOFade(0.0f, 0.2f).OnComplete(() => { _itemEnhanceListCanvasGroup.blocksRaycasts = false; });
        }
        
        private void OnClickItemEnhanceListOpen()
        {
            _itemEnhanceListCanvasGroup.DOFade(1.0f, 0.2f).OnComplete(() => { _itemEnhanceListCanvasGroup.blocksRaycasts = true; });
            // Each cell shows _enhanceItems[idx], the list fixed when SetupPlayerCategory last
            // ran.
            _itemEnhanceListScrollRect.totalCount = _enhanceItems.Length;
            _itemEnhanceListScrollRect.initializeCellFunc = (go, idx) =>
            {
                var unit = go.GetComponent<CheatEnhanceItemListUnit>();
                unit.Setup(_enhanceItems[idx]);
            };
        }
        
        private void OnClickItemEnhanceSetting()
        {
            // The level comes from the label text written by the slider listener; with no
            // confirmed item, or text that is not an integer, nothing is sent.
            if (_selectedEnhanceItem == null || !int.TryParse(_itemEnhanceLvLabel.text, out var itemEnhanceLv))
            {
                return;
            }

            var service = CheatItemReinForceService.Spawn();
            var req = service.Context;
            // The server is addressed by the item's itemUId, not its table itemIndex.
            req.user_item_idx = _selectedEnhanceItem.itemUId;
            req.reinforce_count = itemEnhanceLv;
            service.Request().OnSuccess(res => {
                // Writes the new level into the selected ItemInfo instance, and does so only after
                // the server has accepted the request.
                _selectedEnhanceItem.reinforceCount = itemEnhanceLv;
                FlowNavigationHelper.Pop(this);
            });
        }

        /// <summary>
        /// Casts the placeholder graphic to Text and writes the current value into it, leaving the
        /// input's own text unchanged.
        /// </summary>
        private void SetPlaceHolder(InputField inputField, int value)
        {
            var text = inputField.placeholder as Text;
            text.text = $"현재 {value}";
        }
    }
}
