/*
 * Fills one reward row of the collection reward list: its title, reward item, capture count,
 * receive state and a grid of fish buttons. The parent list calls SetRecord whenever it binds the
 * row to a record, so the row is rebuilt from scratch each time. Fish buttons come from a pooled
 * prefab, and the row's height is worked out from how many fish it holds. Pressing receive asks
 * the view model for the reward and then sends a RefreshMessage so the parent list can re-sort and
 * redraw.
 */
using System.Linq;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;
using DorteTor.Data;
using DorteTor.Service;

namespace DorteTor
{
    public class CollectionRewardScrollItemViewController : ViewController
    {
        [SerializeField]
        LayoutElement _layoutElement;
        [Header("Header")]
        [SerializeField]
        Text _titleText;
        [SerializeField]
        Text _catureCountText;
        [SerializeField]
        Text _rewardDateText;   // 수령날짜 (하단 길이 바 옆에 표시되는 텍스트)
        [SerializeField]
        AtlasImage _itemThumbnail;
        [SerializeField]
        Text _itemNameText;
        [SerializeField]
        Text _itemCountText;

        [Header("List")]
        [SerializeField]
        GameObject _fishItemPrefab;
        [SerializeField]
        RectTransform _fishContent;

        [SerializeField]
        Button _receiveButton;

        [SerializeField]
        Button _rewardedButton;

        SimplePrefabPool _pool;

        CollectionViewModel _collectionViewModel;
        tb_Collection _record;

        void Awake()
        {
            // The receive listener is added once here, because SetRecord runs again every time the
            // row is reused.
            _pool = new SimplePrefabPool(transform, _fishItemPrefab, 3);
            _receiveButton.onClick.AddListener(OnClickReceive);
        }

        public void SetRecord(tb_Collection record, int index)
        {
            // The name carries the list index, and everything below is overwritten because the
            // same cell object is bound to different records as the list scrolls.
            this.gameObject.name = "Cell" + index;

            _record = record;
            _collectionViewModel = GameIoc.ViewModel.GetInstance<CollectionViewModel>();

            // 타이틀
            string makeText = string.Format("Collection_Name_{0}", record.Index);
            _titleText.text = BF_Localization.Instance.GetText(makeText, eTextCategory.Collection);

            // 나이틀 썸네일
            _itemThumbnail.spriteName = ResourceHelper.ItemSpriteName(record.RewardId);
            _itemNameText.text = BF_Localization.Instance.GetText(string.Format("Common_ConsumeItemName_{0}", record.RewardId), eTextCategory.Common);
            _itemCountText.text = string.Format("x{0}", record.RewardCnt);

            // Fish from the previously bound record are returned to the pool before the new ones
            // are spawned.
            _pool.ForceDespawnAll();
            // 1~3 물고기 리스트
            record.FishIndex.ForEach(AddFish);

            // 물고기 캡쳐량
            var photographedNum = record.FishIndex.Count(x => _collectionViewModel.HasFish(x));
            // Shows owned fish over all fish, for example "(2/3)" when two of three are owned.
            _catureCountText.text = string.Format("({0}/{1})", photographedNum, record.FishIndex.Length);

            // 수령버튼
            var canReceive = _collectionViewModel.IsReceivableCollectionReward(_record.Index);
            
            // 이제 영구 히스토리에서 체크
            var receiveCompleteAchievementReward = _collectionViewModel.IsReceiveCompleteAchievementReward(_record.Index);

            // Once the reward is in the permanent history, the receive button is swapped for the
            // rewarded button; until then it stays visible but can only be pressed while
            // receivable.
            _receiveButton.gameObject.SetActive(!receiveCompleteAchievementReward);
            _receiveButton.interactable = canReceive;

            _rewardedButton.gameObject.SetActive(receiveCompleteAchievementReward);
            _rewardDateText.text = _collectionViewModel.GetCollectionCompletedTime(_record.Index);  

            const float paddingTop = 80;
            const float paddingBottom = 9;
            const float fishItemHeight = 100;
            const float fishItemSpacing = 4.4f;
            const float fishItemColumn = 3;

            // Three fish per row. Four fish give ceil(4/3) = 2 rows, so the content is 2*100 +
            // 1*4.4 = 204.4 and the cell is 80 + 9 + 204.4 = 293.4; three fish give one row and
            // 189.
            var fishItemRow = Mathf.CeilToInt(record.FishIndex.Length / fishItemColumn);
            var fishContentHeight = fishItemRow * fishItemHeight + (fishItemRow - 1) * fishItemSpacing;
            var cellHeight = paddingTop + paddingBottom + fishContentHeight;

            _layoutElement.preferredHeight = cellHeight;
        }

        void AddFish(int fishIndex)
        {
            var hasFish = _collectionViewModel.HasFish(fishIndex);
            var fish = TableData.Instance.GetFish(fishIndex);

            var go = _pool.Spawn(_fishContent);
            go.name = string.Format("Item ({0})", fish.Code);
            var button = go.GetComponent<FishButtonViewController>();
            // Fish must be set so the button can open the fish info popup when clicked.
            button.Fish = fish;

            // The rarity is passed as the number of rating marks to show.
            button.Initialize(fish, hasFish, fish.Rarity);
        }

        void OnClickReceive()
        {
            _collectionViewModel.RequestAchievementReward(_record.Index)
                .OnSuccess(res =>
                {
                    // Sent right away so the list re-sorts this record out of the receivable group
                    // before the popup appears.
                    GameMessenger.Instance.Send(new CollectionRewardViewController.RefreshMessage());

                    var itemName = BF_Localization.Instance.GetText(string.Format("Common_ConsumeItemName_{0}", _record.RewardId), eTextCategory.Common);
                    var checkMailBoxText = BF_Localization.Instance.GetText("Common_Check_MailBox", eTextCategory.Common);
                    
                    // The popup only tells the player to check the mailbox; its OK callback
                    // refreshes the list a second time.
                    BF_PopupManager.Open(ePopupType.ButtonType0,
                        checkMailBoxText,
                        string.Empty,
                        () => 
                        {
                            GameMessenger.Instance.Send(new CollectionRewardViewController.RefreshMessage());
                        });
                });
        }
    }
}
