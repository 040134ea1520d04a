/*
 * Shows the user's bookmarked blog posts in a pull-to-refresh list, switching to an empty-state
 * panel when BlogBookmarkViewModel holds no items. OnCreate looks up the views and creates the
 * view model. OnResume attaches the refresh handler and either waits for a load behind a
 * full-screen loader or shows cached items first and reloads quietly; OnPause detaches the handler
 * again. Every load path goes through LoadApi, which asks the view model for data when the network
 * is up and then hands off to BindData. BindData snapshots the items and creates or updates the
 * single list adapter.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Blog;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.LocalizeStrings;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using static Android.Support.V4.Widget.SwipeRefreshLayout;
using Android.Content;

namespace CalleRix.Droid.Activity.Blog
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class BlogBookmarkActivity : BaseActivity
    {
        #region Variables

        /// <summary>
        /// Full-screen loading panel, shown before a first load and hidden by LoadApi on every
        /// outcome, including a thrown exception.
        /// </summary>
        LinearLayout lnrLoader;
        /// <summary>
        /// Empty-state panel, which BindData shows in place of the swipe layout when the view model
        /// has no bookmarks.
        /// </summary>
        LinearLayout lnrEmptyView;

        //Bookmark
        LinearLayout lnrBookmark;
        SwipeRefreshLayout bookmarkSwipeToRefresh;
        RecyclerView bookmarkRecyclerView;
        /// <summary>
        /// Holds the bookmark items across pause and resume, and OnResume checks its count to
        /// choose between a first load and a background refresh.
        /// </summary>
        public BlogBookmarkViewModel _blogBookmarkViewModel;
        /// <summary>
        /// Created on the first non-empty bind and reused afterwards, so later binds only pass a
        /// fresh list to UpdateItem.
        /// </summary>
        BlogBookmarkListAdapter blogBookmarkListAdapter;
        /// <summary>
        /// Guards the pull-to-refresh handler so that a second pull during a running refresh starts
        /// no second load.
        /// </summary>
        bool refreshInProgress;

        #endregion

        #region LifeCycle

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.BlogBookmarkActivityLayout);

                var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var tvTitle = FindViewById<TextView>(Resource.Id.tvTitle);
                SetUpActionBar(toolbar);

                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                ProgressBar pgb = FindViewById<ProgressBar>(Resource.Id.pgbLoader);
                // Tints the spinner with the app's top bar colour through a multiply colour
                // filter.
                pgb.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                TextView tvNoDataFoundTitle = FindViewById<TextView>(Resource.Id.tvNoDataFoundTitle);
                tvNoDataFoundTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                tvNoDataFoundTitle.Text = LocalizationResources.Global_NoBookmarkAvailable;

                TextView tvNoDataFoundMessage = FindViewById<TextView>(Resource.Id.tvNoDataFoundMessage);
                // The bookmark empty state shows only a title, so the message view is hidden;
                // Invisible still keeps its space in the layout.
                tvNoDataFoundMessage.Visibility = ViewStates.Invisible;

                ImageView imgNoDataFound = FindViewById<ImageView>(Resource.Id.imgNoDataFound);
                imgNoDataFound.SetImageResource(Resource.Drawable.icon_no_blog);

                lnrBookmark = FindViewById<LinearLayout>(Resource.Id.LnrBookmark);
                bookmarkSwipeToRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.bookmarkSwipeToRefresh);
                bookmarkSwipeToRefresh.SetColorSchemeColors(Utils.colorSchemes);

                bookmarkRecyclerView = FindViewById<RecyclerView>(Resource.Id.bookmarkRecyclerView);
                LinearLayoutManager layoutManager = new LinearLayoutManager(this);
                bookmarkRecyclerView.SetLayoutManager(layoutManager);

                tvTitle.Text = LocalizationResources.Global_Bookmark;
                // Created once per activity instance, so loaded items survive pause and resume
                // cycles.
                _blogBookmarkViewModel = new BlogBookmarkViewModel();

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected async override void OnResume()
        {
            try
            {
                base.OnResume();
               
                // Subscribed on every resume and removed in OnPause, so the handler is attached
                // once at a time rather than piling up.
                bookmarkSwipeToRefresh.Refresh += BookmarkSwipeToRefresh_Refresh;

                // With no items yet, the first load runs behind the full loader and is awaited;
                // otherwise the cached items are shown at once.
                if (_blogBookmarkViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
                else
                {
                    BindData();
                    // Not awaited, so the cached list stays visible while fresh data loads;
                    // LoadApi catches its own errors.
                    LoadApi(showLoader: false);
                }
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                bookmarkSwipeToRefresh.Refresh -= BookmarkSwipeToRefresh_Refresh;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                // Finish is called after the base handler, and Utils.ExitAnim then runs with this
                // activity.
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                //Common toolbar back button clicked
                switch (item.ItemId)
                {
                    // Android.Resource.Id.Home is the toolbar's up button, and it takes the same
                    // exit path as the back key.
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;

                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        #endregion

        #region Events


        //Bookmark
        async void BookmarkSwipeToRefresh_Refresh(object sender, EventArgs e)
        {
            try
            {
                // Refresh events that arrive while a refresh is still running are dropped.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    bookmarkSwipeToRefresh.Refreshing = true;

                    try
                    {
                        // Offline, the cached items are rebound and the spinner stops right away,
                        // with no call to the service.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                        {
                            BindData();

                            refreshInProgress = false;
                            if (bookmarkSwipeToRefresh != null)
                                bookmarkSwipeToRefresh.Refreshing = false;
                        }
                        else
                        {
                            // The swipe spinner already shows progress, so the full loader stays
                            // off; PullToRefresh tells the view model what kind of load this is.
                            await LoadApi(showLoader: false, apiGetType: APIGetType.PullToRefresh);

                            refreshInProgress = false;
                            if (bookmarkSwipeToRefresh != null)
                                bookmarkSwipeToRefresh.Refreshing = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        #endregion
        #region Method
        //Serice Call
        public async System.Threading.Tasks.Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.Default)
        {
            // Offline, nothing is fetched and the current items are rebound, so the screen still
            // shows cached bookmarks or the empty state. Online, the loader appears only when
            // showLoader is true and is hidden before binding.
            try
            {
                if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                }
                else
                {
                    if (showLoader)
                        lnrLoader.Visibility = ViewStates.Visible;

                    // apiGetType is passed through unchanged: Default for a first load,
                    // PullToRefresh from the swipe handler.
                    await _blogBookmarkViewModel.LoadAPIAsync(apiGetType);

                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                // Hiding the loader here keeps the screen from being stuck on the spinner when the
                // load throws.
                lnrLoader.Visibility = ViewStates.Gone;

                ex.LogException();
            }


        }

        public void BindData()
        {
            try
            {
                // ToList copies the items, so the adapter receives a snapshot rather than the view
                // model's collection.
                List<BlogBookmarkModel> _listBlogBookMark = _blogBookmarkViewModel.Items.ToList();
                //Bookmark
                if (_listBlogBookMark.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    bookmarkSwipeToRefresh.Visibility = ViewStates.Visible;

                    // The adapter is attached to the RecyclerView only once, and later binds swap
                    // in data through UpdateItem.
                    if (blogBookmarkListAdapter == null)
                    {
                        blogBookmarkListAdapter = new BlogBookmarkListAdapter(this, _listBlogBookMark);
                        bookmarkRecyclerView.SetAdapter(blogBookmarkListAdapter);
                    }
                    else
                    {
                        blogBookmarkListAdapter.UpdateItem(_listBlogBookMark);
                    }
                }
                else
                {
                    // With no bookmarks, the empty-state panel replaces the swipe layout, and any
                    // existing adapter is left in place.
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    bookmarkSwipeToRefresh.Visibility = ViewStates.Gone;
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
