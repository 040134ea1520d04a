/*
 * Shows market prices in a RecyclerView, with local search, a separate filter screen,
 * pull-to-refresh and paged loading. OnViewCreated wires the views, creates the
 * MarketProductViewModel and sets the host MainActivity's location label and id. On the first
 * resume the fragment loads with a spinner. Later resumes show the cached items at once and
 * refresh quietly. Every load path (resume, pull-to-refresh, LoadMore, GetFilterCity) goes through
 * LoadApi, which falls back to showing cached data when offline. BindData applies the search text
 * and switches between the adapter and the empty view. Filter categories go to the filter screen
 * as JSON and come back into the view model.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using CalleRix.ViewModels;
using CalleRix.Droid.Helper;
using Android.Support.V7.Widget;
using CalleRix.Droid.Adapter.MarketPrice;
using Android.Support.V4.Content;
using System.Collections.Generic;
using Android.Content;
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using System.Linq;
using Newtonsoft.Json;
using CalleRix.Utilities.Extensions;
using CalleRix.Models;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Utilities;
using CalleRix.Droid.Activity.MarketPrice;

namespace CalleRix.Droid.Fragments.MarketPrice
{
    public class MarketPriceFragment : BaseFragment
    {
        EditText edtSearch;
        ImageView imgCloseSearch;
        ImageView imgFilter;
        SwipeRefreshLayout marktePriceSwipeRefreshLayout;
        RelativeLayout lnrSearchView;
        LinearLayout lnrLoader;
        LinearLayout lnrEmptyView;
        LinearLayout lnrSearch;
        RecyclerView marktePriceRecyclerView;
        MarketPriceAdapter marketPriceAdapter;
        MarketProductViewModel _marketPriceViewModel;
        /// <summary>
        /// Guards against overlapping pull-to-refresh runs while an earlier load is still awaited.
        /// </summary>
        bool refreshInProgress = false;
        /// <summary>
        /// Request code for the filter screen, which OnActivityResult matches to tell its result
        /// apart from others.
        /// </summary>
        const int FilterViewCode = 1;
        /// <summary>
        /// Holds the category list returned by the filter screen, and is also written into the view
        /// model.
        /// </summary>
        List<MarketProduct> _lstCategory;

        TextView txtTodayPrice;
        /// <summary>
        /// previousCount is set after each API load, and _currentCount after each bind, both from
        /// the view model's total Items count.
        /// </summary>
        int _currentCount, previousCount;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_market_price, container, false);
        }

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

                lnrSearch.Background = DrawableUtils.CustomDrawable(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.colorPrimary)), 4, 1, (int)Android.Graphics.Color.White, false);
                imgFilter.Background = DrawableUtils.CustomDrawable(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.colorAccent)), 4);

                marktePriceSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.marktePriceSwipeRefreshLayout);
                marktePriceSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);

                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar progressbar = view.FindViewById<ProgressBar>(Resource.Id.progressbar);
                progressbar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                TextView txtEmptyTitle = view.FindViewById<TextView>(Resource.Id.txtEmptyTitle);
                txtEmptyTitle.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtEmptyTitle.Text = LocalizationResources.Global_NoMarketPriceAvailable;

                TextView txtEmptyDec = view.FindViewById<TextView>(Resource.Id.txtEmptyDec);
                txtEmptyDec.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtEmptyDec.Text = LocalizationResources.Global_NoMarketPriceDescription;

                ImageView logo = view.FindViewById<ImageView>(Resource.Id.logo);
                logo.SetImageResource(Resource.Drawable.sorry);

                txtTodayPrice = view.FindViewById<TextView>(Resource.Id.txtTodayPrice);
                txtTodayPrice.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtTodayPrice.Text = LocalizationResources.Filter_TodayPrice;

                marktePriceRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.marktePriceRecyclerView);

                var mLayoutManager = new LinearLayoutManager(Activity);
                marktePriceRecyclerView.SetLayoutManager(mLayoutManager);

                // The scroll listener gets the layout manager, the refresh layout and the
                // activity. Paged requests use APIGetType.LoadMore through the public LoadMore
                // method.
                var endlessScrollListener = new RecyclerEndlessScrollListener(mLayoutManager, marktePriceSwipeRefreshLayout, Activity);
                marktePriceRecyclerView.AddOnScrollListener(endlessScrollListener);

                _lstCategory = new List<MarketProduct>();
                _marketPriceViewModel = new MarketProductViewModel();
                // A latitude of 0 is treated as having no device location. The label then shows
                // the user's saved taluka from the cached DataManager list, and it stays unchanged
                // if that taluka is not found.
                if (Settings.Latitude == 0)
                {
                    var item = DataManager<TalukaModel>.Instance.GetAll().Where(x => x.TalukaId.Equals(Settings.User.TalukaId)).FirstOrDefault();
                    if (item != null)
                    {
                        (Activity as MainActivity)._locationId = item.TalukaId;
                        (Activity as MainActivity).txtLocation.Text = item.LocaleName;
                    }
                }
                else
                {
                    (Activity as MainActivity)._locationId = 0;
                    (Activity as MainActivity).txtLocation.Text = LocalizationResources.MarketPrice_CurrentLocation;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async override void OnResume()
        {
            try
            {
                base.OnResume();
                // Each subscription here is matched by a removal in OnPause, so returning to the
                // screen does not double-fire handlers.
                marktePriceSwipeRefreshLayout.Refresh += MarktePriceSwipeRefreshLayout_Refresh;
                edtSearch.TextChanged += EdtSearch_TextChanged;
                imgCloseSearch.Click += ImgCloseSearch_Click;
                imgFilter.Click += ImgFilter_Click;
                // The first load awaits the API behind the spinner. Later resumes bind cached
                // items at once and start LoadApi without awaiting it or showing the loader.
                // LoadApi catches its own errors.
                if (_marketPriceViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi(true, APIGetType.OnResume);
                }
                else
                {
                    BindData(APIGetType.PullToRefresh);
                    LoadApi(false, APIGetType.OnResume);
                }
            }
            catch (Exception ex)
            {
                // Hides the spinner so a failed first load does not leave it showing.
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                marktePriceSwipeRefreshLayout.Refresh -= MarktePriceSwipeRefreshLayout_Refresh;
                edtSearch.TextChanged -= EdtSearch_TextChanged;
                imgCloseSearch.Click -= ImgCloseSearch_Click;
                imgFilter.Click -= ImgFilter_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void MarktePriceSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                // A refresh gesture that arrives while one is running is ignored, and the spinner
                // is not touched.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    marktePriceSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        // Offline, the cached items are rebound and the flag and spinner are reset
                        // before returning, so the next pull works.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            BindData(APIGetType.PullToRefresh);
                            refreshInProgress = false;
                            marktePriceSwipeRefreshLayout.Refreshing = false;
                            return;
                        }
                        await LoadApi(false, APIGetType.PullToRefresh);
                        refreshInProgress = false;

                        // Checked after the await, when the view may have been torn down, before
                        // the spinner is stopped.
                        if (marktePriceSwipeRefreshLayout != null)
                            marktePriceSwipeRefreshLayout.Refreshing = false;
                        return;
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

        private void EdtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                imgCloseSearch.Visibility = ViewStates.Visible;
                // Search only re-filters data already loaded. It makes no network call.
                BindData(APIGetType.OnResume);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void ImgCloseSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // A tap clears the text when there is any, and that edit re-runs BindData. A tap
                // on an empty box hides the keyboard and the icon.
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

        private void ImgFilter_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Activity, typeof(MarketPriceFilterActivity));
                // The current filter categories are sent as JSON under the same key that
                // OnActivityResult reads back.
                intent.PutExtra("MarketPriceFilter", JsonConvert.SerializeObject(_marketPriceViewModel._FilterCategoryItems));
                intent.AddFlags(ActivityFlags.ClearTop);
                // Started from the fragment, so the result is delivered to this fragment's
                // OnActivityResult with FilterViewCode.
                StartActivityForResult(intent, FilterViewCode);
                Utils.EnterAnim(Activity);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // Only an OK result with the matching code is used. A cancelled filter screen
                // leaves the current filters in place.
                if (requestCode == FilterViewCode && resultCode == Android.App.Result.Ok)
                {
                    _lstCategory = data.GetStringExtra("MarketPriceFilter").Deserialize<List<MarketProduct>>();
                    _marketPriceViewModel._FilterCategoryItems = _lstCategory;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Fetches the next page. As async void its caller cannot await it, so failures are only
        /// logged here.
        /// </summary>
        public async void LoadMore()
        {
            try
            {
                await LoadApi(false, APIGetType.LoadMore);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Shared loader for every fetch. The defaults give a resume-style load with the spinner
        /// and no taluka filter. IsTaluka and talukaId are passed only by GetFilterCity.
        /// </summary>
        private async System.Threading.Tasks.Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.OnResume, bool IsTaluka = false, int talukaId = 0)
        {
            try
            {
                // With no network it hides the spinner and shows whatever the view model already
                // holds, instead of calling the API.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                    return;
                }

                if (showLoader)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }

                await _marketPriceViewModel.LoadAsync(apiGetType, IsTaluka, talukaId);
                // Recorded after the load, so it holds the item count including any page just
                // added.
                previousCount = _marketPriceViewModel.Items.Count;
                lnrLoader.Visibility = ViewStates.Gone;
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        /// <summary>
        /// Filters the view model's Items by the search text into FilterItems. ToList copies them
        /// into a new list, which goes to the adapter.
        /// </summary>
        private void BindData(APIGetType aPIGetType = APIGetType.OnResume)
        {
            try
            {
                _marketPriceViewModel.FilterData(edtSearch.Text);
                var data = _marketPriceViewModel.FilterItems.ToList();
                if (_marketPriceViewModel.FilterItems.Count > 0)
                {
                    // The today-price header is hidden in both branches.
                    txtTodayPrice.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    marktePriceSwipeRefreshLayout.Visibility = ViewStates.Visible;

                    // The adapter is created and attached once. Later binds replace its data
                    // through UpdateItem.
                    if (marketPriceAdapter == null)
                    {
                        marketPriceAdapter = new MarketPriceAdapter(Activity, data);
                        marktePriceRecyclerView.SetAdapter(marketPriceAdapter);
                    }
                    else
                    {
                        marketPriceAdapter.UpdateItem(data);
                    }
                }
                else
                {
                    txtTodayPrice.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    marktePriceSwipeRefreshLayout.Visibility = ViewStates.Gone;
                }

                _currentCount = _marketPriceViewModel.Items.Count;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the chosen taluka on the view model, then reloads with the spinner and the taluka
        /// filter. The load is started without being awaited.
        /// </summary>
        public void GetFilterCity(int talukaId)
        {
            try
            {
                _marketPriceViewModel.FilterTalukaId = talukaId;
                LoadApi(true, APIGetType.OnResume, true, _marketPriceViewModel.FilterTalukaId);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
