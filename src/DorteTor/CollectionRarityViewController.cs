/*
 * Rarity tab sheet that lists every collection of Rarity type in a recycling scroll view.
 * Activating the sheet rebuilds the list and refills the cells; finishing it clears them. Each
 * cell gets index + 1 as its rating, so the first row shows one.
 */
using BaseFrame;
using DorteTor.Data;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class CollectionRarityViewController : TabSheetView
    {
        [SerializeField]
        LoopScrollRect _scrollRect;

        tb_Collection[] _rarityList;

        void Awake()
        {
            _scrollRect.initializeCellFunc = InitializeCell;
        }

        void InitializeCell(Transform transform, int index)
        {
            var cell = transform.GetComponent<CollectionRarityScrollItemViewController>();
            cell.SetRecord(index + 1, _rarityList[index], index);
        }

        public override void OnFinishSheet()
        {
            base.OnFinishSheet();
            _scrollRect.ClearCells();
        }

        public override void OnActiveSheet()
        {
            base.OnActiveSheet();
            _rarityList = tb_Collection.Objects.Where(x => x.CollectionType == (int)eCollectionType.Rarity).ToArray();
            _scrollRect.totalCount = _rarityList.Length;
            _scrollRect.RefillCells();
        }
    }
}
