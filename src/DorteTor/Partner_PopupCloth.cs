/*
 * Runs a partner's costume popup with two rooms, Style and Accessories, each split into category
 * tabs. Show calls Init, which resets the view state and builds the Style room's All list. Each
 * tab handler sets the room and category and then rebuilds a pooled item list from the view
 * model's costume query. Picking an item previews it by publishing costume and animation messages
 * to the 3D view and recording the previewed index per item type. The revert button and closing
 * the popup publish each type's equipped index again. Equipping goes through a server request
 * coroutine that republishes and rebuilds only on success.
 */
using static BaseFrame.BF_Enum;
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

namespace DorteTor
{
    public class Partner_PopupCloth : ViewController
    {
        /// <summary>
        /// One left-side slot: a check marker shown when its category is active, and an icon
        /// showing the equipped or previewed item. Style slots are 0 Hair and 1 Clothes. Accessory
        /// slots are 0 Head, 1 Face, 2 UpperBody and 3 Arm, as fixed by the type arrays in Init and
        /// the icon switch in SelectPreviewCostume.
        /// </summary>
        [System.Serializable]
        public class LeftCategotyIcon
        {
            public GameObject _CheckIconImg;
            public AtlasImage _ItemIconImg;
        }

        /// <summary>
        /// Decides which left-anchor array gets check markers and which item types the All category
        /// covers.
        /// </summary>
        public enum ClothRoomType
        {
            Style,
            Accessories
        }

        /// <summary>
        /// Category filter for the list. All covers every item type of the current room; each other
        /// value maps to exactly one PartnerItemType in SetPartenrClothItem.
        /// </summary>
        public enum PartnerClothType
        {
            All,
            Cloth,
            Hair,
            accHead,
            accFace,
            accUpperBody,
            accArm
        }

        [Header("INTERACTION OBJECT")]
        [SerializeField] private GameObject _preViewObj;
        [SerializeField] private Button _preViewBtn;

        [SerializeField] private DOTweenAnimation _bottomGroupTween;
        [SerializeField] private Button _slideBtn;
        [SerializeField] private Transform _slideIcon;
        [SerializeField] private Button _clothRoomAllviewBnt;
        [SerializeField] private Image _clothRoomAllviewImg;
        /// <summary>
        /// Supplies list rows; rows sit under _clothContent while in use and return under the
        /// pool's own transform on despawn.
        /// </summary>
        [SerializeField] private SpawnPool _clothPool;
        [SerializeField] private RectTransform _clothContent;
        [SerializeField] private GameObject _clothPrefeb;
        [SerializeField] private RectTransform _bottomGroupObj;
        [SerializeField] private Button _closeBtn;

        [Header("TOGGLE")]
        [SerializeField] private Toggle _styleAllViewToggle;
        [SerializeField] private Toggle _accessoryAllViewTabToggle;
        [SerializeField] private Toggle _clothToggle;
        [SerializeField] private Toggle _hairTabToggle;
        [SerializeField] private Toggle _headTabToggle;
        [SerializeField] private Toggle _faceTabToggle;
        [SerializeField] private Toggle _uppperBodyTabToggle;
        [SerializeField] private Toggle _armToggle;

        [Header("LeftAnchor")]
        [SerializeField] private LeftCategotyIcon[] _styleLeftAnchor;
        [SerializeField] private LeftCategotyIcon[] _accessoryLeftAnchor;

