/*
 * Shows one reward of a daily mission table row. SetData activates the unit, picks the item sprite
 * for RewardIndex[_arrIndex] and writes RewardCount[_arrIndex] with an x prefix, so 3 becomes
 * "x3".
 */
using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class DailyCompleteRewardListUnit : MonoBehaviour
    {
        [SerializeField]
        private AtlasImage iconItem = null;
        [SerializeField]
        private Text textRewradInfo = null;
        
        public void SetActive(bool _isActive)
        {
            gameObject.SetActive(_isActive);
        }

        public void SetData(int _arrIndex, tb_MissionDaily _tbMissionDaily)
        {
            SetActive(true);
            iconItem.spriteName = ResourceHelper.ItemSpriteName(_tbMissionDaily.RewardIndex[_arrIndex]);
            textRewradInfo.text = string.Format("x{0}", _tbMissionDaily.RewardCount[_arrIndex]);
        }
    }
}
