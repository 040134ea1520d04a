/*
 * Binds one summary row in a dealer's pending-order list and handles that row's three actions. The
 * constructor looks up the views, sets localized labels, fonts and button backgrounds, hides both
 * action buttons and wires the click handlers. BindData stores the order, fills the texts and
 * chooses which of the two action buttons to show from CurrentStatus. Confirm delivery opens a
 * confirmation dialog, and Ready for dispatch calls the fragment's view model. Both actions, when
 * they succeed, make the owning OrderStatusPendingFragment reload quietly. The arrow opens the
 * order's detail screen. A second holder type shows a tinted progress spinner for the loading row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Balysv.Materialripple;
using CalleRix.Droid.Activity.Dealer;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class OrderStatusPendingListViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        /// <summary>
        /// The owning list fragment, used for its view model and for BindData(APIGetType.Silent)
        /// reloads after an action.
        /// </summary>
        OrderStatusPendingFragment _frag;
        /// <summary>
        /// Set only by BindData and read by every click handler. A click before the first bind
        /// throws a NullReferenceException, which is caught and logged.
        /// </summary>
        DealerOrderModel Item;
        public LinearLayout rltOrderStatusMain { get; set; }
        public TextView txtOrderNumberTitle { get; set; }
        public TextView txtOrderNumberValue { get; set; }
        public MaterialRippleLayout materialRippleLayout { get; set; }
        public LinearLayout lnrConfirmDelivery { get; set; }
        public TextView txtConfirmDelivery { get; set; }
        public MaterialRippleLayout materialRippleReadyforDispatch { get; set; }
        public LinearLayout lnrReadyforDispatch { get; set; }
        public TextView txtReadyforDispatch { get; set; }
        public LinearLayout lnrOrderType { get; set; }
        public TextView txtOrderTypeTitle { get; set; }
        public TextView txtOrderTypeValue { get; set; }
        public LinearLayout lnrOrderCod { get; set; }
        public TextView txtOrderCodTitle { get; set; }
        public TextView txtOrderCodValue { get; set; }
        public LinearLayout lnrOrderDate { get; set; }
        public TextView txtOrderDateTitle { get; set; }
        public TextView txtOrderDateValue { get; set; }
        public TextView txtOrderNameTitle { get; set; }
        public TextView txtOrderNameValue { get; set; }
        public TextView txtOrderRegionTitle { get; set; }
        public TextView txtOrderRegionValue { get; set; }
        public ImageView imgIcon { get; set; }
        public LinearLayout lnrOrderReturnItem { get; set; }
        public TextView txtOrderReturnItemTitle { get; set; }
        public TextView txtOrderReturnItemValue { get; set; }
        public LinearLayout lnrOrderReturnQuantity { get; set; }
        public TextView txtOrderReturnQuantityTitle { get; set; }
        public TextView txtOrderReturnQuantityValue { get; set; }
        public LinearLayout lnrProductItem { get; set; }
        public TextView txtProductItemTitle { get; set; }
        public TextView txtProductItemValue { get; set; }
        public RelativeLayout rltNext { get; set; }
        public ImageView imgNext { get; set; }
        public OrderStatusPendingListViewHolder(View view, Android.App.Activity context, OrderStatusPendingFragment frag) : base(view)
        {
            try
            {
                _context = context;
                _frag = frag;

                rltOrderStatusMain = view.FindViewById<LinearLayout>(Resource.Id.rltOrderStatusMain);
                txtOrderNumberTitle = view.FindViewById<TextView>(Resource.Id.txtOrderNumberTitle);
                txtOrderNumberValue = view.FindViewById<TextView>(Resource.Id.txtOrderNumberValue);
                materialRippleLayout = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                lnrConfirmDelivery = view.FindViewById<LinearLayout>(Resource.Id.lnrConfirmDelivery);
                txtConfirmDelivery = view.FindViewById<TextView>(Resource.Id.txtConfirmDelivery);
                materialRippleReadyforDispatch = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleReadyforDispatch);
                lnrReadyforDispatch = view.FindViewById<LinearLayout>(Resource.Id.lnrReadyforDispatch);
                txtReadyforDispatch = view.FindViewById<TextView>(Resource.Id.txtReadyforDispatch);

                lnrOrderType = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderType);
                txtOrderTypeTitle = view.FindViewById<TextView>(Resource.Id.txtOrderTypeTitle);
                txtOrderTypeValue = view.FindViewById<TextView>(Resource.Id.txtOrderTypeValue);

                lnrOrderCod = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderCod);
                txtOrderCodTitle = view.FindViewById<TextView>(Resource.Id.txtOrderCodTitle);
                txtOrderCodValue = view.FindViewById<TextView>(Resource.Id.txtOrderCodValue);

                lnrOrderDate = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderDate);
                txtOrderDateTitle = view.FindViewById<TextView>(Resource.Id.txtOrderDateTitle);
                txtOrderDateValue = view.FindViewById<TextView>(Resource.Id.txtOrderDateValue);

                txtOrderNameTitle = view.FindViewById<TextView>(Resource.Id.txtOrderNameTitle);
                txtOrderNameValue = view.FindViewById<TextView>(Resource.Id.txtOrderNameValue);
                txtOrderRegionTitle = view.FindViewById<TextView>(Resource.Id.txtOrderRegionTitle);
                txtOrderRegionValue = view.FindViewById<TextView>(Resource.Id.txtOrderRegionValue);
                imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);                

                lnrOrderReturnItem = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderReturnItem);
                txtOrderReturnItemTitle = view.FindViewById<TextView>(Resource.Id.txtOrderReturnItemTitle);
                txtOrderReturnItemValue = view.FindViewById<TextView>(Resource.Id.txtOrderReturnItemValue);

                lnrOrderReturnQuantity = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderReturnQuantity);
                txtOrderReturnQuantityTitle = view.FindViewById<TextView>(Resource.Id.txtOrderReturnQuantityTitle);
                txtOrderReturnQuantityValue = view.FindViewById<TextView>(Resource.Id.txtOrderReturnQuantityValue);

                lnrProductItem = view.FindViewById<LinearLayout>(Resource.Id.lnrProductItem);
                txtProductItemTitle = view.FindViewById<TextView>(Resource.Id.txtProductItemTitle);
                txtProductItemValue = view.FindViewById<TextView>(Resource.Id.txtProductItemValue);

                rltNext = view.FindViewById<RelativeLayout>(Resource.Id.rltNext);
                imgNext = view.FindViewById<ImageView>(Resource.Id.imgNext);

                // Title labels are fixed for the holder's lifetime. The payment-mode value is
                // always the COD text because the row is only shown for COD orders.
                txtOrderNumberTitle.Text = LocalizationResources.Global_OrderNumber;
                txtConfirmDelivery.Text = LocalizationResources.Global_ConfirmDelivery;
                txtReadyforDispatch.Text = LocalizationResources.Global_OrderStatusReadyForDispatch;
                txtOrderTypeTitle.Text = LocalizationResources.Global_OrderType;
                txtOrderDateTitle.Text = LocalizationResources.Global_OrderDate;
                txtOrderCodTitle.Text = LocalizationResources.Global_PaymentMode;
                // Title-only labels are in place by this point; the next label sets the
                // payment-mode value, not a title.
                txtOrderCodValue.Text = LocalizationResources.Global_Cod;
                txtOrderNameTitle.Text = LocalizationResources.Global_Name;
                txtOrderRegionTitle.Text = LocalizationResources.Global_Region;
                // The return labels get a trailing colon added here, unlike the other titles.
                txtOrderReturnItemTitle.Text = $"{LocalizationResources.MyOrder_ReturnItem}:";
                txtOrderReturnQuantityTitle.Text = $"{LocalizationResources.OrderStatus_ReturnQuantity}:";
                txtProductItemTitle.Text = LocalizationResources.Global_OrderItem;

                txtOrderNumberTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderNumberValue.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtConfirmDelivery.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtReadyforDispatch.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderTypeTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderTypeValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDateTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderCodTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderCodValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderNameTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderNameValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderRegionTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderRegionValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderReturnItemTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderReturnItemValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderReturnQuantityTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderReturnQuantityValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtProductItemTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtProductItemValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // The rounded background for each action text is built from the top-nav colour
                // with a white stroke; the numbers are passed through to
                // DrawableUtils.CustomDrawable unchanged.
                txtConfirmDelivery.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Android.Graphics.Color.White, false);
                txtReadyforDispatch.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 5, 1, (int)Android.Graphics.Color.White, false);

                // Both action buttons start hidden; BindData shows at most one of them, depending
                // on CurrentStatus.
                materialRippleLayout.Visibility = ViewStates.Gone;
                materialRippleReadyforDispatch.Visibility = ViewStates.Gone;

                // Removing each handler before adding it keeps at most one subscription per event
                // for this holder.
                rltNext.Click -= ImgNext_Click;
                rltNext.Click += ImgNext_Click;

                materialRippleReadyforDispatch.Click -= MaterialRippleReadyforDispatch_Click;
                materialRippleReadyforDispatch.Click += MaterialRippleReadyforDispatch_Click;

                lnrConfirmDelivery.Click -= LnrConfirmDelivery_Click;
                lnrConfirmDelivery.Click += LnrConfirmDelivery_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        /// <summary>
        /// Opens the delivery confirmation dialog when the order can be confirmed, and otherwise
        /// shows the out-of-stock alert. The click comes from lnrConfirmDelivery, while BindData
        /// controls whether it is visible through materialRippleLayout.
        /// </summary>
        private void LnrConfirmDelivery_Click(object sender, EventArgs e)
        {
            try
            {
                if(Item.CanConfirm)
                {
                    // The activity must be a MainActivity; otherwise the cast throws and the
                    // exception is logged. The ?. only guards against a null context.
                    var ft = ((MainActivity)_context)?.SupportFragmentManager.BeginTransaction();
                    var prev = ((MainActivity)_context)?.SupportFragmentManager.FindFragmentByTag("dialog");
                    // Any fragment already tagged "dialog" is removed in the same transaction, so
                    // only one confirmation dialog is shown. The back stack entry lets Back
                    // dismiss it.
                    if (prev != null)
                        ft.Remove(prev);
                    ft.AddToBackStack(null);

                    Bundle bundle = new Bundle();
                    // The dialog reads the order identifiers under the keys "MainOrderInfoId" and
                    // "OrderInfoId", produced by nameof. The payment mode goes under
                    // "CashOnDelivery".
                    bundle.PutInt(nameof(Item.MainOrderInfoId), Item.MainOrderInfoId);
                    bundle.PutInt(nameof(Item.OrderInfoId), Item.OrderInfoId);
                    bundle.PutString("CashOnDelivery", Item.PaymentMode);
                    OrderRecivedConfirmationDialogFragment dialogFragment = OrderRecivedConfirmationDialogFragment.NewInstace(bundle);
                    dialogFragment.Show(ft, "dialog");
                    // When the dialog raises ReloadData, the pending list is refreshed through
                    // ReloadAPI. The handler is attached after Show, on the new dialog instance.
                    dialogFragment.ReloadData += ReloadAPI;
                }
                else
                {
                    // Orders that cannot be confirmed get the out-of-stock message instead of an
                    // action.
                    _context.ShowAlert(LocalizationResources.ImportStock_ProductOutOfStock, "Ok");
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Refreshes the owning fragment's list quietly, using the silent request type, after the
        /// confirmation dialog reports a change.
        /// </summary>
        private void ReloadAPI()
        {
            try
            {
                _frag.BindData(APIGetType.Silent);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Asks the view model to mark the main order ready for dispatch. The try block covers the
        /// awaited call, so a failure after the await is logged and not rethrown from this async
        /// void handler.
        /// </summary>
        private async void MaterialRippleReadyforDispatch_Click(object sender, EventArgs e)
        {
            try
            {
                if(Item.CanConfirm)
                {
                    // The callback reloads the list quietly only when it receives true; a false
                    // result leaves the list as it was.
                    await _frag.orderStatusViewModel.ReadyToDispatch(Item.MainOrderInfoId, obj => { if (obj) _frag.BindData(APIGetType.Silent); });
                }
                else
                {
                    _context.ShowAlert(LocalizationResources.ImportStock_ProductOutOfStock, "Ok");
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the detail screen for this row's order and passes both identifiers as intent
        /// extras.
        /// </summary>
        private void ImgNext_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_context, typeof(OrderStatusDetailsActivity));
                intent.PutExtra("OrderInfoId", Item.OrderInfoId);
                intent.PutExtra("MainOrderInfoId", Item.MainOrderInfoId);
                // ClearTop makes Android close any activities above an existing
                // OrderStatusDetailsActivity in the task and reuse it, instead of stacking another
                // copy.
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                // The enter animation runs after StartActivity, so it applies to the transition to
                // the detail screen.
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Called for each position the list displays. Because holders are recycled, every
        /// visibility this method sets must be set again on each bind.
        /// </summary>
        public void BindData(DealerOrderModel _item)
        {
            try
            {
                Item = _item;
                txtOrderNumberValue.Text = Item.OrderNo;

                // A null or empty LocaleOrderType skips this block, so the return rows and icon
                // keep whatever visibility the holder's previous bind left.
                if (!string.IsNullOrEmpty(Item.LocaleOrderType))
                {
                    // The comparisons use fixed English strings: "Return Order" shows the return
                    // details and its icon, "Gift Redeem" shows only the gift icon, and any other
                    // type hides all three.
                    if (Item.LocaleOrderType == "Return Order")
                    {
                        lnrOrderReturnItem.Visibility = ViewStates.Visible;
                        lnrOrderReturnQuantity.Visibility = ViewStates.Visible;
                        imgIcon.Visibility = ViewStates.Visible;
                        imgIcon.SetImageResource(Resource.Drawable.returnOrder);
                    }
                    else if (Item.LocaleOrderType == "Gift Redeem")
                    {
                        lnrOrderReturnItem.Visibility = ViewStates.Gone;
                        lnrOrderReturnQuantity.Visibility = ViewStates.Gone;
                        imgIcon.Visibility = ViewStates.Visible;
                        imgIcon.SetImageResource(Resource.Drawable.gift_box);
                    }
                    else
                    {
                        lnrOrderReturnItem.Visibility = ViewStates.Gone;
                        lnrOrderReturnQuantity.Visibility = ViewStates.Gone;
                        imgIcon.Visibility = ViewStates.Gone;
                    }
                }

                // Only the exact string "COD" shows the payment-mode row, whose value is the fixed
                // COD label set in the constructor.
                if (Item.PaymentMode == "COD")
                {
                    lnrOrderCod.Visibility = ViewStates.Visible;
                    // With the COD row visible, the date row gets a 10 dp top margin, converted to
                    // pixels by Utils.DpToPixels, so the two rows are spaced apart.
                    var param = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    param.SetMargins(0, Utils.DpToPixels(10), 0, 0);
                    lnrOrderDate.LayoutParameters = param;
                }
                else
                {
                    lnrOrderCod.Visibility = ViewStates.Gone;
                }
                // The order date is shown using the shared Utility.DateFormat pattern.
                txtOrderDateValue.Text = Item.OrderDate.ToString(Utility.DateFormat);
                txtOrderNameValue.Text = Item.LocaleCustomerName;
                txtOrderRegionValue.Text = Item.LocaleShippingVillage;
                // Return product name and quantity are filled for every order type, but they are
                // only visible for "Return Order".
                txtOrderReturnItemValue.Text = Item.LocaleReturnProductName;
                txtOrderReturnQuantityValue.Text = Item.ReturnQuantity.ToString();
                txtProductItemValue.Text = Item.ProductItem.ToString();

                // Status picks the action: "Dispatched" shows confirm delivery, "Confirmed" shows
                // ready for dispatch, and any other status hides both.
                if (Item.CurrentStatus == "Dispatched")
                {
                    materialRippleLayout.Visibility = ViewStates.Visible;
                    materialRippleReadyforDispatch.Visibility = ViewStates.Gone;
                }
                else if (Item.CurrentStatus == "Confirmed")
                {
                    materialRippleLayout.Visibility = ViewStates.Gone;
                    materialRippleReadyforDispatch.Visibility = ViewStates.Visible;
                }
                else
                {
                    materialRippleLayout.Visibility = ViewStates.Gone;
                    materialRippleReadyforDispatch.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
    /// <summary>
    /// Holder for the loading row, which shows only a circular progress bar.
    /// </summary>
    public class OrderStatusPendingLoadViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        public OrderStatusPendingLoadViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                // The spinner is tinted with the top-nav colour used for the action buttons.
                progressBarCircular.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
