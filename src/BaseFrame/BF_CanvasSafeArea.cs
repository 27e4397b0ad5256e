/*
 * Fits a RectTransform panel to a screen rectangle by turning the rectangle's pixel position and
 * size into normalized anchors. Start, and Reset in the editor, apply GetSafeArea, which returns
 * the whole screen, so the panel's anchors become (0,0) and (1,1). TryiPhoneXSafeArea applies a
 * fixed rectangle instead. ApplySafeArea changes only the anchors and leaves the panel's offsets
 * as they are.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace BaseFrame
{
    [RequireComponent(typeof(RectTransform))]
    public class BF_CanvasSafeArea : MonoBehaviour
    {
        /// <summary>
        /// Filled by Reset when the component is added in the editor; Start uses whatever value was
        /// serialized.
        /// </summary>
        [SerializeField]
        RectTransform _panel;

        Rect GetSafeArea()
        {
            var safeArea_X = 0f;
            var safeArea_Y = 0f;
            var safeArea_W = Screen.width;
            var safeArea_H = Screen.height;
            
            return new Rect(safeArea_X, safeArea_Y, safeArea_W, safeArea_H);
        }

        void Start()
        {
            TrySafeArea();
        }

        // It's used when adding a component for the first time.
        void Reset()
        {
            _panel = GetComponent<RectTransform>();
            TrySafeArea();
        }

        void TrySafeArea()
        {
            var safeArea = GetSafeArea();
            ApplySafeArea(safeArea);
        }

        [UsedImplicitly]
        void TryiPhoneXSafeArea()
        {
            // Fixed pixel rectangle. Example: on a 2400-pixel-tall screen, ApplySafeArea turns it
            // into anchor y values from 102/2400 ≈ 0.0425 to 2304/2400 = 0.96.
            var safeArea = new Rect(0, 102, Screen.width, 2202f);
            ApplySafeArea(safeArea);
        }

        void ApplySafeArea(Rect area)
        {
            // safe area 값을 0~1로 변환하는 과정
            var anchorMin = area.position;
            // Top-right corner in pixels: position plus size.
            var anchorMax = area.position + area.size;

            // Dividing by screen size maps pixels to the 0–1 anchor range. Example: x = 1080 on a
            // 1080-wide screen gives 1.
            anchorMin.x /= Screen.width;
            anchorMin.y /= Screen.height;
            anchorMax.x /= Screen.width;
            anchorMax.y /= Screen.height;

            _panel.anchorMin = anchorMin;
            _panel.anchorMax = anchorMax;
        }
    }
}
