/*
 * A row in a cheat list that shows one fish record's name and index. When its toggle turns on, the
 * row sends that record to any MessageBroker subscriber listening for this SelectedMessage type.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using DorteTor.Data;

namespace DorteTor
{
    public class CheatFishIdListUnit : MonoBehaviour
    {
        [SerializeField]
        private Text _nameLabel = null;
        [SerializeField]
        private Text _idLabel = null;
        [SerializeField]
        private Toggle _selectToggle = null;

        public struct SelectedMessage
        {
            public tb_FishEx FishRecord;
        }

        private tb_FishEx _fishRecord = null;

        private void Awake()
        {
            _selectToggle.onValueChanged.AddListener(OnValueChangeSelect);
        }

        /// <summary>
        /// Registered once in Awake, so a row reused through several Setup calls publishes
        /// whichever record was set last.
        /// </summary>
        private void OnValueChangeSelect(bool value)
        {
            // The value is false when the toggle turns off, and then nothing is published.
            if(value)
            {
                MessageBroker.Default.Publish(new SelectedMessage() { FishRecord = _fishRecord });
            }
        }

        public void Setup(tb_FishEx fishRecord)
        {
            _fishRecord = fishRecord;

            _nameLabel.text = fishRecord.GetName();
            _idLabel.text = fishRecord.Index.ToString();
        }
    }
}
