/*
 * Shows the products of one order in a RecyclerView, loading them through
 * OrderStatusDetailViewModel each time the screen resumes. OnCreate reads the order ids and
 * delivery options from the intent. OnResume shows the loader and awaits LoadApi, which fetches by
 * the order info id when the network is available. LoadApi then calls BindData, which hands the
 * view model's Order and product list to the adapter. The confirm-delivery flag and
 * cash-on-delivery text are passed to the adapter unchanged.
 */
using CalleRix.ViewModels;
using Android.Support.V7.App;
using Android.OS;
using CalleRix.Helpers;
using Android.Support.V7.Widget;
using CalleRix.Droid.Adapter.Dealer;
using Android.Widget;
using Android.Views;
using CalleRix.LocalizeStrings;
using Android.App;
using Android.Content;
using Android.Content.PM;
using System;
using System.Linq;
using CalleRix.Utilities;
using System.Threading.Tasks;
using CalleRix.Droid.Helper;

namespace CalleRix.Droid.Activity.Dealer
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OrderStatusDetailsActivity : BaseActivity
    {
        #region Variables

        private LinearLayout lnrLoader;
        private RecyclerView orderDetailRecyclerView;
        /// <summary>
        /// Read from the "ConfirmDelivery" extra, and false when that extra is absent.
        /// </summary>
        private bool isConfirmDelivery;
        private string cashOnDelivery;
        private OrderStatusDetailAdapter orderStatusDetailAdapter;
        public OrderStatusDetailViewModel _orderStatusDetailViewModel;

        /// <summary>
        /// Both ids fall back to 0 when the caller omits the extras. LoadApi sends _orderInfoId to
        /// the view model.
        /// </summary>
        private int _orderInfoId;
        private int _mainOrderInfoId;

        #endregion

        #region Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.OrderStatusDetailLayout);
                Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                SetUpActionBar(toolbar);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                var progressBar = FindViewById<ProgressBar>(Resource.Id.progress);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                orderDetailRecyclerView = FindViewById<RecyclerView>(Resource.Id.orderDetailRecyclerView);
                orderDetailRecyclerView.SetLayoutManager(new LinearLayoutManager(this));

                txtTitle.Text = LocalizationResources.OrderDetail_OrderDetailsTitle;
                isConfirmDelivery = Intent.GetBooleanExtra("ConfirmDelivery", false);
                // GetStringExtra yields null when the extra is absent, and that null is passed to
                // the adapter as is.
                cashOnDelivery = Intent.GetStringExtra("CashOnDelivery");

                _orderStatusDetailViewModel = new OrderStatusDetailViewModel();
                // RefId and _mainOrderInfoId both read the "MainOrderInfoId" extra, while the
                // fetch in LoadApi uses the separate "OrderInfoId" value.
                _orderStatusDetailViewModel.RefId = Intent.GetIntExtra("MainOrderInfoId", 0);
                _orderInfoId = Intent.GetIntExtra("OrderInfoId", 0);
                _mainOrderInfoId = Intent.GetIntExtra("MainOrderInfoId", 0);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// async void lets the lifecycle override await the load. Exceptions thrown after the await
        /// land in this catch, which hides the loader.
        /// </summary>
        protected override async void OnResume()
        {
            try
            {
                base.OnResume();
                // Shown before LoadApi starts, so the loader also appears briefly on the offline
                // path until LoadApi hides it.
                lnrLoader.Visibility = ViewStates.Visible;
                await LoadApi(true, APIGetType.ForceUpdate);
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
                Finish();
                Helper.Utils.ExitAnim(this);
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
                int viewId = item.ItemId;
                if (viewId == Android.Resource.Id.Home)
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

        public async Task LoadApi(bool showLoader = true, APIGetType apiGetType = APIGetType.ForceUpdate)
        {
            try
            {

                // Offline, no request is made, and BindData shows whatever the view model already
                // holds, such as data from an earlier resume.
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

                // Awaited before the loader is hidden and BindData runs, so BindData reads the
                // freshly fetched Order and products.
                await _orderStatusDetailViewModel.LoadAPIAsync(_orderInfoId);

                lnrLoader.Visibility = ViewStates.Gone;
                BindData();

            }
            catch (Exception ex)
            {
                // A failed fetch is only logged. The loader is hidden, BindData is skipped, and
                // the previous rows stay on screen.
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        public void BindData()
        {
            try
            {
                // ToList copies the collection, so the adapter holds its own list instance.
                var orderList = _orderStatusDetailViewModel._orderProductContentItem.ToList();

                // A non-empty list always gets a fresh adapter. UpdateItem is reached only when
                // the list is empty and an adapter already exists. For example, binding 3 products
                // twice creates two adapters, while a later bind with 0 products updates the
                // second one.
                if (orderList.Count > 0 || orderStatusDetailAdapter == null)
                {
                    orderStatusDetailAdapter = new OrderStatusDetailAdapter(this, _orderStatusDetailViewModel.Order, orderList, isConfirmDelivery, cashOnDelivery);
                    orderDetailRecyclerView.SetAdapter(orderStatusDetailAdapter);
                }
                else
                {
                    orderStatusDetailAdapter.UpdateItem(_orderStatusDetailViewModel.Order, orderList, isConfirmDelivery, cashOnDelivery);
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
