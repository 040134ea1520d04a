/*
 * Answers which adapter positions are on screen by checking child views' decorated edges against
 * the layout manager's padded viewport instead of relying on a specific layout manager type.
 * createHelper checks the RecyclerView and captures its current layout manager once, so a helper
 * must be recreated after the layout manager changes. All four public finders delegate to
 * findOneVisibleChild with a scan direction and a visibility mode, then map the found view to its
 * adapter position.
 */
using Android.Support.V7.Widget;

namespace CalleRix.Droid.Helper
{
    public class RecyclerViewPositionHelper
    {
        private RecyclerViewPositionHelper(RecyclerView recyclerView)
        {
            this.recyclerView = recyclerView;
            layoutManager = recyclerView.GetLayoutManager();
        }


        /// <summary>
        /// Throws straight away on a null RecyclerView so the constructor never dereferences it.
        /// </summary>
        public static RecyclerViewPositionHelper createHelper(RecyclerView recyclerView)
        {
            if (recyclerView == null)
                throw new Java.Lang.NullPointerException("Recycler View is null");
            RecyclerViewPositionHelper helper = new RecyclerViewPositionHelper(recyclerView);
            return helper;
        }

        private RecyclerView recyclerView;
        private RecyclerView.LayoutManager layoutManager;

        /// <summary>
        /// Reports zero instead of failing when no layout manager was attached at creation time.
        /// </summary>
        public int getItemCount()
        {
            if (layoutManager != null)
            {
                return layoutManager.ItemCount;
            }
            return 0;
        }

        /**
	 * @return first visible item position under LinearLayoutManager.
	 * When there is no item visible, return 0.
	 */
        public int findFirstVisibleItemPosition()
        {
            // Scans children forward from index 0; with no children the loop is skipped and 0 is
            // returned.
            Android.Views.View child = findOneVisibleChild(0, layoutManager.ChildCount,
                    false, true);
            return child == null ? 0 : recyclerView.GetChildAdapterPosition(child);
        }

        /**
         * @return first completely visible item position under LinearLayoutManager.
         * When there is no item visible, return 0.
         */
        public int findFirstCompletelyVisibleItemPosition()
        {
            // Passes acceptPartiallyVisible false, so when no child fits fully inside the viewport
            // the result is 0 even if some are partly shown.
            Android.Views.View child = findOneVisibleChild(0, layoutManager.ChildCount,
                    true, false);
            return child == null ? 0 : recyclerView.GetChildAdapterPosition(child);
        }

        /**
             * @return last visible item position under LinearLayoutManager.
             * When there is no item visible, return 0.
             */
        public int findLastVisibleItemPosition()
        {
            // Scans backward from the last child down to index 0, the exclusive bound being -1;
            // for 3 children it checks 2, 1, 0.
            Android.Views.View child = findOneVisibleChild(layoutManager.ChildCount - 1,
                    -1, false, true);
            return child == null ? 0 : recyclerView.GetChildAdapterPosition(child);
        }

        /**
         * @return last Completely visible item position under LinearLayoutManager.
         * When there is no item visible, return 0.
         */
        public int findLastCompletelyVisibleItemPosition()
        {
            Android.Views.View child = findOneVisibleChild(layoutManager.ChildCount - 1,
                    -1, true, false);
            return child == null ? 0 : recyclerView.GetChildAdapterPosition(child);
        }

        /// <summary>
        /// Returns the first child in scan order that qualifies; toIndex is exclusive and fromIndex
        /// inclusive.
        /// </summary>
        private Android.Views.View findOneVisibleChild(int fromIndex, int toIndex,
                                   bool completelyVisible, bool acceptPartiallyVisible)
        {
            OrientationHelper helper;
            // Measures along the scroll axis: top and bottom edges for vertical scrolling, left
            // and right edges otherwise.
            if (layoutManager.CanScrollVertically())
            {
                helper = OrientationHelper.CreateVerticalHelper(layoutManager);
            }
            else
            {
                helper = OrientationHelper.CreateHorizontalHelper(layoutManager);
            }

            int start = helper.StartAfterPadding;
            int end = helper.EndAfterPadding;
            // Direction comes from the bounds, so one loop serves both forward and backward scans.
            int next = toIndex > fromIndex ? 1 : -1;
            Android.Views.View partiallyVisible = null;
            for (int i = fromIndex; i != toIndex; i += next)
            {
                Android.Views.View child = layoutManager.GetChildAt(i);
                int childStart = helper.GetDecoratedStart(child);
                int childEnd = helper.GetDecoratedEnd(child);
                // A child counts as visible if it overlaps the padded range at all; with start 0
                // and end 1000, a child spanning 950 to 1100 passes this test.
                if (childStart < end && childEnd > start)
                {
                    if (completelyVisible)
                    {
                        // The same 950 to 1100 child fails here, since it extends past end.
                        if (childStart >= start && childEnd <= end)
                        {
                            return child;
                        }
                        else if (acceptPartiallyVisible && partiallyVisible == null)
                        {
                            // Only the first partly shown child in scan order is kept, as a
                            // fallback if no fully visible child follows.
                            partiallyVisible = child;
                        }
                    }
                    else
                    {
                        return child;
                    }
                }
            }
            return partiallyVisible;
        }
    }
} 