        private PartnerViewModel _partnerVm;
        /// <summary>
        /// Which way the bottom group last slid; true after SlideIn, false after SlideOut.
        /// </summary>
        private bool _isSliderPosDown;
        /// <summary>
        /// Blocks further slider presses while set; only ResultSlider clears it.
        /// </summary>
        private bool _isBottomSlideActive;
        /// <summary>
        /// Costume descriptions behind the rows currently spawned, replaced on every rebuild.
        /// </summary>
        private PartnerCostumeDesc[] _costumeDescList;
        private ClothRoomType _currentClothRommT;
        private PartnerClothType _currentClothType;
        private PartnerItemType _selectClothType;
        private int _selectIndex;
        /// <summary>
        /// The one row whose selection PreviousSelectActive cancels when another row is picked;
        /// cleared on every rebuild because its row may have been despawned.
        /// </summary>
        PartnerClothItemListUnit _previousSelectObj;
        /// <summary>
        /// At most one entry per item type, holding the previewed index and the row that made the
        /// preview. Emptied by Init, the revert button and closing.
        /// </summary>
        private Dictionary<PartnerItemType, Tuple<int, PartnerClothItemListUnit>> _previousPreviewSavedDic; // Item1 : ItemIndex / Item2 : ItemPrefeb
        /// <summary>
        /// Flag passed as the second argument of every GetCostumes call; toggled by the all-view
        /// button and reset to false by Init.
        /// </summary>
        private bool _isAllItemView;

        /// <summary>
        /// Layout positions captured in Awake, before any slide, so each Show can restore them.
        /// </summary>
        Vector2 _defaultBottomPos;
        Vector2 _defaultContentPos;

        /// <summary>
        /// Runs once per instance, so listeners are added only once, while Init repeats on every
        /// Show.
        /// </summary>
        void Awake()
        {
            _closeBtn.onClick.AddListener(ButtonClose);
            _preViewBtn.onClick.AddListener(ButtonSelectItemPreViewRevert);
            _clothRoomAllviewBnt.onClick.AddListener(ButtonClothRoomTypeAllItemView);
            _slideBtn.onClick.AddListener(ButtonBottomSlider);

            _defaultBottomPos = _bottomGroupObj.anchoredPosition;
            _defaultContentPos = _clothContent.anchoredPosition;
            _previousPreviewSavedDic = new Dictionary<PartnerItemType, Tuple<int, PartnerClothItemListUnit>>();
        }

        public override void Show(Parameters parameters)
        {
            // The base class runs first, then the popup state is reset for this opening.
            base.Show(parameters);
            Init();
        }

        private void Init()
        {
            // Fetches the view model again on each Show rather than caching it from Awake.
            _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();
            _isAllItemView = false;

            _preViewObj.SetActive(_isAllItemView);
            _clothRoomAllviewImg.gameObject.SetActive(_isAllItemView);
            _preViewObj.SetActive(false);

            _previousSelectObj = null;

            // Previews from an earlier opening must not be re-marked on the new list.
            _previousPreviewSavedDic.Clear();

            _currentClothRommT = ClothRoomType.Style;
            _currentClothType = PartnerClothType.All;

            _bottomGroupObj.anchoredPosition = _defaultBottomPos;
            // Resets the slider arrow to its up rotation together with the bottom group position.
            _slideIcon.localRotation = Quaternion.Euler(0f, 0f, 0f);
            _clothContent.anchoredPosition = _defaultContentPos;


            // Turns on only the Style All toggle and clears the rest; the list itself is built by
            // the direct call that follows.
            SetManualOperationToggle(true, false);

            ButtonStyleAllItemView(true);

            // The order here fixes the slot mapping: Hair goes to style slot 0 and Clothes to slot
            // 1.
            var styleClothList = new PartnerItemType[2] {PartnerItemType.Hair, PartnerItemType.Clothes };
            SetLeftAnchorStyleTypeTexture(styleClothList);

            // Accessory slots follow this order: Head 0, Face 1, UpperBody 2, Arm 3.
            var accessoryList = new PartnerItemType[4] { PartnerItemType.AccHead, PartnerItemType.AccFace, PartnerItemType.AccUpperBody, PartnerItemType.AccArm };
            SetLeftAnchorAcceTypeTexture(accessoryList);
        }

