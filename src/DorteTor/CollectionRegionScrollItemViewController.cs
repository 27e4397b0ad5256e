/*
 * Fills one reusable scroll cell for a region collection: a localized region name, a found/total
 * count and one pooled fish button per fish in the record. Its preferred height is derived from
 * the fish count so the enclosing scroll layout can size it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DorteTor.Data;
using BaseFrame;

namespace DorteTor
{
    public class CollectionRegionScrollItemViewController : MonoBehaviour
    {
        [SerializeField]
        LayoutElement _layoutElement;

        [Header("Header")]
        [SerializeField]
        Text _regionNameText;
        [SerializeField]
        Text _captureAmountText;

        [Header("List")]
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

        public void SetRecord(tb_Collection record, int index)
        {
            name = "Cell" + index;
            _collectionViewModel = GameIoc.ViewModel.GetInstance<CollectionViewModel>();

            // The localization key comes from the record's Index, e.g. Index 3 reads
            // Collection_Name_3 from the Collection category.
            var region = string.Format("Collection_Name_{0}", record.Index);
            _regionNameText.text = BF_Localization.Instance.GetText(region, eTextCategory.Collection);
            
            var count = record.FishIndex.Count(x => _collectionViewModel.HasFish(x));
            _captureAmountText.text = string.Format("({0}/{1})", count, record.FishIndex.Length);

            // Reused cells still hold the previous record's buttons, so all of them return to the
            // pool before this record's fish are spawned.
            _pool.ForceDespawnAll();
            foreach (var fishIndex in record.FishIndex)
            {
                AddFish(fishIndex);
            }

            const float headerTextHeight = 58.3f;
            const float fishListTopMargin = 9f;
            const float fishItemWidth = 100f;
            const float spacingX = 4.4f;
            // Three fish per row: 4 fish make 2 rows, 2*100 + 1*4.4 = 204.4, giving 58.3 + 9 +
            // 204.4 = 271.7.
            var fishRowCount = Mathf.CeilToInt(record.FishIndex.Length / 3f);
            var fishItemContentHeight = (fishRowCount) * fishItemWidth + (fishRowCount - 1) * spacingX ;
            _layoutElement.preferredHeight = headerTextHeight + fishListTopMargin + fishItemContentHeight;
        }

        void AddFish(int fishIndex)
        {
            var isFoundFish = _collectionViewModel.HasFish(fishIndex);
            var record = TableData.Instance.GetFish(fishIndex);
            var fishButtonObj =  _pool.Spawn(_fishContents);
            // Spawned buttons are activated explicitly before they are named and initialised.
            fishButtonObj.SetActive(true);
            fishButtonObj.name = string.Format("Item ({0})", record.Code);
            var vc = fishButtonObj.GetComponent<FishButtonViewController>();
            vc.Fish = record;
            vc.Initialize(record, isFoundFish, record.Rarity);
        }
    }
}
