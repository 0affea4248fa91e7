using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Com.TheFallenGames.OSA.Core;
using Com.TheFallenGames.OSA.DataHelpers;

/*

 		BASIC GRID ADAPTER 
 
	Global adapter. Doesn't make any assumptions about the prefabs sizes. Instead, the views in the cells 
	must follow the parent size, or at least be bound to it a bit. 

	Supports row-first ("HorizontalOrVertical=true") and column-first ("HorizontalOrVertical=false") layouts

 */

namespace Your.Namespace.Here.UniqueStringHereToAvoidNamespaceConflicts.Grids
{
    /// <summary>
    /// Empty model; each grid cell currently holds no data.
    /// </summary>
    public class MyGridItemModel
    {

    }

    public class MyGridItemViewsHolder : CellViewsHolder
    {
        public override void CollectViews()
        {
            base.CollectViews();

        }
    }

    /// <summary>
    /// For info about grids, see the comments in the parent class <see cref="GridAdapter{TParams, TItemViewsHolder}"/>.
    /// Generally, in the Grids, you need to take care of some common things:
    /// 
    /// 1) The cell prefab's parent's (the Content's) pivot should be (0.5,0.5), as opposed to the normal listviews that should have the pivot
    /// on one of the right sides
    /// 
    /// 2) The cell prefab's parent's (the Content's) anchors should be set so it stretches horizontally or vertically, depending on the layout (row-first or column-first)
    /// 
    /// So if your layout is row-first (ie. "Horizontal or Vertical" flag in the parameters is set to TRUE), the anchors should be (0,0) and (0,1) for min and max X
    /// 
    /// 3) For the ContentSizeFitter BasedAdapter, it must have both HorizontalFit and VerticalFit set to unconstrained
    /// 
    /// </summary>
    public class BasicGridAdapter : GridAdapter<GridParams, MyGridItemViewsHolder>
    {
        public SimpleDataHelper<MyGridItemModel> Data { get; private set; }


        protected override void Start()
        {
            // The data helper must exist before base.Start, which may ask for the item count
            // during setup.
            Data = new SimpleDataHelper<MyGridItemModel>(this, true);

            base.Start();
        }

        /// <summary>
        /// Nothing is bound, so recycled cells keep whatever their prefab shows.
        /// </summary>
        protected override void UpdateCellViewsHolder(MyGridItemViewsHolder newOrRecycled)
        {
        }


        #region batching operations

        // Note that they work in any "HorizontalOrVertical" mode. You don't need to call SetItemsCountAndRebuildLayout afterwards -
        // it's all automatic
        public void AddItemsAt(int index, IList<MyGridItemModel> items)
        {
            // Edits the list directly and then notifies the adapter; skipping the notify leaves
            // the view out of step with the data.
            Data.List.InsertRange(index, items);
            Data.NotifyListChangedExternally(false);
        }

        public void RemoveItemsFrom(int index, int count)
        {
            // Throws if index and count run past the list end.
            Data.List.RemoveRange(index, count);
            Data.NotifyListChangedExternally(false);
        }

        public void SetItems(IList<MyGridItemModel> items)
        {
            Data.ResetItems(items, false);
        }


        #endregion



        /// <summary>
        /// Appends count items after a half-second delay on a coroutine, so it needs this component
        /// to be active.
        /// </summary>
        void RetrieveDataAndUpdate(int count)
        {
            StartCoroutine(FetchMoreItemsFromDataSourceAndUpdate(count));
        }

        IEnumerator FetchMoreItemsFromDataSourceAndUpdate(int count)
        {
            yield return new WaitForSeconds(.5f);

            // The new entries are null, since the array is only allocated and never filled.
            var newItems = new MyGridItemModel[count];


            OnDataRetrieved(newItems);
        }

        void OnDataRetrieved(MyGridItemModel[] newItems)
        {
            Data.List.AddRange(newItems);

            Data.NotifyListChangedExternally(false);
        }
    }
}