        /// <summary>
        /// Rebuilds the item list for the current room and category. It despawns all rows, queries
        /// the view model with the types that category covers, and spawns one row per returned
        /// description. It then re-marks rows that match a preview saved earlier.
        /// </summary>
        private void SetPartenrClothItem()
        {
            // Cleared before despawning so no later PreviousSelectActive call touches a row that
            // has gone back to the pool.
            _previousSelectObj = null;
            ClothItemDeSpawnPool();

            // Example: Accessories with All queries all four accessory types, while accFace
            // queries only AccFace whatever the room.
            switch (_currentClothType)
            {
                case PartnerClothType.All:

                    switch (_currentClothRommT)
                    {
                        case ClothRoomType.Style:
                            PartnerItemType[] styleArray = { PartnerItemType.Clothes, PartnerItemType.Hair };
                            _costumeDescList = _partnerVm.GetCostumes(styleArray, _isAllItemView);

                            break;

                        case ClothRoomType.Accessories:
                            PartnerItemType[] acceArray = { PartnerItemType.AccHead, PartnerItemType.AccFace, PartnerItemType.AccUpperBody, PartnerItemType.AccArm };
                            _costumeDescList = _partnerVm.GetCostumes(acceArray, _isAllItemView);

                            break;
                    }
                    break;


                case PartnerClothType.Cloth:
                    PartnerItemType[] clothsArray = { PartnerItemType.Clothes };
                    _costumeDescList = _partnerVm.GetCostumes(clothsArray, _isAllItemView);
                    break;


                case PartnerClothType.Hair:
                    PartnerItemType[] hairArray = { PartnerItemType.Hair };
                    _costumeDescList = _partnerVm.GetCostumes(hairArray, _isAllItemView);

                    break;


                case PartnerClothType.accHead:
                    PartnerItemType[] accHeadArray = { PartnerItemType.AccHead };
                    _costumeDescList = _partnerVm.GetCostumes(accHeadArray, _isAllItemView);

                    break;


                case PartnerClothType.accFace:
                    PartnerItemType[] accFaceArray = { PartnerItemType.AccFace };
                    _costumeDescList = _partnerVm.GetCostumes(accFaceArray, _isAllItemView);

                    break;


                case PartnerClothType.accUpperBody:
                    PartnerItemType[] accuUpperBodyArray = { PartnerItemType.AccUpperBody };
                    _costumeDescList = _partnerVm.GetCostumes(accuUpperBodyArray, _isAllItemView);

                    break;


                case PartnerClothType.accArm:
                    PartnerItemType[] accArmArray = { PartnerItemType.AccArm };
                    _costumeDescList = _partnerVm.GetCostumes(accArmArray, _isAllItemView);
                    break;
            }

            // One pooled row per description, in the order GetCostumes returned them; an empty
            // result leaves the list empty.
            for (var i = 0; i < _costumeDescList.Length; i++)
            {
                var clothItemList = _clothPool.Spawn(_clothPrefeb, _clothContent);
                clothItemList.gameObject.SetActive(true);
                // Zeroes local Z after parenting under the content.
                clothItemList.SetLocalPositionZ(0f);

                var clothUnit = clothItemList.GetComponent<PartnerClothItemListUnit>();
                clothUnit.SetInfo(_costumeDescList[i].ItemType, _costumeDescList[i].Item.Index, _costumeDescList[i].Item.ResourceId, _costumeDescList[i].IsEquip, _costumeDescList[i].Unlocked);
                // A reused pooled row could still carry an earlier selection state; this is the
                // same call PreviousSelectActive makes on a deselected row.
                clothUnit.SetPreviousSelectCancelObj();
            }

            // With no saved previews there is nothing to re-mark.
            if (_previousPreviewSavedDic.Count <= 0)
                return;

            SetPreviewRevertCosutumeList();
        }


        /// <summary>
        /// Sets style slot i to the sprite of the selected partner's equipped item of
        /// partnerItems[i]. The caller's order therefore decides which slot shows which type.
        /// </summary>
        public void SetLeftAnchorStyleTypeTexture(PartnerItemType[] partnerItems) // Style
        {
            for (var i = 0; i < partnerItems.Length; i++)
            {
                var currentIndex = _partnerVm.GetEquipCostumeIndex(partnerItems[i], _partnerVm.GetSelectedPartner().PartnerIndex);
                _styleLeftAnchor[i]._ItemIconImg.spriteName = ResourceHelper.PartnerItemSpriteName(currentIndex);
            }
        }

