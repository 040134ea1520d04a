/*
 * Tracks which page of a ViewPager is current for a dot indicator view and relays the pager's page
 * events. SetViewPager must be called first: it stores the pager and registers this view as the
 * pager's page-change listener. From then on the pager's OnPageSelected calls update CurrentPage
 * and request a redraw. Every scroll and selection event is passed on to the one optional listener
 * given to SetOnPageChangeListener. Each style setter stores its value and calls Invalidate.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace CalleRix.Droid.Helper
{
    /// <summary>
    /// The dots under a view pager: one a page, the current one filled.
    /// </summary>
    public class CirclePageIndicator : View, PageIndicator
    {
        /// <summary>
        /// Null until SetViewPager is called; SetCurrentItem dereferences it, so calling that
        /// method first throws a NullReferenceException.
        /// </summary>
        ViewPager viewPager;
        /// <summary>
        /// The single outer listener that events are forwarded to; a second SetOnPageChangeListener
        /// call replaces it, and null stops forwarding.
        /// </summary>
        ViewPager.IOnPageChangeListener listener;
        float radius;
        float strokeWidth;
        float extraSpacing;
        bool centered;
        bool snap;
        int orientation;
        Color pageColor;
        Color fillColor;
        Color strokeColor;

        public int CurrentPage { get; private set; }

        public CirclePageIndicator(Context context) : base(context)
        {
        }

        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetRadius(float radius) { this.radius = radius; Invalidate(); }

        public void SetStrokeWidth(float strokeWidth) { this.strokeWidth = strokeWidth; Invalidate(); }

        public void SetExtraSpacing(float extraSpacing) { this.extraSpacing = extraSpacing; Invalidate(); }

        public void SetCentered(bool centered) { this.centered = centered; Invalidate(); }

        public void SetSnap(bool snap) { this.snap = snap; Invalidate(); }

        public void SetPageColor(Color pageColor) { this.pageColor = pageColor; Invalidate(); }

        public void SetFillColor(Color fillColor) { this.fillColor = fillColor; Invalidate(); }

        public void SetStrokeColor(Color strokeColor) { this.strokeColor = strokeColor; Invalidate(); }

        public void SetOrientation(int orientation) { this.orientation = orientation; Invalidate(); }

        public void SetViewPager(ViewPager view)
        {
            viewPager = view;
            // Passes this view, so the pager calls the OnPage methods below.
            viewPager.AddOnPageChangeListener(this);
            Invalidate();
        }

        public void SetViewPager(ViewPager view, int initialPosition)
        {
            SetViewPager(view);
            SetCurrentItem(initialPosition);
        }

        public void SetCurrentItem(int item)
        {
            viewPager.CurrentItem = item;
            CurrentPage = item;
            Invalidate();
        }

        public void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener)
        {
            this.listener = listener;
        }

        public void NotifyDataSetChanged()
        {
            Invalidate();
        }

        public void OnPageScrollStateChanged(int state)
        {
            listener?.OnPageScrollStateChanged(state);
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            listener?.OnPageScrolled(position, positionOffset, positionOffsetPixels);
        }

        public void OnPageSelected(int position)
        {
            // CurrentPage is set before the outer listener is told, so that listener already reads
            // the new page.
            CurrentPage = position;
            Invalidate();
            listener?.OnPageSelected(position);
        }
    }
}
