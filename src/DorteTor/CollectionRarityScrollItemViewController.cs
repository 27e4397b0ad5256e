/*
 * Fills one reusable scroll cell for a rarity collection: a rating display, a found/total count
 * and one pooled fish button per fish in the record. The cell's preferred height is computed from
 * the fish count so the scroll layout can size it.
 */
using BaseFrame;
using DorteTor.Data;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class CollectionRarityScrollItemViewController : MonoBehaviour
    {
        [SerializeField]
        LayoutElement _layoutElement;
        [SerializeField]
        Text _captureAmountText;

        [SerializeField]
        RatingViewController _ratingVc;

        [SerializeField]
        GameObject _fishItemPrefab;

        [SerializeField]
        RectTransform _fishContents;

        SimplePrefabPool _pool;
        CollectionViewModel _collectionViewModel;

        void Awake()
        {
            _pool = new SimplePrefabPool(transform, _fishItemPrefab, 3);
        }

        public void SetRecord(int ratingMax, tb_Collection record, int index)
        {
            name = "Cell" + index;
            _collectionViewModel = GameIoc.ViewModel.GetInstance<CollectionViewModel>();

            _ratingVc.SetCheck(ratingMax);

            // Counts the record's fish that the collection view model reports as found, e.g. 4
            // found of 7 shows (4/7).
            var count = record.FishIndex.Count(x => _collectionViewModel.HasFish(x));
            _captureAmountText.text = string.Format("({0}/{1})", count, record.FishIndex.Length);

            // Cells are reused by the scroll view, so buttons from the previous record go back to
            // the pool before this record's fish are spawned.
            _pool.ForceDespawnAll();
            foreach (var fishIndex in record.FishIndex)
            {
                AddFish(fishIndex);
            }

            const float headerTextHeight = 58.3f;
            const float fishListTopMargin = 9f;
            const float fishItemWidth = 100f;
            const float spacingX = 4.4f;
            // Fish sit three per row: 7 fish give 3 rows, 3*100 + 2*4.4 = 308.8 content height,
            // and 58.3 + 9 + 308.8 = 376.1 preferred height.
            var fishRowCount = Mathf.CeilToInt(record.FishIndex.Length / 3f);
            var fishItemContentHeight = (fishRowCount) * fishItemWidth + (fishRowCount - 1) * spacingX;
            _layoutElement.preferredHeight = headerTextHeight + fishListTopMargin + fishItemContentHeight;
        }

        void AddFish(int fishIndex)
        {
            var isFoundFish = _collectionViewModel.HasFish(fishIndex);
            var record = TableData.Instance.GetFish(fishIndex);

            var fishButtonObj = _pool.Spawn(_fishContents);
            fishButtonObj.name = string.Format("Item ({0})", record.Code);
            var vc = fishButtonObj.GetComponent<FishButtonViewController>();
            vc.Fish = record;
            vc.Initialize(record, isFoundFish, record.Rarity);
        }
    }
}