        /// <summary>
        /// Same as the style version, but for the accessory slots; partnerItems must not be longer
        /// than _accessoryLeftAnchor.
        /// </summary>
        public void SetLeftAnchorAcceTypeTexture(PartnerItemType[] partnerItems) // Acce
        {
            for (var i = 0; i < partnerItems.Length; i++)
            {
                var currentIndex = _partnerVm.GetEquipCostumeIndex(partnerItems[i], _partnerVm.GetSelectedPartner().PartnerIndex);
                _accessoryLeftAnchor[i]._ItemIconImg.spriteName = ResourceHelper.PartnerItemSpriteName(currentIndex);
            }
        }

        /// <summary>
        /// Updates check markers from the current room and category. For All, every slot of the
        /// current room is checked and leftAnchorIndex is ignored; otherwise only slot
        /// leftAnchorIndex is checked. The other room's slots are always cleared. Example:
        /// Accessories with accUpperBody and index 2 checks accessory slot 2 only.
        /// </summary>
        private void SetLeftAnchorCheckObjOnOff(int leftAnchorIndex)
        {
            switch(_currentClothRommT)
            {
                case ClothRoomType.Style:

                    switch (_currentClothType)
                    {
                        case PartnerClothType.All:
                            for (var i = 0; i < _styleLeftAnchor.Length; i++)
                            {
                                _styleLeftAnchor[i]._CheckIconImg.SetActive(true);
                            }

                            for (var i = 0; i < _accessoryLeftAnchor.Length; i++)
                            {
                                _accessoryLeftAnchor[i]._CheckIconImg.SetActive(false);
                            }

                            break;

                        case PartnerClothType.Cloth:
                        case PartnerClothType.Hair:
                        case PartnerClothType.accHead:
                        case PartnerClothType.accFace:
                        case PartnerClothType.accUpperBody:
                        case PartnerClothType.accArm:

                            for (var i = 0; i < _styleLeftAnchor.Length; i++)
                            {
                                if (leftAnchorIndex == i)
                                {
                                    _styleLeftAnchor[i]._CheckIconImg.SetActive(true);
                                }
                                else
                                {
                                    _styleLeftAnchor[i]._CheckIconImg.SetActive(false);
                                }
                            }

                            for (var i = 0; i < _accessoryLeftAnchor.Length; i++)
                            {
                                _accessoryLeftAnchor[i]._CheckIconImg.SetActive(false);
                            }
                            break;
                    }
                    break;

                case ClothRoomType.Accessories:

                    switch (_currentClothType)
                    {
                        case PartnerClothType.All:

                            for (var i = 0; i < _styleLeftAnchor.Length; i++)
                            {
                                _styleLeftAnchor[i]._CheckIconImg.SetActive(false);
                            }

                            for (var i = 0; i < _accessoryLeftAnchor.Length; i++)
                            {
                                _accessoryLeftAnchor[i]._CheckIconImg.SetActive(true);
                            }

                            break;

                        case PartnerClothType.Cloth:
                        case PartnerClothType.Hair:
                        case PartnerClothType.accHead:
                        case PartnerClothType.accFace:
                        case PartnerClothType.accUpperBody:
                        case PartnerClothType.accArm:

                            for (var i = 0; i < _accessoryLeftAnchor.Length; i++)
                            {
                                if (leftAnchorIndex == i)
                                {
                                    _accessoryLeftAnchor[i]._CheckIconImg.SetActive(true);
                                }
                                else
                                {
                                    _accessoryLeftAnchor[i]._CheckIconImg.SetActive(false);
                                }
                            }

                            for (var i = 0; i < _styleLeftAnchor.Length; i++)
                            {
                                _styleLeftAnchor[i]._CheckIconImg.SetActive(false);
                            }

                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the two All toggles as given and turns every category toggle off.
        /// </summary>
        private void SetManualOperationToggle(bool style, bool acce)
        {
            _styleAllViewToggle.isOn = style;
            _accessoryAllViewTabToggle.isOn = acce;
            _clothToggle.isOn = false;
            _hairTabToggle.isOn = false;
            _headTabToggle.isOn = false;
            _faceTabToggle.isOn = false;
            _uppperBodyTabToggle.isOn = false;
            _armToggle.isOn = false;
        }

        /// <summary>
        /// Despawn moves each row under the pool's transform, which shrinks childCount. The
        /// children are therefore copied into a list first; despawning while indexing the live
        /// children would skip rows.
        /// </summary>
        private void ClothItemDeSpawnPool()
        {
            var palys = new List<Transform>(_clothContent.childCount);
            for (var i = 0; i < _clothContent.childCount; ++i)
            {
                palys.Add(_clothContent.GetChild(i));
            }
            foreach (var replayItemRoot in palys)
            {
                _clothPool.Despawn(replayItemRoot, _clothPool.transform);
            }
        }

        /// <summary>
        /// Toggle handler that acts only when its toggle turns on, so the off event from the
        /// previously active toggle does nothing. Style slot 1 is the Clothes slot.
        /// </summary>
        public void ButtonBottomCloth(bool active) // Cloth 
        {
            if (active)
            {
                _currentClothRommT = ClothRoomType.Style;
                _currentClothType = PartnerClothType.Cloth;

                SetPartenrClothItem();
                SetLeftAnchorCheckObjOnOff(1);
            }
        }

        /// <summary>
        /// Checks style slot 0, the Hair slot.
        /// </summary>
        public void ButtonBottomHair(bool active) // Hair 
        {
            if (active)
            {
                _currentClothRommT = ClothRoomType.Style;
                _currentClothType = PartnerClothType.Hair;

                SetPartenrClothItem();
                SetLeftAnchorCheckObjOnOff(0);
            }
        }

        /// <summary>
        /// Checks accessory slot 0, the head slot.
        /// </summary>
        public void ButtonBottomAccHead(bool active) // AccHead 
        {
            if (active)
            {
                _currentClothRommT = ClothRoomType.Accessories;
                _currentClothType = PartnerClothType.accHead;

                SetPartenrClothItem();
                SetLeftAnchorCheckObjOnOff(0);
            }
        }

        /// <summary>
        /// Checks accessory slot 1, the face slot.
        /// </summary>
        public void ButtonBottomAccFace(bool active) // AccFace 
        {
            if (active)
            {
                _currentClothRommT = ClothRoomType.Accessories;
                _currentClothType = PartnerClothType.accFace;

                SetPartenrClothItem();
                SetLeftAnchorCheckObjOnOff(1);
            }
        }

        /// <summary>
        /// Checks accessory slot 2, the upper body slot.
        /// </summary>
        public void ButtonBottomAccUpperBody(bool active) // AccUpperBody 
        {
            if (active)
            {
                _currentClothRommT = ClothRoomType.Accessories;
                _currentClothType = PartnerClothType.accUpperBody;

                SetPartenrClothItem();
                SetLeftAnchorCheckObjOnOff(2);
            }
        }

        /// <summary>
        /// Checks accessory slot 3, the arm slot.
        /// </summary>
        public void ButtonBottomAccArm(bool active) // AccArm 
        {
            if (active)
            {
                _currentClothRommT = ClothRoomType.Accessories;
                _currentClothType = PartnerClothType.accArm;

                SetPartenrClothItem();
                SetLeftAnchorCheckObjOnOff(3);
            }
        }

        /// <summary>
        /// Index 0 is passed, but SetLeftAnchorCheckObjOnOff ignores it for All and checks every
        /// style slot.
        /// </summary>
        public void ButtonStyleAllItemView(bool active) // Style AllItemView
        {
            if (active)
            {
                _currentClothRommT = ClothRoomType.Style;
                _currentClothType = PartnerClothType.All;

                SetPartenrClothItem();
                SetLeftAnchorCheckObjOnOff(0);
            }
        }

        /// <summary>
        /// Same as the style All handler, but for the Accessories room.
        /// </summary>
        public void ButtonAccessoryAllItemView(bool active) // Accessory AllItemView
        {
            if (active)
            {
                _currentClothRommT = ClothRoomType.Accessories;
                _currentClothType = PartnerClothType.All;

                SetPartenrClothItem();
                SetLeftAnchorCheckObjOnOff(0);
            }
        }

        /// <summary>
        /// Flips the flag passed to GetCostumes and rebuilds the list; room, category and saved
        /// previews stay as they are.
        /// </summary>
        public void ButtonClothRoomTypeAllItemView() // AllItemView Btn
        {
            _isAllItemView = !_isAllItemView;
            _clothRoomAllviewImg.gameObject.SetActive(_isAllItemView);
            SetPartenrClothItem();
        }

        /// <summary>
        /// Two-state toggle. A press starts SlideIn or SlideOut only when no slide is in progress,
        /// and sets the busy flag. Presses while busy fall through both branches and are ignored
        /// until ResultSlider clears the flag.
        /// </summary>
        public void ButtonBottomSlider() // Cloth Scroll Slider Btn
        {
            if (!_isSliderPosDown && !_isBottomSlideActive)
            {
                _isSliderPosDown = true;
                _isBottomSlideActive = true;
                _bottomGroupTween.DORestartById("SlideIn");
                _slideIcon.DOLocalRotateQuaternion(Quaternion.Euler(0f, 0f, -180f), 0.1f);
            }
            else if (_isSliderPosDown && !_isBottomSlideActive)
            {
                _isSliderPosDown = false;
                _isBottomSlideActive = true;
                _bottomGroupTween.DORestartById("SlideOut");
                _slideIcon.DOLocalRotateQuaternion(Quaternion.Euler(0f, 0f, 0f), 0.1f);
            }
        }

        /// <summary>
        /// Clears the busy flag so ButtonBottomSlider can start the next slide.
        /// </summary>
        public void ResultSlider()
        {
            _isBottomSlideActive = false;
        }

        /// <summary>
        /// Keeps a single selected row. The row selected before gets SetPreviousSelectCancelObj,
        /// and the given row becomes the new one; a null argument just clears the slot.
        /// </summary>
        public void PreviousSelectActive(PartnerClothItemListUnit previousSelectObj)
        {
            if (_previousSelectObj != null)
            {
                _previousSelectObj.SetPreviousSelectCancelObj();
            }

            _previousSelectObj = previousSelectObj;
        }

        /// <summary>
        /// Previews an item without equipping it. It records the index and row for the item's type,
        /// tells the 3D view to change costume and animation, plays a sound and updates the
        /// matching left slot icon. Finally it shows the preview object so the preview can be
        /// reverted.
        /// </summary>
        public void SelectPreviewCostume(PartnerItemType type, int index, PartnerClothItemListUnit previewRevertObj)
        {
            // 1. Current Preview Save
            if (_previousPreviewSavedDic.ContainsKey(type))
            {
                // When another index of the same type was previewed, that earlier row gets
                // SetPreviewRevert before its entry is replaced. The same index only swaps in the
                // new row reference.
                if (_previousPreviewSavedDic[type].Item1 != index)
                {
                    _previousPreviewSavedDic[type].Item2.SetPreviewRevert();

                    _previousPreviewSavedDic.Remove(type);
                    _previousPreviewSavedDic.Add(type, new Tuple<int, PartnerClothItemListUnit>(index, previewRevertObj));
                }
                else
                {
                    _previousPreviewSavedDic.Remove(type);
                    _previousPreviewSavedDic.Add(type, new Tuple<int, PartnerClothItemListUnit>(index, previewRevertObj));
                }
            }
            else
            {
                _previousPreviewSavedDic.Add(type, new Tuple<int, PartnerClothItemListUnit>(index, previewRevertObj));
            }


            // 2. Preview Changed Item
            MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeCostumeMessage()
            {
                ItemType = type,
                ItemIndex = index
            });


            var changeCloth = string.Empty;
            // Each branch publishes a type-specific change animation and plays a sound whose name
            // comes from a format string and the selected partner's index.
            switch (type)
            {
                case PartnerItemType.Clothes:
                    MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage()
                    {
                        AniValue = eNpcAniValue.style_change
                    });

                    var clothPartsName = "VC_Cloth_{0}";
                    PlayPartnerPartsChangeSound(clothPartsName);
                    break;

                case PartnerItemType.AccHead:
                case PartnerItemType.AccFace:
                case PartnerItemType.AccUpperBody:
                case PartnerItemType.AccArm:
                    MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage()
                    {
                        AniValue = eNpcAniValue.accessory_change
                    });

                    var hairPartsName = "VC_Hair_{0}";
                    PlayPartnerPartsChangeSound(hairPartsName);
                    break;

                case PartnerItemType.Hair:
                    MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage()
                    {
                        AniValue = eNpcAniValue.hair_change
                    });

                    var acceesoryPartsName = "VC_Accessory_{0}";
                    PlayPartnerPartsChangeSound(acceesoryPartsName);
                    break;
            }

