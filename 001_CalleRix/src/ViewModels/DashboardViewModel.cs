/*
 * A dashboard view model that serves several lists and one set of counts to a screen from a local
 * store, refreshes them from remote services and narrows some of them by search text. Each list
 * property re-queries the store through DataManager every time it is read, so its backing property
 * only holds the most recent query result. The Load*APIAsync methods check the network, call a
 * service, and on success several of them re-run the matching Get* query, while failures show an
 * alert. The Filter* methods read the list property and write a narrowed copy into the matching
 * Filter* property, so the screen binds to those after a filter call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Services;
using Newtonsoft.Json;

namespace CalleRix.ViewModels
{
    public class DashboardViewModel : BaseViewModel
    {
        #region For Product List
        /// <summary>
        /// Result of FilterTopProductData. It stays null until that method runs, and it is not
        /// refreshed when the cached product list changes.
        /// </summary>
        public List<DashboardProductModel> FilterProductItems { get; set; }
        /// <summary>
        /// Backing store for ProductItems. It is public, so code that reads it directly gets the
        /// last query result without a fresh query.
        /// </summary>
        public List<DashboardProductModel> _productitems { get; set; }
        /// <summary>
        /// Each get runs GetProductData first, so a value assigned through the setter is replaced
        /// by a fresh store query on the next read.
        /// </summary>
        public List<DashboardProductModel> ProductItems
        {
            get
            {
                GetProductData();
                return _productitems;
            }
            set
            {
                _productitems = value;
            }
        }
        public void GetProductData()
        {
            try
            {
                // Newest five rows by CreatedDate. For example, with 8 rows the 5 latest are kept,
                // and with 3 rows all 3 are returned. If the query throws, the previous list is
                // kept and the exception is only logged.
                _productitems = DataManager<DashboardProductModel>.Instance.GetAll().OrderByDescending(x => x.CreatedDate).Take(5).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void FilterTopProductData(string searchText = "")
        {
            try
            {
                // FilterProductItems is first set to the full list returned by the getter. If the
                // search below throws, for example on a null Name, the unfiltered list stays in
                // place.
                FilterProductItems = ProductItems;
                if (!string.IsNullOrEmpty(searchText))
                {
                    // The match is a case-insensitive substring test that lowercases both sides.
                    // The search "Seed" matches the name "Cotton seeds". An empty or null search
                    // skips this step and leaves all five items.
                    FilterProductItems = FilterProductItems.Where(x => x.Name.ToLower().Contains(searchText.ToLower())).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region For Latest Product List
        public List<ProductModel> FilterLatestProductItems { get; set; }
        /// <summary>
        /// Backing store for LatestProductItems. It is overwritten on every read of that property.
        /// </summary>
        public List<ProductModel> _latestproductitems { get; set; }
        public List<ProductModel> LatestProductItems
        {
            get
            {
                GetLatestProductData();
                return _latestproductitems;
            }
            set
            {
                _latestproductitems = value;
            }
        }
        public void GetLatestProductData()
        {
            try
            {
               // The date window is inclusive and compares calendar dates only. If today is the
               // 20th, rows created on or after the 5th are kept. The remaining rows are then
               // sorted newest first and capped at five.
               _latestproductitems = DataManager<ProductModel>.Instance.GetAll().Where(x => x.CreatedDate.Date >= DateTime.Now.Date.AddDays(-15)).OrderByDescending(x => x.CreatedDate).Take(5).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void FilterLatestProductData(string searchText = "")
        {
            try
            {
                // FilterLatestProductItems starts from a fresh query through the getter. It can
                // therefore change between calls even when the search text is the same.
                FilterLatestProductItems = LatestProductItems;
                if (!string.IsNullOrEmpty(searchText))
                {
                    FilterLatestProductItems = FilterLatestProductItems.Where(x => x.Name.ToLower().Contains(searchText.ToLower())).ToList();

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region For Latest Events List
        public List<EventsModel> FilterEventItems { get; set; }
        /// <summary>
        /// Backing store for LatestEventItems. It is replaced by GetLatestEventData on each read of
        /// that property.
        /// </summary>
        public List<EventsModel> _latesteventitems { get; set; }
        public List<EventsModel> LatestEventItems
        {
            get
            {
                GetLatestEventData();
                return _latesteventitems;
            }
            set
            {
                _latesteventitems = value;
            }
        }
        public void GetLatestEventData()
        {
            try
            {
                // The sort runs before the 15-day filter here, while the product query filters
                // first. Both orders give the same up to five newest rows from the window.
                _latesteventitems = DataManager<EventsModel>.Instance.GetAll().OrderByDescending(x => x.CreatedDate).Where(x => x.CreatedDate.Date >= DateTime.Now.Date.AddDays(-15)).Take(5).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void FilterEventData(string searchText = "")
        {
            try
            {
                FilterEventItems = LatestEventItems;
                if (!string.IsNullOrEmpty(searchText))
                {
                    // Events are matched on Title instead of Name, with the same lowercase
                    // substring rule used for the other lists.
                    FilterEventItems = FilterEventItems.Where(x => x.Title.ToLower().Contains(searchText.ToLower())).ToList();

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region For Latest Market List
        /// <summary>
        /// Taluka filter for FilterMarketData. The value 0 means no taluka filter, so any other
        /// value limits results to that TalukaId.
        /// </summary>
        public int FilterMarketTalukaId { get; set; }
        public List<MarketProduct> FilterMarketItems { get; set; }
        /// <summary>
        /// Backing store for LatestMarketItems. It holds every cached market row with no count cap.
        /// </summary>
        public List<MarketProduct> _latestmarketitems { get; set; }
        public List<MarketProduct> LatestMarketItems
        {
            get
            {
                GetLatestMarketData();
                return _latestmarketitems;
            }
            set
            {
                _latestmarketitems = value;
            }
        }
        public void GetLatestMarketData()
        {
            try
            {
                // Unlike the other lists, there is no Take limit and no date window. All stored
                // market rows are returned, sorted by MarketDate newest first.
                _latestmarketitems = DataManager<MarketProduct>.Instance.GetAll().OrderByDescending(x => x.MarketDate).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void FilterMarketData(string searchText = "")
        {
            try
            {
                // The two filters below are applied in sequence on the same list. With search
                // "onion" and FilterMarketTalukaId 3, only rows whose Name contains "onion" and
                // whose TalukaId is 3 remain.
                FilterMarketItems = LatestMarketItems;
                if (!string.IsNullOrEmpty(searchText))
                {
                    FilterMarketItems = FilterMarketItems.Where(x => x.Name.ToLower().Contains(searchText.ToLower())).ToList();
                }
                if (FilterMarketTalukaId != 0)
                {
                    // Equals on the integer TalukaId is an exact numeric match against the current
                    // filter value. The value is read when this line runs.
                    FilterMarketItems = FilterMarketItems.Where(x => x.TalukaId.Equals(FilterMarketTalukaId)).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region For Latest News List
        public List<NewsModel> FilterNewsItems { get; set; }
        /// <summary>
        /// Backing store for LatestNewsItems. Each read of the property refreshes it with the five
        /// newest rows.
        /// </summary>
        public List<NewsModel> _latestnewstitems { get; set; }
        public List<NewsModel> LatestNewsItems
        {
            get
            {
                GetLatestNewsData();
                return _latestnewstitems;
            }
            set
            {
                _latestnewstitems = value;
            }
        }
        public void GetLatestNewsData()
        {
            try
            {
                // News has no date window, only the five newest rows by CreatedDate, so old items
                // still appear when little is stored.
                _latestnewstitems = DataManager<NewsModel>.Instance.GetAll().OrderByDescending(x => x.CreatedDate).Take(5).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void FilterNewsData(string searchText = "")
        {
            try
            {
                // FilterNewsItems is built from a fresh five-row query and then narrowed by Title.
                FilterNewsItems = LatestNewsItems;
                if (!string.IsNullOrEmpty(searchText))
                {
                    FilterNewsItems = FilterNewsItems.Where(x => x.Title.ToLower().Contains(searchText.ToLower())).ToList();

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region For Order List
        public List<OrderModel> FilterUserOrderItems { get; set; }
        /// <summary>
        /// Backing store for UserOrderItems. It is refreshed on every read of that property.
        /// </summary>
        public List<OrderModel> _userorderitems { get; set; }
        public List<OrderModel> UserOrderItems
        {
            get
            {
                GetUserOrderData();
                return _userorderitems;
            }
            set
            {
                _userorderitems = value;
            }
        }
        public void GetUserOrderData()
        {
            try
            {
                // The exclusion is an exact, case-sensitive string comparison. Only a
                // CurrentStatus equal to "CustomerConfirm" is dropped, and the rest are sorted
                // newest OrderDate first with no count cap.
                _userorderitems = DataManager<OrderModel>.Instance.GetAll().Where(x=>x.CurrentStatus != "CustomerConfirm").OrderByDescending(x => x.OrderDate).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void FilterUserOrderData(string searchText = "")
        {
            try
            {
                FilterUserOrderItems = UserOrderItems;
                if (!string.IsNullOrEmpty(searchText))
                {
                    // The search text is matched against OrderDate.ToString(), which uses the
                    // current culture's date and time format. Whether "05/" matches depends on
                    // that format, for example day-first or month-first.
                    FilterUserOrderItems = FilterUserOrderItems.Where(x => x.OrderDate.ToString().ToLower().Contains(searchText.ToLower())).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region For Count
        /// <summary>
        /// Backing store for DashboardcountItem. It is null when the store has no DashboardCount
        /// row.
        /// </summary>
        public DashboardCount _dashboardcountItem { get; set; }
        public DashboardCount DashboardcountItem
        {
            get
            {
                // The getter re-reads the store, so the value stored by the setter in
                // LoadDashboardCountAPIAsync is only seen through the getter because the same
                // object is also written to the store.
                GetDashboardCountItem();
                return _dashboardcountItem;
            }
            set
            {
                _dashboardcountItem = value;
            }
        }
        public void GetDashboardCountItem()
        {
            try
            {
                // Only the first stored row is used. LoadDashboardCountAPIAsync keeps the store at
                // a single row by deleting before it inserts.
                _dashboardcountItem = DataManager<DashboardCount>.Instance.GetAll().FirstOrDefault();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region For Current Ongoing Order List
        /// <summary>
        /// Backing store for CurrentOngoingOrderItems, filled by GetCurrentOngoingOrder.
        /// </summary>
        public List<DealerOrderModel> _currentongoingorderitems { get; set; }
        public List<DealerOrderModel> CurrentOngoingOrderItems
        {
            get
            {
                GetCurrentOngoingOrder();
                return _currentongoingorderitems;
            }
            set
            {
                _currentongoingorderitems = value;
            }
        }
        public void GetCurrentOngoingOrder()
        {
            try
            {
                // Keeps dealer orders whose CurrentStatus is exactly "Confirmed", case-sensitive,
                // in the order the store returns them, with no sort and no cap.
                _currentongoingorderitems = DataManager<DealerOrderModel>.Instance.GetAll().Where(x => x.CurrentStatus == "Confirmed").ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region For Adverticement
        /// <summary>
        /// Despite its name, it holds every stored advertisement without any filtering.
        /// </summary>
        public List<AdvertisementModel> _filterAdverticementItems { get; set; }
        public List<AdvertisementModel> FilterAdverticementItems
        {
            get
            {
                GetAdverticement();
                return _filterAdverticementItems;
            }
            set
            {
                _filterAdverticementItems = value;
            }
        }
        /// <summary>
        /// This query is private, so callers refresh the list either by reading
        /// FilterAdverticementItems or through LoadAdverticementAPIAsync.
        /// </summary>
        private void GetAdverticement()
        {
            try
            {
                _filterAdverticementItems = DataManager<AdvertisementModel>.Instance.GetAll().ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region For Weather Location List
        /// <summary>
        /// Backing store for WeatherItems, which is the first stored forecast row or null.
        /// </summary>
        public WeatherForecastModel _weatheritems { get; set; }
        public WeatherForecastModel WeatherItems
        {
            get
            {
                GetWeather();
                return _weatheritems;
            }
            set
            {
                _weatheritems = value;
            }
        }
        /// <summary>
        /// Set as a side effect of reading WeatherItems or of GetWeather. Read it after
        /// WeatherItems so it reflects the current store.
        /// </summary>
        public string WeatherCityName { get; set; }
        private void GetWeather()
        {
            try
            {
                // Forecast and city name come from two separate stores, so either can be present
                // without the other.
                _weatheritems = DataManager<WeatherForecastModel>.Instance.GetAll().ToList().FirstOrDefault();
                // The null-conditional leaves WeatherCityName null when no location row exists,
                // instead of throwing.
                WeatherCityName = DataManager<WeatherLocationModel>.Instance.GetAll().ToList().FirstOrDefault()?.LocalizedName;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region API Call Functions
        /// <summary>
        /// Each loader below returns silently when there is no network. Cached lists then keep
        /// whatever the store already holds, and no alert is shown.
        /// </summary>
        public async Task LoadProductAPIAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }
                ProductService objService = new ProductService();
                // On a success status the product query is re-run, so the product backing list
                // reflects the store after this call. A failure status shows the service's
                // ErrorMessage, and a null response shows a generic alert.
                var response = await objService.GetDashboardProductData();
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        GetProductData();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        public async Task LoadLatestProductAPIAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }
                ProductService objService = new ProductService();
                // The service is always asked for the FirstTime variant here. On success nothing
                // is re-queried, so readers pick up changes through the LatestProductItems getter.
                var response = await objService.GetData(APIGetType.FirstTime);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        public async Task LoadLatestEventAPIAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }
                EventService objService = new EventService();
                var response = await objService.GetData(APIGetType.FirstTime);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        // On success only the result count is stored in LoadMorePreviousCnt. The
                        // event list is not re-queried here and is refreshed on the next getter
                        // read.
                        LoadMorePreviousCnt = response.Result.Count;

                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                // The catch dismisses the loading indicator even though this method never shows
                // it.
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

        }
        /// <summary>
        /// The call below passes APIGetType.FirstTime and does not use the apiGetType argument.
        /// IsTaluka and talukaId are forwarded to the service unchanged.
        /// </summary>
        public async Task LoadLatestMarketAPIAsync(APIGetType apiGetType, bool IsTaluka = false, int talukaId = 0)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }
                MarketProductService objService = new MarketProductService();
                var response = await objService.GetData(APIGetType.FirstTime, IsTaluka, talukaId);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        // The count of returned rows is stored in LoadMorePreviousCnt, and then
                        // the full market list is re-read from the store.
                        LoadMorePreviousCnt = response.Result.Count;
                        GetLatestMarketData();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

        }
        public async Task LoadLatestNewsAPIAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }
                NewsService objService = new NewsService();
                var response = await objService.GetData(APIGetType.FirstTime);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        // Same pattern as the market loader: record the returned count, then
                        // reload the five newest news rows from the store.
                        LoadMorePreviousCnt = response.Result.Count;
                        GetLatestNewsData();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

        }
        public async Task LoadUserOrderListAPIAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }
                OrderService objService = new OrderService();
                var response = await objService.GetData(APIGetType.FirstTime);
                if (response != null)
                {
                    // Only a non-success status is acted on, with an alert. Success leaves the
                    // cached order list to be refreshed by the UserOrderItems getter.
                    if (!response.Status.Equals(StatusType.Success))
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

        }
        /// <summary>
        /// FromDate and ToDate are passed straight to the service. IsLoader controls whether a
        /// loading indicator wraps the request.
        /// </summary>
        public async Task LoadDashboardCountAPIAsync(DateTime FromDate, DateTime ToDate, bool IsLoader = false)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }
                DealerService objService = new DealerService();
                if (IsLoader)
                {
                    // The indicator is shown only after the network check passes, so an offline
                    // call never leaves it visible.
                    LoadingIndicator.Show();
                }
                var response = await objService.GetDashboardCount(FromDate, ToDate);
                if (IsLoader)
                {
                    // Dismissal happens before the response is inspected, so the alerts below are
                    // not shown over the indicator.
                    LoadingIndicator.Dismiss();
                }
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        // The setter stores the result, but the getter re-reads the store on its
                        // next read. The delete-then-insert below is what keeps later reads
                        // returning this same result.
                        DashboardcountItem = response.Result;
                        var dataList = new List<DashboardCount> { response.Result };
                        // The table is cleared before inserting so it holds exactly one row. That
                        // row is the one GetDashboardCountItem picks with FirstOrDefault.
                        DataManager<DashboardCount>.Instance.DeleteAll();
                        DataManager<DashboardCount>.Instance.InsertAll(dataList);
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

        }
        /// <summary>
        /// Unlike most loaders, apiGetType is passed through to the dealer order service. On
        /// success the confirmed orders are re-read from the store.
        /// </summary>
        public async Task LoadCurrentOngoingOrderAPIAsync(APIGetType apiGetType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }
                OrderService objService = new OrderService();
                var response = await objService.GetDealerOrderListData(apiGetType);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        GetCurrentOngoingOrder();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

        }
        public async Task LoadAdverticementAPIAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }
                ConfigurationService objService = new ConfigurationService();
                // On success the full advertisement list is reloaded from the store into its
                // backing property.
                var response = await objService.GetAdvertiseList();
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        GetAdverticement();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

        }
        public async Task LoadGetWatherAPIAsync()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }
                ConfigurationService objService = new ConfigurationService();
                // On success both the forecast and the city name are re-read. A null response has
                // no else branch here, so it fails without any alert.
                var response = await objService.GetWeatherLocation();
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        GetWeather();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

        }
        #endregion


        /// <summary>
        /// Returns the product count text from the member chain service and also stores it in
        /// Settings.GeneralProductString. It returns an empty string when the response is null or
        /// an exception is caught.
        /// </summary>
        public async Task<string> ProductCount()
        {
            // The result is delivered through this TaskCompletionSource, and the method awaits its
            // Task at the end. Whichever Set or TrySet call runs first decides the returned value.
            var taskCompletionSource = new TaskCompletionSource<string>();
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    // SetResult completes the source with an empty string. Execution still
                    // continues into the service call, where the later TrySetResult calls cannot
                    // change the value already set.
                    taskCompletionSource.SetResult(string.Empty);
                }
                // The using block disposes the service once the request and the result handling
                // finish, including when an exception leaves the block.
                using (MemberChainService objService = new MemberChainService())
                {
                    var response = await objService.GetProductCount();
                    if (response != null)
                    {
                        // Any non-null response is treated as success and its Result is stored,
                        // without checking response.Status.
                        Settings.GeneralProductString = response.Result;
                        taskCompletionSource.TrySetResult(response.Result);
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                        taskCompletionSource.TrySetResult(string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
                // TrySetResult is used in the catch so that, if a result was already set before
                // the exception, this call does nothing and does not throw a second time.
                taskCompletionSource.TrySetResult(string.Empty);
            }
            return await taskCompletionSource.Task;
        }
    }
}
