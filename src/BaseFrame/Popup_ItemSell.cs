using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class Popup_ItemSell : DorteTor.PopupViewController
    {
        //==============================================================================
        // Serialize Field
        //==============================================================================
        [SerializeField]
        AtlasImage _iconItem;

        [SerializeField]
        GameObject _stackCntObj;

        [SerializeField]
        Button _minusCntBtn;

        [SerializeField]
        Button _plusCntBtn;

        [SerializeField]
        Button _maxCntBtn;

        [SerializeField]
        Text _CntText;

        //==============================================================================
        // private var
        //==============================================================================
        ItemInfo itemInfo;

        //로컬에 저장할 판매 가격
        int price;

        //로컬에 저장할 판매 수량
        int sellItemCount;

        //==============================================================================
        // override
        //==============================================================================

        //********** Awake 함수 **********
        void Awake()
        {
            //라벨 초기화
            InitInternalLabel();

            //Sprite 초기화
            InitInternalSprite();

            //Texture 초기화
            InitInternalTexture();

            //이벤트를 달아준다
            _minusCntBtn.onClick.AddListener(ButtonMinusStack);
            // The listeners are added once in Awake, so showing the popup again does not add them
            // a second time.
            _plusCntBtn.onClick.AddListener(ButtonPlusStack);
            _maxCntBtn.onClick.AddListener(ButtonMaxStack);
        }

        //********** 아이템 상세 보기 팝업이 뿌려질때 초기 설정 함수 **********
        public override void Show(Parameters parameters)
        {
            //부모 Show 함수를 호출한다.
            base.Show(parameters);

            //아이템 정보를 가져온다.
            itemInfo = parameters.GetValue<ItemInfo>("item_info", true);

            //수량 초기화 값을 설정해준다.
            sellItemCount = 1;

            //수량 초기화
            _CntText.text = sellItemCount.ToString();

            //아이템 테이블에서 데이터를 가져온다.
            DorteTor.Data.tb_ItemEx tbItemEx = DorteTor.Data.TableData.Instance.GetItem(itemInfo.itemIndex);

            //세트 보너스 검사
            Sprites["Image_SetBg"].gameObject.SetActive(false);

            //아이템 세트 텍스트 초기화
            Labels["Text_Set"].gameObject.SetActive(false);

            // The set background is first hidden for every item and is only switched back on for
            // equipped items whose set is complete.
            if (true == itemInfo.isEquipment)
            {
                //아이템 장착 유무 구하기
                bool isSetEquip = BF_Singleton<BF_DataManager>.Instance.itemData.CheckItemSet(tbItemEx.ItemSetType);

                Sprites["Image_SetBg"].gameObject.SetActive(isSetEquip);
            }

            //강화 단계가 없으면 숨김
            Labels["Text_ItemReinforce"].gameObject.SetActive((0 < itemInfo.reinforceCount) ? true : false);

            //강화 단계
            Labels["Text_ItemReinforce"].text = string.Format("+{0}", itemInfo.reinforceCount);

            //배경 설정
            Textures["ItemBg_bg"].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, itemInfo.itemRarity);

            //frame 설정
            Textures["IconFrame"].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Frame, itemInfo.itemRarity);

            //geade 설정
            Textures["Item_Grade"].texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, itemInfo.itemRarity);

            //수리 가능 여부 판단
            //내구도를 가지고 있고 뽑기형 아이템의 경우 갯수를 표시해준다.
            if (true == ItemData.IsJustSellEquipItem(itemInfo.itemType) && 0 < itemInfo.durability)
            {
                //내구도 갯수를 표시한다.
                Labels["Text_ItemDurability"].text = string.Format("x{0}", itemInfo.durability);
            }
            else
            {
                //패널을 초기화 해준다.
                Labels["Text_ItemDurability"].text = string.Empty;
            }

            //이미지 처리 전용
            _iconItem.spriteName = DorteTor.ResourceHelper.ItemSpriteName(itemInfo.itemType, itemInfo.itemIndex);

            //Tier 표시
            Labels["Text_Tier"].gameObject.SetActive((0 < tbItemEx.TierMatch));
            Labels["Text_Tier"].text = string.Format("T{0}", tbItemEx.TierMatch);

            //아이템 이름
            Labels["Text_ItemName"].text = DorteTor.Data.TableExtension.GetName(tbItemEx);

            //초기 가격 초기화
            price = 0;

            if (true == ItemData.IsCapsuleItem(itemInfo.itemType))
            {
                //이 경우에는 가격을 새로 갱신
                price = (int)((float)itemInfo.durability / (float)tbItemEx.Durability * tbItemEx.SalesCost);

                //수량 표기하는 오브젝트 숨김 처리
                _stackCntObj.SetActive(false);

                //판매 가격 표시
                Labels["Text_SellInfo"].gameObject.SetActive(true);
            }
            else if (true == BF_Singleton<BF_DataManager>.Instance.itemData.IsStackItem(itemInfo.itemType))
            {
                // sellItemCount is always 1 here because Show resets it first, so the opening
                // price equals one unit's SalesCost.
                price = sellItemCount * tbItemEx.SalesCost;

                //수량 표기하는 오브젝트 노출 처리
                _stackCntObj.SetActive(true);

                //판매 가격 표시
                Labels["Text_SellInfo"].gameObject.SetActive(false);
            }
            else
            {
                // Worn gear loses DurabilityRepair per missing point. Example: SalesCost 500, max
                // 100, durability 80, repair 10 gives 500 - 20*10 = 300. Nothing clamps the
                // result, so heavy wear can give a negative price.
                price = tbItemEx.SalesCost - ((itemInfo.maxDurability - itemInfo.durability) * tbItemEx.DurabilityRepair);

                //수량 표기하는 오블젝트 숨김 처리
                _stackCntObj.SetActive(false);

                //판매가격 표시
                Labels["Text_SellInfo"].gameObject.SetActive(true);
            }

            //가격
            Labels["Text_Price"].text = price.ToString();
        }

        //********** 스마트폰 back 키 입력 **********
        public override void OnBackKey()
        {
            //취소 버튼 터치
            this.OnBtnCancel();
        }

        //==============================================================================
        // other
        //==============================================================================

        //********** 판매하기 후 성공처리 함수 **********
        void SuccessSellItem()
        {
            //팝업을 닫아준다.
            DorteTor.FlowNavigationHelper.Pop(this);

            //로비에 있는 인벤처리 갱신을 위한 메시지 송신
            DorteTor.GameIoc.InventoryViewModel.RemoveHaveItem(itemInfo, sellItemCount);
            DorteTor.GameMessenger.Instance.Send(new DorteTor.Inventory_Ui.RefreshAllMessage());

            //판매 성공했을때 팝업 띄우기
            string message = BF_Singleton<BF_Localization>.Instance.GetText("Common_Success_Sell", eTextCategory.Common);

            //알림 메시지를 띄운다.
            BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType0, message, string.Empty);
        }

        //==============================================================================
        // UI
        //==============================================================================

        //********** 판매하기 취소 버튼 **********
        public void OnBtnCancel()
        {
            //선택한 아이템을 초기화 해준다.
            DorteTor.GameMessenger.Instance.Send(new DorteTor.Inventory_Ui.SelectItemMessage());

            //팝업을 닫아준다.
            DorteTor.FlowNavigationHelper.Pop(this);
        }

        //********** 판매하기 확정 버튼 **********
        public void OnBtnOk()
        {
            // With no server connection the button does nothing, and there is no message and no
            // local sale.
            if (true == BF_Singleton_MonoBehaviour<BF_App>.Instance.IsConnectServer())
            {
                //서비스 요청
                var request = DorteTor.Service.SellItemService.Spawn();
                request.Context.item_type = itemInfo.itemType;
                request.Context.user_item_idx = itemInfo.itemUId;
                // The server receives only the count; the price shown here is for display only and
                // is not sent.
                request.Context.item_count = sellItemCount;
                request.Request().OnSuccess((res) =>
                {
                    //1.뷰 모델
                    //플레이어 뷰모델을 가져온다.
                    DorteTor.PlayerViewModel viewModel = DorteTor.GameIoc.ViewModel.GetInstance<DorteTor.PlayerViewModel>();

                    //플레이어 뷰모델을 업데이트 해준다.
                    viewModel.UpdatePlayer(res.player);

                    //판매 성공 처리 함수
                    this.SuccessSellItem();
                    
                    // facebook 
                    PlatformService.Facebook.LogEvent(eFacebookEventType.Item, eFacebookEventParam.Item_Sell, 0);
                });
            }
        }

        //********** 아이템 수량 증가 처리 **********
        public void ButtonPlusStack()
        {
            //보유 수량보다 찍은 수량이 적은 경우만 허용
            if (sellItemCount < itemInfo.haveCount)
            {
                //아이템 테이블에서 데이터를 가져온다.
                DorteTor.Data.tb_ItemEx tbItemEx = DorteTor.Data.TableData.Instance.GetItem(itemInfo.itemIndex);

                //값 증가
                ++sellItemCount;

                //텍스트 변경
                _CntText.text = sellItemCount.ToString();

                //가격 변경
                price = sellItemCount * tbItemEx.SalesCost;

                //텍스트 변경
                Labels["Text_Price"].text = price.ToString();
            }
        }

        //********** 아이템 수량 감소 처리 **********
        public void ButtonMinusStack()
        {
            //1보다 큰 경우만 변경
            if (1 < sellItemCount)
            {
                //아이템 테이블에서 데이터를 가져온다.
                DorteTor.Data.tb_ItemEx tbItemEx = DorteTor.Data.TableData.Instance.GetItem(itemInfo.itemIndex);

                //값 감소
                --sellItemCount;

                //텍스트 변경
                _CntText.text = sellItemCount.ToString();

                //가격 변경
                price = sellItemCount * tbItemEx.SalesCost;

                //텍스트 변경
                Labels["Text_Price"].text = price.ToString();
            }
        }

        //********** 아이템 수량을 최대로 **********
        public void ButtonMaxStack()
        {
            //아이템 테이블에서 데이터를 가져온다.
            DorteTor.Data.tb_ItemEx tbItemEx = DorteTor.Data.TableData.Instance.GetItem(itemInfo.itemIndex);

            //텍스트 변경 처리
            _CntText.text = itemInfo.haveCount.ToString();

            //최대로 설정
            sellItemCount = itemInfo.haveCount;

            //가격 변경
            price = (itemInfo.haveCount * tbItemEx.SalesCost);

            //텍스트 변경
            Labels["Text_Price"].text = price.ToString();
        }
    }
}
