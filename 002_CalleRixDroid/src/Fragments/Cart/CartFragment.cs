/*
 * Shows the shopping cart screen. OnViewCreated styles the empty view, footer and buttons, then
 * creates the CartViewModel that every later step reads. OnResume wires the view model's
 * UpdateCart event, pull-to-refresh and both button clicks, and OnPause removes the same handlers.
 * Data flows from CartViewModel.LoadAPIAsync through LoadApi into BindData, which switches between
 * the empty view and the item list with its footer total. The CartAdapter gets both the view model
 * and this fragment, and BindData runs again whenever the view model raises UpdateCart.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using CalleRix.Droid.Adapter.Cart;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Utilities;
using CalleRix.ViewModels;
using Android.Runtime;
using CalleRix.Models;
using Android.Views;
using CalleRix.Droid.Activity.Order;
using Android.Content;
using System.Collections.Concurrent;
using Android.Graphics;

namespace CalleRix.Droid.Fragments.Cart
{
    /// <summary>
    /// View references are looked up once in OnViewCreated. The resume, refresh, click and bind
    /// paths all use them without null checks, so OnViewCreated must complete before OnResume runs.
    /// </summary>
    public class CartFragment : BaseFragment
    {
        LinearLayout lnrCartEmpty, lnrLoader;
        SwipeRefreshLayout cartSwipeRefreshLayout;
        RecyclerView cartRecyclerView;
        Button btnContinueShopping;
        Button btnPlaceOrder;
        CartAdapter cartAdapter;
        RelativeLayout rltMain;
        TextView txtAmount, txtSelectPaymentType;
        LinearLayout lnrFooterCart;

        /// <summary>
        /// Created once in OnViewCreated and kept across pauses, so items loaded earlier are still
        /// in Items when OnResume runs again.
        /// </summary>
        public CartViewModel _cartViewModel;
        /// <summary>
        /// Makes the swipe handler ignore a second pull while a load is still running. It is
        /// cleared only after the load finishes or the offline path returns.
        /// </summary>
        bool refreshInProgress = false;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.CartFragmentLayout, container, false);
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrCartEmpty = view.FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                rltMain = view.FindViewById<RelativeLayout>(Resource.Id.rltCatAddress);

                cartSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.cartSwipeRefreshLayout);
                cartSwipeRefreshLayout.SetColorSchemeColors(Droid.Helper.Utils.colorSchemes);

                cartRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.cartRecyclerView);
                cartRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

                var progress_loader = view.FindViewById<ProgressBar>(Resource.Id.progressLoader);
                // Tints the indeterminate spinner with the navigation colour, multiplying it over
                // the drawable's own pixels.
                progress_loader.IndeterminateDrawable.SetColorFilter(Droid.Helper.Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                TextView txt_empty_view = view.FindViewById<TextView>(Resource.Id.txtEmptyViewDisplay);
                txt_empty_view.SetTypeface(FontFactory.GetGothaProBold(Activity), TypefaceStyle.Normal);
                txt_empty_view.Text = LocalizationResources.Global_NoMyCartAvailable;

                TextView txt_empty_view_description = view.FindViewById<TextView>(Resource.Id.txtEmptyViewDescription);
                txt_empty_view_description.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txt_empty_view_description.Text = LocalizationResources.Global_NoMyCartDescription;

                ImageView img_product = view.FindViewById<ImageView>(Resource.Id.img_product);
                img_product.SetImageResource(Resource.Drawable.myCart);

                lnrFooterCart = view.FindViewById<LinearLayout>(Resource.Id.lnrCartFooter);
                txtAmount = view.FindViewById<TextView>(Resource.Id.txtCartFooterAmount);
                btnPlaceOrder = view.FindViewById<Button>(Resource.Id.btnCheckout);
                txtSelectPaymentType = view.FindViewById<TextView>(Resource.Id.txtSelectPaymentType);

                txtAmount.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Bold);
                btnPlaceOrder.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtSelectPaymentType.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                btnPlaceOrder.Background = DrawableUtils.CustomDrawable(Droid.Helper.Utils.TopNavBackgroundColor, 4);
                btnPlaceOrder.Text = LocalizationResources.MyCart_PlaceOrder;

                txtSelectPaymentType.Text = LocalizationResources.MyCart_SelectPaymentType;

                btnContinueShopping = view.FindViewById<Button>(Resource.Id.btnContinueShopping);
                btnContinueShopping.Visibility = ViewStates.Visible;
                btnContinueShopping.Text = LocalizationResources.EmptyView_ShopNowShopping;
                btnContinueShopping.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                btnContinueShopping.Background = DrawableUtils.CustomDrawable(Droid.Helper.Utils.TopNavBackgroundColor, 5);


                // The payment-type hint size depends on the raw pixel width, not dp. A 480 px wide
                // screen gets 11sp, while a 720 px or 1080 px wide screen gets 14sp.
                var metrics = Resources.DisplayMetrics;
                int width = metrics.WidthPixels;

                if (width < 720)
                {
                    txtSelectPaymentType.SetTextSize(ComplexUnitType.Sp, 11);
                }
                else
                {
                    txtSelectPaymentType.SetTextSize(ComplexUnitType.Sp, 14);
                }

                // Created after all views are bound, and OnResume reads its Items straight away.
                _cartViewModel = new CartViewModel();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Handlers are added on every resume and removed in OnPause, so each has exactly one
        /// subscription. Without this pairing, every resume would add another copy and each click
        /// or refresh would fire several times.
        /// </summary>
        public override async void OnResume()
        {
            try
            {
                base.OnResume();

                _cartViewModel.UpdateCart += CartViewModel_UpdateCart;
                cartSwipeRefreshLayout.Refresh += CartSwipeRefreshLayout_Refresh;
                btnContinueShopping.Click += BtnContinueShopping_Click;
                btnPlaceOrder.Click += BtnPlaceOrder_Click;

                // An empty cart (Count 0) shows the full-screen loader and waits for the API. A
                // null Items makes this comparison false and falls to the else branch. Otherwise
                // the cached items are bound at once, and LoadApi runs without await and without
                // the loader, so the list refreshes in the background.
                if (_cartViewModel.Items?.Count == 0)
                {
                    lnrLoader.Visibility = ViewStates.Visible;
                    await LoadApi(true);
                }
                else
                {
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

        public override void OnPause()
        {
            try
            {
                base.OnPause();

                _cartViewModel.UpdateCart -= CartViewModel_UpdateCart;
                cartSwipeRefreshLayout.Refresh -= CartSwipeRefreshLayout_Refresh;
                btnContinueShopping.Click -= BtnContinueShopping_Click;
                btnPlaceOrder.Click -= BtnPlaceOrder_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Pull-to-refresh. When offline it only rebinds the cached items and stops the spinner.
        /// When online it awaits LoadApi with the full-screen loader off, because the swipe spinner
        /// already shows progress.
        /// </summary>
        async void CartSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            try
            {
                if (!refreshInProgress)
                {
                    refreshInProgress = true;

                    cartSwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                        {
                            BindData();
                            refreshInProgress = false;
                            cartSwipeRefreshLayout.Refreshing = false;
                            return;
                        }

                        await LoadApi(false);

                        refreshInProgress = false;
                        if (cartSwipeRefreshLayout != null)
                        {
                            cartSwipeRefreshLayout.Refreshing = false;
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
        /// Returns to MainActivity. ClearTop removes any activities above an existing MainActivity
        /// instance, and the host activity is finished so the cart does not stay on the back stack.
        /// </summary>
        void BtnContinueShopping_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Activity, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
                Activity.Finish();
                Droid.Helper.Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Checkout is allowed only when the view model's address has a non-empty StreetAddress.
        /// Otherwise a long toast asks for a shipping address and no activity starts.
        /// </summary>
        void BtnPlaceOrder_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(_cartViewModel.Address.StreetAddress))
                {
                    Intent intent = new Intent(Activity, typeof(OrderSummaryActivity));
                    intent.AddFlags(ActivityFlags.ClearTop);
                    Activity.StartActivity(intent);
                    Droid.Helper.Utils.EnterAnim(Activity);
                }
                else
                {
                    Toast.MakeText(Activity, LocalizationResources.Global_PleaseEnterShippingAddress, ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Shared loader for the resume and refresh paths. When offline it hides the loader and
        /// binds whatever Items already holds. When online it shows the loader if asked, awaits
        /// LoadAPIAsync, then hides the loader and binds. Exceptions hide the loader and are logged
        /// here rather than passed to the awaiting caller.
        /// </summary>
        async Task LoadApi(bool showLoader = true)
        {
            try
            {
                if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                {
                    lnrLoader.Visibility = ViewStates.Gone;
                    BindData();
                    return;
                }
                if (showLoader)
                    lnrLoader.Visibility = ViewStates.Visible;

                await _cartViewModel.LoadAPIAsync();

                lnrLoader.Visibility = ViewStates.Gone;
                BindData();

            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }
        /// <summary>
        /// Any item makes the list and footer visible, while zero items or a null Items shows the
        /// empty view instead. The adapter is created and attached only on the first bind that has
        /// items; later binds refresh it through UpdateItem.
        /// </summary>
        public void BindData()
        {
            try
            {
                if (_cartViewModel.Items?.Count > 0)
                {
                    lnrCartEmpty.Visibility = ViewStates.Gone;
                    rltMain.Visibility = ViewStates.Visible;
                    lnrFooterCart.Visibility = ViewStates.Visible;

                    if (cartAdapter == null)
                    {
                        cartAdapter = new CartAdapter(Activity, _cartViewModel, this);
                        cartRecyclerView.SetAdapter(cartAdapter);
                    }
                    else
                    {
                        cartAdapter.UpdateItem(Activity, _cartViewModel, this);
                    }

                    // The footer total is read from the first item's TotalAmmount and is not
                    // summed over the items. For example, a first item with TotalAmmount 350 puts
                    // "350" into the Global_Desc format.
                    txtAmount.Text = string.Format(LocalizationResources.Global_Desc, _cartViewModel.Items[0].TotalAmmount.ToString());

                }
                else
                {
                    lnrCartEmpty.Visibility = ViewStates.Visible;
                    rltMain.Visibility = ViewStates.Gone;
                    lnrFooterCart.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Rebinds each time the view model raises UpdateCart. It is subscribed only between
        /// OnResume and OnPause; changes made while paused are shown by the bind that OnResume
        /// performs.
        /// </summary>
        void CartViewModel_UpdateCart()
        {
            try
            {
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Only request code 3 together with an Ok result reaches the adapter's
        /// UpdateShippingAddress. Every other result is ignored.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                if (requestCode == 3 && resultCode == (int)Android.App.Result.Ok)
                {
                    cartAdapter.UpdateShippingAddress();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
    }
}
