// Stand-in for the "Optimized ScrollView Adapter" asset (Com.TheFallenGames.OSA): a grid adapter that makes one
// cell per item from the cell prefab in its params (no recycling), and the list helper that feeds it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Com.TheFallenGames.OSA.Core
{
    public interface IOSA
    {
        void ResetItems(int itemsCount);
    }

    public abstract class AbstractViewsHolder
    {
        /// <summary>The cell's root: the instantiated prefab.</summary>
        public RectTransform root;

        public int ItemIndex { get; set; }

        public virtual void CollectViews()
        {
        }
    }
}

namespace Com.TheFallenGames.OSA.CustomAdapters.GridView
{
    using Com.TheFallenGames.OSA.Core;

    [Serializable]
    public class GridConfig
    {
        /// <summary>The cell prefab (usually an inactive object in the scene); each cell is an active copy.</summary>
        public RectTransform CellPrefab;
    }

    [Serializable]
    public class GridParams
    {
        /// <summary>Where the cells go; the adapter's own transform when not set.</summary>
        public RectTransform Content;
        public GridConfig Grid = new GridConfig();
    }

    public class CellViewsHolder : AbstractViewsHolder
    {
        /// <summary>The cell's views: here the root itself (OSA takes the root's first child).</summary>
        public RectTransform views;

        public override void CollectViews()
        {
            base.CollectViews();
            views = root;
        }
    }

    /// <summary>OSA's row of cells; here all cells share one group.</summary>
    public class CellGroupViewsHolder<TCellVH> : AbstractViewsHolder where TCellVH : CellViewsHolder
    {
    }

    public abstract class GridAdapter<TParams, TCellVH> : MonoBehaviour, IOSA where TParams : GridParams where TCellVH : CellViewsHolder, new()
    {
        [SerializeField]
        protected TParams _Params;

        private readonly List<TCellVH> cells = new List<TCellVH>();
        private readonly CellGroupViewsHolder<TCellVH> group = new CellGroupViewsHolder<TCellVH>();

        public TParams Parameters => _Params;

        protected virtual void Start()
        {
        }

        /// <summary>Makes or removes cells to match the count, then updates every cell.</summary>
        public virtual void ResetItems(int itemsCount)
        {
            while (cells.Count > itemsCount)
            {
                Destroy(cells[cells.Count - 1].root.gameObject);
                cells.RemoveAt(cells.Count - 1);
            }
            while (cells.Count < itemsCount)
            {
                var prefab = _Params.Grid.CellPrefab;
                var root = Instantiate(prefab, _Params.Content != null ? _Params.Content : transform);
                root.gameObject.SetActive(true);
                var vh = new TCellVH { root = root, ItemIndex = cells.Count };
                vh.CollectViews();
                cells.Add(vh);
                OnCellViewsHolderCreated(vh, group);
            }
            foreach (var vh in cells.ToArray())
            {
                UpdateCellViewsHolder(vh);
            }
        }

        protected virtual void OnCellViewsHolderCreated(TCellVH cellVH, CellGroupViewsHolder<TCellVH> cellGroup)
        {
        }

        protected abstract void UpdateCellViewsHolder(TCellVH viewsHolder);
    }
}

namespace Com.TheFallenGames.OSA.DataHelpers
{
    using Com.TheFallenGames.OSA.Core;

    public class SimpleDataHelper<T> : IEnumerable<T>
    {
        private readonly IOSA adapter;

        public SimpleDataHelper(IOSA iAdapter)
        {
            adapter = iAdapter;
        }

        public List<T> List { get; } = new List<T>();

        public int Count => List.Count;

        public T this[int index] => List[index];

        /// <summary>After List was changed directly: the adapter remakes its cells for the new count and updates them all.</summary>
        public void NotifyListChangedExternally()
        {
            adapter.ResetItems(List.Count);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
