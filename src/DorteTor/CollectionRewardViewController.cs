/*
 * Lists account-type collection rewards in a recycling scroll view, with the reward rows handled
 * by CollectionRewardScrollItemViewController. Activating the sheet rebuilds and sorts the record
 * list and refills the cells from the top. A RefreshMessage does the same re-sort but refreshes
 * the cells in place.
 */
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class CollectionRewardViewController : TabSheetView
    {
        [SerializeField]
        LoopScrollRect _scrollRect;

        SimplePrefabPool _pool;
        bool _isDirty = true;

        CollectionViewModel _collectionViewModel;
        List<tb_Collection> _rewardList;

        /// <summary>
        /// Empty marker type; any sender just asks this view to re-sort and redraw its rows.
        /// </summary>
        public struct RefreshMessage{}
        void Awake()
        {
            GameMessenger.Instance.Register<RefreshMessage>(this, msg =>
            {
                RefreshList();
                _scrollRect.RefreshCells();
            });

            // The scroll view calls this for each cell it binds, with the index into the sorted
            // _rewardList.
            _scrollRect.initializeCellFunc = InitializeCell;
        }

        void InitializeCell(Transform transform, int index)
        {
            var cell = transform.GetComponent<CollectionRewardScrollItemViewController>();
            cell.SetRecord(_rewardList[index], index);
        }

        public override void OnFinishSheet()
        {
            base.OnFinishSheet();

            _scrollRect.ClearCells();
        }
        

        public override void OnActiveSheet()
        {
            base.OnActiveSheet();

            // Assigned before RefreshList because the sort comparator queries this view model.
            _collectionViewModel = GameIoc.ViewModel.GetInstance<CollectionViewModel>();

            RefreshList();
            _scrollRect.RefillCells(0);
        }

        // 보상 탭에서 미리 정렬후 셀 생성
        void RefreshList()
        {   
            _rewardList = tb_Collection.Objects.Where(x => x.CollectionType == (int)eFishCollectionType.ACCOUNT).ToList();

            // Sort order: receivable rewards first, already received rewards last, and the record
            // Index ascending as the tie-break. For example, a received Index 1 comes after an
            // unreceived Index 7 that is not yet receivable.
            _rewardList.Sort((x,  y) =>
                {
                    // 상위로 보내야할 인덱스는 앞으로 땡김
                    var xIsReceivable = _collectionViewModel.IsReceivableCollectionReward(x.Index);
                    var yIsReceivable = _collectionViewModel.IsReceivableCollectionReward(y.Index);
                    
                    if (xIsReceivable && !yIsReceivable)
                        return -1;

                    if (yIsReceivable && !xIsReceivable)
                        return 1;


                    // 하위로 보내야할 인덱스는 뒤로 땡김  
                    var xRewardComplete = _collectionViewModel.IsReceiveCompleteAchievementReward(x.Index);
                    var yRewardComplete = _collectionViewModel.IsReceiveCompleteAchievementReward(y.Index);

                    if (xRewardComplete && !yRewardComplete)
                        return 1;

                    if (yRewardComplete && !xRewardComplete)
                        return -1;


                    // 기존 인덱스 순구로 정렬                    
                    if (x.Index > y.Index)
                        return 1;

                    if (x.Index < y.Index)
                        return -1;


                    return 0;
                });


            // The scroll view needs the new count before it refills or refreshes its cells.
            _scrollRect.totalCount = _rewardList.Count;
        }
    }
}
