/*
 * Holds the shop screen's state and runs its purchases. RequestShopInfo stores the server's shop,
 * tab and product data in _shoInfoDesc, and the category and product methods filter static table
 * records against it, so that request has to succeed first. GetShopCategoryList,
 * GetTabCategoryList and GetShopProductCnt must run in that order, because each reads positions in
 * the list the previous one built. ListUp separately fills one per-type list from tb_Shop. The
 * purchase methods call the buy service and, on success, write back the new buy count and pass the
 * returned player and items to other view models.
 */
namespace DorteTor
{
    using System.Collections.Generic;
    using UniRx;
    using System.Linq;
    using Service.Param;
    using Data;
    using DorteTor.Service;
    using BaseFrame;

    public class ShopViewModel
    {
        /// <summary>
        /// Reused result lists: each Get...List call clears and refills the same instance and
        /// returns it, so a caller holding an earlier result sees it change.
        /// </summary>
        List<tb_ShopCategory> _shopCateList;
        List<tb_TapCategory> _tapCateList;

        /// <summary>
        /// Rows for the selected shop and tab, built by ListUpShopProduct and sorted by TapSort;
        /// GetItemProductByIndex reads positions in it.
        /// </summary>
        List<ItemUIDesc> _itemUIDesc;
        /// <summary>
        /// Filled by ListUp according to shop type; each list is cleared before it is refilled, so
        /// it keeps only the result of the last ListUp call for that type.
        /// </summary>
        List<Tuple<tb_Shop, tb_Item>> _itemProductList;
        List<tb_Shop> _currencyProductList;
        List<Tuple<tb_Shop, tb_PartnerItemEx>> _partnerItemProductList;
        List<Tuple<tb_Shop, tb_Item>> _packageItemProductList;

        /// <summary>
        /// Null until UpdateShopInfo runs; holds the category and tab indices the server enables
        /// and each product's buy count.
        /// </summary>
        ShopInfomationDecs _shoInfoDesc;

        private List<DSProductInfo> _dailyPackageList;
        public List<DSProductInfo> DailyPackageList { get { return _dailyPackageList; } set { _dailyPackageList = value; } }

        /// <summary>
        /// Reactive flag for the daily package icon, set only by IsDailyPackageIconActivate.
        /// </summary>
        public readonly BoolReactiveProperty IsDailyPackage = new BoolReactiveProperty();

        /// <summary>
        /// Creates every list up front so the Clear and Count calls below never meet null;
        /// _shoInfoDesc stays null here.
        /// </summary>
        public ShopViewModel()
        {
            _shopCateList = new List<tb_ShopCategory>();
            _tapCateList = new List<tb_TapCategory>();
            _itemUIDesc = new List<ItemUIDesc>();

            _itemProductList = new List<Tuple<tb_Shop, tb_Item>>();
            _currencyProductList = new List<tb_Shop>();
            _partnerItemProductList = new List<Tuple<tb_Shop, tb_PartnerItemEx>>();
            _packageItemProductList = new List<Tuple<tb_Shop, tb_Item>>();

            _dailyPackageList = new List<DSProductInfo>();
        }

        public void Initialize()
        {
        }

        public List<tb_ShopCategory> GetShopCategoryList()
        {
            // Rebuilt on each call from the server indices, so a category the server omits, or one
            // whose index has no table row, does not appear.
            _shopCateList.Clear();
            
            for (int i = 0; i < _shoInfoDesc.shopCategoryIdx.Length; i++)
            {
                int shopIdx = _shoInfoDesc.shopCategoryIdx[i];
                
                // SingleOrDefault gives null when no row has this index, and the check below skips
                // it; it throws if two rows share the index.
                tb_ShopCategory record = tb_ShopCategory.Objects.SingleOrDefault(x => x.Index == shopIdx);

                if (record != null)
                {
                    _shopCateList.Add(record);
                }
            }
            
            // Ascending by Sort: Sort values 3, 1, 2 come out as 1, 2, 3. List.Sort is not stable,
            // so rows with equal Sort may come back in any order.
            _shopCateList.Sort((tb_ShopCategory a, tb_ShopCategory b) => {
                if (a.Sort > b.Sort) return 1;
                if (a.Sort < b.Sort) return -1;
                return 0;
            });

            return _shopCateList;
        }

