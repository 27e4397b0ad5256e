/*
 * Fills one inventory scroll cell from the item at a given index in the inventory view model, and
 * reports taps through the game messenger. ScrollCellIndex fetches the item and its table row,
 * turns on the slot-type object matching the item's slot type, then fills either the equipment
 * widgets (slot type 0) or the stackable material widgets (slot type 1). While filling, it records
 * in isNew whether the item had a new mark, then clears that mark. OnBtnSelect relies on itemInfo,
 * count and isNew from the last fill, so ScrollCellIndex must run before a tap is handled.
 */
using System;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;
using DorteTor.Data;

namespace DorteTor
{
    public class InventoryListUnit : MonoBehaviour
    {
        //==============================================================================
        // Serialize Field
        //==============================================================================
        [Header("-Slot Type-")]
        [SerializeField]
        private GameObject[] slotTypeObj;
        [Header("-Item-")]
        [SerializeField]
        private AtlasImage icon;
        [SerializeField]
        private Image newIcon;
        [SerializeField]
        private GameObject setInfo;
        [SerializeField]
        private Image reinforceBg;
        [SerializeField]
        private Text textReinforceCount;
        [SerializeField]
        private Text textDurability;
        [SerializeField]
        private Text textName;
        [SerializeField]
        private Text textLevel;
        [SerializeField]
        private Text textTier;
        [SerializeField]
        private Text textAbility;
        [SerializeField]
        private GameObject NoticeEquip;
        [SerializeField]
        private GameObject NoticeLimitPlayerLevel;
        [SerializeField]
        private Text equipPlayerLevel;
        [SerializeField]
        private UnityEngine.UI.RawImage iconBg;
        [SerializeField]
        private UnityEngine.UI.RawImage iconFrame;
        [SerializeField]
        private UnityEngine.UI.RawImage iconGrade;
        [SerializeField]
        private Image iconAbilityUp;
        [Header("-Material-")]
        [SerializeField]
        private AtlasImage iconMaterial;
        [SerializeField]
        private Text textStackMaterial;
        [SerializeField]
        private Image newIconMaterial;
        [SerializeField]
        private Text textNameMaterial;
        [SerializeField]
        private UnityEngine.UI.RawImage iconBgMaterial;
        [SerializeField]
        private UnityEngine.UI.RawImage iconFrameMaterial;
        [SerializeField]
        private UnityEngine.UI.RawImage iconGradeMaterial;


        /// <summary>
        /// Cell index from the last fill; it is used both to fetch the item and as the payload of
        /// the selection message.
        /// </summary>
        private int count;
        /// <summary>
        /// Remembers whether the item carried a new mark at fill time, because the mark count is
        /// cleared right after display and can no longer be read when the cell is tapped.
        /// </summary>
        private bool isNew;
        private ItemInfo itemInfo;
        private Data.tb_Item tbItem;
        /// <summary>
        /// Fetched again on every fill rather than cached once.
        /// </summary>
        private DorteTor.InventoryViewModel _inventoryViewModel;

        //******************************
        // 인벤토리 리스트 스크롤 셀 설정
        //******************************
        private void ScrollCellIndex(int _count)
        {
            // 뷰 모델
            _inventoryViewModel = GameIoc.ViewModel.GetInstance<InventoryViewModel>();

            // 초기화
            this.gameObject.name = string.Format("InventoryListUnit_{0}", _count);
            // The same index is used for the item lookup below and for the selection message sent
            // from OnBtnSelect.
            count = _count;

            // The item's slot type decides which of the two widget groups below is filled.
            itemInfo = _inventoryViewModel.GetItemByIndex (count);

            // 슬롯 타입 처리
            for(int i=0; i<slotTypeObj.Length; ++i)
            {
                // Only the object whose array position equals the slot type is enabled. For
                // example, slot type 1 with two objects turns index 0 off and index 1 on. A slot
                // type outside the array leaves every object off.
                slotTypeObj[i].SetActive(itemInfo.inventorySlotType == i ? true : false);
            }
            
            // 배경은 끄고 슬롯 타입에 따라 켜준다.
            // 일반 슬롯
            iconBg.gameObject.SetActive(false);

            // 스택형 슬롯
            iconFrame.gameObject.SetActive(false);

            // 능력치 향상 표시
            iconAbilityUp.gameObject.SetActive(false);

            // Rarity, name, tier and item level come from this table row, while reinforcement,
            // durability and counts come from itemInfo.
            tbItem = Data.TableData.Instance.GetItem(itemInfo.itemIndex);

            //new 마크 가져오기
            isNew = false;
            // Only slot types 0 and 1 are handled; any other value leaves the widgets as they were
            // reset above.
            switch (itemInfo.inventorySlotType)
            {
                case 0:  //일반 슬롯
                    iconBg.gameObject.SetActive(true);
                    iconBg.texture =
                        BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, tbItem.Rarity);

                    iconGrade.texture =
                        BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, tbItem.Rarity);

