/*
 * Shows a searchable, pull-to-refresh, endlessly scrolling list of events from an EventsViewModel,
 * displayed through an EventsRecommendedListAdapter and built from the view model's FilterItems.
 * OnCreate sets up the views and the scroll listener once. OnResume attaches the refresh, search
 * and clear handlers, which OnPause detaches, and then loads the first page or redraws what is
 * held and asks for the next page. LoadApi performs every fetch and then calls BindData. Search
 * typing calls BindData directly against the loaded items. The counters previousCount and
 * _currentCount, written by LoadApi and BindData respectively, control whether an empty row is
 * appended after the list grows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Content.PM;
using Android.Text;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;

using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.ViewModels;
using Android.Views;
using CalleRix.Droid.Adapter.Events;
using CalleRix.Utilities;
using CalleRix.LocalizeStrings;
using CalleRix.Droid.Helper;

namespace CalleRix.Droid.Activity.Events
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EventsRecommendedListActivity : BaseActivity
    {
        #region PAGE ELEMENTS

        // LinearLayout
        LinearLayout lnrLoader, lnrEmptyView, lnrSearch;
        RelativeLayout lnrSearchView;

        // EditText
        EditText edtSearch;

        // ImageView
        ImageView imgCloseSearch;

        // SwipeRefreshLayout
        SwipeRefreshLayout eventsListSwipeRefreshLayout;

        // Adapter
        EventsRecommendedListAdapter eventsRecommendedListAdapter;

        // RecyclerView
        RecyclerView eventsListRecyclerView;

        #endregion

        #region VARIABLES

        // Variable
        bool refreshInProgress = false;
        /// <summary>
        /// previousCount holds the item count after the most recent fetch. _currentCount holds the
        /// item count when BindData last finished. The two differ only between a fetch that changed
        /// the count and the next bind.
        /// </summary>
        int _currentCount = 0, previousCount = 0;

        #endregion

        #region CONTROLS

        EventsViewModel _eventsViewModel;
        /// <summary>
        /// This is a new list copied from FilterItems on each bind and given to the adapter,
        /// sometimes with one trailing empty EventsModel.
        /// </summary>
        List<EventsModel> _lstEvents;

        #endregion


        #region ACTIVITY EVENTS
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                // Create your application here
                SetContentView(Resource.Layout.MainContent);

                var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
                SetUpActionBar(toolbar);
                lblTitle.Text = LocalizationResources.Dashboard_EventsTitle;
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrSearch = FindViewById<LinearLayout>(Resource.Id.lnrSearch);
                lnrSearchView = FindViewById<RelativeLayout>(Resource.Id.lnrSearchView);
                edtSearch = FindViewById<EditText>(Resource.Id.edtSearch);
                imgCloseSearch = FindViewById<ImageView>(Resource.Id.imgCloseSearch);
                edtSearch.Hint = LocalizationResources.Global_Search;
                edtSearch.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                lnrSearch.Background = DrawableUtils.CustomDrawable(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.greyBg)), 4, 1, (int)Color.White, false);


                // SwipeRefreshLayout
                eventsListSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.eventsListSwipeRefreshLayout);
                eventsListSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);


                // defalut layout
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.loader);
                var pgbHeader = FindViewById<ProgressBar>(Resource.Id.loading);
                pgbHeader.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                var txtEmptyMsg = FindViewById<TextView>(Resource.Id.txtEmptyMsg);
                txtEmptyMsg.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                txtEmptyMsg.Text = LocalizationResources.Global_NoEventsAvailable;
                var txtEmptyDescription = FindViewById<TextView>(Resource.Id.txtEmptyDescription);
                txtEmptyDescription.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtEmptyDescription.Text = LocalizationResources.Global_NoEventsDescription;
                var imgEmptyLogo = FindViewById<ImageView>(Resource.Id.imgEmptyLogo);
                imgEmptyLogo.SetImageResource(Resource.Drawable.empty_search);


                // RecyclerView
                eventsListRecyclerView = FindViewById<RecyclerView>(Resource.Id.eventsListRecyclerView);

                // The scroll listener below receives this same manager instance.
                LinearLayoutManager _LayoutManagerStaggered = new LinearLayoutManager(this);

                eventsListRecyclerView.SetLayoutManager(_LayoutManagerStaggered);

                // Besides the layout manager, the listener is given the swipe layout and this
                // activity. Its LoadMore event drives next-page fetches.
                RecyclerEndlessScrollListener scrollListener = new RecyclerEndlessScrollListener(_LayoutManagerStaggered, eventsListSwipeRefreshLayout, this);

                eventsListRecyclerView.AddOnScrollListener(scrollListener);

                _eventsViewModel = new EventsViewModel();

                // This subscription is made once in OnCreate and never removed. Each raise starts
                // an unawaited get_next_page fetch through LoadMore.
                scrollListener.LoadMore += (obj) =>
                {
                    LoadMore();
                };

            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// It is async void so the initial fetch can be awaited in a lifecycle override. Its own
        /// try/catch is the only place errors from that await are handled.
        /// </summary>
        protected async override void OnResume()
        {
            try
            {
                base.OnResume();

                // Attached on every resume and removed in OnPause, so repeated resumes do not
                // stack duplicate handlers.
                eventsListSwipeRefreshLayout.Refresh += EventsListSwipeRefreshLayout_Refresh;
                edtSearch.TextChanged += EdtSearch_TextChanged;
                imgCloseSearch.Click += ImgCloseSearch_Click;

                // Items?.Count is null when Items is null, and null == 0 is false, so a null list
                // takes the else branch just as a non-empty one does. Only an empty list triggers
                // the loader and the default search fetch.
                if (_eventsViewModel.Items?.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;

                    await LoadApi();
                }
                else
                {
                    BindData(APIGetType.refresh);

                    // This call is deliberately left unawaited. The cached items are already
                    // bound, and the next page is bound again when LoadApi finishes.
                    LoadApi(false, APIGetType.get_next_page);
                }

            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Visible;
                ex.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();

                // This undoes the three subscriptions made in OnResume, one for one.
                eventsListSwipeRefreshLayout.Refresh -= EventsListSwipeRefreshLayout_Refresh;
                edtSearch.TextChanged -= EdtSearch_TextChanged;
                imgCloseSearch.Click -= ImgCloseSearch_Click;

            }
            catch (Exception Ex) { Ex.LogException(); }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();

                // The activity closes after base back handling, then the exit animation runs.
                Finish();

                Utils.ExitAnim(this);
            }
            catch (Exception ex) { ex.LogException(); }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {

            try
            {
                switch (item.ItemId)
                {
                    // The toolbar up button is routed through OnBackPressed.
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception Ex) { Ex.LogException(); return base.OnOptionsItemSelected(item); }
        }
        #endregion


        #region METHODS
        /// <summary>
        /// This handles a pull-to-refresh gesture. refreshInProgress blocks a second refresh while
        /// the first one is still awaiting.
        /// </summary>
        async void EventsListSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {

            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;

                    //Show refresh indicator
                    eventsListSwipeRefreshLayout.Refreshing = true;

                    try
                    {

                        //check internet connectivity
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                        {
                            // There is no network, so the held items are redrawn as a refresh. The
                            // flag and spinner must be reset here because the return bypasses the
                            // reset further down.
                            BindData(APIGetType.refresh);
                            refreshInProgress = false;
                            eventsListSwipeRefreshLayout.Refreshing = false;
                            return;
                        }

                        //api call...
                        await LoadApi(false, APIGetType.refresh);

                        // LoadApi does not rethrow, so this line runs after every completed fetch
                        // and re-enables refreshing.
                        refreshInProgress = false;

                        if (eventsListSwipeRefreshLayout != null)
                        {
                            eventsListSwipeRefreshLayout.Refreshing = false;
                        }
                    }
                    catch (Exception ex) { ex.LogException(); }
                }
            }
            catch (Exception ex) { ex.LogException(); }

        }

        /// <summary>
        /// Each text change refilters the loaded items locally through BindData, and the clear icon
        /// appears.
        /// </summary>
        void EdtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                imgCloseSearch.Visibility = ViewStates.Visible;

                BindData(APIGetType.search);
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// A tap with text present empties the box, which fires TextChanged again and leaves the
        /// icon visible. A tap on an already empty box hides the keyboard and the icon.
        /// </summary>
        void ImgCloseSearch_Click(object sender, EventArgs e)
        {
            try
            {

                if (string.IsNullOrEmpty(edtSearch.Text))
                {
                    Utils.HideKeyboard(edtSearch);

                    imgCloseSearch.Visibility = ViewStates.Gone;
                }
                else
                {
                    edtSearch.Text = string.Empty;
                }


            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// The scroll listener's LoadMore lands here. Because the method is async void, exceptions
        /// are logged rather than returned.
        /// </summary>
        public async void LoadMore()
        {
            try
            {
                await LoadApi(false, APIGetType.get_next_page);
            }
            catch (Exception ex) { ex.LogException(); }
        }

        /// <summary>
        /// OnResume's first load relies on these defaults: the loader is shown and the search type
        /// is used.
        /// </summary>
        async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.search)
        {
            try
            {

                // Without network, no request is made. The loader is hidden and the existing items
                // are bound with the search type.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData(APIGetType.search);
                    return;
                }

                if (showLoader)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }

                //Do api
                await _eventsViewModel.LoadAPIAsync(apiGetType);

                // Captured after the fetch and compared in BindData. For example, if the last bind
                // saw 15 items and this fetch leaves 25, previousCount is 25 against a
                // _currentCount of 15.
                previousCount = _eventsViewModel.Items.Count;

                lnrLoader.Visibility = ViewStates.Gone;


                //Update UI
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                // On failure the loader is hidden so it does not keep covering the screen.
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        /// <summary>
        /// This applies the search filter, rebuilds the adapter's list, chooses between the list
        /// and the empty view, and then stores the full item count.
        /// </summary>
        void BindData(APIGetType aPIGetType = APIGetType.search)
        {
            try
            {
                _eventsViewModel.FilterData(edtSearch.Text);

                _lstEvents = _eventsViewModel.FilterItems.ToList();

                // A trailing empty EventsModel is added only if the search box is empty, the call
                // is not a refresh, and previousCount exceeds _currentCount. In the example, 25 >
                // 15 adds the row. _currentCount then becomes 25, so the next bind adds none.
                if (string.IsNullOrEmpty(edtSearch.Text) && aPIGetType != APIGetType.refresh && previousCount != _currentCount && previousCount > _currentCount)
                {
                    _lstEvents.Add(new EventsModel());
                }

                // The check uses FilterItems, not _lstEvents, so the appended row by itself never
                // counts as content.
                if (_eventsViewModel.FilterItems.Count > 0)
                {

                    lnrEmptyView.Visibility = ViewStates.Gone;
                    eventsListSwipeRefreshLayout.Visibility = ViewStates.Visible;

                    // The adapter is built and attached on the first non-empty bind only. Every
                    // later bind hands over the rebuilt list through UpdateItem.
                    if (eventsRecommendedListAdapter == null)
                    {
                        eventsRecommendedListAdapter = new EventsRecommendedListAdapter(this, _lstEvents);
                        eventsListRecyclerView.SetAdapter(eventsRecommendedListAdapter);
                    }
                    else
                    {
                        eventsRecommendedListAdapter.UpdateItem(_lstEvents);
                    }

                }
                else
                {
                    // With no filtered items, the empty-state view replaces the swipe layout and
                    // its list.
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    eventsListSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }

                // The full item count is recorded, not the filtered one, so a search does not
                // alter the next comparison.
                _currentCount = _eventsViewModel.Items.Count;


            }
            catch (Exception ex) { ex.LogException(); }
        }
        #endregion
    }
}
