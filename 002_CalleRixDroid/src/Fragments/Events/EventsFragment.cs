/*
 * Lists events in a RecyclerView with a banner header section, pull-to-refresh, endless scrolling,
 * in-memory text search and a filter screen. Loads go through EventsViewModel.LoadAPIAsync in
 * LoadApi, and every display path ends in BindData, which filters the view model's items by the
 * search text, builds the row list and creates or updates the adapter. Two counters shared by
 * LoadApi and BindData decide whether a blank extra row is appended to the list. Event handlers
 * are attached in OnResume and detached in OnPause, and the filter screen's result is written into
 * the view model in OnActivityResult.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Events;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.App;
using System.Threading.Tasks;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using CalleRix.Droid.Activity.Events;
using CalleRix.Utilities;
using CalleRix.Utilities.Extensions;
using Android.Support.V4.Content;
using Com.Google.Android.Flexbox;
using Android.Support.V4.View;
using Com.Balysv.Materialripple;

namespace CalleRix.Droid.Fragments.Events
{
    public class EventsFragment : BaseFragment
    {
        EditText edtSearch;
        ImageView imgCloseSearch, imgFilter;
        SwipeRefreshLayout eventsSwipeRefreshLayout;

        RelativeLayout lnrSearchView;

        LinearLayout lnrLoader,
                     lnrEmptyView,
                     lnrSearch;

        RecyclerView eventsRecyclerView;
        EventsAdapter eventsAdapter;

        EventsViewModel _eventsViewModel;

        /// <summary>
        /// Rebuilt on every BindData call from the view model's filtered lists; _lstEvents also
        /// receives the "Recommended" header row and possibly a blank trailing row.
        /// </summary>
        List<EventsModel> _lstEventsHeader;
        List<EventsModel> _lstEvents;

        /// <summary>
        /// Set while a pull-to-refresh load runs, so a second refresh gesture during that time does
        /// nothing.
        /// </summary>
        bool refreshInProgress;

        /// <summary>
        /// previousCount is the item count right after a network load; _currentCount is the count
        /// at the end of the last BindData. BindData compares them to tell whether the last load
        /// added items.
        /// </summary>
        int _currentCount, previousCount;

        #region override method
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            inflater.Inflate(Resource.Layout.EventsMainFragment, container, false);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrSearch = view.FindViewById<LinearLayout>(Resource.Id.lnrSearch);
                lnrSearchView = view.FindViewById<RelativeLayout>(Resource.Id.lnrSearchView);
                edtSearch = view.FindViewById<EditText>(Resource.Id.edtSearch);
                imgCloseSearch = view.FindViewById<ImageView>(Resource.Id.imgCloseSearch);
                imgFilter = view.FindViewById<ImageView>(Resource.Id.imgFilter);
                imgFilter.Visibility = ViewStates.Visible;

                edtSearch.Hint = LocalizationResources.Global_Search;
                edtSearch.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                lnrSearch.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(Activity, Resource.Color.earmuff_tint)), 4, 1, Color.White);
                imgFilter.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(Activity, Resource.Color.orange_yellow)), 4);

                #region SwipeRefreshLayout
                eventsSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.eventsSwipeRefreshLayout);
                eventsSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                #endregion

                #region LoaderView
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                progress.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                #endregion

                #region EmptyView
                TextView txtNoDataAvailable = view.FindViewById<TextView>(Resource.Id.txtNoDataAvailable);
                txtNoDataAvailable.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtNoDataAvailable.Text = LocalizationResources.Global_NoEventsAvailable;

                TextView txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescription);
                txtDescription.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtDescription.Text = LocalizationResources.Global_NoEventsDescription;

                ImageView NetworkImage = view.FindViewById<ImageView>(Resource.Id.NetworkImage);
                NetworkImage.SetImageResource(Resource.Drawable.noevent_banner);
                #endregion

                #region RecyclerView
                eventsRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.eventsRecyclerView);

                LinearLayoutManager layoutManager = new LinearLayoutManager(Activity);
                eventsRecyclerView.SetLayoutManager(layoutManager);

                // Endless scrolling: the listener's LoadMore event leads to LoadApi with the
                // Default type, which requests more items.
                var endlessScrollListener = new RecyclerEndlessScrollListener(layoutManager, eventsSwipeRefreshLayout, Activity);
                eventsRecyclerView.AddOnScrollListener(endlessScrollListener);

                _eventsViewModel = new EventsViewModel();

                endlessScrollListener.LoadMore += (obj) =>
                {
                    LoadMore();
                };
                #endregion
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override async void OnResume()
        {
            try
            {
                base.OnResume();

                eventsSwipeRefreshLayout.Refresh += EventsSwipeRefreshLayout_Refresh;

                edtSearch.TextChanged += EdtSearch_TextChanged;
                imgCloseSearch.Click += ImgCloseSearch_Click;
                imgFilter.Click += ImgFilter_Click;

                // The first resume shows the full-screen loader and waits for a Search-type load.
                // Later resumes redraw the cached items at once and then start a Default-type load
                // in the background without the loader.
                if (_eventsViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;

                    await LoadApi();
                }
                else
                {
                    // Refresh type is passed so that no blank trailing row is added to the redrawn
                    // list.
                    BindData(APIGetType.Refresh);

                    LoadApi(false, APIGetType.Default);
                }
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;

                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();

                // Mirrors the subscriptions in OnResume; leaving any out would make the handlers
                // run twice after the next resume.
                eventsSwipeRefreshLayout.Refresh -= EventsSwipeRefreshLayout_Refresh;

                edtSearch.TextChanged -= EdtSearch_TextChanged;
                imgCloseSearch.Click -= ImgCloseSearch_Click;
                imgFilter.Click -= ImgFilter_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void EventsSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // Guards against overlapping refreshes, because the flag is only cleared once the
                // load or the offline rebind has finished.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    eventsSwipeRefreshLayout.Refreshing = true;

                    try
                    {
                        // When offline, the current in-memory items are redrawn and the spinner
                        // stops without any request being made.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            BindData(APIGetType.Refresh);

                            refreshInProgress = false;
                            eventsSwipeRefreshLayout.Refreshing = false;

                            return;
                        }

                        // No full-screen loader here, because the swipe spinner already shows
                        // progress.
                        await LoadApi(false, APIGetType.Refresh);
                        refreshInProgress = false;

                        if (eventsSwipeRefreshLayout != null)
                            eventsSwipeRefreshLayout.Refreshing = false;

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

        /// <summary>
        /// Search is purely local: every keystroke refilters the already loaded items through
        /// BindData, and no request is made.
        /// </summary>
        void EdtSearch_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                imgCloseSearch.Visibility = ViewStates.Visible;

                BindData(APIGetType.Search);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void ImgCloseSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Two-step close: a tap while there is text clears it, which fires TextChanged and
                // rebinds the unfiltered list. A tap on an empty field hides the keyboard and the
                // close icon.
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
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void ImgFilter_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Activity, typeof(EventFilterActivity));
                // The current filter state (category list, taluka id, date range) is sent to the
                // filter screen so it can open showing the current choices.
                intent.PutExtra("EventFilter", JsonConvert.SerializeObject(_eventsViewModel.CategoryFilterItems));
                intent.PutExtra("TalukaId", _eventsViewModel.TalukaId);
                intent.PutExtra("FromDate", _eventsViewModel.FromDate);
                intent.PutExtra("ToDate", _eventsViewModel.ToDate);
                intent.AddFlags(ActivityFlags.ClearTop);
                // Request code 1000 is matched in OnActivityResult to pick up the chosen filters.
                StartActivityForResult(intent, 1000);

                Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        async public void LoadMore()
        {
            try
            {
                await LoadApi(false, APIGetType.Default);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Shared load path. Offline, it hides the loader and redraws what is in memory. Online, it
        /// awaits the view model, records the new item count in previousCount and then binds,
        /// passing apiGetType on so that BindData can tell a refresh from a paging load.
        /// </summary>
        async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.Search)
        {
            try
            {
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;

                    BindData(APIGetType.Search);

                    return;
                }

                // Pull-to-refresh, paging and background reloads pass false, so the full-screen
                // loader covers the list only on the first load.
                if (showLoader)
                    lnrLoader.Visibility = ViewStates.Visible;

                await _eventsViewModel.LoadAPIAsync(apiGetType);

                // Must be set before BindData, which compares it with _currentCount from the
                // previous bind.
                previousCount = _eventsViewModel.Items.Count();

                lnrLoader.Visibility = ViewStates.Gone;

                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;

                ex.LogException();
            }
        }

        #region Methods
        /// <summary>
        /// Every change to the displayed list passes through here. The filtered lists are copied so
        /// that the header and blank rows added below do not touch the view model's collections.
        /// </summary>
        void BindData(APIGetType aPIGetType = APIGetType.Search)
        {
            try
            {
                _eventsViewModel.FilterData(edtSearch.Text);
                _lstEvents = _eventsViewModel.FilterItems.ToList();
                _lstEventsHeader = _eventsViewModel.BannerFilterItems.ToList();

                // A blank trailing row is appended only when there is no search text, the call is
                // not a refresh and the last load grew the list. For example, previousCount 20
                // after a load and _currentCount 10 from the previous bind gives 20 > 10, so the
                // row is added; after that bind _currentCount becomes 20 and later binds add
                // nothing until another load grows the list.
                if (string.IsNullOrEmpty(edtSearch.Text) && aPIGetType != APIGetType.Refresh && previousCount != _currentCount && previousCount > _currentCount)
                    _lstEvents.Add(new EventsModel());

                // Emptiness is judged on the view model's filtered lists, not on _lstEvents, so
                // the blank row alone never hides the empty view. The list is shown if either
                // events or banners remain after filtering.
                if (_eventsViewModel.FilterItems.Count > 0 || _eventsViewModel.BannerFilterItems.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    eventsSwipeRefreshLayout.Visibility = ViewStates.Visible;

                    // A "Recommended" section header goes at position 0 only when there is at
                    // least one event row to head.
                    if (_lstEvents.Count > 0)
                        _lstEvents.Insert(0, new EventsModel
                        {
                            Key = EventsCellKey.Recommended,
                            Title = LocalizationResources.Event_Recommended
                        });

                    // The adapter is created and attached once; later binds hand it the new lists
                    // instead of replacing it, so the RecyclerView keeps its adapter.
                    if (eventsAdapter == null)
                    {
                        eventsAdapter = new EventsAdapter(Activity, _lstEvents, _lstEventsHeader);
                        eventsRecyclerView.SetAdapter(eventsAdapter);
                    }
                    else
                    {
                        eventsAdapter.UpdateItem(_lstEvents, _lstEventsHeader);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    eventsSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }

                // Recorded after every bind, including local search, so the next comparison with
                // previousCount uses the latest count.
                _currentCount = _eventsViewModel.Items.Count();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region override method
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // Only a confirmed result from the filter screen changes the view model;
                // cancelling leaves the filters as they were. No load starts here: the new values
                // sit in the view model for the loads that OnResume starts.
                if (requestCode == 1000 && resultCode == (int)Android.App.Result.Ok)
                {
                    // A missing TalukaId extra reads as 0.
                    _eventsViewModel.TalukaId = data.GetIntExtra("TalukaId", 0);
                    _eventsViewModel.FromDate = data.GetStringExtra("FromDate");
                    _eventsViewModel.ToDate = data.GetStringExtra("ToDate");

                    List<EventsModel> lstCategoryFilter = JsonExtension.Deserialize<List<EventsModel>>(data.GetStringExtra("EventFilter"));
                    _eventsViewModel.CategoryFilterItems = lstCategoryFilter;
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
