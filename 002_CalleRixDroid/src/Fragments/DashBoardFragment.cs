/*
 * Builds a dashboard screen whose sections (advertisements, weather, top products, market prices,
 * events, news and, for the "Dealer" role only, order counts and ongoing orders) are all filled
 * from one DashboardViewModel. OnViewCreated finds the views, attaches pager adapters and sets the
 * default date range. OnResume then binds whatever the view model already holds and calls LoadApi,
 * which awaits each API load in turn and binds again. The from-date picker reports to the fragment
 * itself, while the to-date picker reports to the ToDate helper, which writes Todate back and
 * calls LoadDealerDashboardCount. The file also holds two scroll listeners that switch a refresh
 * layout or scroll view on only while the list's first item is fully visible, and
 * BannerDashboardFragment, which shows one banner image passed in as JSON.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dashboard;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Fragments
{
    /// <summary>
    /// Implements IOnDateSetListener so that the from-date picker can report straight to this
    /// fragment through OnDateSet.
    /// </summary>
    public class DashBoardFragment : BaseFragment, DatePickerDialog.IOnDateSetListener
    {
        #region Objects
        SwipeRefreshLayout dashboardSwipeRefreshLayout;
        LinearLayout lnrDealerDashboard, lnrWeather, lnrTopProduct, lnrLatestMarket, lnrLatestEvent, lnrLatestNews;
        RelativeLayout rltAdvertisement;
        TextView txtFromDate, txtToDate, txtTotalOrderValue, txtTotalDeliveredValue, txtTotalImportValue, txtTotalAvailableStockValue;
        RecyclerView recyclerCurrentOrder, recyclerLatestMarket;
        /// <summary>
        /// Bound to viewPagerAdvertisement and filled with the advertisement rows in BindData.
        /// </summary>
        DashboardLatestProductPagerAdapter latestProductPagerAdapter;
        DashboardWeatherForecastPagerAdapter weatherForecastPagerAdapter;
        DashboardLatestListProductPagerAdapter latestListProductPagerAdapter;
        DashboardLatestEventPagerAdapter latestEventPagerAdapter;
        DashboardLatestNewsPagerAdapter latestNewsPagerAdapter;
        /// <summary>
        /// This adapter and currentOngoingOrderAdapter are created lazily on the first BindData,
        /// and UpdateItem is used after that.
        /// </summary>
        DashboardLatestMarketAdapter latestMarketAdapter;
        DashboardCurrentOngoingOrderAdapter currentOngoingOrderAdapter;
        #endregion

        #region Data Members
        /// <summary>
        /// Holds every list the dashboard shows. A new instance is created in OnViewCreated, so its
        /// data lasts as long as the fragment's view does.
        /// </summary>
        DashboardViewModel _dashboardViewModel;
        /// <summary>
        /// refreshInProgress keeps a second swipe refresh from starting while one is awaited.
        /// isDealer is read from the user's role each time the view is created.
        /// </summary>
        bool refreshInProgress = false, isDealer;
        DateTime Fromdate;
        /// <summary>
        /// Public so the ToDate listener can store the picked end date here.
        /// </summary>
        public DateTime Todate;
        #endregion

        #region Override Methods
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment machinery adds the returned view to the
            // container itself.
            return inflater.Inflate(Resource.Layout.fragment_dashboard, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                // An exact, case-sensitive match on the role string. Any other role hides the
                // dealer panel, and LoadApi and BindData skip the dealer calls.
                isDealer = Settings.User.UserRole == "Dealer";

                dashboardSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.dashboardSwipeRefreshLayout);
                dashboardSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);

                lnrDealerDashboard = view.FindViewById<LinearLayout>(Resource.Id.lnrDealerDashboard);
                lnrDealerDashboard.Visibility = isDealer ? ViewStates.Visible : ViewStates.Gone;
                txtFromDate = view.FindViewById<TextView>(Resource.Id.txtFromDate);
                txtToDate = view.FindViewById<TextView>(Resource.Id.txtToDate);
                txtTotalOrderValue = view.FindViewById<TextView>(Resource.Id.txtTotalOrderValue);
                txtTotalDeliveredValue = view.FindViewById<TextView>(Resource.Id.txtTotalDeliveredValue);
                txtTotalImportValue = view.FindViewById<TextView>(Resource.Id.txtTotalImportValue);
                txtTotalAvailableStockValue = view.FindViewById<TextView>(Resource.Id.txtTotalAvailableStockValue);
                recyclerCurrentOrder = view.FindViewById<RecyclerView>(Resource.Id.recyclerCurrentOrder);
                // A RecyclerView shows no items until it has a layout manager, so this is set
                // before BindData gives it an adapter.
                recyclerCurrentOrder.SetLayoutManager(new LinearLayoutManager(Activity));

                rltAdvertisement = view.FindViewById<RelativeLayout>(Resource.Id.rltAdvertisement);
                lnrWeather = view.FindViewById<LinearLayout>(Resource.Id.lnrWeather);
                lnrTopProduct = view.FindViewById<LinearLayout>(Resource.Id.lnrTopProduct);
                lnrLatestMarket = view.FindViewById<LinearLayout>(Resource.Id.lnrLatestMarket);
                lnrLatestEvent = view.FindViewById<LinearLayout>(Resource.Id.lnrLatestEvent);
                lnrLatestNews = view.FindViewById<LinearLayout>(Resource.Id.lnrLatestNews);
                recyclerLatestMarket = view.FindViewById<RecyclerView>(Resource.Id.recyclerLatestMarket);
                recyclerLatestMarket.SetLayoutManager(new LinearLayoutManager(Activity));

                SetTitle(view, Resource.Id.txtTotalOrderTitle, LocalizationResources.Global_OrderStatusTitle);
                SetTitle(view, Resource.Id.txtTotalDeliveredTitle, LocalizationResources.OrderStatus_OrderStatusDelivered);
                SetTitle(view, Resource.Id.txtTotalImportTitle, LocalizationResources.ImportStock_ImportStockTitle);
                SetTitle(view, Resource.Id.txtTotalAvailableStockTitle, LocalizationResources.Global_AvailableStockTitle);
                SetTitle(view, Resource.Id.txtWeatherTitle, LocalizationResources.Weatherinformation);
                SetTitle(view, Resource.Id.txtTopProductTitle, LocalizationResources.Dashboard_ProductTitle);
                SetTitle(view, Resource.Id.txtLatestMarketTitle, LocalizationResources.Dashboard_MarketPriceTitle);
                SetTitle(view, Resource.Id.txtLatestEventTitle, LocalizationResources.Dashboard_EventsTitle);
                SetTitle(view, Resource.Id.txtLatestNewsTitle, LocalizationResources.Dashboard_NewsTitle);

                // The pager adapters are given the activity's fragment manager rather than a child
                // manager of this fragment.
                var fragmentManager = Activity.SupportFragmentManager;
                latestProductPagerAdapter = new DashboardLatestProductPagerAdapter(fragmentManager);
                ViewPager viewPagerAdvertisement = view.FindViewById<ViewPager>(Resource.Id.viewPagerAdvertisement);
                viewPagerAdvertisement.Adapter = latestProductPagerAdapter;
                weatherForecastPagerAdapter = new DashboardWeatherForecastPagerAdapter(fragmentManager);
                view.FindViewById<ViewPager>(Resource.Id.viewPagerWeather).Adapter = weatherForecastPagerAdapter;
                latestListProductPagerAdapter = new DashboardLatestListProductPagerAdapter(fragmentManager);
                view.FindViewById<ViewPager>(Resource.Id.viewPagerTopProduct).Adapter = latestListProductPagerAdapter;
                latestEventPagerAdapter = new DashboardLatestEventPagerAdapter(fragmentManager);
                view.FindViewById<ViewPager>(Resource.Id.viewPagerLatestEvent).Adapter = latestEventPagerAdapter;
                latestNewsPagerAdapter = new DashboardLatestNewsPagerAdapter(fragmentManager);
                view.FindViewById<ViewPager>(Resource.Id.viewPagerLatestNews).Adapter = latestNewsPagerAdapter;

                CirclePageIndicator pageIndicator = view.FindViewById<CirclePageIndicator>(Resource.Id.advertisementPageIndicator);
                pageIndicator.SetViewPager(viewPagerAdvertisement);
                // Indicator sizes are in dp and are scaled to pixels here. For example, at density
                // 2.0 the radius is 8 px and the extra spacing is 4 px.
                float density = Resources.DisplayMetrics.Density;
                pageIndicator.SetRadius(4 * density);
                pageIndicator.SetPageColor(Color.ParseColor("#828282"));
                pageIndicator.SetFillColor(Color.ParseColor("#000000"));
                pageIndicator.SetStrokeColor(Color.Transparent);
                pageIndicator.SetStrokeWidth(0);
                pageIndicator.SetCentered(true);
                pageIndicator.SetExtraSpacing(2 * density);

                // The default range runs from the first of the current month to today. For
                // example, on the 17th, Fromdate is the 1st of the same month and Todate is the
                // 17th. The time part is cut off by .Date.
                Todate = DateTime.Now.Date;
                Fromdate = new DateTime(Todate.Year, Todate.Month, 1);
                txtFromDate.Text = Fromdate.ToString(Utility.DateFormat);
                txtToDate.Text = Todate.ToString(Utility.DateFormat);
                txtFromDate.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtToDate.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                // A fresh view model plus null adapters make the next BindData build new recycler
                // adapters against this newly created view.
                _dashboardViewModel = new DashboardViewModel();
                latestMarketAdapter = null;
                currentOngoingOrderAdapter = null;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Handlers are attached here and removed in OnPause, so each pause/resume cycle subscribes
        /// them exactly once. BindData runs first to show data already held from an earlier load.
        /// The full-screen loader appears only while both the advertisement and news lists are
        /// empty, which is the case on the first load.
        /// </summary>
        public override async void OnResume()
        {
            try
            {
                base.OnResume();
                dashboardSwipeRefreshLayout.Refresh += DashboardSwipeRefreshLayout_Refresh;
                txtFromDate.Click += TxtFromDate_Click;
                txtToDate.Click += TxtToDate_Click;

                BindData();
                await LoadApi(_dashboardViewModel.FilterAdverticementItems.Count == 0 && _dashboardViewModel.LatestNewsItems.Count == 0);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                dashboardSwipeRefreshLayout.Refresh -= DashboardSwipeRefreshLayout_Refresh;
                txtFromDate.Click -= TxtFromDate_Click;
                txtToDate.Click -= TxtToDate_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// The swipe spinner is the progress cue here, so LoadApi is called with false and no
        /// full-screen loader is shown. refreshInProgress is cleared after the await so that a
        /// later pull can refresh again.
        /// </summary>
        private async void DashboardSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    dashboardSwipeRefreshLayout.Refreshing = true;
                    await LoadApi(false);
                    refreshInProgress = false;
                    dashboardSwipeRefreshLayout.Refreshing = false;
                }
            }
            catch (Exception ex)
            {
                refreshInProgress = false;
                ex.LogException();
            }
        }

        private void TxtFromDate_Click(object sender, EventArgs e)
        {
            try
            {
                // DatePickerDialog counts months from 0 while DateTime counts from 1. So a
                // Fromdate in March (3) opens the picker at month 2.
                new DatePickerDialog(Activity, Resource.Style.AppTheme_DialogTheme_White, this, Fromdate.Year, Fromdate.Month - 1, Fromdate.Day).Show();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void TxtToDate_Click(object sender, EventArgs e)
        {
            try
            {
                // The fragment's own OnDateSet already handles the from date, so the to-date
                // picker reports to a separate ToDate listener that updates Todate and the text
                // view.
                new DatePickerDialog(Activity, Resource.Style.AppTheme_DialogTheme_White, new ToDate(Activity, txtToDate, this), Todate.Year, Todate.Month - 1, Todate.Day).Show();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The month arrives zero-based, so 1 is added: a picked month of 0 becomes January. The
        /// new date is shown at once, and the range check happens later in
        /// LoadDealerDashboardCount.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            try
            {
                Fromdate = new DateTime(year, month + 1, dayOfMonth);
                txtFromDate.Text = Fromdate.ToString(Utility.DateFormat);
                LoadDealerDashboardCount();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Looks up a title TextView by id, gives it the medium font and sets its localized text.
        /// </summary>
        void SetTitle(View view, int id, string title)
        {
            TextView txtTitle = view.FindViewById<TextView>(id);
            txtTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
            txtTitle.Text = title;
        }

        /// <summary>
        /// Called after either date changes, from this fragment or from ToDate. If Todate is before
        /// Fromdate, an alert is shown and nothing is loaded, so the counts stay as they were.
        /// Equal dates pass the check. When the dates are valid, only the count API is reloaded,
        /// and then the whole dashboard is rebound.
        /// </summary>
        public async void LoadDealerDashboardCount()
        {
            try
            {
                if (Todate < Fromdate)
                {
                    Activity.ShowAlert(LocalizationResources.LedgerReport_FilterToDate, LocalizationResources.Ok);
                    return;
                }
                await _dashboardViewModel.LoadDashboardCountAPIAsync(Fromdate, Todate, true);
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Returns early when there is no network, binding nothing and showing no loader. The
        /// awaits run one after another, so each API call starts only after the previous one has
        /// finished. Dismiss is called even when the loader was not shown. If any call throws, the
        /// loader is dismissed and BindData is skipped, so the screen keeps its earlier data.
        /// </summary>
        private async Task LoadApi(bool showLoader)
        {
            try
            {
                if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    return;
                }
                if (showLoader)
                {
                    DependencyInjection.LoadingIndicator.Instance.Show();
                }
                await _dashboardViewModel.LoadAdverticementAPIAsync();
                await _dashboardViewModel.LoadGetWatherAPIAsync();
                await _dashboardViewModel.LoadProductAPIAsync();
                await _dashboardViewModel.LoadLatestMarketAPIAsync(APIGetType.FirstTime);
                await _dashboardViewModel.LoadLatestEventAPIAsync();
                await _dashboardViewModel.LoadLatestNewsAPIAsync();
                // The ongoing orders and the counts for the current Fromdate–Todate range are
                // fetched only for the dealer role.
                if (isDealer)
                {
                    await _dashboardViewModel.LoadCurrentOngoingOrderAPIAsync(APIGetType.FirstTime);
                    await _dashboardViewModel.LoadDashboardCountAPIAsync(Fromdate, Todate);
                }
                DependencyInjection.LoadingIndicator.Instance.Dismiss();
                BindData();
            }
            catch (Exception ex)
            {
                DependencyInjection.LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }

        /// <summary>
        /// Every section follows the same pattern: it is hidden when its list is empty, and
        /// otherwise its adapter gets the new rows. Pager adapters are re-set on their ViewPager,
        /// while the two recycler adapters are built once and then updated through UpdateItem.
        /// </summary>
        private void BindData()
        {
            try
            {
                if (View == null)
                {
                    // a load that ended after the fragment's view was gone (the session expired at start)
                    return;
                }
                List<AdvertisementModel> lstAdvertisement = _dashboardViewModel.FilterAdverticementItems;
                rltAdvertisement.Visibility = lstAdvertisement.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
                latestProductPagerAdapter.SetProductItems(lstAdvertisement);
                // the pager adapters keep the pages they built: setting each adapter again builds them from the new rows
                View.FindViewById<ViewPager>(Resource.Id.viewPagerAdvertisement).Adapter = latestProductPagerAdapter;

                // When there is no weather result or no forecast list, an empty list is used
                // instead, which hides the weather section.
                List<DailyForecast> lstDailyForecast = _dashboardViewModel.WeatherItems?.DailyForecasts ?? new List<DailyForecast>();
                lnrWeather.Visibility = lstDailyForecast.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
                weatherForecastPagerAdapter.SetWeatherItems(lstDailyForecast, _dashboardViewModel.WeatherCityName);
                View.FindViewById<ViewPager>(Resource.Id.viewPagerWeather).Adapter = weatherForecastPagerAdapter;

                List<DashboardProductModel> lstTopProduct = _dashboardViewModel.ProductItems;
                lnrTopProduct.Visibility = lstTopProduct.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
                latestListProductPagerAdapter.SetProductListItems(lstTopProduct);
                View.FindViewById<ViewPager>(Resource.Id.viewPagerTopProduct).Adapter = latestListProductPagerAdapter;

                List<MarketProduct> lstMarket = _dashboardViewModel.LatestMarketItems;
                lnrLatestMarket.Visibility = lstMarket.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
                // The first bind gives the adapter the view model's list. Later binds pass the
                // current list to UpdateItem.
                if (latestMarketAdapter == null)
                {
                    latestMarketAdapter = new DashboardLatestMarketAdapter(Activity, lstMarket);
                    recyclerLatestMarket.SetAdapter(latestMarketAdapter);
                }
                else
                {
                    latestMarketAdapter.UpdateItem(lstMarket);
                }

                List<EventsModel> lstEvent = _dashboardViewModel.LatestEventItems;
                lnrLatestEvent.Visibility = lstEvent.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
                latestEventPagerAdapter.SetEventItems(lstEvent);
                View.FindViewById<ViewPager>(Resource.Id.viewPagerLatestEvent).Adapter = latestEventPagerAdapter;

                List<NewsModel> lstNews = _dashboardViewModel.LatestNewsItems;
                lnrLatestNews.Visibility = lstNews.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
                latestNewsPagerAdapter.SetNewsItems(lstNews);
                View.FindViewById<ViewPager>(Resource.Id.viewPagerLatestNews).Adapter = latestNewsPagerAdapter;

                if (isDealer)
                {
                    // A missing count result falls back to a new DashboardCount, so the four
                    // totals show its default values instead of throwing.
                    DashboardCount dashboardCount = _dashboardViewModel.DashboardcountItem ?? new DashboardCount();
                    txtTotalOrderValue.Text = dashboardCount.TotalOrder.ToString();
                    txtTotalDeliveredValue.Text = dashboardCount.TotalOrderDelivered.ToString();
                    txtTotalImportValue.Text = dashboardCount.TotalImport.ToString();
                    txtTotalAvailableStockValue.Text = dashboardCount.TotalAvailableStock.ToString();

                    List<DealerOrderModel> lstCurrentOrder = _dashboardViewModel.CurrentOngoingOrderItems;
                    if (currentOngoingOrderAdapter == null)
                    {
                        currentOngoingOrderAdapter = new DashboardCurrentOngoingOrderAdapter(Activity, lstCurrentOrder);
                        recyclerCurrentOrder.SetAdapter(currentOngoingOrderAdapter);
                    }
                    else
                    {
                        currentOngoingOrderAdapter.UpdateItem(lstCurrentOrder);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }

    /// <summary>
    /// Date-set listener for the to-date picker only. It keeps the dashboard fragment so it can
    /// write Todate back and trigger the count reload.
    /// </summary>
    public class ToDate : Java.Lang.Object, DatePickerDialog.IOnDateSetListener
    {
        private TextView _txtDateTo;
        private DashBoardFragment _frag;
        private Android.App.Activity _context;

        public ToDate(Android.App.Activity context, TextView txtDateTo, DashBoardFragment frag)
        {
            try
            {
                _context = context;
                _txtDateTo = txtDateTo;
                _frag = frag;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            try
            {
                // Zero-based month from the picker, shifted to DateTime's 1–12 range.
                DateTime date = new DateTime(year, month + 1, dayOfMonth);
                // Todate is stored and shown before any validation. A date earlier than Fromdate
                // is kept, and LoadDealerDashboardCount then shows the alert.
                _frag.Todate = date;
                _txtDateTo.Text = date.ToString(Utility.DateFormat);
                _frag.LoadDealerDashboardCount();
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
    /// <summary>
    /// Scroll listener that turns the given SwipeRefreshLayout on only while the list's first item
    /// is fully visible, so a pull refreshes only from the top of the list.
    /// </summary>
    public class scrollListener : RecyclerView.OnScrollListener
    {
        private Android.App.Activity _context;
        private SwipeRefreshLayout _dashboardSwipeRefreshLayout;
        private LinearLayoutManager _linearLayoutManager;
        public scrollListener(Android.App.Activity context, SwipeRefreshLayout dashboardSwipeRefreshLayout, LinearLayoutManager linearLayoutManager)
        {
            try
            {
                _context = context;
                _dashboardSwipeRefreshLayout = dashboardSwipeRefreshLayout;
                _linearLayoutManager = linearLayoutManager;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            // FindFirstCompletelyVisibleItemPosition returns 0 only when the first item is fully
            // on screen. Any other position, including -1 when no item is fully visible, turns
            // refreshing off.
            _dashboardSwipeRefreshLayout.Enabled = _linearLayoutManager.FindFirstCompletelyVisibleItemPosition() == 0;
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);
        }
    }

    /// <summary>
    /// Same top-of-list rule as scrollListener, but it toggles Enabled on a ScrollView instead of a
    /// refresh layout.
    /// </summary>
    public class scrollviewScrollListener : RecyclerView.OnScrollListener
    {
        private Android.App.Activity _context;
        private ScrollView _dashboardScrollView;
        private LinearLayoutManager _linearLayoutManager;
        public scrollviewScrollListener(Android.App.Activity context, ScrollView dashboardScrollView, LinearLayoutManager linearLayoutManager)
        {
            try
            {
                _context = context;
                _dashboardScrollView = dashboardScrollView;
                _linearLayoutManager = linearLayoutManager;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            _dashboardScrollView.Enabled = _linearLayoutManager.FindFirstCompletelyVisibleItemPosition() == 0;
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);
        }
    }
  
    /// <summary>
    /// One page of a banner pager. It shows a single BannerImages image, or the noImage drawable
    /// when the image field is empty.
    /// </summary>
    public class BannerDashboardFragment : BaseFragment
    {
        private BannerImages dashboardItem;
        private ImageView imgBanner;

        public static BannerDashboardFragment NewInstance(BannerImages dashboardImages)
        {
            var fragment = new BannerDashboardFragment();
            var bundle = new Bundle();
            // The model travels as a JSON string under the "dashboardImages" key. OnViewCreated
            // reads that same key back.
            bundle.PutString("dashboardImages", Newtonsoft.Json.JsonConvert.SerializeObject(dashboardImages));
            fragment.Arguments = bundle;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ItemBannerImage, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                imgBanner = view.FindViewById<ImageView>(Resource.Id.imgBannerImage);
                if (Arguments != null && Arguments.ContainsKey("dashboardImages"))
                {
                    dashboardItem = Newtonsoft.Json.JsonConvert.DeserializeObject<BannerImages>(Arguments.GetString("dashboardImages"));
                }
                // An empty or null image value shows the noImage drawable directly. Otherwise the
                // remote image is loaded, with the same drawable also passed to the loader.
                if (!string.IsNullOrEmpty(dashboardItem.BannersImage))
                {
                    Helper.Utils.SetRemoteImage(imgBanner, dashboardItem.BannersImage, false, false, Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.noImage), 0, 0, 3, 0);
                }
                else
                {
                    imgBanner.SetImageResource(Resource.Drawable.noImage);
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
