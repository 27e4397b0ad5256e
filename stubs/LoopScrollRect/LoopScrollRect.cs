// Stand-in for LoopScrollRect (with this project's prefabNameFunc/initializeCellFunc): builds every cell from the game's UI pool, without virtualisation.
using System;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : UIBehaviour
    {
        /// <summary>Pool prefab name of the cells when prefabNameFunc is not set.</summary>
        public string prefabPoolName;
        public int totalCount;
        public RectTransform content;
        public float contentSpacing;

        /// <summary>Pool prefab name for a cell index.</summary>
        public Func<int, string> prefabNameFunc;
        /// <summary>Fills a cell for its index; without it the cell gets SendMessage("ScrollCellIndex", index).</summary>
        public Action<Transform, int> initializeCellFunc;

        protected GridLayoutGroup m_GridLayout;
        protected int directionSign;
        protected float threshold;

        readonly List<Transform> _cells = new List<Transform>();

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        // Every cell exists from RefillCells on, so there is never an item to add or drop at an edge.
        protected float NewItemAtStart()
        {
            return 0f;
        }

        protected float NewItemAtEnd()
        {
            return 0f;
        }

        protected float DeleteItemAtStart()
        {
            return 0f;
        }

        protected float DeleteItemAtEnd()
        {
            return 0f;
        }

        /// <summary>Returns every cell to the pool and sets totalCount to 0.</summary>
        public void ClearCells()
        {
            totalCount = 0;
            ReturnCells();
        }

        /// <summary>Rebuilds the cells 0..totalCount-1 (all of them; offset is the first index a scrolling view would show).</summary>
        public void RefillCells(int offset = 0)
        {
            ReturnCells();
            AddCells();
        }

        // As the real view fills its viewport each frame: cells up to totalCount not built yet are added at the end.
        protected virtual void LateUpdate()
        {
            AddCells();
        }

        void AddCells()
        {
            for (var i = _cells.Count; i < totalCount; i++)
            {
                var name = prefabNameFunc != null ? prefabNameFunc(i) : prefabPoolName;
                var cell = BF_PoolManager.Instance.SpawnUi(BF_PoolManager.ePoolMgrCategory.Ui, name);
                cell.SetParent(content, false);
                cell.gameObject.SetActive(true);
                _cells.Add(cell);
                ProvideData(cell, i);
            }
        }

        /// <summary>Fills the existing cells again with the data of their indexes.</summary>
        public void RefreshCells()
        {
            for (var i = 0; i < _cells.Count; i++)
            {
                ProvideData(_cells[i], i);
            }
        }

        void ProvideData(Transform cell, int index)
        {
            if (initializeCellFunc != null) initializeCellFunc(cell, index);
            else cell.SendMessage("ScrollCellIndex", index);
        }

        void ReturnCells()
        {
            foreach (var cell in _cells)
            {
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Ui, cell);
            }
            _cells.Clear();
        }
    }

    public class LoopHorizontalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            return contentSpacing + (m_GridLayout != null ? m_GridLayout.cellSize.x : LayoutUtility.GetPreferredWidth(item));
        }

        protected override float GetDimension(Vector2 vector)
        {
            return -vector.x;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(-value, 0);
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            return false;
        }
    }
}
