/*
 * Shows a paged news list with a loader, an empty-state panel and pull-to-refresh, and loads
 * further pages when scrolling reaches the end. OnCreate finds the views, creates the view model
 * and hooks up an endless-scroll listener whose LoadMore event calls LoadMore. OnResume either
 * starts the first load or rebinds the items already held. Every load goes through LoadApi, which
 * asks the view model for InitialLoad, Update or LoadMore data, records the resulting item count
 * in previousCount and calls BindData. BindData compares that count with _currentCount, the count
 * at the previous bind, to decide whether to append a blank NewsModel to the list it gives the
 * adapter.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Android.Support.V7.Widget;
using CalleRix.ViewModels;
using Android.Support.V4.Widget;
using CalleRix.Helpers;
using Android.Views;
using CalleRix.Droid.Adapter.News;
using CalleRix.LocalizeStrings;
using CalleRix.Utilities;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using Android.Graphics;

namespace CalleRix.Droid.Activity.News
{
	[Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class NewsListActivity : BaseActivity
	{
		LinearLayout lnrLoader, lnrEmptyView;
		SwipeRefreshLayout newsListSwipeRefreshLayout;
		RecyclerView newsListRecyclerView;
		NewsListAdapter newsListAdapter;
		NewsViewModel _newsViewModel;
        /// <summary>
        /// The list last handed to the adapter. It can hold one more entry than the view model's
        /// Items.
        /// </summary>
        List<NewsModel> _lstNews;
        bool refreshInProgress;
        /// <summary>
        /// Items count at the end of the last BindData, in either branch.
        /// </summary>
        int _currentCount;
        /// <summary>
        /// Items count right after the last successful view-model load, set before BindData runs.
        /// </summary>
        int previousCount;

        protected override void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				base.OnCreate(savedInstanceState);

				// Create your application here
				SetContentView(Resource.Layout.news_list_activity);

				var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
				var titleTxt = FindViewById<TextView>(Resource.Id.titleTxt);

				SetUpActionBar(toolbar);
				titleTxt.Text = LocalizationResources.News_NewsTitle;

				newsListSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.newsListSwipeRefreshLayout);
				newsListSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
				lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);

				newsListRecyclerView = FindViewById<RecyclerView>(Resource.Id.newsListRecyclerView);
				LinearLayoutManager linearLayoutManager = new LinearLayoutManager(this);
				newsListRecyclerView.SetLayoutManager(linearLayoutManager);

				var pb = FindViewById<ProgressBar>(Resource.Id.loaderProgressBar);
				pb.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor,
																	PorterDuff.Mode.Multiply);

				lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);

				var tvEmptyTitle = FindViewById<TextView>(Resource.Id.tvEmptyTitle);
				tvEmptyTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
				tvEmptyTitle.Text = LocalizationResources.Global_NoNewsAvailable;

				var tvEmptyDescription = FindViewById<TextView>(Resource.Id.tvEmptyDescription);
				tvEmptyDescription.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
				tvEmptyDescription.Text = LocalizationResources.Global_NoNewsDescription;
				var emptyImg = FindViewById<ImageView>(Resource.Id.emptyImg);
				emptyImg.SetImageResource(Resource.Drawable.no_data);
				_newsViewModel = new NewsViewModel();
                // The listener receives the layout manager, the swipe layout and this activity.
                // Its LoadMore event is what triggers paging.
                var scrollListener = new RecyclerEndlessScrollListener(linearLayoutManager, newsListSwipeRefreshLayout, this); 
                newsListRecyclerView.AddOnScrollListener(scrollListener);
                scrollListener.LoadMore += (obj) => { LoadMore(); };
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}

		protected override async void OnResume()
		{
			try
			{
				base.OnResume();

				newsListSwipeRefreshLayout.Refresh += NewsListSwipeRefreshLayout_Refresh;
				// With no items held, the loader is shown and an InitialLoad is awaited.
				if (_newsViewModel.Items.Count == 0)
                {
					lnrLoader.Visibility = ViewStates.Visible;
					await LoadApi();
				}
				else
                {
					// Binding with Update never appends the blank entry. The LoadMore request then
					// runs unawaited and without the loader, and binds again when it completes.
					BindData(APIGetType.Update);
                    LoadApi(false, APIGetType.LoadMore);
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
				newsListSwipeRefreshLayout.Refresh -= NewsListSwipeRefreshLayout_Refresh;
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
				this.Finish();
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
				int id = item.ItemId;
				if (id == Android.Resource.Id.Home)
				{
					OnBackPressed();
					return true;
				}
				return base.OnOptionsItemSelected(item);
			}

			catch (Exception ex)
			{
				ex.LogException();
				return base.OnOptionsItemSelected(item);
			}
		}

		async void NewsListSwipeRefreshLayout_Refresh(object sender, EventArgs e)
		{
			try
			{
                // Ignores a second pull while one refresh is still running.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    newsListSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            // When offline, the held items are rebound as an Update, so no blank
                            // entry is added, and the spinner is stopped at once.
                            BindData(APIGetType.Update);
                            refreshInProgress = false;
                            newsListSwipeRefreshLayout.Refreshing = false;
                            return;
                        }
                        await LoadApi(false,APIGetType.Update);
                        refreshInProgress = false;
                        if (newsListSwipeRefreshLayout != null)
                            newsListSwipeRefreshLayout.Refreshing = false;
                    }
                    catch(Exception ex)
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
		/// Called from the scroll listener's event. As async void, the event returns immediately,
		/// and the page request and rebind finish later.
		/// </summary>
		public async void LoadMore()
        {
            try
            {
                await LoadApi(false, APIGetType.LoadMore);
            }
            catch(Exception ex)
            {
                ex.LogException();
            }
        }

		private async System.Threading.Tasks.Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.InitialLoad)
		{
			try
			{
				// The offline path leaves previousCount unchanged. BindData therefore compares the
				// last loaded count with the last bound count.
				if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
				{
					lnrLoader.Visibility = ViewStates.Gone;
					BindData(APIGetType.InitialLoad);
					return;
				}
				if (showLoader)
					lnrLoader.Visibility = ViewStates.Visible;
				await _newsViewModel.LoadAPIAsync(apiGetType);
                // Recorded after the load and before binding, so BindData can tell whether Items
                // grew since the previous bind.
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

		private void BindData(APIGetType aPIGetType = APIGetType.InitialLoad)
		{
			try
			{
                _lstNews = _newsViewModel.Items.ToList();
                // Example: first load, _currentCount 0, 10 items loaded, so previousCount is 10;
                // 10 > 0 appends a blank NewsModel and 11 entries are bound. A LoadMore that adds
                // nothing leaves both counts at 10, so nothing is appended. Update binds never
                // append.
                if (aPIGetType != APIGetType.Update && previousCount != _currentCount && previousCount > _currentCount )
                    _lstNews.Add(new NewsModel());
                // Emptiness is judged on the view model's Items, not on _lstNews, so the appended
                // blank entry is not counted.
                if (_newsViewModel.Items.Count > 0)
				{
					lnrEmptyView.Visibility = ViewStates.Gone;
					newsListSwipeRefreshLayout.Visibility = ViewStates.Visible;
					// The adapter is created once; later binds pass the new list through
					// UpdateItem.
					if (newsListAdapter == null)
					{
						newsListAdapter = new NewsListAdapter(this, _lstNews);
						newsListRecyclerView.SetAdapter(newsListAdapter);
					}
					else
						newsListAdapter.UpdateItem(_lstNews);
				}
				else
				{
					lnrEmptyView.Visibility = ViewStates.Visible;
					newsListSwipeRefreshLayout.Visibility = ViewStates.Gone;
				}
                // Updated after both branches, so the next BindData compares against the count
                // from this bind.
                _currentCount = _newsViewModel.Items.Count;
			}
			catch (Exception ex)
			{
				ex.LogException();
			}
		}
	}
}
