/*
 * Displays one order's details in a RecyclerView with pull-to-refresh. OnCreate finds the views
 * and creates an OrderDetailViewModel keyed by the "OrderInfoId" intent extra. OnResume subscribes
 * the refresh handler and loads data with a full-screen loader, and OnPause removes the handler
 * again. LoadApi fetches order data and then product content through the view model, and BindData
 * turns both into an adapter. A permission result for request code 1 either calls the adapter's
 * invoice download or shows a toast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.MyOrder;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Activity.Order
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ViewOrderDetailsActivity : BaseActivity
    {
        private LinearLayout lnrLoader;
        private SwipeRefreshLayout orderDetailSwipeRefreshLayout;
        public CalleRix.ViewModels.OrderDetailViewModel _orderViewModel;
        private CalleRix.Models.OrderModel orderModel;
        /// <summary>
        /// Set while a pull-to-refresh load is being awaited, so that a second pull during that
        /// time is ignored instead of starting an overlapping load.
        /// </summary>
        private bool refreshInProgress = false;
        RecyclerView OrderDetailsRecyclerView;
        private CalleRix.Droid.Adapter.MyOrder.OrderdetailsAdapter orderdetailsadapter;
        /// <summary>
        /// The request code matched in OnRequestPermissionsResult; only this code gets any handling
        /// there.
        /// </summary>
        private const int RequestGalleryId = 1;
        /// <summary>
        /// Holds the same id as the view model's RefId and is passed explicitly to
        /// LoadProductContentAPIAsync.
        /// </summary>
        private int _orderInfoId;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.view_order_details);

                var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var mTitle = FindViewById<TextView>(Resource.Id.toolbar_title);
                SetUpActionBar(toolbar);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                ProgressBar progressBarloader = FindViewById<ProgressBar>(Resource.Id.loadingPannel);
                progressBarloader.IndeterminateDrawable.SetColorFilter(CalleRix.Droid.Helper.Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                orderDetailSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.orderdetailSwipeRefresh);
                orderDetailSwipeRefreshLayout.SetColorSchemeColors(Helper.Utils.colorSchemes);
                OrderDetailsRecyclerView = FindViewById<RecyclerView>(Resource.Id.OrderDetailsRecyclerView);
                OrderDetailsRecyclerView.SetLayoutManager(new LinearLayoutManager(this));

                mTitle.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                mTitle.Text = LocalizeStrings.LocalizationResources.Global_ViewOrderDetails;

                _orderViewModel = new CalleRix.ViewModels.OrderDetailViewModel();
                // GetIntExtra falls back to 0 when the extra is missing, so both fields are then
                // 0.
                _orderViewModel.RefId = Intent.GetIntExtra("OrderInfoId", 0);
                _orderInfoId = Intent.GetIntExtra("OrderInfoId", 0);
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
                // Subscribing here and unsubscribing in OnPause keeps exactly one handler attached
                // while the screen is visible; without the removal, each resume would add another
                // handler and one pull would start several loads.
                orderDetailSwipeRefreshLayout.Refresh += OrderDetailSwipeRefreshLayout_Refresh;
                // The loader is cleared first; LoadApi shows it again only when the network is
                // available.
                lnrLoader.Visibility = ViewStates.Gone;
                // The data is fetched again every time the activity returns to the foreground, not
                // only on first creation.
                await LoadApi(true);
            }
            catch (Exception e)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                e.LogException();
            }
        }
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                orderDetailSwipeRefreshLayout.Refresh -= OrderDetailSwipeRefreshLayout_Refresh;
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
            catch (Exception e)
            {
                e.LogException();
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
                else
                {
                    return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }

        }

        private async void OrderDetailSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (refreshInProgress == false)
                {
                    refreshInProgress = true;
                    orderDetailSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        // When offline, the handler rebinds whatever the view model already holds,
                        // clears the flag and the spinner, and returns without calling the API.
                        if (!CalleRix.ConnectivityHelper.Instance.IsNetworkAvailable(false))
                        {
                            BindData();
                            refreshInProgress = false;
                            orderDetailSwipeRefreshLayout.Refreshing = false;
                            return;
                        }
                        // The full-screen loader is suppressed because the swipe spinner is
                        // already showing, and PullToRefresh is passed so the view model can tell
                        // this load from a normal one.
                        await LoadApi(false, APIGetType.PullToRefresh);
                        // LoadApi catches its own exceptions, so this reset is reached even when
                        // the request fails.
                        refreshInProgress = false;
                        if (orderDetailSwipeRefreshLayout != null)
                            orderDetailSwipeRefreshLayout.Refreshing = false;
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

        private async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.NormalLoad)
        {
            try
            {
                // Offline, this returns without showing the loader or binding, so a resume without
                // network leaves the list as it was.
                if (!CalleRix.ConnectivityHelper.Instance.IsNetworkAvailable(false))
                {
                    return;
                }
                if (showLoader)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                }

                // The two requests run one after the other, and BindData reads the results of
                // both: Items from the first and the product content from the second.
                await _orderViewModel.LoadAPIAsync(apiGetType);
                await _orderViewModel.LoadProductContentAPIAsync(_orderInfoId);

                lnrLoader.Visibility = ViewStates.Gone;
                BindData();

            }
            catch (Exception ex)
            {
                // The loader is hidden on failure as well, so it never stays over the list after
                // an error.
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        public void BindData()
        {
            try
            {
                orderModel = _orderViewModel.Items;

                // If the product content collection is null, ToList throws, the exception is
                // logged and nothing is bound.
                List<CalleRix.Models.OrderInfoModel> lstOrderInfo = _orderViewModel._orderProductContentItem.ToList();
               
                // Trace: on the first bind the adapter is null, so one is created. A later bind
                // with 3 items creates a new adapter again. A bind with 0 items while an adapter
                // exists reuses it through UpdateItem.
                if (lstOrderInfo.Count > 0 || orderdetailsadapter == null)
                {
                    orderdetailsadapter = new OrderdetailsAdapter(this, orderModel, lstOrderInfo);
                    OrderDetailsRecyclerView.SetAdapter(orderdetailsadapter);
                }
                else
                {
                    orderdetailsadapter.UpdateItem(orderModel, lstOrderInfo);
                }


            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            try
            {
                switch (requestCode)
                {
                    case RequestGalleryId:
                        // An empty grantResults array, or an adapter that has not been bound yet,
                        // makes this line throw; the catch below logs it.
                        if (grantResults[0] == Permission.Granted)
                        {
                            orderdetailsadapter.DownloadIncoiceAdapter();
                        }
                        else
                        {
                            // On denial the user only sees the localized permission message, and
                            // no download happens.
                            Utils.ToastMessage(this, LocalizeStrings.LocalizationResources.Profile_GalleryPermission);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }
}
