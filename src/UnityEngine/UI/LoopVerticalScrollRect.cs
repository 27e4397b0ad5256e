/*
 * Vertical version of LoopScrollRect: it supplies the y-axis size and vector conversions and
 * decides, when the base class asks, whether to add or remove recycled items at the bottom and top
 * of the content. An item is added when a view edge reaches the content edge, and removed when the
 * content overhangs the view by more than threshold. Threshold grows to 1.1 times the largest item
 * added, so an addition is not undone at once.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Loop Vertical Scroll Rect", 51)]
    [DisallowMultipleComponent]
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            // An item's extent is the spacing plus either the grid cell height, so every row
            // counts the same, or that item's preferred layout height.
            float size = contentSpacing;
            if (m_GridLayout != null)
            {
                size += m_GridLayout.cellSize.y;
            }
            else
            {
                size += LayoutUtility.GetPreferredHeight(item);
            }
            return size;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0, value);
        }

        protected override void Awake()
        {
            base.Awake();

            directionSign = -1;
            // This scroll view handles only grids with a fixed column count, so any other
            // constraint logs an error.
            var g = content.GetComponent<GridLayoutGroup>();
            if (g != null && g.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // The 1-unit margin adds an item once the view's bottom is within 1 of the content's
            // bottom. Example: adding a 100-high item while threshold is 50 raises threshold to
            // 110, so the item is removed only when the content overhangs by more than 110.
            if (viewBounds.min.y < contentBounds.min.y + 1)
            {
                float size = NewItemAtEnd();
                if (size > 0)
                {
                    if (threshold < size)
                        threshold = size * 1.1f;

                    changed = true;
                }
            }
            else if (viewBounds.min.y > contentBounds.min.y + threshold)
            {
                float size = DeleteItemAtEnd();
                if (size > 0)
                    changed = true;
            }

            // Same rule at the top edge, comparing max.y values instead of min.y.
            if (viewBounds.max.y > contentBounds.max.y - 1)
            {
                float size = NewItemAtStart();
                if (size > 0)
                {
                    if (threshold < size)
                        threshold = size * 1.1f;
                    changed = true;
                }
            }
            else if (viewBounds.max.y < contentBounds.max.y - threshold)
            {
                float size = DeleteItemAtStart();
                if (size > 0)
                    changed = true;
            }
            return changed;
        }
    }
}