            // Writes the previewed item's sprite into its slot, using the same slot order as Init.
            switch(type)
            {
                case PartnerItemType.Hair:
                    _styleLeftAnchor[0]._ItemIconImg.spriteName = ResourceHelper.PartnerItemSpriteName(index);
                    break;

                case PartnerItemType.Clothes:
                    _styleLeftAnchor[1]._ItemIconImg.spriteName = ResourceHelper.PartnerItemSpriteName(index);
                    break;

                case PartnerItemType.AccHead:
                    _accessoryLeftAnchor[0]._ItemIconImg.spriteName = ResourceHelper.PartnerItemSpriteName(index);
                    break;

                case PartnerItemType.AccFace:
                    _accessoryLeftAnchor[1]._ItemIconImg.spriteName = ResourceHelper.PartnerItemSpriteName(index);
                    break;

                case PartnerItemType.AccUpperBody:
                    _accessoryLeftAnchor[2]._ItemIconImg.spriteName = ResourceHelper.PartnerItemSpriteName(index);
                    break;

                case PartnerItemType.AccArm:
                    _accessoryLeftAnchor[3]._ItemIconImg.spriteName = ResourceHelper.PartnerItemSpriteName(index);
                    break;
            }

            _preViewObj.SetActive(true);
        }

        /// <summary>
        /// Builds the sound name from the format string and the partner index. For example,
        /// "VC_Cloth_{0}" with partner index 3 gives "VC_Cloth_3". The name must match an eSound
        /// member exactly, or Enum.Parse throws and no sound plays.
        /// </summary>
        private void PlayPartnerPartsChangeSound(string partsName)
        {
            var currentPartnerIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;
            var partsSoundNmae = string.Format(partsName, currentPartnerIndex);
            var eSound = (BF_Enum.eSound)System.Enum.Parse(typeof(BF_Enum.eSound), partsSoundNmae);
            BF_Sound.Instance.PlayEffect(eSound);
        }