                    // 강화 표시
                    reinforceBg.gameObject.SetActive((0 < itemInfo.reinforceCount));

                    // Cleared first so that text from an earlier fill does not remain when the
                    // current item has no reinforcement.
                    textReinforceCount.text = string.Empty;
                    if (0 < itemInfo.reinforceCount)
                    {
                        textReinforceCount.text = string.Format("+{0}", itemInfo.reinforceCount);
                    }                    

                    // Repairable items show durability as current over max, e.g. 7/10. Other items
                    // with a positive max and current durability show it as a count, e.g. x3.
                    // Anything else shows nothing.
                    if (true == ItemData.IsRepairableItem(itemInfo.itemType, itemInfo.itemIndex))
                    {
                        textDurability.text = string.Format("{0}/{1}", itemInfo.durability, itemInfo.maxDurability);
                    }
                    //내구도를 가지고 있고 뽑기형 아이템의 경우 갯수를 표시해준다.
                    else if (0 < itemInfo.maxDurability && 0 < itemInfo.durability)
                    {
                        textDurability.text = string.Format("x{0}", itemInfo.durability);
                    }
                    //패널을 초기화 해준다.
                    else
                    {
                        textDurability.text = string.Empty;
                    }

                    // The equipment icon is resolved from the table row's type and index, not from
                    // itemInfo.
                    icon.spriteName = ResourceHelper.ItemSpriteName(tbItem.ItemType, tbItem.Index);

                    //=================================
                    // new 마크 설정
                    //=================================
                    // new 마크 숫자 있으면 new 마크 켠다.
                    if (0 < itemInfo.newMarkCount)
                    {
                        isNew = true;
                    }
                    // Reads newMarkCount before the next line zeroes it, so the icon reflects the
                    // state when the cell was filled.
                    SetNewMark();
                    // new 마크 뗀다.
                    itemInfo.newMarkCount = 0;

                    // Name				
                    textName.text = tbItem.GetName();

                    // Level
                    textLevel.text = string.Empty;

                    // tier
                    textTier.text = string.Format("T{0}", tbItem.TierMatch);
                    // The tier label is hidden when TierMatch is zero or less, e.g. 0 hides it and
                    // 3 shows T3.
                    textTier.gameObject.SetActive((0 < tbItem.TierMatch));

                    //능력치 상승
                    var main = BF_Singleton<BF_DataManager>.Instance.itemData.GetCompareEquipItemMainSubAbility(BF_Enum.eItemAbilityMainSubType.Main, itemInfo);

                    //메인 능력치가 증가하면 화살표 show
                    iconAbilityUp.gameObject.SetActive(0 < main);

                    //장착 레벨 제한
                    NoticeEquip.SetActive (false);
                    // Both notices and the set marker are switched off first, so only the branch
                    // below can turn them back on.
                    NoticeLimitPlayerLevel.SetActive (false);
                    setInfo.SetActive (false);

