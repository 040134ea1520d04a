using Android.App;
using Android.Graphics.Drawables;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using System;

namespace CalleRix.Droid.Helper
{
    /// <summary>
    /// Raises LoadMore when the last adapter item becomes fully visible. It also switches
    /// pull-to-refresh on only when the list is at its top.
    /// </summary>
    public class RecyclerEndlessScrollListener : RecyclerView.OnScrollListener
    {
        private Android.Support.V4.App.Fragment _fragment;
        private Android.App.Activity _activity;
        private AppBarLayout _appBar;
        /// <summary>
        /// Last app bar offset: 0 when fully expanded, negative while collapsing. It stays 0 when
        /// there is no app bar.
        /// </summary>
        int verticalOffset;
        int pos1;
        #region Private properties

        /// <summary>
        /// The recyclerview found in the host layout
        /// </summary>
        private RecyclerView _recyclerview;

        /// <summary>
        /// The total number of items in the data set after the last load
        /// </summary>
        public int previousTotal = 0;

        /// <summary>
        /// The pull-to-refresh layout
        /// </summary>
        private SwipeRefreshLayout refresher;

        /// <summary>
        /// The Grid Layout Manager to use
        /// </summary>
        private GridLayoutManager _gridLayoutManager;

        /// <summary>
        /// The Linear Layout Manager to use
        /// </summary>
        private LinearLayoutManager _linearLayoutManager;

        /// <summary>
        /// The Staggered Grid Layout Manager to use
        /// </summary>
        private StaggeredGridLayoutManager _staggerGridLayoutManager;

        /// <summary>
        /// True if we are still waiting for the last set of data to load.
        /// </summary>
        public bool loading = false;

        private int firstVisibleItem, visibleItemCount, totalItemCount;

        private RecyclerViewPositionHelper mRecyclerViewHelper;

        #endregion

        #region Static properties

        /// <summary>
        /// Threshold of visible items.
        /// </summary>
        private int visibleThreshold = 20;

        /// <summary>
        /// The current page to be loaded.
        /// </summary>
        private int currentPage = 1;

        /// <summary>
        /// Consulted only when no app bar was found; otherwise the offset handler decides.
        /// </summary>
        public bool allowPullToRefresh = true;

        #endregion

        #region Events

        /// <summary>
        /// Raised at most once per load, because loading stays true until the adapter's count grows
        /// past previousTotal.
        /// </summary>
        public event Action<int> LoadMore;

        /// <summary>
        /// Raised on every scroll callback with the first visible adapter position.
        /// </summary>
        public event Action<int> Scroll;

        #endregion

        #region Constructor

        /// <summary>
        /// Empty constructor
        /// </summary>
        public RecyclerEndlessScrollListener()
        {

        }

        /// <summary>
        /// Constructor of this class
        /// </summary>
        /// <param name="visibleThreshold">The visible item threshold</param>
        public RecyclerEndlessScrollListener(int visibleThreshold)
        {
            // No layout manager is kept, so OnScrolled relies only on the recycler's own layout
            // manager for the load check.
            this.visibleThreshold = visibleThreshold;
        }

        /// <summary>
        /// Constructor of this class
        /// </summary>
        /// <param name="linearLayoutManager">The linear laoyout manager used by the recyclerview</param>
        /// <param name="refresher"></param>
        public RecyclerEndlessScrollListener(Android.Support.V4.App.Fragment fragment=null, LinearLayoutManager linearLayoutManager=null, SwipeRefreshLayout refresher=null, Android.App.Activity activity=null)
        {
            // Views are found by id in the host activity, so its layout must hold appbar and
            // planned_recycler. When both fragment and activity are given, the activity lookup
            // runs second and wins.
            _linearLayoutManager = linearLayoutManager;
            this.refresher = refresher;
            this._fragment = fragment;
            this._activity = activity;
            if (_fragment != null)
            {               
                // The fragment must already be attached; a null Activity throws here, outside any
                // catch.
                _appBar = _fragment.Activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _fragment.Activity.FindViewById<RecyclerView>(Resource.Id.planned_recycler);
            }
            if (_activity != null)
            {
                _appBar = _activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _activity.FindViewById<RecyclerView>(Resource.Id.planned_recycler);
            }
            // With an app bar present, the refresher is driven by the offset handler instead of
            // OnScrolled.
            if (_appBar != null)
            {
                AppBarOffSet();
            }

        }

