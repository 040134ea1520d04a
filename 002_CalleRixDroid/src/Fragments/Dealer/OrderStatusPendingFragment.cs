/*
 * Lists orders whose CurrentStatus is Confirmed or Dispatched, with pull-to-refresh and paging
 * triggered by scrolling. LoadApi asks OrderStatusViewModel for data and records the total item
 * count in previousCount. BindData then filters the view model's items and compares that count
 * with _currentCount, the count from the previous bind, to decide whether to append one blank row
 * before handing the list to the adapter. BindData then records the new total. LoadApi, BindData
 * and the view model are public, and the fragment passes itself to its adapter.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using Plugin.FirebaseAnalytics;
using System;
using System.Linq;
using System.Collections.Generic;

namespace CalleRix.Droid.Fragments.Dealer
{
    public class OrderStatusPendingFragment : BaseFragment
    {
        OrderStatusFragment _orderStatusFragment;
        LinearLayout lnrOrderStatusPending;
        LinearLayout lnrLoader;
        LinearLayout lnrEmptyView;

        Android.Support.V4.Widget.SwipeRefreshLayout orderStatusPendingSwipeRefreshLayout;
        Android.Support.V7.Widget.RecyclerView orderStatusPendingRecyclerView;
        bool refreshInProgress = false;
        OrderStatusPendingAdapter orderStatusPendingAdapter;
        public OrderStatusViewModel orderStatusViewModel;
        List<DealerOrderModel> lstOrderStatusPending;
        /// <summary>
        /// _currentCount is the total item count seen by the last BindData, and previousCount is
        /// the total after the last successful load. Both are unfiltered totals, not the number of
        /// pending rows.
        /// </summary>
        int _currentCount;
        int previousCount;

        public OrderStatusPendingFragment(OrderStatusFragment orderStatusFragment)
        {

            try
            {
                _orderStatusFragment = orderStatusFragment;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_order_status_pending, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                lnrEmptyView = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                lnrOrderStatusPending = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderStatusPending);
                orderStatusPendingSwipeRefreshLayout = view.FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.orderStatusPendingSwipeRefreshLayout);
                orderStatusPendingSwipeRefreshLayout.SetColorSchemeColors(Utils.colorSchemes);
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.productLoader);
                ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressLoader);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                TextView txtEmptyTitle = view.FindViewById<TextView>(Resource.Id.txtEmptyTitle);
                txtEmptyTitle.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txtEmptyTitle.Text = LocalizationResources.Global_NoOrderStatusAvailable;

                TextView txtEmptyDescription = view.FindViewById<TextView>(Resource.Id.txtEmptyDescription);
                txtEmptyDescription.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtEmptyDescription.Text = LocalizationResources.Global_NoOrderStatusDescription;

                ImageView productImageView = view.FindViewById<ImageView>(Resource.Id.productImageView);
                productImageView.SetImageResource(Resource.Drawable.order_status);

                orderStatusPendingRecyclerView = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.orderStatusPendingRecyclerView);
                View viwItemSpacing = view.FindViewById<View>(Resource.Id.viwItemSpacing);

                orderStatusViewModel = new OrderStatusViewModel();

                LinearLayoutManager layoutMgr = new LinearLayoutManager(Activity);
                orderStatusPendingRecyclerView.SetLayoutManager(layoutMgr);
                // The listener raises LoadMore when scrolling nears the end of the list. That runs
                // a SmallPageSize load through LoadMore below.
                RecyclerEndlessScrollListener scrollListener = new RecyclerEndlessScrollListener(layoutMgr, orderStatusPendingSwipeRefreshLayout, Activity);
                orderStatusPendingRecyclerView.AddOnScrollListener(scrollListener);
                // The subscription is added on each view creation and is not removed in OnPause.
                scrollListener.LoadMore += (obj) => { LoadMore(); };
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
                orderStatusPendingSwipeRefreshLayout.Refresh += OrderStatusPendingSwipeRefreshLayout_Refresh;
                // Only the view model's item count is checked here. An empty cache triggers an
                // awaited load with the loader shown.
                if (orderStatusViewModel.Items.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi(true, APIGetType.NewApiCall);
                }
                else
                {
                    // Cached data is bound as RefreshCall so no blank row is appended. The
                    // SmallPageSize load that follows is not awaited and runs in the background.
                    BindData(APIGetType.RefreshCall);
                    LoadApi(false, APIGetType.SmallPageSize);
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
                orderStatusPendingSwipeRefreshLayout.Refresh -= OrderStatusPendingSwipeRefreshLayout_Refresh;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async void OrderStatusPendingSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    orderStatusPendingSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            BindData(APIGetType.RefreshCall);
                            refreshInProgress = false;
                            orderStatusPendingSwipeRefreshLayout.Refreshing = false;
                            return;
                        }

                        // A refresh load passes RefreshCall through to BindData, so the refreshed
                        // list never gets the blank trailing row.
                        await LoadApi(false, APIGetType.RefreshCall);
                        refreshInProgress = false;
                        if (orderStatusPendingSwipeRefreshLayout != null)
                        {
                            orderStatusPendingSwipeRefreshLayout.Refreshing = false;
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

        /// <summary>
        /// Offline, this rebinds cached data with the default NewApiCall. Since previousCount
        /// already equals _currentCount, no blank row is added. Online, it awaits the view model
        /// load before rebinding.
        /// </summary>
        public async System.Threading.Tasks.Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.NewApiCall)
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
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }
                await orderStatusViewModel.LoadAPIAsync(apiGetType);
                // Recorded before BindData runs so that BindData can compare it with the count
                // from the previous bind.
                previousCount = orderStatusViewModel.Items.Count;
                lnrLoader.Visibility = ViewStates.Gone;
                BindData(apiGetType);
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        public void BindData(Helpers.APIGetType aPIGetType = Helpers.APIGetType.NewApiCall)
        {
            try
            {
                // The match is exact and case-sensitive on these two status strings. All other
                // orders are left out of this tab.
                lstOrderStatusPending = orderStatusViewModel.Items.Where(x => x.CurrentStatus == "Confirmed" ||
                    x.CurrentStatus == "Dispatched").ToList();
                // For example, on the first load previousCount is 20 and _currentCount is 0, so
                // one blank row is added. If a later page grows the total to 30, then 30 > 20 adds
                // it again. If a page brings nothing new, 30 equals 30 and no row is added.
                if (aPIGetType != APIGetType.RefreshCall && previousCount != _currentCount && previousCount > _currentCount)
                {
                    // The blank model is added only to the bound list and not to the view model.
                    // It still counts toward the check below, so a load that grows the total with
                    // no Confirmed or Dispatched orders shows the list rather than the empty view.
                    lstOrderStatusPending.Add(new DealerOrderModel());
                }
                if (lstOrderStatusPending.Count > 0)
                {
                    lnrEmptyView.Visibility = ViewStates.Gone;
                    lnrOrderStatusPending.Visibility = ViewStates.Visible;
                    if (orderStatusPendingAdapter == null)
                    {
                        orderStatusPendingAdapter = new OrderStatusPendingAdapter(Activity, lstOrderStatusPending, this);
                        orderStatusPendingRecyclerView.SetAdapter(orderStatusPendingAdapter);
                    }
                    else
                    {
                        orderStatusPendingAdapter.UpdateItem(lstOrderStatusPending, this);
                    }
                }
                else
                {
                    lnrEmptyView.Visibility = ViewStates.Visible;
                    lnrOrderStatusPending.Visibility = ViewStates.Gone;
                }
                // Updated after every bind, whether online, offline or after a refresh, so the
                // next comparison always uses the count from this bind.
                _currentCount = orderStatusViewModel.Items.Count;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// This is async void and is invoked from the scroll listener's event, so failures are
        /// caught and logged here. It reuses the SmallPageSize path without showing the loader.
        /// </summary>
        private async void LoadMore()
        {
            try
			{
                await LoadApi(false, APIGetType.SmallPageSize);
            }
            catch (Exception ex)
			{
                ex.LogException();
            }
        }
    }
}
