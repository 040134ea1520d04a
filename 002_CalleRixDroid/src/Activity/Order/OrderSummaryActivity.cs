/*
 * Shows the current cart as an order summary, lets the user choose between a digital transaction
 * and the Cod option, and places the order. Data enters through CartViewModel: LoadApi calls
 * LoadAPIAsync and then BindData, which fills the recycler, the total amount and the payment label
 * from Items[0]. The view model's UpdateCart event also calls BindData. OnResume attaches the
 * click, refresh and UpdateCart handlers and OnPause detaches them, so they only fire while the
 * screen is in front. Continue builds a CreateOrderRequestModel, checks dealer availability for
 * the shipping village and, if billing differs, for the billing village, then calls CreateOrder.
 * Its string result opens either a thank-you screen or a payment web view, and OnActivityResult
 * brings back a billing address or an order id for the next attempt.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Adapter.Order;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.Utilities.Extensions;
using CalleRix.ViewModels;
using System.Threading.Tasks;

namespace CalleRix.Droid.Activity.Order
{
    /// <summary>
    /// Portrait only, so the width check in OnCreate is made against the portrait width.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OrderSummaryActivity : BaseActivity
    {
        /// <summary>
        /// lnrCartEmpty and rltMain are toggled as a pair by BindData: one is visible when the cart
        /// has items and the other when it has none.
        /// </summary>
        LinearLayout lnrCartEmpty, lnrLoader, lnrCod, lnrDigitalTransactionSelect, lnrCodSelect;
        /// <summary>
        /// The radio buttons are set non-clickable in OnCreate, so selection changes only through
        /// the click handlers on lnrDigitalTransactionSelect and lnrCodSelect.
        /// </summary>
        RadioButton txtOrderDigitalTransaction, txtOrderCod;
        SwipeRefreshLayout orderSummarySwipeRefreshLayout;
        RecyclerView orderSummaryRecyclerView;
        OrderSummaryAdapter orderSummaryAdapter;
        Button btnContinue;
        TextView txtAmount, txtSelectPaymentValue;
        RelativeLayout rltMain;
        /// <summary>
        /// Holds Items and Address; Items[0] supplies the cart id, the total amount and the
        /// CartFiles name used across the screen.
        /// </summary>
        public CartViewModel _orderViewModel;
        /// <summary>
        /// Set while a swipe refresh is running, so a second Refresh event is ignored until the
        /// first one clears it.
        /// </summary>
        bool refreshInProgress;
        /// <summary>
        /// Chosen payment path, passed to CreateOrder and read again in its callback to pick the
        /// next screen. It starts false, which means the digital transaction option.
        /// </summary>
        bool isCod;
        /// <summary>
        /// Stays null until OnActivityResult receives request code 3 with an Ok result.
        /// BtnContinue_Click requires it whenever IsShiipngasBilling is false.
        /// </summary>
        public AddressModel _billingaddress=null;
        /// <summary>
        /// When true, the shipping address also serves as billing, the billing dealer check is
        /// skipped and IsBillingAddress is sent as true.
        /// </summary>
        public bool IsShiipngasBilling;
        /// <summary>
        /// ReConfirmCode is the request code used for both payment screens. ReOrderId stays 0 until
        /// one of them returns Ok with an OrderId, and a non-zero value is then sent as OrderInfoId
        /// on the next Continue.
        /// </summary>
        int ReConfirmCode = 1001, ReOrderId;
        /// <summary>
        /// Builds the whole UI once: it finds the views, sets localized texts and fonts, draws the
        /// payment option borders and creates the view model. No data is loaded here; OnResume does
        /// that.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_order_summary);
                var mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
                SetUpActionBar(mToolbar);
                lblTitle.Text = LocalizationResources.OrderSummary_OrderSummaryTitle;

                rltMain = FindViewById<RelativeLayout>(Resource.Id.rltMain);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrCartEmpty = FindViewById<LinearLayout>(Resource.Id.lnrCartEmpty);

                orderSummarySwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.orderSummarySwipeRefreshLayout);
                // The swipe refresh spinner uses the shared colour scheme from Utils.
                orderSummarySwipeRefreshLayout.SetColorSchemeColors(CalleRix.Droid.Helper.Utils.colorSchemes);

                orderSummaryRecyclerView = FindViewById<RecyclerView>(Resource.Id.orderSummaryRecyclerView);
                orderSummaryRecyclerView.SetLayoutManager(new LinearLayoutManager(this));

                var progress = FindViewById<ProgressBar>(Resource.Id.progressBar);
                // Tints the indeterminate progress drawable with the nav bar colour using Multiply
                // blending.
                progress.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                var txtNoPharmaceutical = FindViewById<TextView>(Resource.Id.txtNoPharmaceutical);
                txtNoPharmaceutical.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);
                txtNoPharmaceutical.Text = LocalizationResources.Global_NoOrderSummaryAvailable;

                var txtNoPharmaceuticalDesc = FindViewById<TextView>(Resource.Id.txtNoPharmaceuticalDesc);
                txtNoPharmaceuticalDesc.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtNoPharmaceuticalDesc.Text = LocalizationResources.Global_NoOrderSummaryDescription;

                var imgNoPharmaceutical = FindViewById<ImageView>(Resource.Id.imgNoPharmaceutical);
                imgNoPharmaceutical.SetImageResource(Resource.Drawable.ic_bags);

                lnrCod = FindViewById<LinearLayout>(Resource.Id.lnrCod);


                lnrDigitalTransactionSelect = FindViewById<LinearLayout>(Resource.Id.lnrDigitalTransactionSelect);
                txtOrderDigitalTransaction = FindViewById<RadioButton>(Resource.Id.txtOrderDigitalTransaction);

                lnrCodSelect = FindViewById<LinearLayout>(Resource.Id.lnrCodSelect);
                txtOrderCod = FindViewById<RadioButton>(Resource.Id.txtOrderCod);

                // With the buttons not clickable, taps fall through to the surrounding layouts,
                // whose handlers keep isCod and both Checked states in step.
                txtOrderDigitalTransaction.Clickable = false;
                txtOrderCod.Clickable = false;
                txtAmount = FindViewById<TextView>(Resource.Id.txtAmount);
                var txtPaymentMethod = FindViewById<TextView>(Resource.Id.txtPaymentMethod);
                btnContinue = FindViewById<Button>(Resource.Id.btnContinue);
                txtSelectPaymentValue = FindViewById<TextView>(Resource.Id.txtSelectPaymentValue);


                txtSelectPaymentValue.Text = LocalizationResources.MyCart_SelectPaymentType;
                txtOrderCod.Text = LocalizationResources.Global_Cod;
                txtOrderDigitalTransaction.Text = LocalizationResources.OrderSummary_DigitalTransaction;
                btnContinue.Text = LocalizationResources.OrderSummary_Continue;
                txtPaymentMethod.Text = string.Format("{0}:", LocalizationResources.OrderSummary_PayUsing);

                txtOrderCod.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Bold);
                txtOrderDigitalTransaction.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Bold);
                txtAmount.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Bold);
                txtPaymentMethod.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Bold);
                btnContinue.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtSelectPaymentValue.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);


                // Solid button background in the nav bar colour with corner value 4.
                btnContinue.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 4);

                // The initial borders match the digital-selected state and are the same drawables
                // LnrDigitalTransactionSelect_Click builds: the selected option gets borderColor
                // and the other gets cardTextPrimaryColor.
                lnrDigitalTransactionSelect.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.textFieldColor)), 4, 1, new Color(ContextCompat.GetColor(this, Resource.Color.borderColor)), false);
                lnrCodSelect.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.textFieldColor)), 4, 1, new Color(ContextCompat.GetColor(this, Resource.Color.cardTextPrimaryColor)), false);

                // Screen width in raw pixels, not dp. A 480-pixel-wide screen takes the branch and
                // shrinks the amount to 15sp and the label to 11sp, while a 720-pixel screen keeps
                // the layout sizes.
                DisplayMetrics metrics = Resources.DisplayMetrics;
                int width = metrics.WidthPixels;
                if (width < 720)
                {
                    txtAmount.SetTextSize(ComplexUnitType.Sp, 15);
                    txtPaymentMethod.SetTextSize(ComplexUnitType.Sp, 11);
                }
                // A fresh view model per activity instance, so Items starts empty until
                // LoadAPIAsync fills it.
                _orderViewModel = new CartViewModel();
                // Digital transaction is the default choice, which matches isCod = false and the
                // borders drawn above.
                txtOrderDigitalTransaction.Checked = true;
                txtOrderDigitalTransaction.ButtonTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent)));
                txtOrderDigitalTransaction.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent)));
                isCod = false;
            }
            catch (System.Exception ex)
            {
                // If any lookup throws, the rest of setup is skipped and the exception is only
                // logged.
                ex.LogException();
            }
        }
        /// <summary>
        /// Runs on every return to the screen. Handlers are attached here and removed in OnPause,
        /// so each resume adds exactly one subscription per event.
        /// </summary>
        protected override async void OnResume()
        {
            try
            {
                base.OnResume();
                orderSummarySwipeRefreshLayout.Refresh += OrderSummarySwipeRefreshLayout_Refresh;
                _orderViewModel.UpdateCart += OrderViewModel_UpdateCart;
                btnContinue.Click += BtnContinue_Click;
                txtSelectPaymentValue.Click += TxtSelectPaymentValue_Click;
                lnrDigitalTransactionSelect.Click += LnrDigitalTransactionSelect_Click;
                lnrCodSelect.Click += LnrCodSelect_Click;

                // With an empty list it loads with the full loader and awaits it. If Items is
                // null, `null == 0` is false, so the else branch runs: it binds at once and
                // refreshes quietly.
                if (_orderViewModel.Items?.Count == 0)
                    await this.LoadApi(true);
                else
                {
                    this.BindData();
                    // Started without await, so the already loaded items stay on screen while the
                    // reload runs, and BindData runs again when it completes.
                    this.LoadApi(false);
                }
            }
            catch (System.Exception ex)
            {
                // Hides the loader in case LoadApi had shown it before the failure.
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        /// <summary>
        /// Removes exactly the handlers OnResume added, so nothing reacts while another screen,
        /// such as the payment screens started for ReConfirmCode, is in front.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                orderSummarySwipeRefreshLayout.Refresh -= OrderSummarySwipeRefreshLayout_Refresh;
                _orderViewModel.UpdateCart -= OrderViewModel_UpdateCart;
                btnContinue.Click -= BtnContinue_Click;
                txtSelectPaymentValue.Click -= TxtSelectPaymentValue_Click;
                lnrDigitalTransactionSelect.Click -= LnrDigitalTransactionSelect_Click;
                lnrCodSelect.Click -= LnrCodSelect_Click;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Finish runs after the base back handling, then the shared exit animation plays.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
                CalleRix.Droid.Helper.Utils.ExitAnim(this);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The toolbar's Home/up item behaves like the back button. All other items go to the base
        /// class, which also runs if the handler throws.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Pull-to-refresh handler. It reloads without the full-screen loader, because the swipe
        /// spinner already shows progress.
        /// </summary>
        async void OrderSummarySwipeRefreshLayout_Refresh(object sender, System.EventArgs e)
        {
            try
            {
                // Drops overlapping refresh gestures. The flag is cleared on both the offline path
                // and the success path.
                if (!refreshInProgress)
                {
                    refreshInProgress = true;
                    this.orderSummarySwipeRefreshLayout.Refreshing = true;
                    try
                    {
                        // Offline, it just rebinds whatever the view model already holds and stops
                        // the spinner, without calling the API.
                        if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                        {
                            this.BindData();
                            refreshInProgress = false;
                            this.orderSummarySwipeRefreshLayout.Refreshing = false;
                            return;
                        }

                        await LoadApi(false);
                        refreshInProgress = false;
                        // The null check guards the spinner reset after the await, since the
                        // activity may have gone away meanwhile.
                        if (this.orderSummarySwipeRefreshLayout != null)
                            this.orderSummarySwipeRefreshLayout.Refreshing = false;
                        return;
                    }
                    catch (System.Exception ex)
                    {
                        ex.LogException();
                        return;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Selects the digital transaction option: it sets isCod false, flips both radio states and
        /// swaps the border colours so the selected option gets borderColor.
        /// </summary>
        void LnrDigitalTransactionSelect_Click(object sender, System.EventArgs e)
        {
            try
            {
                isCod = false;
                txtOrderDigitalTransaction.Checked = true;
                txtOrderCod.Checked = false;

                lnrDigitalTransactionSelect.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.textFieldColor)), 4, 1, new Color(ContextCompat.GetColor(this, Resource.Color.borderColor)), false);
                lnrCodSelect.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.textFieldColor)), 4, 1, new Color(ContextCompat.GetColor(this, Resource.Color.cardTextPrimaryColor)), false);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Mirror of LnrDigitalTransactionSelect_Click for the Cod option. It sets isCod true and
        /// gives lnrCodSelect the borderColor border.
        /// </summary>
        void LnrCodSelect_Click(object sender, System.EventArgs e)
        {
            try
            {
                isCod = true;
                txtOrderDigitalTransaction.Checked = false;
                txtOrderCod.Checked = true;

                lnrDigitalTransactionSelect.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.textFieldColor)), 4, 1, new Color(ContextCompat.GetColor(this, Resource.Color.cardTextPrimaryColor)), false);
                lnrCodSelect.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.textFieldColor)), 4, 1, new Color(ContextCompat.GetColor(this, Resource.Color.borderColor)), false);

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Validates addresses and dealer coverage, then creates the order. The checks run in a set
        /// order: the street address is non-empty, the village id is non-zero, a dealer exists for
        /// the shipping village, then (only when billing differs from shipping) a billing address
        /// is present and has a dealer, and only then CreateOrder.
        /// </summary>
        async void BtnContinue_Click(object sender, System.EventArgs e)
        {
            try
            {

                var createorderrequest = new CreateOrderRequestModel();
                // A non-zero ReOrderId comes back from a payment screen and is sent again as
                // OrderInfoId on a retry.
                if(ReOrderId!=0)
                {
                    createorderrequest.OrderInfoId = ReOrderId;
                }
                // Items[0] is read without a count check. The Continue button lives inside
                // rltMain, which BindData shows only when Items has entries.
                createorderrequest.CartInfoId = _orderViewModel.Items[0].CartInfoId;
                createorderrequest.OrderAmount = _orderViewModel.Items[0].TotalAmmount;
                // An empty shipping street fails before the loader is shown, so this branch shows
                // only a toast and never calls Dismiss.
                if (!string.IsNullOrEmpty(_orderViewModel.Address.StreetAddress))
                {
                    LoadingIndicator.Instance.Show();
                    createorderrequest.ShippingVillageId = _orderViewModel.Address.VillageID;
                    createorderrequest.ShippingZipCode = _orderViewModel.Address.Zipcode;

                    createorderrequest.ShippingAddress = _orderViewModel.Address.StreetAddress;
                    createorderrequest.IsBillingAddress = IsShiipngasBilling;

                    // A VillageID of 0 counts as no village chosen, so the order is not attempted.
                    if (_orderViewModel.Address.VillageID != 0)
                    {
                        // CheckDealerAvailable reports through a callback. The awaits nest, so the
                        // billing check and CreateOrder each run only after the previous answer is
                        // true.
                        await _orderViewModel.CheckDealerAvailable(_orderViewModel.Address.VillageID, async (IsAvailable) =>
                        {
                            if (IsAvailable)
                            {
                                // Billing fields are copied from _billingaddress only in this
                                // branch; when shipping serves as billing they stay unset.
                                if (!IsShiipngasBilling)
                                {
                                    if (_billingaddress != null)
                                    {
                                        createorderrequest.BillingVillageId = _billingaddress.VillageID;
                                        createorderrequest.BillingAddress = _billingaddress.StreetAddress;
                                        createorderrequest.BillingZipCode = _billingaddress.Zipcode;
                                        await _orderViewModel.CheckDealerAvailable(_billingaddress.VillageID, async (IsBillingAvailable) =>
                                        {
                                            if (IsBillingAvailable)
                                            {
                                                // The callback receives a string. In the Cod path
                                                // any non-empty value opens ThankYouActivity.
                                                // Otherwise the value is passed on as the PaymentUrl
                                                // for PaymentWebViewActivity. An empty string opens
                                                // nothing in either case.
                                                await _orderViewModel.CreateOrder(createorderrequest, this.isCod, (obj) => 
                                                {
                                                    if (isCod)
                                                    {
                                                        if (!string.IsNullOrEmpty(obj))
                                                        {
                                                            var intent = new Intent(this, typeof(CalleRix.Droid.Activity.Payment.ThankYouActivity));
                                                            intent.AddFlags(ActivityFlags.ClearTop);
                                                            intent.PutExtra("isThankYou", true);
                                                            // Both payment screens receive the cart id under the
                                                            // OrderId key. The ReOrderId that comes back is read
                                                            // in OnActivityResult.
                                                            intent.PutExtra("OrderId", _orderViewModel.Items[0].CartInfoId);
                                                            StartActivityForResult(intent, ReConfirmCode);
                                                            Helper.Utils.EnterAnim(this);
                                                        }
                                                    }
                                                    else if (!string.IsNullOrEmpty(obj))
                                                    {
                                                        var intent = new Intent(this, typeof(CalleRix.Droid.Activity.Payment.PaymentWebViewActivity));
                                                        intent.AddFlags(ActivityFlags.ClearTop);
                                                        intent.PutExtra("PaymentUrl", obj);
                                                        intent.PutExtra("OrderId", _orderViewModel.Items[0].CartInfoId);
                                                        StartActivityForResult(intent, ReConfirmCode);
                                                        Helper.Utils.EnterAnim(this);
                                                    }
                                                });
                                                // Dismissed after CreateOrder completes, whether or
                                                // not a screen was opened.
                                                LoadingIndicator.Instance.Dismiss();
                                            }
                                            else
                                            {
                                                LoadingIndicator.Instance.Dismiss();
                                                AlertExtensions.ShowAlert(this, LocalizationResources.Global_NoDealerInThisRegion, "Ok", "");
                                            }
                                        });
                                    }
                                    else
                                    {
                                        // A missing billing address stops the order with a toast.
                                        // The loader is dismissed first because it was shown
                                        // before the dealer check.
                                        LoadingIndicator.Instance.Dismiss();
                                        Toast.MakeText(this, LocalizationResources.Global_PleaseEnterBillingAddress, ToastLength.Long).Show();
                                        return;
                                    }
                                }
                                else
                                {
                                    // Same result handling as the billing branch: an empty result
                                    // returns early in the Cod path and is skipped in the digital
                                    // path.
                                    await _orderViewModel.CreateOrder(createorderrequest, this.isCod, (obj) =>
                                    {
                                        if (isCod)
                                        {
                                            if (string.IsNullOrEmpty(obj))
                                                return;
                                            var intent = new Intent(this, typeof(CalleRix.Droid.Activity.Payment.ThankYouActivity));
                                            intent.AddFlags(ActivityFlags.ClearTop);
                                            intent.PutExtra("isThankYou", true);
                                            intent.PutExtra("OrderId", _orderViewModel.Items[0].CartInfoId);
                                            StartActivityForResult(intent, ReConfirmCode);
                                            Helper.Utils.EnterAnim(this);
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(obj))
                                            {
                                                var intent = new Intent(this, typeof(CalleRix.Droid.Activity.Payment.PaymentWebViewActivity));
                                                intent.AddFlags(ActivityFlags.ClearTop);
                                                intent.PutExtra("PaymentUrl", obj);
                                                intent.PutExtra("OrderId", _orderViewModel.Items[0].CartInfoId);
                                                StartActivityForResult(intent, ReConfirmCode);
                                                Helper.Utils.EnterAnim(this);
                                            }
                                        }

                                    });
                                }
                                
                                // Dismissed once this branch finishes. Some inner branches have
                                // already called Dismiss themselves.
                                LoadingIndicator.Instance.Dismiss();
                            }
                            else
                            {
                                LoadingIndicator.Instance.Dismiss();
                                AlertExtensions.ShowAlert(this, LocalizationResources.Global_NoDealerInThisRegion, "Ok", "");
                            }
                        });
                    }
                    else
                    {
                        // A shipping street with no village selected: it closes the loader and
                        // asks for a village.
                        LoadingIndicator.Instance.Dismiss();
                        Toast.MakeText(this, LocalizationResources.OrderSummary_PleaseSelectVillageBeforeProceedToOrder, ToastLength.Long).Show();
                    }
                }
                else
                {
                    Toast.MakeText(this, LocalizationResources.Global_PleaseEnterShippingAddress, ToastLength.Long).Show();
                }
            }
            catch (System.Exception ex)
            {
                // Any exception, including a null Address or an empty Items list, closes the
                // loader and is only logged.
                LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }
        /// <summary>
        /// Attached and detached with the other handlers, but its body is empty, so taps on the
        /// payment value text do nothing.
        /// </summary>
        void TxtSelectPaymentValue_Click(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Raised by the view model whenever the cart changes, and rebinds the screen from its
        /// current Items. It is subscribed only between OnResume and OnPause.
        /// </summary>
        void OrderViewModel_UpdateCart()
        {
            try
            {
                this.BindData();
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Fetches cart data through the view model, then binds it. With showLoader false, only a
        /// quiet refresh happens and lnrLoader stays hidden.
        /// </summary>
        async Task LoadApi(bool showLoader = true)
        {
            try
            {
                // Offline, it binds the cached Items and skips the API call and the loader
                // entirely.
                if (!ConnectivityHelper.Instance.IsNetworkAvailable())
                {
                    this.BindData();
                    return;
                }
                if (showLoader)
                    lnrLoader.Visibility = ViewStates.Visible;
                await _orderViewModel.LoadAPIAsync();
                // The loader is hidden whether or not it was shown, so a later call with
                // showLoader false also clears a loader left from a call that had shown it.
                lnrLoader.Visibility = ViewStates.Gone;
                this.BindData();
            }
            catch (System.Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }
        
        /// <summary>
        /// Switches between the summary and the empty-cart view. A null or empty Items shows
        /// lnrCartEmpty, because `null &gt; 0` is false.
        /// </summary>
        public void BindData()
        {
            try
            {
                if (_orderViewModel.Items?.Count > 0)
                {
                    lnrCartEmpty.Visibility = ViewStates.Gone;
                    rltMain.Visibility = ViewStates.Visible;
                    // The adapter is created once and then reused through UpdateItem, so later
                    // binds refresh the same RecyclerView adapter.
                    if (orderSummaryAdapter == null)
                    {
                        orderSummaryAdapter = new OrderSummaryAdapter(this, _orderViewModel.Items);
                        orderSummaryRecyclerView.SetAdapter(orderSummaryAdapter);
                    }
                    else
                        orderSummaryAdapter.UpdateItem(this, _orderViewModel.Items);

                    // Global_Desc is a format string, and the first item's TotalAmmount fills its
                    // {0} slot.
                    txtAmount.Text = string.Format(LocalizationResources.Global_Desc, _orderViewModel.Items[0].TotalAmmount.ToString());
                    // Overwrites the localized prompt set in OnCreate with the first item's
                    // CartFiles name.
                    txtSelectPaymentValue.Text = _orderViewModel.Items[0].CartFiles.Name;
                }
                else
                {
                    lnrCartEmpty.Visibility = ViewStates.Visible;
                    rltMain.Visibility = ViewStates.Gone;
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }


        /// <summary>
        /// Handles three returns: request code 3 carries a serialized AddressModel, request code 4
        /// clears the billing address, and ReConfirmCode carries a retry order id.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 3 && resultCode == Result.Ok)
                {
                    // The AddressModel extra is JSON-like text turned back into an object, then
                    // passed to the adapter for display as the billing address.
                    _billingaddress = data.GetStringExtra("AddressModel").Deserialize<AddressModel>();
                    orderSummaryAdapter.UpdateBillingAddress(_billingaddress);
                }
                // For code 4, only the adapter is reset to null. The _billingaddress field keeps
                // its previous value.
                if (requestCode == 4 && resultCode == Result.Ok)
                {                   
                    orderSummaryAdapter.UpdateBillingAddress(null);
                }
                if(requestCode == ReConfirmCode && resultCode == Result.Ok)
                {
                    // The OrderId extra is read as a string and converted. Convert.ToInt32 returns
                    // 0 for a null string, so a missing extra leaves no reorder id.
                    ReOrderId = Convert.ToInt32(data.GetStringExtra("OrderId"));
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