        public RecyclerEndlessScrollListener(LinearLayoutManager linearLayoutManager, SwipeRefreshLayout refresher = null, Android.App.Activity activity = null)
        {
            _linearLayoutManager = linearLayoutManager;
            this.refresher = refresher;
            this._activity = activity;
            if (_activity != null)
            {
                _appBar = _activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _activity.FindViewById<RecyclerView>(Resource.Id.planned_recycler);
            }
            if (_appBar != null)
            {
                AppBarOffSet();
            }
        }

        /// <summary>
        /// Constructor of this class
        /// </summary>
        /// <param name="gridLayoutManager">The grid laoyout manager used by the recyclerview</param>
        /// <param name="refresher"></param>
        public RecyclerEndlessScrollListener(Android.Support.V4.App.Fragment fragment, GridLayoutManager gridLayoutManager, SwipeRefreshLayout refresher = null, Android.App.Activity activity = null)
        {
            _gridLayoutManager = gridLayoutManager;
            this.refresher = refresher;
            this._fragment = fragment;
            this._activity = activity;
            if (_fragment != null)
            {
                _recyclerview = _fragment.Activity.FindViewById<RecyclerView>(Resource.Id.planned_recycler);
                _appBar = _fragment.Activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
            }
            if (_activity != null)
            {
                _appBar = _activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _activity.FindViewById<RecyclerView>(Resource.Id.planned_recycler);
            }
            if (_appBar != null)
            {
                AppBarOffSet();
            }

        }
        public RecyclerEndlessScrollListener(GridLayoutManager gridLayoutManager, SwipeRefreshLayout refresher = null, Android.App.Activity activity = null)
        {
            _gridLayoutManager = gridLayoutManager;
            this.refresher = refresher;
            this._activity = activity;
            if (_activity != null)
            {
                _recyclerview = _activity.FindViewById<RecyclerView>(Resource.Id.planned_recycler);
                _appBar = _activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
            }
            if (_appBar != null)
            {
                AppBarOffSet();
            }

        }
        /// <summary>
        /// Constructor of this class
        /// </summary>
        /// <param name="staggerGridLayoutManager">The Staggered grid laoyout manager used by the recyclerview</param>
        /// <param name="refresher"></param>
        public RecyclerEndlessScrollListener(StaggeredGridLayoutManager staggerGridLayoutManager, SwipeRefreshLayout refresher = null, Android.App.Activity activity = null)
        {
            _staggerGridLayoutManager = staggerGridLayoutManager;
            this.refresher = refresher;
            this._activity = activity;
            if (_activity != null)
            {
                _appBar = _activity.FindViewById<AppBarLayout>(Resource.Id.appbar);
                _recyclerview = _activity.FindViewById<RecyclerView>(Resource.Id.planned_recycler);
            }
            if (_appBar != null)
            {
                // The staggered manager is read through the first span only; see OnScrolled.
                AppBarOffSet();
            }

        }
        #endregion
        #region Overrided Methods