        /// <summary>
        /// shopIndex is a position in the list last returned by GetShopCategoryList, not a table
        /// index. A tab is kept only if its index is in the server list and its ShopIndex matches
        /// that category.
        /// </summary>
        public List<tb_TapCategory> GetTabCategoryList(int shopIndex)
        {
            int shopIdx = _shopCateList[shopIndex].Index;
            
            _tapCateList.Clear();

            for (int i = 0; i < _shoInfoDesc.tapCategoryIdx.Length; i++)
            {
                int tapIdx = _shoInfoDesc.tapCategoryIdx[i];
                
                tb_TapCategory record = tb_TapCategory.Objects.SingleOrDefault(x => x.ShopIndex == shopIdx && x.Index == tapIdx);

                if (record != null)
                {
                    _tapCateList.Add(record);
                }
            }
            
            _tapCateList.Sort((tb_TapCategory a, tb_TapCategory b) =>
            {
                if (a.Sort > b.Sort) return 1;
                if (a.Sort < b.Sort) return -1;
                return 0;
            });
            
            return _tapCateList;
        }

        public ItemUIDesc GetItemProductByIndex(int index)
        {
            return _itemUIDesc[index];
        }

        public int GetShopCategoryIndex(int index)
        {
            return _shopCateList[index].Index;
        }

        /// <summary>
        /// Returns a new list copied from the tab's EventMatch, so changing it leaves the record
        /// untouched.
        /// </summary>
        public List<string> GetEventProduct(int nowtabIndex)
        {
            return _tapCateList[nowtabIndex].EventMatch.ToList();
        }

        /// <summary>
        /// Reads the buy count the server reported for a product table index, or the value a later
        /// purchase wrote through SetBuyValidCount.
        /// </summary>
        public int GetBuyValidCount(int productIndex)
        {
            return _shoInfoDesc.shopProductInfo.Find(x => x.productIndex == productIndex).buyCnt;
        }
        
        /// <summary>
        /// Products the server did not list are ignored, so this call overwrites an existing count
        /// and never adds an entry.
        /// </summary>
        public void SetBuyValidCount(int productIndex, int cnt)
        {
            if (_shoInfoDesc.shopProductInfo.Find(x => x.productIndex == productIndex) != null)
            {
                _shoInfoDesc.shopProductInfo.Find(x => x.productIndex == productIndex).buyCnt = cnt;
            }
        }

        /// <summary>
        /// Returns a new empty list when the server sent no events, so the result is not null.
        /// </summary>
        public List<Event> GetLimitSaleTime()
        {
            if (_shoInfoDesc.eventType != null)
            {
                return _shoInfoDesc.eventType;
            }
            return new List<Event>();
        }

        public Tuple<tb_Shop, tb_Item> GetItemShopProductByIndex(int index)
        {
            return _itemProductList[index];
        }

        public tb_Shop GetUsedCurrencyRecord(int index)
        {
            return _currencyProductList[index];
        }

        public Tuple<tb_Shop, tb_PartnerItemEx> GetPartnerItemShopProductByIndex(int index)
        {
            return _partnerItemProductList[index];
        }

        public Tuple<tb_Shop, tb_Item> GetPackageItemShopProductByIndex(int index)
        {
            return _packageItemProductList[index];
        }

        public bool IsHaveItem()
        {
            return _itemProductList.Count > 0;
        }

        public bool IsHaveCurrency()
        {
            return _currencyProductList.Count > 0;
        }

        public bool IsHavePartner()
        {
            return _partnerItemProductList.Count > 0;
        }
        
