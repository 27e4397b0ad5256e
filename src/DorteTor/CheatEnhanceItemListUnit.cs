/*
 * A row in a cheat list that shows an ItemInfo's table name and index. When its toggle turns on,
 * the row publishes that ItemInfo as a SelectedMessage on UniRx's global MessageBroker. Setup must
 * run before the toggle is switched on, or the message carries a null item.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using DorteTor.Data;

namespace DorteTor
{
    public class CheatEnhanceItemListUnit : MonoBehaviour
    {
        [SerializeField]
        private Text _nameLabel = null;
        [SerializeField]
        private Text _idLabel = null;
        [SerializeField]
        private Toggle _selectToggle = null;

        public struct SelectedMessage
        {
            public ItemInfo Item;
        }

        private ItemInfo _itemInfo = null;

        private void Awake()
        {
            _selectToggle.onValueChanged.AddListener(OnValueChangeSelect);
        }

        private void OnValueChangeSelect(bool value)
        {
            // Only the switch to on publishes. Turning the toggle off sends nothing, so
            // subscribers learn of selections but never of deselections.
            if(value)
            {
                MessageBroker.Default.Publish(new SelectedMessage() { Item = _itemInfo });
            }
        }

        public void Setup(ItemInfo item)
        {
            _itemInfo = item;

            // Both labels come from the tb_Item record found by item.itemIndex, not from the
            // ItemInfo itself.
            var itemTable = tb_Item.Manager.GetItemByIndex(item.itemIndex);
            _nameLabel.text = itemTable.GetName();
            _idLabel.text = itemTable.Index.ToString();
        }
    }
}