        /// <summary>
        /// Override method that is called when the recyclerview is scrolled.
        /// <para>It calculates what are the visible items in the top and what are the total items</para>
        /// </summary>
        /// <param name="recyclerView">The recyclerview</param>
        /// <param name="dx">How much it was horizontally scrolled</param>
        /// <param name="dy">How much it was vertically scrolled</param>
        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            // Any failure is logged and only that scroll callback is skipped; nothing is rethrown
            // to RecyclerView.
            try
            {
                base.OnScrolled(recyclerView, dx, dy);
                // Top edge of the first child: 0 or more means the list sits at its start. No
                // recycler or no children also counts as the start.
                int topRowVerticalPosition =
              (recyclerView == null || recyclerView.ChildCount == 0) ? 0 : recyclerView.GetChildAt(0).Top;

                // Without an app bar the refresher is turned off first and back on only at the
                // top, so a pull in mid-list cannot start a refresh.
                if (refresher != null && _appBar == null)
                {
                    refresher.Enabled = false;
                    if (allowPullToRefresh && topRowVerticalPosition >= 0 && verticalOffset == 0)
                    {
                        refresher.Enabled = true;
                    }
                }

                mRecyclerViewHelper = RecyclerViewPositionHelper.createHelper(recyclerView);

                // number of visible items
                    visibleItemCount = recyclerView.ChildCount;

                // number of items in layout
                if (_linearLayoutManager != null)
                {
                    totalItemCount = _linearLayoutManager.ItemCount;
                    // the position of the first visible item
                    firstVisibleItem = _linearLayoutManager.FindFirstVisibleItemPosition();
                }
                else if (_gridLayoutManager != null)
                {
                    totalItemCount = _gridLayoutManager.ItemCount;
                    // the position of the first visible item
                    firstVisibleItem = _gridLayoutManager.FindFirstVisibleItemPosition();
                }
                else if (_staggerGridLayoutManager != null)
                {
                    // Only the first span's position is taken for the staggered layout.
                    totalItemCount = _staggerGridLayoutManager.ItemCount;
                    // the position of the first visible item
                    firstVisibleItem = _staggerGridLayoutManager.FindFirstVisibleItemPositions(null)[0];
                }

                // Replaces the count read above; the adapter's count is what the load checks
                // compare.
                totalItemCount = recyclerView.GetAdapter().ItemCount;
            

                if (Scroll != null)
                {
                    Scroll(mRecyclerViewHelper.findFirstVisibleItemPosition());
                }

            

                // the number of items after the last load
                if (loading && (totalItemCount > previousTotal))
                {
                    // the loading is completed, so set the loading to false
                    loading = false;
                    // Marks the finished load. A load that adds no items leaves loading true, so
                    // LoadMore is not raised again.
                    previousTotal = totalItemCount;
                }

                // set the layout manager depending on the recyclerview layout manager
                LinearLayoutManager layout1 = recyclerView.GetLayoutManager() as LinearLayoutManager;
                // GridLayoutManager derives from LinearLayoutManager, so grids also take the
                // layout1 path.
                StaggeredGridLayoutManager layout2 = recyclerView.GetLayoutManager() as StaggeredGridLayoutManager;
                // -1 when neither cast matches; the check below then needs one of them non-null
                // anyway.
                int lastCompletelyVisible = layout1 != null ? layout1.FindLastCompletelyVisibleItemPosition() : -1;
                if (layout2 != null)
                {
                    // Uses the largest per-span position, so a load starts as soon as any column
                    // shows the last item.
                    foreach (int p in layout2.FindLastCompletelyVisibleItemPositions(null))
                        lastCompletelyVisible = Math.Max(lastCompletelyVisible, p);
                }

                // On an empty adapter both sides are -1 (no position vs 0 - 1), so LoadMore fires
                // for an empty list too.
                if (!loading && (layout1 != null || layout2 != null) && lastCompletelyVisible == totalItemCount - 1)
                {
                    // invoke the LoadMore function in the event
                    if (LoadMore != null)
                        LoadMore(currentPage);

                    // Set even when nobody subscribes to LoadMore.
                    loading = true;
                }

            }
            catch (Exception ex)
            {
              ex.LogException();
            }
        }

        public void AppBarOffSet()
        {
            try
            {
                // Removing before adding keeps a single subscription if this runs more than once.
                _appBar.OffsetChanged -= _appBar_OffsetChanged;
                _appBar.OffsetChanged += _appBar_OffsetChanged;
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
           
        }

        public void _appBar_OffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e)
        {
            try
            {
                verticalOffset = e.VerticalOffset;
                // Needs a non-null refresher. Otherwise every offset change ends in the catch and
                // is only logged.
                if (verticalOffset == 0 && pos1 < 5)
                {
                    refresher.Enabled = true;
                }
                else
                {
                    refresher.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion
    }
}