        public bool IsHavePackage()
        {
            return _packageItemProductList.Count > 0;
        }

        /// <summary>
        /// Builds _itemUIDesc for the given shop and tab positions and returns how many rows it
        /// holds.
        /// </summary>
        public int GetShopProductCnt(int nowShopIndex, int nowtabIndex)
        {
            return ListUpShopProduct(nowShopIndex, nowtabIndex);
        }

        /// <summary>
        /// nowListType is passed on as the category that each ListUp method filters by; an unlisted
        /// shop type leaves every list as it was and returns 0.
        /// </summary>
        public int ListUp(ShopType nowShopType, int nowListType)
        {
            int count = 0;
            
            switch (nowShopType)
            {
                case ShopType.Item:
                    count = ListUpItemProduct(nowListType);
                    break;
                case ShopType.Currency:
                    count = ListUpCurrencyProduct(nowListType);
                    break;
                case ShopType.PartnerItem:
                    count = ListUpPartnerItemProduct(nowListType);
                    break;
                case ShopType.Package:
                    count = ListUpPackageItemProduct(nowListType);
                    break;
                default:
                    break;
            }
            
            return count;
        }

        public int GetTabIndex(int nowtabIndex)
        {
            return _tapCateList[nowtabIndex].Index;
        }

        private int ListUpShopProduct(int nowShopIndex, int nowtabIndex)
        {
            // Both arguments are positions in the cached category and tab lists, so
            // GetShopCategoryList and GetTabCategoryList must have filled those lists first.
            int shopIdx = _shopCateList[nowShopIndex].Index;
            int tabIdx = _tapCateList[nowtabIndex].Index;
            
            _itemUIDesc.Clear();

            var targetRecordList = tb_ProductList.Objects.Where(x => x.ShopIndex == shopIdx && x.TapIndex == tabIdx).ToList();

            // Keeps only the products the server reported in its product info, which hides any
            // product it did not send.
            var viewList = targetRecordList.Where(x => { return _shoInfoDesc.shopProductInfo.Find(y => y.productIndex == x.Index) != null; }).ToList();
            
            int count = viewList.Count;

            // Select is lazy and runs at AddRange. Item types up to Scroll are looked up in
            // tb_Item and the rest in tb_PartnerItem, so at most one of ItemList and
            // PartnerItemList is set; the one looked up can be null if no row matches.
            IEnumerable<ItemUIDesc> tempItemProduct = viewList.Select(x => {
                if (x.ItemType <= (int)ItemType.Scroll)
                {
                    return new ItemUIDesc {
                        ItemList = tb_Item.Objects.SingleOrDefault(y => y.Index == x.ItemIndex),
                        PartnerItemList = null,
                        ProductList = x
                    };
                }

                return new ItemUIDesc {
                    ItemList = null,
                    PartnerItemList = tb_PartnerItem.Objects.SingleOrDefault(y => y.Index == x.ItemIndex),
                    ProductList = x
                };
            });

            _itemUIDesc.AddRange(tempItemProduct);
            // Ascending TapSort sets the display order. The returned count equals the list length,
            // because every filtered row gets exactly one entry.
            _itemUIDesc.Sort((ItemUIDesc a, ItemUIDesc b) => {
                if (a.ProductList.TapSort > b.ProductList.TapSort) return 1;
                if (a.ProductList.TapSort < b.ProductList.TapSort) return -1;
                return 0;
            });

            return count;
        }

