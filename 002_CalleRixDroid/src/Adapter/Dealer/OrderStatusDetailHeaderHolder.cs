/*
 * Fills the header of an order detail screen from one DealerOrderModel: order number, order type,
 * date, customer name, return item and quantity, shipping address and payment mode. The
 * constructor looks up the views, sets fixed labels, fonts and backgrounds, and wires three click
 * handlers; when isConfirmDelivery is true it also applies the delivered-style layout up front.
 * BindData stores the model in Item and sets texts and visibility by order type, payment mode and
 * CurrentStatus. The click handlers read Item, so BindData must run before any tap. Each action
 * either rebinds the hosting OrderStatusDetailsActivity or opens an external map.
 */
using System;
using Android.Views;
using Android.Support.V7.Widget;
using CalleRix.Models;
using Android.Graphics;
using CalleRix.Droid.Activity.Dealer;
using Android.Net;
using Android.Content;
using Android.Support.V4.Content;
using Com.Balysv.Materialripple;
using Android.OS;
using Android.Widget;
using Android.App;
using CalleRix.Droid.DependencyInjection;
using Android.Support.V4.App;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Droid.Fragments.Dealer;

namespace CalleRix.Droid.Adapter.Dealer
{
    /// <summary>
    /// Holds the header row's views. It is bound with one order at a time through BindData, and its
    /// click handlers act on whichever order was bound last.
    /// </summary>
    public class OrderStatusDetailHeaderHolder : RecyclerView.ViewHolder
    {
        #region Properties

        /// <summary>
        /// Used for fonts, colors, alerts and starting activities. The confirm and dispatch
        /// handlers cast it to OrderStatusDetailsActivity to reach its fragment manager, view model
        /// and BindData. With any other activity the `as` cast yields null, and the resulting
        /// exception is caught and logged.
        /// </summary>
        private Android.App.Activity _context;
        /// <summary>
        /// Null until BindData runs. It is read by all three click handlers, so a tap before
        /// binding throws inside their try blocks and is only logged.
        /// </summary>
        private DealerOrderModel Item;
        /// <summary>
        /// Read only in the constructor, where true applies the delivered layout before any order
        /// is bound.
        /// </summary>
        private bool _isConfirmDelivery;
        /// <summary>
        /// Compared with the exact, case-sensitive string "COD" in the constructor to decide
        /// whether the payment-mode row starts visible.
        /// </summary>
        private string _cashOnDelivery;

