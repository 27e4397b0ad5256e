/*
 * Shows a rating as a row of check marks over optional background images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class RatingViewController : MonoBehaviour
    {
        [SerializeField]
        Image[] _backgroundImages;
        [SerializeField]
        Image[] _checkImages;
        
        // 백그라운드 표시 여부.
        // 한곳에서만 표시 안해도 되는듯.
        [SerializeField]
        bool _visibleBackground = true;

        void Start()
        {
            SetBackground(_visibleBackground);
        }

        // 모든 이미지
        public void SetCheck(int max)
        {
            for (int i = 0; i < _checkImages.Length; i++)
            {
                // Enables the first max marks, so max 3 of 5 lights marks 0 to 2; zero or less
                // shows none.
                _checkImages[i].enabled = (i < max);
            }
        }

        // 전체 표시
        public void SetBackground(bool enable)
        {
            foreach(var backgroundImage in _backgroundImages)
            {
                backgroundImage.enabled = enable;
            }
        }
    }
}