        private int ListUpPartnerItemProduct(int category)
        {
            _partnerItemProductList.Clear();

            var shopRecordList = tb_Shop.Objects.Where(x => x.ShopType == Data.ShopType.PartnerItem);
            var itemRecordList = tb_PartnerItem.Objects;
            IEnumerable<tb_PartnerItemEx> filteredItemList = null;

            // Category 0 takes Clothes or Hair, 1 takes Boots through Hat inclusive, and 2 takes
            // Suit up to but not including Consume, following the enum order.
            if (category == 0)
            {
                filteredItemList = itemRecordList.Where(item => item.ItemType == PartnerItemType.Clothes || item.ItemType == PartnerItemType.Hair);
            }
            else if (category == 1)
            {
                filteredItemList = itemRecordList.Where(item => item.ItemType >= PartnerItemType.Boots && item.ItemType <= PartnerItemType.Hat);
            }
            else if (category == 2)
            {
                filteredItemList = itemRecordList.Where(item => item.ItemType >= PartnerItemType.Suit && item.ItemType < PartnerItemType.Consume);
            }

            // Join pairs each filtered item with every partner-item shop row whose ItemIndex
            // equals its Index. An item with two shop rows appears twice, and one with no shop row
            // is dropped. Each tuple holds (shop row, item).
            _partnerItemProductList.AddRange(filteredItemList.Join(shopRecordList, item => item.Index, product => product.ItemIndex, (item, product) => new Tuple<tb_Shop, tb_PartnerItemEx>(product, item)));

            return _partnerItemProductList.Count;
        }

        private int ListUpCurrencyProduct(int category)
        {
            _currencyProductList.Clear();
            
            var shopRecordList = tb_Shop.Objects.Where(x => x.ShopType == Data.ShopType.Currency);

            // The category number picks the currency: 5 gold, 3 diamond, 2 cash, 4 ticket; any
            // other value leaves the list empty and returns 0.
            if (category == 5)
            {
                _currencyProductList.AddRange(shopRecordList.Where(x => x.ItemIndex == (int)Define.CurrencyID.Gold));
            }
            else if (category == 3)
            {
                _currencyProductList.AddRange(shopRecordList.Where(x => x.ItemIndex == (int)Define.CurrencyID.Diamond));
            }
            else if (category == 2)
            {
                _currencyProductList.AddRange(shopRecordList.Where(x => x.ItemIndex == (int)Define.CurrencyID.Cash));
            }
            else if (category == 4)
            {
                _currencyProductList.AddRange(shopRecordList.Where(x => x.ItemIndex == (int)Define.CurrencyID.Ticket));
            }
            
            return _currencyProductList.Count;
        }

        private int ListUpItemProduct(int category)
        {
            _itemProductList.Clear();

            var shopRecordList = tb_Shop.Objects.Where(x => x.ShopType == Data.ShopType.Item);
            IEnumerable <tb_Shop> filteredItemList;

            // Categories 4 and 5 take ItemType ranges 5–8 and 9–11. Any other category n takes
            // ItemType n + 1, so category 0 lists type 1 and category 3 lists type 4.
            if (category == 4)
            {
                filteredItemList = shopRecordList.Where(x => x.ItemType >= 5).Where(x => x.ItemType <= 8);
            }
            else if (category == 5)
            {
                filteredItemList = shopRecordList.Where(x => x.ItemType >= 9).Where(x => x.ItemType <= 11);
            }
            else
            {
                filteredItemList = shopRecordList.Where(x => x.ItemType == category + 1);
            }

            // Pairs each shop row with the item that TableData returns for its ItemIndex.
            _itemProductList.AddRange(filteredItemList.Select(x => new Tuple<tb_Shop, tb_Item>(x, TableData.Instance.GetItem(x.ItemIndex))));

            return _itemProductList.Count;
        }

        private int ListUpPackageItemProduct(int category)
        {
            _packageItemProductList.Clear();

            // The category is not used here: every Package shop row is listed.
            var shopRecordList = tb_Shop.Objects.Where(x => x.ShopType == Data.ShopType.Package);
            _packageItemProductList.AddRange(shopRecordList.Select(x => new Tuple<tb_Shop, tb_Item>(x, TableData.Instance.GetItem(x.ItemIndex))));

            return _packageItemProductList.Count;
        }

