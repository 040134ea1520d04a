/*
 * Shows the paged news list with pull-to-refresh, a loader and an empty-state view. NewsViewModel
 * owns the data. LoadApi asks it to fetch with a Refresh, Pagination or Undefined mode, records
 * the resulting item count in previousCount, and calls BindData. BindData copies the view model's
 * lists, may append a blank entry, prepends a trending header, and creates or updates the
 * NewsAdapter. It then stores the bound count in _currentCount. The scroll listener's LoadMore
 * event and the swipe Refresh event both go through LoadApi. The ViewModel is created in
 * OnViewCreated and must exist before OnResume runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.News;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments.News
{
    public class NewsFragment : BaseFragment
    {
        #region Objects
        private SwipeRefreshLayout newsSwipeRefreshLayout;
        private LinearLayout lnrLoader, lnrEmptyView;
        private RecyclerView newsRecyclerView;
        private NewsAdapter newsAdapter;
        #endregion

        #region ViewModel
        NewsViewModel _newsViewModel;
        #endregion

        #region List Objects
        /// <summary>
        /// Header items taken from NewsItems on every bind and passed to the adapter beside the
        /// main list.
        /// </summary>
        List<NewsModel> _lstNewsHeader;
        List<NewsModel> _lstNews;
        #endregion

        #region Data Members
        /// <summary>
        /// Guards NewsSwipeRefreshLayout_Refresh so that a second pull during a refresh does not
        /// start another load.
        /// </summary>
        private bool refreshInProgress = false;
        /// <summary>
        /// previousCount is the item count right after the last fetch, and _currentCount is the
        /// count at the end of the last bind. BindData compares the two to see whether the last
        /// fetch added items.
        /// </summary>
        int _currentCount, previousCount;
        #endregion

        #region Override Methods

        /// <summary>Inflate Layouts</summary>
        /// <param name="inflater">Inflater</param>
        /// <param name="container">Layout Resource Id</param>
        /// <param name="savedInstanceState">Bundle</param>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_news, container, false);
            return view;
        }

        /// <summary>Binding Views</summary>
        /// <param name="view">View</param>
        /// <param name="savedInstanceState">Bundle</param>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                //Getting Instance of Objects
                newsSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.newsSwipeRefreshLayout);
                newsSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                newsRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.cmtyNews_RecyclerView);
                var linearLayoutManager = new LinearLayoutManager(Activity);
                newsRecyclerView.SetLayoutManager(linearLayoutManager);

                ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.indeterminateBar);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrNewsEmptyView);
                TextView txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                txtTitle.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtTitle.Text = LocalizationResources.Global_NoNewsAvailable;

                TextView txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescription);
                txtDescription.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtDescription.Text = LocalizationResources.Global_NoNewsDescription;

                ImageView imgEmpty = view.FindViewById<ImageView>(Resource.Id.imgEmpty);
                imgEmpty.SetImageResource(Resource.Drawable.no_news);

                //Pagination
                var endlessScrollListener = new RecyclerEndlessScrollListener(linearLayoutManager, newsSwipeRefreshLayout, Activity);
                newsRecyclerView.AddOnScrollListener(endlessScrollListener);

                //Newing the ViewModel
                _newsViewModel = new NewsViewModel();

                endlessScrollListener.LoadMore += (obj) =>
                {
                    LoadMore();
                };

            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        /// <summary>process to perform once the fragment visible on screen</summary>
        public override async void OnResume()
        {
            try
            {
                base.OnResume();

                //Swipe to refresh
                newsSwipeRefreshLayout.Refresh += NewsSwipeRefreshLayout_Refresh;

                //Api Call
                if (_newsViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi();
                }
                else
                {
                    BindData(APIGetType.Refresh);
                    LoadApi(false, APIGetType.Pagination);
                }
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        /// <summary>Methods called when Fragment goes in Background</summary>
        public override void OnPause()
        {
            try
            {
                // Detached before the base call so no refresh handler stays attached while paused;
                // OnResume adds it again.
                newsSwipeRefreshLayout.Refresh -= NewsSwipeRefreshLayout_Refresh;
                base.OnPause();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Helper Methods

        private async void NewsSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    newsSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        // When offline, the current cached items are rebound and the spinner is
                        // stopped at once, with no fetch attempted.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                        {
                            BindData(APIGetType.Refresh);
                            refreshInProgress = false;
                            if (newsSwipeRefreshLayout != null) newsSwipeRefreshLayout.Refreshing = false;
                            return;
                        }
                        await LoadApi(false, APIGetType.Refresh);
                        // The flag and spinner are reset only after the awaited load finishes, so
                        // pulls made during the load are ignored.
                        refreshInProgress = false;
                        if (newsSwipeRefreshLayout != null) newsSwipeRefreshLayout.Refreshing = false;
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

        public async void LoadMore()
        {
            try
            {
                await LoadApi(false, APIGetType.Pagination);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>Load Api For Laps and Banner News List</summary>
        /// <param name="showLoader">True-Show Loader else Hide</param>
        /// <param name="apiGetType">Api Get Type</param>
        /// <returns>Task</returns>
        private async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.Undefined)
        {
            try
            {
                // Without a network the loader is hidden and whatever the view model already holds
                // is bound with the Undefined type.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                    return;
                }
                if (showLoader) lnrLoader.Visibility = ViewStates.Visible;

                //calling api
                await _newsViewModel.LoadAPIAsync(apiGetType);
                // Recorded after the fetch, before BindData, so BindData can compare it with the
                // count it bound last time.
                previousCount = _newsViewModel.Items.Count;
                lnrLoader.Visibility = ViewStates.Gone;
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        /// <summary>Binding Data</summary>
        /// <param name="aPIGetType">APIGetType Enum</param>
        private void BindData(APIGetType aPIGetType = APIGetType.Undefined)
        {
            try
            {
                _lstNews = _newsViewModel.Items.ToList();
                _lstNewsHeader = _newsViewModel.NewsItems.ToList();

                // A blank NewsModel is appended only on non-refresh binds where the last fetch
                // raised the count. Example: _currentCount 10, a page load brings Items to 20, so
                // previousCount 20 > 10 and a blank entry is added. A later fetch that still
                // returns 20 adds none.
                if ((aPIGetType != APIGetType.Refresh) && previousCount != _currentCount && previousCount > _currentCount)
                {
                    _lstNews.Add(new NewsModel());
                }

                // The empty view appears only when both the main items and the header items are
                // empty; either list alone keeps the list visible.
                if (_newsViewModel.Items.Count > 0 || _newsViewModel._newsItems.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    newsSwipeRefreshLayout.Visibility = ViewStates.Visible;

                    // The trending header row goes at index 0 whenever the list has any entry.
                    // This includes a list that holds only the appended blank entry.
                    if (_lstNews.Count > 0)
                    {
                        _lstNews.Insert(0, new NewsModel()
                        {
                            Key = NewsCellKey.TrendingNews,
                            CategoryName = LocalizationResources.News_TrendingNews
                        });
                    }

                    // The adapter is created once and then updated with new lists, so the
                    // RecyclerView keeps the same adapter across refreshes and pages.
                    if (newsAdapter == null)
                    {
                        newsAdapter = new NewsAdapter(Activity, _lstNews, _lstNewsHeader);
                        newsRecyclerView.SetAdapter(newsAdapter);
                    }
                    else
                    {
                        newsAdapter.UpdateItem(_lstNews, _lstNewsHeader);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    newsSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }

                // Stored from the view model's count, not from _lstNews, so the blank entry and
                // header do not affect the next comparison.
                _currentCount = _newsViewModel.Items.Count;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