                    // Equipped items show the equip notice, and the set marker when CheckItemSet
                    // reports the item's set type.
                    if (itemInfo.isEquipment) 
                    {
                        NoticeEquip.SetActive (true);

                        // 세트 장비인가
                        bool isSetEquip = BF_Singleton<BF_DataManager>.Instance.itemData.CheckItemSet(tbItem.ItemSetType);
                        // Set state is checked by the table row's set type, not by the individual
                        // item.
                        setInfo.SetActive(isSetEquip);
                    } 
                    else
                    {
                        // 아이템 레벨이 있을 때만 보여준다.
                        if( 0 < tbItem.ItemLevel )
                        {
                            // Set only when the table item level is positive, e.g. ItemLevel 12
                            // gives "Lv.12".
                            equipPlayerLevel.text = string.Format("Lv.{0}", tbItem.ItemLevel);
                        }    
                    }
                    // Material slot widgets are not touched in this branch.
                    break;
                case 1:
                    // The material branch uses its own background, frame and grade images,
                    // separate from the equipment ones.
                    iconBgMaterial.gameObject.SetActive(true);                    
                    iconBgMaterial.texture =
                        BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, tbItem.Rarity);

                    // The material frame stays hidden; only background and grade are shown for
                    // stackable items.
                    iconFrameMaterial.gameObject.SetActive(false);
                    iconGradeMaterial.texture =
                        BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Grade, tbItem.Rarity);


                    // The owned quantity is shown as the stack count.
                    textStackMaterial.text = string.Format("{0}", itemInfo.haveCount);
                    iconMaterial.spriteName = ResourceHelper.ItemSpriteName(tbItem.ItemType, tbItem.Index);

                    //=================================
                    // new 마크 설정
                    //=================================
                    // new 마크 숫자 있으면 new 마크 켠다.
                    if (0 < itemInfo.newMarkCount)
                    {
                        isNew = true;
                    }
                    // The new-mark icon is set from the count before the view model is asked to
                    // switch the mark off.
                    SetNewMarkStackItem();
                    // For stackable items the mark is cleared through the view model by type and
                    // index, instead of zeroing itemInfo directly as slot type 0 does.
                    GameIoc.InventoryViewModel.SetHaveStackItemNewMarkOff(itemInfo.itemType, itemInfo.itemIndex);

                    textNameMaterial.text = tbItem.GetName();
                    break;
            }
        }

        //*******************
        // new 마크 처리
        //*******************
        void SetNewMark()
        {
            // Shown only while newMarkCount is positive.
            newIcon.gameObject.SetActive(0 < itemInfo.newMarkCount ? true : false);
        }

        //*******************
        // 다른 거 처리
        //*******************
        void SetNewMarkStackItem()// 스택식
        {
            // Same rule as SetNewMark, applied to the material slot's icon.
            newIconMaterial.gameObject.SetActive(0 < itemInfo.newMarkCount ? true : false);
        }

        //******************
        // select
        //******************
        public void OnBtnSelect()
        {
            // 스택식 아이템에 new 마크 있으면 다 끄기
            if (itemInfo.inventorySlotType == 0)
            {
                // For slot type 0, the count was zeroed during the fill, so this refreshes the
                // icon from the current count.
                SetNewMark();
                if (isNew)
                {
                    // Capsule items report tab 4. Other types report itemType minus 1, e.g. item
                    // type 2 reports tab 1.
                    if (ItemData.IsCapsuleItem(itemInfo.itemType))
                    {
                        // 인덱스 4 >>> 뽑기형 아이템
                        GameMessenger.Instance.Send(
                            new Inventory_Ui.SetTabNewMarkMessage(4)
                        );
                    }
                    else
                    {
                        // 일반(not 뽑기) 타입 처리
                        GameMessenger.Instance.Send(
                            new Inventory_Ui.SetTabNewMarkMessage(itemInfo.itemType - 1)
                        );
                    }
                }                
            }
            else if (itemInfo.inventorySlotType == 1)
            {
                // Refreshes the material new-mark icon from the current count.
                SetNewMarkStackItem(); 
                // Stackable items always report tab 5 when they were new at fill time.
                if(isNew)
                {
                    // 5 >>> 스택식 아이템
                    GameMessenger.Instance.Send(
                        new Inventory_Ui.SetTabNewMarkMessage(5)
                    );
                }
            }
            // 선택 값 넘겨주기
            GameMessenger.Instance.Send(
                new Inventory_Ui.SelectItemFromUnitMessage(count)
            );
        }
    }
}