        /// <summary>
        /// Returns the pending request so callers can wait on it; _shoInfoDesc is replaced only
        /// when the request succeeds.
        /// </summary>
        public WaitForResponse RequestShopInfo()
        {
            ShopInfomaitionService service = ShopInfomaitionService.Spawn();
            return service
                .Request()
                .OnSuccess(res =>
                {
                    UpdateShopInfo(res);
                });   
        }

        private void UpdateShopInfo(ShopInfomaitionService.ResponseContext res)
        {
            List<ShopProductInfo> products = new List<ShopProductInfo>();

            foreach (var product in res.products)
            {
                products.Add(new ShopProductInfo{productIndex = product.index, buyCnt = product.buy_count});
            }
            
            // Replaces the whole descriptor, so buy counts set by earlier purchases are
            // overwritten with the server's values.
            _shoInfoDesc = new ShopInfomationDecs()
            {
                shopCategoryIdx = res.shop_idxes.ToArray(), 
                tapCategoryIdx = res.shop_tab_idxes.ToArray(),
                shopProductInfo = products,
                eventType = res.events
            };
        }
        
        public void IsDailyPackageIconActivate()
        {
            // True when at least one daily package is active.
            bool isHave = DailyPackageList.Count == 0 ? false : true;
            IsDailyPackage.Value = isHave;
        }

        /// <summary>
        /// On success the server's buy count replaces the cached one, the player is refreshed and
        /// the received item is added with count 1, before the callback and the analytics event.
        /// </summary>
        public void PurchaseItemShop(tb_ProductList productRecord, System.Action successCallback = null, System.Action failCallback = null)
        {
            var service = ShopBuyService.Spawn();
            service.Context.shop_product_idx = productRecord.Index;
            service.Request().OnSuccess(res =>
            {
                SetBuyValidCount(productRecord.Index, res.buy_count);

                GameIoc.PlayerViewModel.UpdatePlayer(res.player);

                Service.Param.Item item = res.item;
                GameIoc.InventoryViewModel.AddItem(item, cnt: 1);

                successCallback.CallSafe();
                
                PlatformService.Facebook.LogEvent(eFacebookEventType.Shop, productRecord.EventName, "Success");
            });
        }

