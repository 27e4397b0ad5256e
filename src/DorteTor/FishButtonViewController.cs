/*
 * Shows one fish as a button: its sprite, a white or black color for owned or not owned, boss and
 * predator marks, and rating marks. Clicking it opens the fish info popup for the fish held in
 * Fish, so Fish must be set before the player can click.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor.Data;

namespace DorteTor
{
    public class FishButtonViewController : MonoBehaviour
    {
        [SerializeField]
        AtlasImage _thumbnailImage; 
        [SerializeField]
        Button _closeButton;

        [SerializeField]
        RatingViewController _ratingVc;

        [SerializeField]
        GameObject bossMark;

        [SerializeField]
        GameObject predatorMark;

        public Data.tb_Fish Fish
        {
            get;
            set;
        }

        void Start()
        {
            _closeButton.onClick.AddListener(() =>
            {
                var parameter = FlowNavigationHelper.SpawnParam();
                // The fish info popup reads this "fish" key in its Show.
                parameter["fish"] = Fish;
                FlowNavigationHelper.PushPopup(ePopupUi.Popup_FishInfo, parameter);
            });
        }

        // 어안도감 보상 탭에선 단순 표시용도
        public void Initialize(Data.tb_FishEx fishRecord, bool hasFish, int ratingMax)
        {
            // 이미지는 상관없이 키어놓고.
            _thumbnailImage.spriteName = fishRecord.Code;
            // 컬러만 따로 조절.
            _thumbnailImage.color = hasFish ? Color.white : Color.black;
            
            bossMark.SetActive(fishRecord.IsBoss());
            predatorMark.SetActive(fishRecord.IsPredator());

            _ratingVc.SetCheck(ratingMax);            
        }

        /// <summary>
        /// Unity calls Reset in the editor, so the button is filled in from this object when it was
        /// left empty.
        /// </summary>
        void Reset()
        {
            if (_closeButton == null)
                _closeButton = GetComponent<Button>();
        }
    }
}
