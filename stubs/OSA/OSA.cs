// Replacement for the Optimized ScrollView Adapter (OSA) asset: only what the game scripts use.
// No scrolling or recycling: each time the data changes, the grid destroys its cells and makes one
// cell per item from Parameters.CellPrefab under Parameters.Content.
using System.Collections.Generic;
using UnityEngine;
using Com.TheFallenGames.OSA.Core;

namespace Com.TheFallenGames.OSA.Core
{
    // What a data helper needs from its adapter.
    public interface IOSA
    {
        void ResetItems(int itemCount);
    }
}

namespace Com.TheFallenGames.OSA.CustomAdapters.GridView
{
    [System.Serializable]
    public class GridParams
    {
        public GameObject CellPrefab;
        public Transform Content;
    }

    public class CellViewsHolder
    {
        public Transform root;  // the cell made from the prefab
        public Transform views; // where CollectViews looks up its child paths
        public int ItemIndex;

        public virtual void CollectViews()
        {
            views = root;
        }
    }

    public abstract class GridAdapter<TParams, TCellVH> : MonoBehaviour, IOSA
        where TParams : GridParams, new()
        where TCellVH : CellViewsHolder, new()
    {
        public TParams Parameters = new TParams();

        readonly List<TCellVH> cells = new List<TCellVH>();

        // The prefab is a template: it is hidden and only its copies are shown.
        protected virtual void Start()
        {
            Parameters.CellPrefab.SetActive(false);
        }

        public void ResetItems(int itemCount)
        {
            foreach (var cell in cells)
                Destroy(cell.root.gameObject);
            cells.Clear();

            for (int i = 0; i < itemCount; i++)
            {
                var go = Instantiate(Parameters.CellPrefab, Parameters.Content, false);
                go.name = Parameters.CellPrefab.name + " " + i;
                go.SetActive(true);
                var holder = new TCellVH { root = go.transform, ItemIndex = i };
                holder.CollectViews();
                cells.Add(holder);
                UpdateCellViewsHolder(holder);
            }
        }

        protected abstract void UpdateCellViewsHolder(TCellVH newOrRecycled);
    }
}

namespace Com.TheFallenGames.OSA.DataHelpers
{
    // Wraps the item list; tell the adapter after editing List directly.
    public class SimpleDataHelper<T>
    {
        public List<T> List { get; } = new List<T>();

        readonly IOSA adapter;

        // keepScrollPosition has no effect here: the grid does not scroll.
        public SimpleDataHelper(IOSA adapter, bool keepScrollPosition = false)
        {
            this.adapter = adapter;
        }

        public T this[int index] => List[index];

        public void ResetItems(IList<T> items, bool keepScrollPosition = false)
        {
            List.Clear();
            List.AddRange(items);
            NotifyListChangedExternally(keepScrollPosition);
        }

        public void NotifyListChangedExternally(bool keepScrollPosition = false)
        {
            adapter.ResetItems(List.Count);
        }
    }
}

namespace frame8.Logic.Misc.Visual.UI { }

namespace frame8.Logic.Misc.Other.Extensions
{
    public static class TransformExtensions
    {
        // Finds the child at an "a/b/c" path and its component T; null if either is missing.
        public static T GetComponentAtPath<T>(this Transform parent, string path, out T component) where T : Component
        {
            var child = parent.Find(path);
            return component = child == null ? null : child.GetComponent<T>();
        }
    }
}