        public void PurchaseCurrencyShop(tb_ProductList product, System.Action successCallback = null, System.Action failCallback = null)
        {  
            var buyService = ShopBuyService.Spawn();
            buyService.Context.shop_product_idx = product.Index;
            buyService
                .Request()
                .OnSuccess(buyRes =>
                {
                    // The loading indicator is shown once the buy request succeeds and hidden at
                    // the end of each completing path below.
                    BF_UiManager.Instance.SetLoading(true);
                    
                    // When the server asks for payment, the store purchase, receipt validation and
                    // paid confirmation run nested in that order. Each step starts only after the
                    // previous one succeeds, and user_payment_idx from the buy response links
                    // them.
                    if (buyRes.payment_flag == BF_Define.NEED_PAYMENT_FLAG)
                    {
                        // The Start event is logged before the store purchase, and Success only
                        // after the paid confirmation.
                        PlatformService.Facebook.LogEvent(eFacebookEventType.Shop, product.EventName, "Start");
                        
                        PlatformService.Instance.Iap.BuyProductId(product.InappId, (success, receipt) =>
                        {
                            // A cancelled or failed store purchase hides the loading indicator and
                            // stops, so nothing is validated or granted.
                            if (success == false)
                            {
                                BF_UiManager.Instance.SetLoading(false);
                                return;
                            }
                                
                            var validateService = PaymentValidateService.Spawn();
                            // The receipt is sent with the platform tag, so the server can check
                            // it against the store that issued it.
                            validateService.Context.store = PlatformService.Instance.Game.PlatformTag;
                            validateService.Context.user_payment_idx = buyRes.user_payment_idx;
                            validateService.Context.receipt = receipt;
                            validateService.Request().OnSuccess(validateRes =>
                            {
                                var paidService = PaymentPaidService.Spawn();
                                paidService.Context.user_payment_idx = buyRes.user_payment_idx;
                                paidService.Context.shop_item_idx = product.Index;
                                paidService.Request().OnSuccess(paidRes =>
                                { 
                                    // 유저 정보 갱신
                                    GameIoc.PlayerViewModel.UpdatePlayer(paidRes.player);
                                    SetBuyValidCount(product.Index, paidRes.buy_count);
                                
                                    // Each reward kind is applied only if the paid response
                                    // includes it, so one handler covers item, partner and supply
                                    // box products.
                                    if (paidRes.item != null)
                                    {
                                        GameIoc.InventoryViewModel.UpdateItem(paidRes.item, cnt: 1);
                                    }
                                    
                                    if (paidRes.partner_inven != null)
                                    {
                                        GameIoc.PartnerViewModel.AddItem(paidRes.partner_inven);
                                        GameIoc.PartnerViewModel.CheckNewItemInBag();
                                    }
                                    
                                    if (paidRes.supply_box != null)
                                    {
                                        GameIoc.SupplyBoxViewModel.AddSupplyBox(paidRes.supply_box);
                                        GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>().CheckSupplyBoxNotification();
                                    }
                                    
                                    successCallback.CallSafe();
                                    
                                    PlatformService.Facebook.LogEvent(eFacebookEventType.Shop, product.EventName, "Success");
                                    
                                    BF_UiManager.Instance.SetLoading(false);
                                });
                            });
                        });
                    }
                    else
                    {
                        // 유저 정보 갱신
                        GameIoc.PlayerViewModel.UpdatePlayer(buyRes.player);
                        // With no payment needed, the buy response itself carries the new player
                        // and buy count, so the purchase completes here.
                        SetBuyValidCount(product.Index, buyRes.buy_count);
                        
                        successCallback.CallSafe();
                        
                        PlatformService.Facebook.LogEvent(eFacebookEventType.Shop, product.EventName, "Success");
                        
                        BF_UiManager.Instance.SetLoading(false);
                    }
                });
        }

        /// <summary>
        /// Same flow as the item purchase, except the response's partner item goes to the partner
        /// view model, which then checks its bag for new items.
        /// </summary>
        public void PurchasePartnerItemShop(tb_ProductList product, System.Action successCallback = null, System.Action failCallback = null)
        {
            var service = ShopBuyService.Spawn();
            service.Context.shop_product_idx = product.Index;
            service.Request().OnSuccess(res =>
            {
                SetBuyValidCount(product.Index, res.buy_count);

                GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                GameIoc.PartnerViewModel.AddItem(res.partner_inven);
                GameIoc.PartnerViewModel.CheckNewItemInBag();
                
                successCallback.CallSafe();
                
                PlatformService.Facebook.LogEvent(eFacebookEventType.Shop, product.EventName, "Success");
            });
        }

        /// <summary>
        /// Returns the request so the caller can wait for the supply box to be added and the
        /// notification check to run.
        /// </summary>
        public WaitForResponse PurchaseSupplyBox(tb_ProductList product)
        {
            var service = ShopBuyService.Spawn();
            service.Context.shop_product_idx = product.Index;
            return service.Request().OnSuccess(res =>
                {
                    SetBuyValidCount(product.Index, res.buy_count);

                    GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                    GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>().AddSupplyBox(res.supply_box);
                    GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>().CheckSupplyBoxNotification();
                    
                    PlatformService.Facebook.LogEvent(eFacebookEventType.Shop, product.EventName, "Success");
                });
        } 
        
        /// <summary>
        /// Replaces DailyPackageList with the server's active list. IsDailyPackage changes only
        /// when IsDailyPackageIconActivate runs.
        /// </summary>
        public WaitForResponse RefreshDailyPackageInfo(System.Action successCallback = null)
        {
            var service = ShopDailySupplyInfoService.Spawn();
            return service.Request().OnSuccess(res =>
            {
                DailyPackageList = res.active_ds_prdcts;
                successCallback.CallSafe();
            });
        }
    }
}
