/*
 * Shows one order row in a RecyclerView list of the user's orders and starts the follow-up actions
 * for that order. MyOrderListViewHolder finds its views once in the constructor, sets their
 * localized text and fonts, hides the action buttons and attaches the click handlers. BindData
 * then stores the current OrderListModel in Item and shows or hides each button from the order's
 * status, type, free flag and date. Every click handler reads Item, so BindData must run before a
 * click can do anything useful. The cancel and confirm-received handlers call back into
 * MyOrderFragment so the list reloads. MyOrderListLoadViewHolder is a separate row that holds only
 * a tinted progress spinner.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Balysv.Materialripple;
using CalleRix.Droid.Activity.Order;
using CalleRix.Droid.Activity.Product;
using CalleRix.Droid.Fragments.MyOrder;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.MyOrder
{
    /// <summary>
    /// Holds the views of one order row; the same instance is rebound to other orders through
    /// BindData.
    /// </summary>
    public class MyOrderListViewHolder : RecyclerView.ViewHolder
    {
        #region Variable declaration

        /// <summary>
        /// Activity used to load fonts and the placeholder drawable and to start the detail,
        /// dispute, return and product screens.
        /// </summary>
        private Android.App.Activity _context;
        /// <summary>
        /// Set by each BindData call and read by every click handler; before the first bind it is
        /// null, so a click throws, and the handler's catch logs it.
        /// </summary>
        private OrderListModel Item;
        /// <summary>
        /// Owning fragment; it supplies the FragmentManager for the cancel dialog, the view model
        /// for the received confirmation and the reload methods.
        /// </summary>
        private MyOrderFragment _myOrderFragment;

        public ImageView imgMyOrder { get; set; }
        public TextView txtOrderProductName { get; set; }
        public TextView txtOrderType { get; set; }
        public ImageView imgFree { get; set; }
        public TextView txtOrderProductPrice { get; set; }
        public TextView txtOrderProductDate { get; set; }

        public TextView txtOrderDeliveryBy { get; set; }
        public TextView txtOrderCustomerConfirm { get; set; }

        /// <summary>
        /// Ripple wrapper around the confirm-received button (txtVerifyOrder); BindData makes it
        /// visible only for Delivered orders.
        /// </summary>
        public MaterialRippleLayout materialRippleLayout { get; set; }
        public LinearLayout lnrVerifyOrder { get; set; }
        public TextView txtVerifyOrder { get; set; }

        /// <summary>
        /// Ripple wrapper around the cancel button; BindData makes it visible only for Confirmed or
        /// Dispatched orders, with an extra quantity rule for free items.
        /// </summary>
        public MaterialRippleLayout materialRippleCancel { get; set; }
        public LinearLayout lnrCancel { get; set; }
        public TextView txtCancel { get; set; }

        public MaterialRippleLayout materialBuyItAgain { get; set; }
        public RelativeLayout rltBuyItAgain { get; set; }

        /// <summary>
        /// The dispute button and its divider view vwDisputeItem are always shown and hidden
        /// together.
        /// </summary>
        public MaterialRippleLayout materialDisputeItem { get; set; }
        public RelativeLayout rltDisputeItem { get; set; }
        public View vwDisputeItem { get; set; }

        /// <summary>
        /// The return button and its divider view vwReturnItem are likewise toggled as a pair.
        /// </summary>
        public MaterialRippleLayout materialReturnItem { get; set; }
        public RelativeLayout rltReturnItem { get; set; }
        public View vwReturnItem { get; set; }

        public MaterialRippleLayout materialViewOrderDetails { get; set; }
        public RelativeLayout rltViewOrderDetails { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Everything runs inside one try, so if any view lookup returns null, the first use of it
        /// throws and all setup after that point is skipped; the exception is only logged.
        /// </summary>
        public MyOrderListViewHolder(View view, Android.App.Activity context, MyOrderFragment myOrderFragment) : base(view)
        {
            try
            {
                _context = context;
                _myOrderFragment = myOrderFragment;

                this.imgMyOrder = view.FindViewById<ImageView>(Resource.Id.imgMyOrder);
                this.txtOrderProductName = view.FindViewById<TextView>(Resource.Id.txtOrderProductName);
                this.txtOrderType = view.FindViewById<TextView>(Resource.Id.txtOrderType);
                this.imgFree = view.FindViewById<ImageView>(Resource.Id.imgFree);
                this.txtOrderProductPrice = view.FindViewById<TextView>(Resource.Id.txtOrderProductPrice);
                this.txtOrderProductDate = view.FindViewById<TextView>(Resource.Id.txtOrderProductDate);

                this.txtOrderDeliveryBy = view.FindViewById<TextView>(Resource.Id.txtOrderDeliveryBy);
                this.txtOrderCustomerConfirm = view.FindViewById<TextView>(Resource.Id.txtOrderCustomerConfirm);

                this.materialRippleLayout = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                this.lnrVerifyOrder = view.FindViewById<LinearLayout>(Resource.Id.lnrVerifyOrder);
                this.txtVerifyOrder = view.FindViewById<TextView>(Resource.Id.txtVerifyOrder);

                this.materialRippleCancel = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleCancel);
                this.lnrCancel = view.FindViewById<LinearLayout>(Resource.Id.lnrCancel);
                this.txtCancel = view.FindViewById<TextView>(Resource.Id.txtCancel);

                this.rltBuyItAgain = view.FindViewById<RelativeLayout>(Resource.Id.rltBuyItAgain);
                this.materialBuyItAgain = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialBuyItAgain);
                // The label and icon views of the buy-again, dispute, return and details buttons
                // are kept as locals, because their text and font are set only here.
                TextView txtBuyItAgain = view.FindViewById<TextView>(Resource.Id.txtBuyItAgain);
                ImageView imgBuyItAgain = view.FindViewById<ImageView>(Resource.Id.imgBuyItAgain);

                this.materialDisputeItem = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialDisputeItem);
                this.rltDisputeItem = view.FindViewById<RelativeLayout>(Resource.Id.rltDisputeItem);
                TextView txtDisputeItem = view.FindViewById<TextView>(Resource.Id.txtDisputeItem);
                ImageView imgDisputeItem = view.FindViewById<ImageView>(Resource.Id.imgDisputeItem);
                this.vwDisputeItem = view.FindViewById<View>(Resource.Id.vwDisputeItem);

                this.materialReturnItem = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialReturnItem);
                this.rltReturnItem = view.FindViewById<RelativeLayout>(Resource.Id.rltReturnItem);
                TextView txtReturnItem = view.FindViewById<TextView>(Resource.Id.txtReturnItem);
                ImageView imgReturnItem = view.FindViewById<ImageView>(Resource.Id.imgReturnItem);
                this.vwReturnItem = view.FindViewById<View>(Resource.Id.vwReturnItem);

                this.rltViewOrderDetails = view.FindViewById<RelativeLayout>(Resource.Id.rltViewOrderDetails);
                this.materialViewOrderDetails = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialViewOrderDetails);
                TextView txtViewOrderDetails = view.FindViewById<TextView>(Resource.Id.txtViewOrderDetails);
                ImageView imgViewOrderDetails = view.FindViewById<ImageView>(Resource.Id.imgViewOrderDetails);

                #region Set Language

                this.txtVerifyOrder.Text = LocalizationResources.MyOrder_ConfirmOrder;
                this.txtCancel.Text = LocalizationResources.MyOrder_OrderCancel;
                txtBuyItAgain.Text = LocalizationResources.MyOrder_BuyItAgain;
                txtDisputeItem.Text = LocalizationResources.ViewOrderDetails_DisputeItem;
                txtReturnItem.Text = LocalizationResources.MyOrder_ReturnItem;
                txtViewOrderDetails.Text = LocalizationResources.Global_ViewOrderDetails;
                // The gift-redeem label text is fixed here; BindData only toggles whether it is
                // visible.
                this.txtOrderType.Text = LocalizationResources.MyOrder_GiftRedeem;

                #endregion

                #region Set Font

                this.txtOrderProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                this.txtOrderType.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                this.txtOrderProductPrice.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                this.txtOrderProductDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                this.txtOrderCustomerConfirm.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                this.txtOrderDeliveryBy.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                this.txtVerifyOrder.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                this.txtCancel.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtBuyItAgain.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDisputeItem.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtReturnItem.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtViewOrderDetails.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                #endregion

                // All action buttons start hidden and BindData decides what to show. For a
                // CurrentStatus other than the four values BindData checks, the confirm and cancel
                // buttons keep whatever state this constructor or the previous bind left.
                this.materialRippleLayout.Visibility = ViewStates.Gone;
                this.materialRippleCancel.Visibility = ViewStates.Gone;

                this.materialDisputeItem.Visibility = ViewStates.Gone;
                this.vwDisputeItem.Visibility = ViewStates.Gone;

                this.materialReturnItem.Visibility = ViewStates.Gone;
                this.vwReturnItem.Visibility = ViewStates.Gone;

                // The confirm and cancel labels get the same custom background built from the top
                // navigation colour.
                this.txtVerifyOrder.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Color.White, false);
                this.txtCancel.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Color.White, false);

                // Removing a handler before adding it keeps exactly one subscription on each
                // button, even if this wiring runs again.
                this.materialRippleCancel.Click -= MaterialRippleCancel_Click;
                this.materialRippleCancel.Click += MaterialRippleCancel_Click;

                this.materialRippleLayout.Click -= MaterialRippleLayout_Click;
                this.materialRippleLayout.Click += MaterialRippleLayout_Click;

                this.materialBuyItAgain.Click -= RltBuyItAgain_Click;
                this.materialBuyItAgain.Click += RltBuyItAgain_Click;

                this.materialDisputeItem.Click -= MaterialDisputeItem_Click;
                this.materialDisputeItem.Click += MaterialDisputeItem_Click;

                this.materialReturnItem.Click -= MaterialReturnItem_Click;
                this.materialReturnItem.Click += MaterialReturnItem_Click;

                this.materialViewOrderDetails.Click -= RltViewOrderDetails_Click;
                this.materialViewOrderDetails.Click += RltViewOrderDetails_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the cancel-order dialog for the bound order. With no network it returns silently
        /// and nothing is shown.
        /// </summary>
        void MaterialRippleCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (Utils.IsNetworkAvailable == false)
                {
                    return;
                }

                // Any fragment already tagged "dialog" is removed in the same transaction, so only
                // one such dialog is on screen. AddToBackStack lets Back undo the transaction.
                // Show(transaction, tag) commits it.
                var transaction = _myOrderFragment.FragmentManager.BeginTransaction();
                var prev = _myOrderFragment.FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    transaction.Remove(prev);
                }
                transaction.AddToBackStack(null);

                CancelOrderDialogFragment cancelOrderDialogFragment = CancelOrderDialogFragment.NewInstace(Item.OrderInfoId, Item.CurrentStatus);
                cancelOrderDialogFragment.Show(transaction, "dialog");
                // The reload callback is attached after Show; when the dialog raises ReloadData,
                // ReloadAPI asks the fragment to fetch the list again.
                cancelOrderDialogFragment.ReloadData += ReloadAPI;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Callback for the cancel dialog. It reloads the fragment's order list through LoadApi
        /// with APIGetType.New, and any exception is logged instead of reaching the dialog.
        /// </summary>
        void ReloadAPI()
        {
            try
            {
                _myOrderFragment.LoadApi(false, APIGetType.New);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Confirms receipt of the bound order through the fragment's view model. It is async void
        /// because it is an event handler, and because await rethrows, failures of the call are
        /// still caught below.
        /// </summary>
        async void MaterialRippleLayout_Click(object sender, EventArgs e)
        {
            try
            {
                await _myOrderFragment._myOrderViewModel.OrderReceivedConfirmation(Item.OrderInfoId, (obj) =>
                {
                    // The list is rebound only when the view model reports success (true); on
                    // false nothing changes on screen.
                    if (obj == true)
                    {
                        _myOrderFragment.BindData(APIGetType.New);
                    }
                });
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the product page for the bound order's product. ClearTop means that if
        /// ProductDetailsActivity is already in the task, the activities above it are closed and
        /// that instance receives the intent.
        /// </summary>
        void RltBuyItAgain_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(_context, typeof(ProductDetailsActivity));
                intent.PutExtra("ProductId", Item.ProductId);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the dispute screen. The four extra keys must match the keys that
        /// DisputeItemActivity reads, because the values go by name only.
        /// </summary>
        void MaterialDisputeItem_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(_context, typeof(DisputeItemActivity));
                intent.PutExtra("ProductId", Item.ProductId);
                intent.PutExtra("OrderInfoId", Item.OrderInfoId);
                intent.PutExtra("OrderLineId", Item.OrderLineId);
                intent.PutExtra("ProductQuantity", Item.Quantity);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the return screen with the order and order-line ids of the bound item.
        /// </summary>
        void MaterialReturnItem_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(_context, typeof(ReturnItemActivity));
                intent.PutExtra("OrderInfoId", Item.OrderInfoId);
                intent.PutExtra("OrderLineId", Item.OrderLineId);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the full order details screen for the bound order id.
        /// </summary>
        void RltViewOrderDetails_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(_context, typeof(ViewOrderDetailsActivity));
                intent.PutExtra("OrderInfoId", Item.OrderInfoId);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region method

        /// <summary>
        /// Rebinds this row to a new order: it replaces Item, then sets the image, the texts and
        /// the visibility of every conditional view. Any exception is logged and leaves the rest of
        /// the row unchanged for this bind.
        /// </summary>
        public void BindData(OrderListModel _item)
        {
            try
            {
                Item = _item;

                // Presence is tested on ProductImage, but the URL is built from ProductUrl. The
                // cast assumes the image's parent is a LinearLayout, otherwise the cast throws and
                // the rest of the bind is skipped.
                if (!string.IsNullOrEmpty(Item.ProductImage))
                {
                    LinearLayout.LayoutParams lytParams = (LinearLayout.LayoutParams)this.imgMyOrder.LayoutParameters;
                    lytParams.Height = Utils.DpToPixels(75);
                    lytParams.Width = Utils.DpToPixels(75);
                    this.imgMyOrder.LayoutParameters = lytParams;

                    // The resize URL asks for the 75dp square size in device pixels, and the
                    // placeholder is shown while the image loads.
                    Utils.SetRemoteImage(this.imgMyOrder, Utility.GetResizeImageURL(Item.ProductUrl, lytParams.Width, lytParams.Height), false, false, Android.Support.V4.Content.ContextCompat.GetDrawable(_context, Resource.Drawable.Image_Placeholder));
                }
                else
                {
                    this.imgMyOrder.SetImageResource(Resource.Drawable.Image_Placeholder);
                }

                this.txtOrderProductName.Text = Item.LocaleProductName;
                // The total amount is placed into the localized Global_Desc format string.
                this.txtOrderProductPrice.Text = string.Format(LocalizationResources.Global_Desc, Item.TotalAmount.ToString());
                this.txtOrderProductDate.Text = Item.UpdatedDate.ToString(Utility.DateFormat);

                // The status strings are compared exactly, with case sensitivity. Delivered shows
                // the status text and the confirm-received button and hides the cancel button.
                if (Item.CurrentStatus == "Delivered")
                {
                    this.txtOrderDeliveryBy.Text = Item.CurrentStatus;
                    this.materialRippleCancel.Visibility = ViewStates.Gone;
                    this.txtOrderCustomerConfirm.Visibility = ViewStates.Gone;
                    this.txtOrderDeliveryBy.Visibility = ViewStates.Visible;
                    this.materialRippleLayout.Visibility = ViewStates.Visible;
                }
                else if (Item.CurrentStatus == "Confirmed" || Item.CurrentStatus == "Dispatched")
                {
                    this.txtOrderDeliveryBy.Text = Item.CurrentStatus;

                    // For free items, cancel is offered only when more than one unit was ordered.
                    // For example, Quantity 1 hides it and Quantity 2 shows it. Paid items always
                    // get the cancel button in these two statuses.
                    if (Item.IsFree)
                    {
                        if (Item.Quantity > 1)
                        {
                            this.materialRippleCancel.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            this.materialRippleCancel.Visibility = ViewStates.Gone;
                        }

                        // The free badge set in this branch is set again by the IsFree check
                        // below, so that check decides the final state.
                        this.imgFree.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        this.materialRippleCancel.Visibility = ViewStates.Visible;
                        this.imgFree.Visibility = ViewStates.Gone;
                    }

                    this.txtOrderCustomerConfirm.Visibility = ViewStates.Gone;
                    this.txtOrderDeliveryBy.Visibility = ViewStates.Visible;
                    this.materialRippleLayout.Visibility = ViewStates.Gone;
                }
                else if (Item.CurrentStatus == "CustomerConfirm")
                {
                    // For CustomerConfirm and Cancelled, a fixed localized message replaces the
                    // status text, and both action buttons are hidden.
                    this.txtOrderCustomerConfirm.Text = LocalizationResources.MyOrder_OrderConfirmByYou;
                    this.materialRippleCancel.Visibility = ViewStates.Gone;
                    this.txtOrderCustomerConfirm.Visibility = ViewStates.Visible;
                    this.txtOrderDeliveryBy.Visibility = ViewStates.Gone;
                    this.materialRippleLayout.Visibility = ViewStates.Gone;
                }
                else if (Item.CurrentStatus == "Cancelled")
                {
                    this.txtOrderCustomerConfirm.Text = LocalizationResources.MyOrder_OrderCancelSuccessfully;
                    this.materialRippleCancel.Visibility = ViewStates.Gone;
                    this.txtOrderCustomerConfirm.Visibility = ViewStates.Visible;
                    this.txtOrderDeliveryBy.Visibility = ViewStates.Gone;
                    this.materialRippleLayout.Visibility = ViewStates.Gone;
                }

                // The gift-redeem label shows only for an exact OrderType of "Gift Redeem".
                if (Item.OrderType == "Gift Redeem")
                {
                    this.txtOrderType.Visibility = ViewStates.Visible;
                }
                else
                {
                    this.txtOrderType.Visibility = ViewStates.Gone;
                }

                if (Item.IsFree)
                {
                    this.imgFree.Visibility = ViewStates.Visible;
                }
                else
                {
                    this.imgFree.Visibility = ViewStates.Gone;
                }

                #region Dispute or Refund

                // Dispute is offered for Delivered or CustomerConfirm items of type "Order" whose
                // UpdatedDate falls on today, yesterday or the day before, by the device's local
                // date. For example, an item updated late on day 10 shows the button on days 10,
                // 11 and 12 and hides it from day 13. A future date also hides it.
                if ((Item.CurrentStatus == "Delivered" || Item.CurrentStatus == "CustomerConfirm") && Item.OrderType == "Order" && (Item.UpdatedDate.Date == DateTime.Now.Date || Item.UpdatedDate.AddDays(1).Date == DateTime.Now.Date || Item.UpdatedDate.AddDays(2).Date == DateTime.Now.Date))
                {
                    this.materialDisputeItem.Visibility = ViewStates.Visible;
                    this.vwDisputeItem.Visibility = ViewStates.Visible;
                }
                else
                {
                    this.materialDisputeItem.Visibility = ViewStates.Gone;
                    this.vwDisputeItem.Visibility = ViewStates.Gone;
                }

                // Only a value of true shows the return button; any other value hides it.
                if (Item.IsReturnRequest == true)
                {
                    this.materialReturnItem.Visibility = ViewStates.Visible;
                    this.vwReturnItem.Visibility = ViewStates.Visible;
                }
                else
                {
                    this.materialReturnItem.Visibility = ViewStates.Gone;
                    this.vwReturnItem.Visibility = ViewStates.Gone;
                }

                #endregion
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion
    }

    /// <summary>
    /// Row used as a loading indicator; it holds only a container and a circular progress bar.
    /// </summary>
    public class MyOrderListLoadViewHolder : RecyclerView.ViewHolder
    {
        #region Variable declaration

        private Android.App.Activity _context;

        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        #endregion

        #region Constructor

        public MyOrderListLoadViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                this.lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                this.progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                // The spinner is tinted with the top navigation colour so it matches the buttons'
                // background colour.
                this.progressBarCircular.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion
    }
}
