/*
 * Drives the fish tank list screen. Show picks the representative tank and spawns its pooled
 * background under the SchoolController. SetupFishTankListView builds one list unit for each tank,
 * with open tanks first. Units talk back through MessageBroker messages: buying opens a purchase
 * popup that rebuilds the list when it succeeds, and a represent request updates the view model
 * and refreshes every unit. Selecting a unit with EnterFishTank swaps the background and announces
 * the new background plane. The two sell buttons collect the tank's unlocked fish and publish a
 * SellFishMessage with their count and sale proceeds. Show must run before any list or background
 * work, because it sets up _fishTankViewModel and _schoolController.
 */
using System.Collections.Generic;
using System.Linq;
using BaseFrame;

using DorteTor.Data;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class FishTank_FishTankListViewController : MonoBehaviour
    {
        [SerializeField]
        private GameObject _content;

        [SerializeField]
        private GameObject _listUnitPrefeb;

        [SerializeField]
        private Text _fishTankNameLabel;

        [SerializeField]
        private Text _fishCountLabel;

        [SerializeField]
        private Button _sellMaxGrowthFishButton;

        [SerializeField]
        private Button _sellAllFishButton;

        /// <summary>
        /// Holds the tanks in display order. The list position of each unit indexes into this list,
        /// not the tank's own index.
        /// </summary>
        private List<FishTankInfo> listItemFishTank;

        private List<FishTankListUnit> _listFishTankListUnit;

        private tb_FishTank tbFishTank;

        private Transform _backgroundInst;

        private SchoolController _schoolController;

        public SchoolController SchoolController => _schoolController;
    
        public tb_FishTank SelectedFishTank => tbFishTank;

        private FishTankInfo _fishTankInfo;

        public FishTankInfo SelectedFishTankInfo
        {
            get { return _fishTankInfo; }
            set { _fishTankInfo = value; }
        }
		
        /// <summary>
        /// Holds the tank's own index (FishTankInfo.index), which can differ from its position in
        /// the sorted list.
        /// </summary>
        [HideInInspector]
        //UI 리스트에서 사용하기 위한 탱크 인덱스
        public int selectFishTankIndex;

        /// <summary>
        /// Holds the selected unit's position in the sorted list, which is also its position in
        /// _listFishTankListUnit.
        /// </summary>
        [HideInInspector]
        //UI 리스트에서 사용하기 위한 탱크 인덱스
        public int selectFishTankListIndex;

        private FishTankViewModel _fishTankViewModel;
		
        

        private void Start()
        {
            // The prefab is a template that sits inside the scene, so it is hidden and only its
            // clones are shown.
            _listUnitPrefeb.SetActive(false);
            _listFishTankListUnit = new List<FishTankListUnit>();

            _sellMaxGrowthFishButton.onClick.AddListener(OnBtnSellMaxGrowthFish);
            _sellAllFishButton.onClick.AddListener(OnBtnSellAllFish);
			
            // Each subscription ends when this component is destroyed. A buy message carries a
            // list position, which BuyFishTank uses to index listItemFishTank.
            MessageBroker.Default.Receive<FishTankListUnit.BuyMessage>().Subscribe(msg =>
            {
                BuyFishTank(msg.Index);
            }).AddTo(this);
            MessageBroker.Default.Receive<FishTankListUnit.RepresentMessage>().Subscribe(msg =>
            {
                SetRepresentFishTank(msg.Info);
            }).AddTo(this);
            
            // A tank change elsewhere rebuilds the whole list.
            MessageBroker.Default.Receive<Popup_FishTankChange.ChangedMessage>().Subscribe(msg =>
            {
                SetupFishTankListView();
            }).AddTo(this);
        }

        public void Show()
        {
            _fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();

            // The environment object must exist in the scene under that exact name, or
            // GetComponent runs on null.
            _schoolController = GameObject.Find("FishTank_Environment").GetComponent<SchoolController>();
            
            FishTankInfo representFishTankInfo = _fishTankViewModel.GetRepresentFishTankInfo();
            selectFishTankIndex = representFishTankInfo.index;
            SetFishTankInfo(representFishTankInfo);
        }

        public void Hide()
        {
            DeSpawnBackground();
        }

        public void SetupFishTankListView()
        {
            ClearFishTankListView();
            
            listItemFishTank = _fishTankViewModel.GetFishTankInfoList();
            // Sorts open tanks before closed ones, then by tank index. For example, tanks 3
            // (open), 1 (closed) and 2 (open) end up in the order 2, 3, 1.
            listItemFishTank = listItemFishTank.OrderByDescending((data) => data.isOpen).ThenBy((data) => data.index).ToList();
            
            for (int i = 0; i < listItemFishTank.Count; ++i)
            {
                FishTankInfo fishTankInfo = listItemFishTank[i];
                GameObject newObj = IBaseUi.CreateChild(_content, _listUnitPrefeb);
                newObj.SetActive(true);
                newObj.name = "slotFishTank" + i.ToString();

                FishTankListUnit fishTounchListUnit = newObj.GetComponent<FishTankListUnit>();
                // Gives the unit its position i in the sorted list. The unit sends that position
                // back in its messages.
                fishTounchListUnit.Init(fishTankInfo, i);
                _listFishTankListUnit.Add(fishTounchListUnit);
            }
        }

        /// <summary>
        /// 수족관 수족관 슬롯 리스트 초기화
        /// </summary>
        private void ClearFishTankListView()
        {
            _listFishTankListUnit.ForEach(x=>
            {
                // Units are destroyed rather than pooled, so each rebuild creates fresh clones.
                Destroy(x.gameObject);
            });
            _listFishTankListUnit.Clear();
        }

        public void SetFishTankInfo(FishTankInfo fishTankInfo)
        {
            SelectedFishTankInfo = fishTankInfo;
            tbFishTank = TableData.Instance.GetFishTank(SelectedFishTankInfo.index);
            _fishTankNameLabel.text = tbFishTank.GetName();
            // Returns the previous background to the pool before spawning the new one, so only one
            // background is ever parented under the SchoolController.
            DeSpawnBackground();
        
            // Background pool names follow the tank's table index. Index 5, for example, spawns
            // "FishTank_5".
            string backName = string.Format("FishTank_{0}", tbFishTank.Index);
            _backgroundInst = BF_PoolManager.Instance.SpawnObject(BF_PoolManager.ePoolMgrCategory.Object, backName, true);
            _backgroundInst.SetParentLocalReset(_schoolController.transform);
            var plane = BF_Util.FindObject(_backgroundInst.gameObject, "Background", false);
	        // Announces the new tank's "Background" child as the plane for FishTankCamMove.
	        MessageBroker.Default.Publish(new FishTankCamMove.ChangePlaneMessage()
	        {
				Plane = plane.transform
	        });
        }

        private void DeSpawnBackground()
        {
            if (_backgroundInst != null)
            {
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Object, _backgroundInst, 0f);
                // Cleared so that a second Hide or a later SetFishTankInfo call does nothing here.
                _backgroundInst = null;
            }
        }
        
        private void BuyFishTank(int index)
        {
            var popup = FlowNavigationHelper.PushPopup<Popup_FishTankBuy>(ePopupUi.Popup_FishTankBuy, null);
            // On success, the popup calls PopupSuccessBuyFishTank, which rebuilds the list so the
            // bought tank moves into the open group.
            popup.Open(listItemFishTank[index], PopupSuccessBuyFishTank);
        }

        private void PopupSuccessBuyFishTank()
        {
            SetupFishTankListView();
			
	        string message = BF_Singleton<BF_Localization>.Instance.GetText("FishTank_Complete_Buy_FishTank", eTextCategory.FishTank);
	        BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType1, message, string.Empty, null);
        }

        public void EnterFishTank(int index)
        {
            // Clears only the first selected mark it finds, which relies on at most one unit being
            // selected at a time.
            foreach (var listUnit in _listFishTankListUnit)
            {
                if (listUnit.IsSelected)
                {
                    listUnit.SetActiveSelectMark(false);
                    break;
                }
            }
            _listFishTankListUnit[index].SetActiveSelectMark(true);
            
            selectFishTankIndex = listItemFishTank[index].index;
            selectFishTankListIndex = index;
            
            SetFishTankInfo(listItemFishTank[index]);
        }

        public void ChangeFishTankInfo()
        {
            for (int i = 0; i < _listFishTankListUnit.Count; ++i)
            {
                _listFishTankListUnit[i].SetInfo();
            }
        }

        private void SetRepresentFishTank(FishTankInfo fishTankInfo)
        {
            _fishTankViewModel.SetRepresentFishTank(fishTankInfo.index);
            // Refreshes every unit, not only the one in the message, because the previous
            // representative's unit has to change too.
            ChangeFishTankInfo();
        }

        private void OnBtnSellMaxGrowthFish()
        {
            var listHaveFish = _fishTankViewModel.GetMaxGrowthFishListForFishTank(SelectedFishTankInfo.index);
            // Locked fish are left out, so Amount and the proceeds cover only unlocked fish.
            listHaveFish = listHaveFish.FindAll(x => !x.isLock);
            FishSaleProceeds[] fishSaleProceedsList = _fishTankViewModel.GetFishSaleProceeds(listHaveFish);
            
            var msg = new FishTank_FishDetailViewController.SellFishMessage()
            {
                SellType = eFishTankSellType.AllMaxFish, 
                Amount = listHaveFish.Count, 
                SaleProceedsList = fishSaleProceedsList
            };
            MessageBroker.Default.Publish(msg);
        }
        
        private void OnBtnSellAllFish()
        {
            // Same flow as OnBtnSellMaxGrowthFish, but over every fish in the tank.
            var listHaveFish = _fishTankViewModel.GetFishListForFishTank(SelectedFishTankInfo.index);
            listHaveFish = listHaveFish.FindAll(x => !x.isLock);
            FishSaleProceeds[] fishSaleProceedsList = _fishTankViewModel.GetFishSaleProceeds(listHaveFish);
            
            var msg = new FishTank_FishDetailViewController.SellFishMessage()
            {
                SellType = eFishTankSellType.AllFish, 
                Amount = listHaveFish.Count, 
                SaleProceedsList = fishSaleProceedsList
            };
            MessageBroker.Default.Publish(msg);
        }
    }
}