        /// <summary>
        /// Runs after a rebuild. Each row whose type and index match a saved preview replaces the
        /// saved row reference with itself, since the earlier row was despawned. It then gets
        /// SetPreviewRevert, and rows with other indexes are left alone.
        /// </summary>
        public void SetPreviewRevertCosutumeList()
        {
            _previousSelectObj = null;

            for (var i = 0; i < _clothContent.childCount; i++)
            {
                var item = _clothContent.GetChild(i).GetComponent<PartnerClothItemListUnit>();
                if (_previousPreviewSavedDic.ContainsKey(item.Type))
                {
                    if (_previousPreviewSavedDic[item.Type].Item1 == item.ItemIndex)
                    {
                        if (_previousPreviewSavedDic.ContainsKey(item.Type))
                        {
                            _previousPreviewSavedDic.Remove(item.Type);
                            _previousPreviewSavedDic.Add(item.Type, new Tuple<int, PartnerClothItemListUnit>(item.ItemIndex, item));
                        }

                        item.SetPreviewRevert();
                    }
                }
            }
        }

        /// <summary>
        /// The equipped items are republished before the dictionary is cleared and the list
        /// rebuilt, so the rebuild re-marks no row.
        /// </summary>
        public void ButtonSelectItemPreViewRevert() // Preview Revert Btn
        {
            SetRevertCustomeCoustume();

            _preViewObj.SetActive(false);
            _previousPreviewSavedDic.Clear();
            SetPartenrClothItem();
        }

