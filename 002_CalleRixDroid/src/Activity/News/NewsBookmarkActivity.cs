/*
 * Shows the user's bookmarked news as a vertical list, with a full-screen loader, an empty-state
 * panel and pull-to-refresh. OnCreate only finds the views and creates the view model. Loading
 * starts in OnResume: it does a full load when the view model has no items, and otherwise shows
 * the items it already holds first. Every load path, including the offline one, ends in BindData.
 * BindData builds the adapter once and then passes it each new list, switching between the list
 * and the empty panel. The refresh handler is attached in OnResume and detached in OnPause, so
 * repeated resumes do not stack handlers.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Widget;
using CalleRix.Droid.Adapter.News;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using System.Linq;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using Android.Views;
using System.Threading.Tasks;

namespace CalleRix.Droid.Activity.News
{
	[Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class NewsBookmarkActivity : BaseActivity
	{
		LinearLayout lnrLoader;
		LinearLayout lnrEmptyView, lnrBookmark;
		SwipeRefreshLayout bookmarkSwipeToRefresh;
		RecyclerView bookmarkRecyclerView;
		/// <summary>
		/// Keeps the loaded items across pause and resume; its Items count decides in OnResume
		/// whether a full load with the loader is needed.
		/// </summary>
		public NewsBookmarkViewModel _newsViewModel;
		NewsBookmarkListAdapter newsBookmarkListAdapter;
		/// <summary>
		/// Set while a pull-to-refresh load runs, so further Refresh events are ignored until it
		/// finishes.
		/// </summary>
		bool refreshInProgress;
		protected override void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				base.OnCreate(savedInstanceState);
				SetContentView(Resource.Layout.news_bookmark_activity);
				var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
				var titleTxt = FindViewById<TextView>(Resource.Id.titleTxt);

				SetUpActionBar(toolbar);

				lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
				lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);

				var pb = FindViewById<ProgressBar>(Resource.Id.loaderProgressBar);
				pb.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor,
																	PorterDuff.Mode.Multiply);

				var tvEmptyTitle = FindViewById<TextView>(Resource.Id.tvEmptyTitle);
				tvEmptyTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
				tvEmptyTitle.Text = LocalizationResources.Global_NoBookmarkAvailable;

				var tvEmptyDescription = FindViewById<TextView>(Resource.Id.tvEmptyDescription);
				// Invisible rather than Gone, so the description still takes up its space in the
				// empty layout.
				tvEmptyDescription.Visibility = ViewStates.Invisible;
				var emptyImg = FindViewById<ImageView>(Resource.Id.emptyImg);
				emptyImg.SetImageResource(Resource.Drawable.no_data);

				lnrBookmark = FindViewById<LinearLayout>(Resource.Id.lnrBookmark);
				bookmarkSwipeToRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.bookmarkSwipeToRefresh);
				bookmarkSwipeToRefresh.SetColorSchemeColors(CalleRix.Droid.Helper.Utils.colorSchemes);
				bookmarkRecyclerView = FindViewById<RecyclerView>(Resource.Id.bookmarkRecyclerView);
				LinearLayoutManager linearLayoutManager = new LinearLayoutManager(this);
				bookmarkRecyclerView.SetLayoutManager(linearLayoutManager);

				// Adds 10 dp of top padding, converted to pixels, above the first row.
				bookmarkRecyclerView.SetPadding(0, Utils.DpToPixels(10), 0, 0);
				titleTxt.Text = LocalizationResources.Global_Bookmark;
				_newsViewModel = new NewsBookmarkViewModel();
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
				// Paired with the unsubscribe in OnPause, so each visible period has one handler.
				bookmarkSwipeToRefresh.Refresh += BookmarkSwipeToRefresh_Refresh;
				if (_newsViewModel.Items.Count == 0)
				{
					// No items yet, either on the first visit or after an empty result, so the
					// loader is shown and the load is awaited.
					lnrLoader.Visibility = ViewStates.Visible;
					await LoadApi();
				}
				else
				{
					// Items are already held, so they are bound at once. The reload below runs
					// unawaited and without the loader, and LoadApi binds again when it completes.
					BindData();
                    LoadApi(false);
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
				this.Finish();
				CalleRix.Droid.Helper.Utils.ExitAnim(this);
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
				// The toolbar's up button arrives as Android.Resource.Id.Home and is handled like
				// the back key.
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

		async void BookmarkSwipeToRefresh_Refresh(object sender, EventArgs e)
		{
			try
			{
                // Ignores a second pull while one refresh is still running.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    bookmarkSwipeToRefresh.Refreshing = true;
                    try
                    {
                        // When offline, the held items are rebound and the spinner is stopped
                        // straight away instead of making a request.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            BindData();
                            refreshInProgress = false;
                            bookmarkSwipeToRefresh.Refreshing = false;
                            return;
                        }
                        // An Update load without the full-screen loader, since the swipe spinner
                        // already shows progress.
                        await LoadApi(false, APIGetType.Update);
                        refreshInProgress = false;
                        if (bookmarkSwipeToRefresh != null)
                            bookmarkSwipeToRefresh.Refreshing = false;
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
		/// Loads through the view model and then rebinds. When offline it skips the request and
		/// binds what is held. showLoader only decides whether the overlay is shown; the overlay is
		/// hidden again on success, offline and exception alike.
		/// </summary>
		private async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.InitialLoad)
		{
			try
			{
				if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
				{
					lnrLoader.Visibility = ViewStates.Gone;
					BindData();
					return;
				}
				if (showLoader)
					lnrLoader.Visibility = ViewStates.Visible;
				await _newsViewModel.LoadAPIAsync(apiGetType);
				lnrLoader.Visibility = ViewStates.Gone;
				BindData();
			}
			catch (Exception ex)
			{
				lnrLoader.Visibility = ViewStates.Gone;
				ex.LogException();
			}
		}
		public void BindData()
		{
			try
			{
				// ToList takes a snapshot, so the adapter receives its own list instance rather
				// than the view model's collection.
				var lst = _newsViewModel.Items.ToList();
				if (lst.Count > 0)
				{
					lnrEmptyView.Visibility = ViewStates.Gone;
					bookmarkSwipeToRefresh.Visibility = ViewStates.Visible;
					// The adapter is created and attached only on the first non-empty bind; later
					// binds hand it the new list through UpdateItem.
					if (newsBookmarkListAdapter == null)
					{
						newsBookmarkListAdapter = new NewsBookmarkListAdapter(this, lst);
						bookmarkRecyclerView.SetAdapter(newsBookmarkListAdapter);
					}
					else
						newsBookmarkListAdapter.UpdateItem(lst);
				}
				else
				{
					// With no items, the empty panel replaces the whole swipe layout.
					lnrEmptyView.Visibility = ViewStates.Visible;
					bookmarkSwipeToRefresh.Visibility = ViewStates.Gone;
				}
			}
			catch (Exception ex)
			{
				ex.LogException();
			}

		}
	}
}
