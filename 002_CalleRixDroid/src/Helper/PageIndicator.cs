/*
 * Contract for an indicator that binds to a ViewPager, tracks its current page and also receives
 * the pager's page-change events.
 */
using Android.Support.V4.View;

namespace CalleRix.Droid.Helper
{
    public interface PageIndicator : ViewPager.IOnPageChangeListener
    {
        void SetViewPager(ViewPager view);
        void SetViewPager(ViewPager view, int initialPosition);
        void SetCurrentItem(int item);
        void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);
        void NotifyDataSetChanged();
        void SetOrientation(int orientation);
    }
}