        /// <summary>
        /// Publishes the equipped index for all six item types, putting the 3D partner back in its
        /// equipped outfit. It then resets every slot icon to the equipped sprites and leaves saved
        /// previews for the caller to clear.
        /// </summary>
        public void SetRevertCustomeCoustume()
        {
            var itemTypeList = new PartnerItemType[] { PartnerItemType.Clothes, PartnerItemType.Hair,
                                                        PartnerItemType.AccHead, PartnerItemType.AccFace, PartnerItemType.AccUpperBody, PartnerItemType.AccArm };

            foreach (var type in itemTypeList)
            {
                var equipIndex = _partnerVm.GetEquipCostumeIndex(type, _partnerVm.GetSelectedPartner().PartnerIndex);
                MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeCostumeMessage()
                {
                    ItemType = type,
                    ItemIndex = equipIndex
                });
            };

            PartnerItemType[] styleClothList = { PartnerItemType.Hair, PartnerItemType.Clothes };
            SetLeftAnchorStyleTypeTexture(styleClothList);

            PartnerItemType[] accesorryList = { PartnerItemType.AccHead, PartnerItemType.AccFace, PartnerItemType.AccUpperBody, PartnerItemType.AccArm };
            SetLeftAnchorAcceTypeTexture(accesorryList);
        }

        /// <summary>
        /// Stores the request in fields that the coroutine reads, then starts it.
        /// </summary>
        public void ChangeCoustume(PartnerItemType type, int index)
        {
            _selectClothType = type;
            _selectIndex = index;

            StartCoroutine(RecieveResultChangeCostume());
        }

        private IEnumerator RecieveResultChangeCostume()
        {
            // Sends the equip request and waits for the response before touching the view.
            WaitForResponse waitFor = _partnerVm.RequestChnageCostume(_selectIndex, _selectClothType);

            yield return waitFor;

            // On failure nothing changes. On success the 3D view gets the new item and the list is
            // rebuilt, and saved previews are kept and re-marked.
            if (waitFor.IsSuccess())
            {
                MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeCostumeMessage()
                {
                    ItemType = _selectClothType,
                    ItemIndex = _selectIndex
                });

                SetPartenrClothItem();
            }
        }

        /// <summary>
        /// Returns the partner to its idle animation and publishes ActivePartnerMainInteraction
        /// with the listed flags. It then restores the equipped outfit, drops all previews and pops
        /// this view from the navigation flow.
        /// </summary>
        public void ButtonClose() // Close Btn
        {
            MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage()
            {
                AniValue = eNpcAniValue.stand_basic_loop
            });

            MessageBroker.Default.Publish(new ActivePartnerMainInteraction()
            {
                isPartnerClick = true,
                isMainmenu = true,
                isPartnerbowl = true,
                isPartnerOtion = false,
                isPullView = true,
                isInfo = true
            });

            // The outfit is restored before the pop, so a preview never outlives the popup.
            SetRevertCustomeCoustume();
            _previousPreviewSavedDic.Clear();
            FlowNavigationHelper.Pop(this);
        }

        /// <summary>
        /// Back key takes the same path as the close button, including the outfit revert.
        /// </summary>
        public override void OnBackKey()
        {
            ButtonClose();
        }
    }
}
