/*
 * Gives grid items equal horizontal gaps by dividing the spacing among each column's left and
 * right insets by column index, from the item's adapter position modulo the span count. With
 * includeEdge the outer edges also get spacing and every item gets bottom spacing; without it,
 * rows after the first get top spacing.
 */
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace CalleRix.Droid.Helper
{
    public class SpacingItemDecoration : RecyclerView.ItemDecoration
    {
        private int spanCount;
        private int spacingPx;
        private bool includeEdge;
        private bool isList;
        public SpacingItemDecoration(int spanCount, int spacingPx, bool includeEdge, bool isList)
        {
            this.spanCount = spanCount;
            this.spacingPx = spacingPx;
            this.includeEdge = includeEdge;
            this.isList = isList;

        }
        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);
            var pos = parent.GetChildAdapterPosition(view);

            var column = pos % spanCount; // item column
            if (includeEdge)
            {
                // Example with spanCount 3 and spacing 30: columns get left/right of 30/10, 20/20,
                // 10/30, so every gap totals 30.
                outRect.Left = spacingPx - column * spacingPx / spanCount; // spacing - column * ((1f / spanCount) * spacing)
                outRect.Right = (column + 1) * spacingPx / spanCount; // (column + 1) * ((1f / spanCount) * spacing)
                outRect.Bottom = spacingPx; // item bottom
            }
            else
            {
                // Same example without edges: 0/20, 10/10, 20/0, leaving outer edges flush and
                // inner gaps at 30.
                outRect.Left = column * spacingPx / spanCount; // column * ((1f / spanCount) * spacing)
                outRect.Right = spacingPx - (column + 1) * spacingPx / spanCount; // spacing - (column + 1) * ((1f /    spanCount) * spacing)
                if (pos >= spanCount)
                {
                    outRect.Top = spacingPx; // item top
                }
            }
        }
    }
}
