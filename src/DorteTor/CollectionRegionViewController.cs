/*
 * Region tab sheet that shows every collection of Region type in a recycling scroll view. Awake
 * registers the cell callback; activating the sheet re-queries the table, sets the count and
 * refills, and finishing it clears the cells. Each cell receives the record at its position in the
 * filtered list.
 */
using BaseFrame;
using DorteTor.Data;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class CollectionRegionViewController : TabSheetView
    {
        [SerializeField]
        LoopScrollRect _scrollRect;

        tb_Collection[] _regionList;

        void Awake()
        {
            _scrollRect.initializeCellFunc = InitializeCell;
        }

        void InitializeCell(Transform transform, int index)
        {
            var cell = transform.GetComponent<CollectionRegionScrollItemViewController>();
            cell.SetRecord(_regionList[index], index);
        }

        public override void OnFinishSheet()
        {
            base.OnFinishSheet();
            _scrollRect.ClearCells();
        }

        public override void OnActiveSheet()
        {
            base.OnActiveSheet();
            _regionList = tb_Collection.Objects.Where(x => x.CollectionType == (int)eCollectionType.Region).ToArray();
            _scrollRect.totalCount = _regionList.Length;
            _scrollRect.RefillCells();
        }
    }
}