        public TextView txtNoteTitle { get; set; }
        public LinearLayout lnrOrderDetailsNumber { get; set; }
        public TextView txtOrderDetailNumberTitle { get; set; }
        public LinearLayout lnrOrderDetailsNumberValue { get; set; }
        public TextView txtOrderDetailNumberValue { get; set; }
        public MaterialRippleLayout materialRippleLayout { get; set; }
        public LinearLayout lnrOrderDetailConfirmDelivery { get; set; }
        public TextView txtOrderDetailConfirmDelivery { get; set; }
        public MaterialRippleLayout materialRippleReadyforDispatch { get; set; }
        public LinearLayout lnrReadyforDispatch { get; set; }
        public TextView txtReadyforDispatch { get; set; }
        public LinearLayout lnrOrderDetailCOD { get; set; }
        public TextView txtOrderDetailCODTitle { get; set; }
        public TextView txtOrderDetailCODValue { get; set; }
        public LinearLayout lnrOrderDetailType { get; set; }
        public TextView txtOrderDetailTypeTitle { get; set; }
        public TextView txtOrderDetailTypeValue { get; set; }
        public LinearLayout lnrOrderDetailDate { get; set; }
        public TextView txtOrderDetailDateTitle { get; set; }
        public TextView txtOrderDetailDateValue { get; set; }
        public TextView txtOrderDetailNameTitle { get; set; }
        public TextView txtOrderDetailNameValue { get; set; }
        public LinearLayout lnrOrderReturnItem { get; set; }
        public TextView txtOrderReturnItemTitle { get; set; }
        public TextView txtOrderReturnItemValue { get; set; }
        public LinearLayout lnrOrderReturnQuantity { get; set; }
        public TextView txtOrderReturnQuantityTitle { get; set; }
        public TextView txtOrderReturnQuantityValue { get; set; }
        public TextView txtOrderDetailAddressTitle { get; set; }
        public LinearLayout lnrAddress { get; set; }
        public TextView txtOrderDetailAddressIcon { get; set; }
        public TextView txtOrderDetailAddressValue { get; set; }
        public TextView txtProductItemDetailTitle { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Runs once per holder. Every view lookup and setting below must succeed in order; the
        /// first failure jumps to the catch and leaves the remaining views unconfigured.
        /// </summary>
        public OrderStatusDetailHeaderHolder(View view,Android.App.Activity context, bool isConfirmDelivery, string cashOnDelivery) : base(view)
        {
            // Any exception, such as a missing view id returning null and then being dereferenced,
            // is logged rather than rethrown, so the holder is still created.
            try
            {
                _context = context;
                _isConfirmDelivery = isConfirmDelivery;
                _cashOnDelivery = cashOnDelivery;
                #region Properties
                txtNoteTitle = view.FindViewById<TextView>(Resource.Id.txtNoteTitle);
                lnrOrderDetailsNumber = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderDetailsNumber);
                txtOrderDetailNumberTitle = view.FindViewById<TextView>(Resource.Id.txtOrderDetailNumberTitle);
                lnrOrderDetailsNumberValue = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderDetailsNumberValue);
                txtOrderDetailNumberValue = view.FindViewById<TextView>(Resource.Id.txtOrderDetailNumberValue);
                materialRippleLayout = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                lnrOrderDetailConfirmDelivery = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderDetailConfirmDelivery);
                txtOrderDetailConfirmDelivery = view.FindViewById<TextView>(Resource.Id.txtOrderDetailConfirmDelivery);
                materialRippleReadyforDispatch = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleReadyforDispatch);
                lnrReadyforDispatch = view.FindViewById<LinearLayout>(Resource.Id.lnrReadyforDispatch);
                txtReadyforDispatch = view.FindViewById<TextView>(Resource.Id.txtReadyforDispatch);
                lnrOrderDetailCOD = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderDetailCOD);
                txtOrderDetailCODTitle = view.FindViewById<TextView>(Resource.Id.txtOrderDetailCODTitle);
                txtOrderDetailCODValue = view.FindViewById<TextView>(Resource.Id.txtOrderDetailCODValue);
                lnrOrderDetailType = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderDetailType);
                txtOrderDetailTypeTitle = view.FindViewById<TextView>(Resource.Id.txtOrderDetailTypeTitle);
                txtOrderDetailTypeValue = view.FindViewById<TextView>(Resource.Id.txtOrderDetailTypeValue);
                lnrOrderDetailDate = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderDetailDate);
                txtOrderDetailDateTitle = view.FindViewById<TextView>(Resource.Id.txtOrderDetailDateTitle);
                txtOrderDetailDateValue = view.FindViewById<TextView>(Resource.Id.txtOrderDetailDateValue);
                txtOrderDetailNameTitle = view.FindViewById<TextView>(Resource.Id.txtOrderDetailNameTitle);
                txtOrderDetailNameValue = view.FindViewById<TextView>(Resource.Id.txtOrderDetailNameValue);
                lnrOrderReturnItem = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderReturnItem);
                txtOrderReturnItemTitle = view.FindViewById<TextView>(Resource.Id.txtOrderReturnItemTitle);
                txtOrderReturnItemValue = view.FindViewById<TextView>(Resource.Id.txtOrderReturnItemValue);
                lnrOrderReturnQuantity = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderReturnQuantity);
                txtOrderReturnQuantityTitle = view.FindViewById<TextView>(Resource.Id.txtOrderReturnQuantityTitle);
                txtOrderReturnQuantityValue = view.FindViewById<TextView>(Resource.Id.txtOrderReturnQuantityValue);
                txtOrderDetailAddressTitle = view.FindViewById<TextView>(Resource.Id.txtOrderDetailAddressTitle);
                lnrAddress = view.FindViewById<LinearLayout>(Resource.Id.lnrAddress);
                txtOrderDetailAddressIcon = view.FindViewById<TextView>(Resource.Id.txtOrderDetailAddressIcon);
                txtOrderDetailAddressValue = view.FindViewById<TextView>(Resource.Id.txtOrderDetailAddressValue);
                txtProductItemDetailTitle = view.FindViewById<TextView>(Resource.Id.txtProductItemDetailTitle);
                #endregion

                #region add localized string
                // These labels do not depend on the order, so they are set once here rather than
                // on every BindData call.
                txtNoteTitle.Text = LocalizationResources.Global_NoteReplaceDisputeItem;
                txtOrderDetailNumberTitle.Text = LocalizationResources.Global_OrderNumber;
                txtOrderDetailConfirmDelivery.Text = LocalizationResources.Global_ConfirmDelivery;
                txtReadyforDispatch.Text = LocalizationResources.Global_OrderStatusReadyForDispatch;
                txtOrderDetailCODTitle.Text = LocalizationResources.Global_PaymentMode;
                txtOrderDetailCODValue.Text = LocalizationResources.Global_Cod;
                txtOrderDetailTypeTitle.Text = LocalizationResources.Global_OrderType;
                txtOrderDetailDateTitle.Text = LocalizationResources.Global_OrderDate;
                txtOrderDetailNameTitle.Text = LocalizationResources.Global_CustomerName;
                // Appends a colon to the localized label, so a label "X" is shown as "X:". The
                // other titles are used as they come from the resources.
                txtOrderReturnItemTitle.Text = string.Format("{0}:", LocalizationResources.MyOrder_ReturnItem);
                txtOrderReturnQuantityTitle.Text = string.Format("{0}:", LocalizationResources.OrderStatus_ReturnQuantity);
                txtOrderDetailAddressTitle.Text = string.Format("{0}:", LocalizationResources.Global_Address);
                txtProductItemDetailTitle.Text = LocalizationResources.Global_OrderItem;
                #endregion

                #region set typeface
                // Order-number value uses the medium weight to stand out; every other label and
                // value here uses the regular weight.
                txtNoteTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailNumberTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailNumberValue.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtOrderDetailConfirmDelivery.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtReadyforDispatch.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailCODTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailCODValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailTypeTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailTypeValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailDateTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailNameTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailNameValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderReturnItemTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderReturnItemValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderReturnQuantityTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderReturnQuantityValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailAddressTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDetailAddressValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtProductItemDetailTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // The map icon is a text glyph. It only renders as an icon because this view gets
                // the FontAwesome typeface before its text is set to the "Maps" font string.
                txtOrderDetailAddressIcon.SetTypeface(FontFactory.GetFontAwesome(context), TypefaceStyle.Normal);
                txtOrderDetailAddressIcon.Text = FontStrings.GetFontString("Maps");
                txtOrderDetailAddressIcon.SetTextColor(Utils.TopNavBackgroundColor);
                #endregion

                #region Set drawable to confirm or ReadyForDispatch text
                // Both action buttons get the same drawable built from the top-nav color, so they
                // look alike.
                txtOrderDetailConfirmDelivery.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Color.White, false);
                txtReadyforDispatch.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Color.White, false);
                #endregion

                #region visiblity
                // Hidden by default; BindData shows it only for a "Return Order" type.
                txtNoteTitle.Visibility = ViewStates.Gone;
                #endregion

                #region Click
                // The confirm handler is attached to the ripple wrapper rather than the inner
                // layout, so taps land on the view that is shown or hidden by status. Removing
                // before adding keeps exactly one subscription per handler.
                materialRippleLayout.Click -= LnrOrderDetailConfirmDelivery_Click;
                materialRippleLayout.Click += LnrOrderDetailConfirmDelivery_Click;
                materialRippleReadyforDispatch.Click -= MaterialRippleReadyforDispatch_Click;
                materialRippleReadyforDispatch.Click += MaterialRippleReadyforDispatch_Click;
                lnrAddress.Click -= LnrAddressValue_Click;
                lnrAddress.Click += LnrAddressValue_Click;
                #endregion

                // Same layout as the "Delivered" branch of BindData, applied before binding so the
                // first frame already has it.
                if (_isConfirmDelivery)
                {
                    #region Visiblity
                    // Weights .34 and .66 sum to 1, so the order-number row splits its width about
                    // one third for the title and two thirds for the value.
                    LinearLayout.LayoutParams param1 = (LinearLayout.LayoutParams)lnrOrderDetailsNumber.LayoutParameters;
                    param1.Height = ViewGroup.LayoutParams.WrapContent;
                    param1.Weight = .34f;
                    lnrOrderDetailsNumber.LayoutParameters = param1;

                    LinearLayout.LayoutParams param2 = (LinearLayout.LayoutParams)lnrOrderDetailsNumberValue.LayoutParameters;
                    param2.Height = ViewGroup.LayoutParams.WrapContent;
                    param2.Weight = .66f;
                    lnrOrderDetailsNumberValue.LayoutParameters = param2;

                    // Adds an 8dp left margin to the address text, because the map icon beside it
                    // becomes visible just below.
                    LinearLayout.LayoutParams param = (LinearLayout.LayoutParams)txtOrderDetailAddressValue.LayoutParameters;
                    param.SetMargins(Utils.DpToPixels(8), 0, 0, 0);
                    txtOrderDetailAddressValue.LayoutParameters = param;

                    txtOrderDetailAddressIcon.Visibility = ViewStates.Visible;
                    // Both action buttons are hidden in this mode, so no confirm or dispatch tap
                    // is possible.
                    materialRippleLayout.Visibility = ViewStates.Gone;
                    materialRippleReadyforDispatch.Visibility = ViewStates.Gone;
                    // With "COD" the payment row is shown and gets the 6dp top padding. Otherwise
                    // the padding moves to the type row, the next row down.
                    if (_cashOnDelivery =="COD")
                    {
                        lnrOrderDetailCOD.Visibility = ViewStates.Visible;
                        lnrOrderDetailCOD.SetPadding(0, Utils.DpToPixels(6), 0, 0);
                    }
                    else
                    {
                        lnrOrderDetailCOD.Visibility = ViewStates.Gone;
                        lnrOrderDetailType.SetPadding(0, Utils.DpToPixels(6), 0, 0);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        /// <summary>
        /// Opens the shipping address in a maps view, but only for orders whose CurrentStatus is
        /// exactly "Delivered". For any other status the tap does nothing.
        /// </summary>
        private void LnrAddressValue_Click(object sender, EventArgs e)
        {
            try
            {
                if (Item.CurrentStatus == "Delivered")
                {
                    // Builds a query URI from the raw shipping address and hands it to Android
                    // with ActionView. The system picks the app that handles the link.
                    var uri = Android.Net.Uri.Parse("http://maps.google.co.in/maps?q=" + Item.LocaleShippingAddress);
                    var intent = new Intent(Intent.ActionView, uri);
                    _context.StartActivity(intent);
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the delivery confirmation dialog when the bound order can be confirmed. Otherwise
        /// it shows the out-of-stock alert.
        /// </summary>
        private void LnrOrderDetailConfirmDelivery_Click(object sender, EventArgs e)
        {
            try
            {
                if (Item.CanConfirm)
                {

                    // The transaction removes any fragment already tagged "dialog" before showing
                    // the new one, so at most one confirmation dialog exists at a time.
                    Android.Support.V4.App.FragmentTransaction ft = (_context as OrderStatusDetailsActivity).SupportFragmentManager.BeginTransaction();
                    Android.Support.V4.App.Fragment prev = (_context as OrderStatusDetailsActivity).SupportFragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                    {
                        ft.Remove(prev);
                    }
                    // Putting the transaction on the back stack lets the back button undo it,
                    // dismissing the dialog.
                    ft.AddToBackStack(null);
                    // Create and show the dialog.
                    Bundle args = new Bundle();
                    // Passes the ids and payment mode of the bound order to the dialog through its
                    // arguments bundle, under these exact keys.
                    args.PutInt("MainOrderInfoId", Item.MainOrderInfoId);
                    args.PutInt("OrderInfoId", Item.OrderInfoId);
                    args.PutString("CashOnDelivery", Item.PaymentMode);
                    // A fresh fragment is created on each tap, so the ReloadData subscription
                    // below is made once per dialog and does not pile up across taps.
                    OrderRecivedConfirmationDialogFragment newFragment = OrderRecivedConfirmationDialogFragment.NewInstace(args);
                    newFragment.Show(ft, "dialog");
                    // When the dialog raises ReloadData, ReloadAPI refreshes the whole activity.
                    // The subscription happens after Show, before any user action in the dialog
                    // can fire it.
                    newFragment.ReloadData += ReloadAPI;
                }
                else
                    _context.ShowAlert(LocalizationResources.ImportStock_ProductOutOfStock, "Ok");
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Callback for the confirmation dialog. It re-runs the hosting activity's BindData so the
        /// screen reflects the new order status.
        /// </summary>
        private void ReloadAPI()
        {
            try
            {
                (_context as OrderStatusDetailsActivity).BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Asks the activity's view model to mark the bound order ready for dispatch, if CanConfirm
        /// allows it. This is async void, but the await sits inside the try, so exceptions thrown
        /// while awaiting are still caught and logged.
        /// </summary>
        private async void MaterialRippleReadyforDispatch_Click(object sender, EventArgs e)
        {
            try
            {
                if (Item.CanConfirm)
                {
                    // Only the MainOrderInfoId is sent. The callback's bool decides whether to
                    // rebind: true reloads the activity's data, false leaves the screen unchanged.
                    await(_context as OrderStatusDetailsActivity)._orderStatusDetailViewModel.ReadyToDispatch(Item.MainOrderInfoId, (obj) =>
                    {
                        if (obj)
                            (_context as OrderStatusDetailsActivity).BindData();
                    });
                }
                else
                    _context.ShowAlert(LocalizationResources.ImportStock_ProductOutOfStock, "Ok");
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Called for each bind. It must run before any click handler, since it sets Item.
        /// Type-related views are set in both branches so a recycled holder does not keep a
        /// previous order's return layout. Button visibility is set only for "Delivered",
        /// "Dispatched" and "Confirmed"; other statuses leave it as earlier code set it.
        /// </summary>
        public void BindData(DealerOrderModel _item)
        {
            try
            {
                Item = _item;
                txtOrderDetailNumberValue.Text = Item.OrderNo;
                // An empty or null order type hides the whole type row and skips the return-order
                // views.
                if (!string.IsNullOrEmpty(Item.LocaleOrderType))
                {
                    lnrOrderDetailType.Visibility = ViewStates.Visible;
                    // Only the plain "Order" type goes through the OrderStatus_New format string,
                    // with the type text as its argument. Any other type is shown as it is.
                    if (Item.LocaleOrderType == "Order")
                        txtOrderDetailTypeValue.Text = string.Format(LocalizationResources.OrderStatus_New, Item.LocaleOrderType);
                    else
                        txtOrderDetailTypeValue.Text = Item.LocaleOrderType;
                    // "Return Order" shows the note, colors the type red and reveals the return
                    // item and quantity rows. Every other type hides them and uses the light
                    // primary color.
                    if (Item.LocaleOrderType == "Return Order")
                    {
                        txtNoteTitle.Visibility = ViewStates.Visible;
                        txtOrderDetailTypeValue.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.app_red)));
                        lnrOrderReturnItem.Visibility = ViewStates.Visible;
                        lnrOrderReturnQuantity.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        txtNoteTitle.Visibility = ViewStates.Gone;
                        txtOrderDetailTypeValue.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.colorPrimaryLight)));
                        lnrOrderReturnItem.Visibility = ViewStates.Gone;
                        lnrOrderReturnQuantity.Visibility = ViewStates.Gone;
                    }
                }
                else
                    lnrOrderDetailType.Visibility = ViewStates.Gone;
                // Payment mode is compared with the exact string "COD". For any other mode the
                // payment row is hidden and the type row gets a -2dp top padding.
                if (Item.PaymentMode == "COD")
                    lnrOrderDetailCOD.Visibility = ViewStates.Visible;
                else
                {
                    lnrOrderDetailCOD.Visibility = ViewStates.Gone;
                    lnrOrderDetailType.SetPadding(0, Utils.DpToPixels(-2), 0, 0);
                }
                // Formats the date with the shared Utility.DateFormat pattern, so the date looks
                // the same wherever that pattern is used.
                txtOrderDetailDateValue.Text = Item.OrderDate.ToString(Utility.DateFormat);
                txtOrderDetailNameValue.Text = Item.LocaleCustomerName;
                txtOrderReturnItemValue.Text = Item.LocaleReturnProductName;
                // The return quantity is always written, even for non-return orders, where its row
                // is hidden.
                txtOrderReturnQuantityValue.Text = Item.ReturnQuantity.ToString();
                // Joins address, village and zip code with ", ", so the values a, b and c are
                // shown as "a, b, c". Empty parts still keep their separator.
                txtOrderDetailAddressValue.Text = Item.LocaleShippingAddress + ", " + Item.LocaleShippingVillage + ", " + Item.ShippingZipCode;
                // Delivered orders get the same weights, margin and icon as the constructor's
                // isConfirmDelivery branch. Both action buttons are hidden because no further step
                // applies.
                if (Item.CurrentStatus == "Delivered")
                {
                    #region Visiblity
                    LinearLayout.LayoutParams param1 = (LinearLayout.LayoutParams)lnrOrderDetailsNumber.LayoutParameters;
                    param1.Height = ViewGroup.LayoutParams.WrapContent;
                    param1.Weight = .34f;
                    lnrOrderDetailsNumber.LayoutParameters = param1;

                    LinearLayout.LayoutParams param2 = (LinearLayout.LayoutParams)lnrOrderDetailsNumberValue.LayoutParameters;
                    param2.Height = ViewGroup.LayoutParams.WrapContent;
                    param2.Weight = .66f;
                    lnrOrderDetailsNumberValue.LayoutParameters = param2;
                    materialRippleLayout.Visibility = ViewStates.Gone;
                    materialRippleReadyforDispatch.Visibility = ViewStates.Gone;
                    LinearLayout.LayoutParams param = (LinearLayout.LayoutParams)txtOrderDetailAddressValue.LayoutParameters;
                    param.SetMargins(Utils.DpToPixels(8), 0, 0, 0);
                    txtOrderDetailAddressValue.LayoutParameters = param;
                    txtOrderDetailAddressIcon.Visibility = ViewStates.Visible;
                    // The 6dp top padding goes to the first row shown under the order number: the
                    // payment row for COD, otherwise the type row. If there is no type at all, it
                    // goes to the date row.
                    if (!string.IsNullOrEmpty(Item.LocaleOrderType))
                    {
                        if (Item.PaymentMode == "COD")
                            lnrOrderDetailCOD.SetPadding(0, Utils.DpToPixels(6), 0, 0);
                        else
                            lnrOrderDetailType.SetPadding(0, Utils.DpToPixels(6), 0, 0);
                    }
                    else
                        lnrOrderDetailDate.SetPadding(0, Utils.DpToPixels(6), 0, 0);
                    #endregion
                }
                else if (Item.CurrentStatus == "Dispatched")
                {
                    // Dispatched orders show only the confirm-delivery button and hide the map
                    // icon, so the address has no icon beside it.
                    materialRippleLayout.Visibility = ViewStates.Visible;
                    materialRippleReadyforDispatch.Visibility = ViewStates.Gone;
                    txtOrderDetailAddressIcon.Visibility = ViewStates.Gone;
                }
                else if (Item.CurrentStatus == "Confirmed")
                {
                    // Confirmed orders show only the ready-for-dispatch button, whose handler
                    // moves the order on through the view model.
                    materialRippleLayout.Visibility = ViewStates.Gone;
                    materialRippleReadyforDispatch.Visibility = ViewStates.Visible;
                    txtOrderDetailAddressIcon.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
