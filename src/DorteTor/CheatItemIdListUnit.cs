/*
 * A row in a cheat list that holds either a regular item record or a partner item record and shows
 * its name and index. When its toggle turns on, the row publishes both fields in one
 * SelectedMessage, and subscribers tell the kind apart by which field is non-null.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using DorteTor.Data;

namespace DorteTor
{
    public class CheatItemIdListUnit : MonoBehaviour
    {
        [SerializeField]
        private Text _nameLabel = null;
        [SerializeField]
        private Text _idLabel = null;
        [SerializeField]
        private Toggle _selectToggle = null;

        /// <summary>
        /// After any Setup call, at most one of these two fields is non-null.
        /// </summary>
        public struct SelectedMessage
        {
            public tb_ItemEx ItemRecord;
            public tb_PartnerItemEx PartnerItemExRecord;
        }

        private tb_ItemEx _itemRecord = null;
        private tb_PartnerItemEx _partnerItemExRecord = null;

        private void Awake()
        {
            _selectToggle.onValueChanged.AddListener(OnValueChangeSelect);
        }

        private void OnValueChangeSelect(bool value)
        {
            if(value)
            {
                MessageBroker.Default.Publish(new SelectedMessage() { ItemRecord = _itemRecord, PartnerItemExRecord = _partnerItemExRecord });
            }
        }

        public void Setup(tb_ItemEx itemRecord)
        {
            // Clearing the other record keeps a reused row from publishing a stale partner record
            // alongside the new item.
            _partnerItemExRecord = null;
            _itemRecord = itemRecord;

            _nameLabel.text = itemRecord.GetName();
            _idLabel.text = itemRecord.Index.ToString();
        }

        public void Setup(tb_PartnerItemEx partnerItemRecord)
        {
            // This mirrors the other overload: the item record is dropped so that only the partner
            // record is sent.
            _itemRecord = null;
            _partnerItemExRecord = partnerItemRecord;

            _nameLabel.text = partnerItemRecord.GetName();
            _idLabel.text = partnerItemRecord.Index.ToString();
        }
    }
}
