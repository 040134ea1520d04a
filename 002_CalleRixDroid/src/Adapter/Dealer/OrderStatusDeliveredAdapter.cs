/*
 * Shows a dealer's delivered orders in a RecyclerView, drawing a final placeholder entry whose
 * MainOrderInfoId is 0 as a loading spinner instead of an order row. The adapter chooses a row
 * type in GetItemViewType, builds the matching holder in OnCreateViewHolder and fills it in
 * OnBindViewHolder. UpdateItem swaps in a new list and fragment and redraws every row. Each
 * order-row holder sets labels, fonts, layout weights and fixed visibility once in its
 * constructor, then BindData rewrites the order-dependent text and visibility on every bind.
 * Tapping a row's next area opens OrderStatusDetailsActivity for that order, and the
 * confirm-delivery area opens a confirmation dialog whose ReloadData event calls BindData on the
 * current activity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Balysv.Materialripple;
using CalleRix.Droid.Activity.Dealer;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    /// <summary>
    /// Adapter for the delivered-orders list; the list it holds may carry one trailing placeholder
    /// item that is rendered as a loader row.
    /// </summary>
    public class OrderStatusDeliveredAdapter : RecyclerView.Adapter
    {
        #region Properties...
        /// <summary>
        /// View type codes shared by GetItemViewType, OnCreateViewHolder and OnBindViewHolder; they
        /// must stay distinct, since the holder cast in OnBindViewHolder relies on the type that
        /// built the holder.
        /// </summary>
        private static readonly int LAYOUT_LIST = 0;
        public static int LAYOUT_LOADER = 1;
        /// <summary>
        /// Activity passed on to every holder for fonts, images, dialogs and starting activities.
        /// </summary>
        Android.App.Activity _context;
        /// <summary>
        /// The list reference is stored as given, so ItemCount and binding read whatever that list
        /// contains, including the trailing loader placeholder.
        /// </summary>
        List<DealerOrderModel> _lstOrderStatus;
        /// <summary>
        /// Fragment passed into each new order-row holder.
        /// </summary>
        OrderStatusDeliveredFragment _frag;
        #endregion

        #region Constructor...
        /// <summary>
        /// Only stores references; no views are created until the RecyclerView asks for holders.
        /// </summary>
        public OrderStatusDeliveredAdapter(Android.App.Activity context, List<DealerOrderModel> lstOrderStatus, OrderStatusDeliveredFragment frag)
        {
            try
            {
                _context = context;
                _lstOrderStatus = lstOrderStatus;
                _frag = frag;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region OnBindViewHolder...
        /// <summary>
        /// The count includes the loader placeholder, so a list of 5 where the last item is a
        /// placeholder shows 4 orders plus 1 spinner.
        /// </summary>
        public override int ItemCount => _lstOrderStatus.Count;

        /// <summary>
        /// The view type is recomputed for this position so the cast matches the holder type that
        /// OnCreateViewHolder built for the same position. A loader row only gets its container
        /// made visible, and any exception is logged instead of being thrown.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var viewType = GetItemViewType(position);

                if (viewType == LAYOUT_LIST)
                {
                    ((OrderStatusDeliveredListViewHolder)holder).BindData(_lstOrderStatus[position]);
                }
                else if (viewType == LAYOUT_LOADER)
                {
                    ((OrderStatusDeliverdLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible; /*Loader*/
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Only the last position can be a loader, and only when that item's MainOrderInfoId is 0.
        /// For a list of 5 where item 4 has id 0, positions 0 to 3 are order rows and position 4 is
        /// the spinner. An id of 0 at any earlier position is still drawn as an order row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == (_lstOrderStatus.Count - 1) && _lstOrderStatus[position].MainOrderInfoId == 0)
            {
                return LAYOUT_LOADER;
            }

            return LAYOUT_LIST;
        }
        #endregion

        #region OnCreateViewHolder...

        /// <summary>
        /// Inflates with attachToRoot false because the RecyclerView attaches the view itself.
        /// Order rows use delivery_order_status_adapter and the loader uses the loading layout.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                var view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.delivery_order_status_adapter, parent, false); /*Layout*/
                return new OrderStatusDeliveredListViewHolder(view, _context, _frag);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                var view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.loading, parent, false); /*Loader*/
                return new OrderStatusDeliverdLoadViewHolder(view, _context);
            }

            // Reached only for a type other than 0 or 1, which GetItemViewType never returns.
            return null;
        }
        #endregion

        #region UpdateItems...
        /// <summary>
        /// Replaces the list and fragment, then redraws every row. Holders that already exist keep
        /// the fragment they were built with; only holders created later receive the new one.
        /// </summary>
        public void UpdateItem(List<DealerOrderModel> lstOrderStatus, OrderStatusDeliveredFragment frag)
        {
            try
            {
                _lstOrderStatus = lstOrderStatus;
                _frag = frag;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }

    /// <summary>
    /// Holder for one delivered order. It shows number, type, payment mode, date, customer name,
    /// region, return details and item count, and handles the row's two click targets.
    /// </summary>
    public class OrderStatusDeliveredListViewHolder : RecyclerView.ViewHolder
    {
        #region Properties...
        Android.App.Activity _context;
        OrderStatusDeliveredFragment _frag;
        /// <summary>
        /// The order last bound by BindData. Because rows are recycled, the click handlers act on
        /// whichever order this row currently shows.
        /// </summary>
        DealerOrderModel Item;
        public LinearLayout rltOrderStatusMain { get; set; }
        public LinearLayout lnrOrderNumberTitle { get; set; }
        public TextView txtOrderNumberTitle { get; set; }
        public LinearLayout lnrOrderNumberValue { get; set; }
        public TextView txtOrderNumberValue { get; set; }
        public MaterialRippleLayout materialRippleLayout { get; set; }
        public LinearLayout lnrConfirmDelivery { get; set; }
        public MaterialRippleLayout materialRippleReadyforDispatch { get; set; }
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
        #endregion

        #region Constructor...
        /// <summary>
        /// Runs once per holder: looks up views, sets static labels, weights, hidden views and
        /// fonts, and wires click handlers. Any failure, such as a missing view id that leaves a
        /// null field, is caught and logged, so the holder can end up partly set up.
        /// </summary>
        public OrderStatusDeliveredListViewHolder(View view, Android.App.Activity context, OrderStatusDeliveredFragment frag) : base(view)
        {
            try
            {
                _context = context;
                _frag = frag;

                //Id..
                rltOrderStatusMain = view.FindViewById<LinearLayout>(Resource.Id.rltOrderStatusMain);
                lnrOrderNumberTitle = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderNumberTitle);
                txtOrderNumberTitle = view.FindViewById<TextView>(Resource.Id.txtOrderNumberTitle);
                lnrOrderNumberValue = view.FindViewById<LinearLayout>(Resource.Id.lnrOrderNumberValue);
                txtOrderNumberValue = view.FindViewById<TextView>(Resource.Id.txtOrderNumberValue);
                materialRippleLayout = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                lnrConfirmDelivery = view.FindViewById<LinearLayout>(Resource.Id.lnrConfirmDelivery);
                materialRippleReadyforDispatch = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleReadyforDispatch);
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

                //Label..
                txtOrderNumberTitle.Text = LocalizationResources.Global_OrderNumber;
                txtOrderTypeTitle.Text = LocalizationResources.Global_OrderType;
                txtOrderCodTitle.Text = LocalizationResources.Global_PaymentMode;
                // The payment value is fixed to the COD label here, because BindData only shows
                // this row when PaymentMode is "COD".
                txtOrderCodValue.Text = LocalizationResources.Global_Cod;
                txtOrderDateTitle.Text = LocalizationResources.Global_OrderDate;
                txtOrderNameTitle.Text = LocalizationResources.Global_Name;
                txtOrderRegionTitle.Text = LocalizationResources.Global_Region;
                txtOrderReturnItemTitle.Text = $"{LocalizationResources.MyOrder_ReturnItem}:";
                txtOrderReturnQuantityTitle.Text = $"{LocalizationResources.OrderStatus_ReturnQuantity}:";
                txtProductItemTitle.Text = LocalizationResources.Global_OrderItem;

                //Linear Item Height & Width...
                LinearLayout.LayoutParams Params = (LinearLayout.LayoutParams)lnrOrderNumberTitle.LayoutParameters;
                Params.Height = WindowManagerLayoutParams.WrapContent;
                Params.Weight = 0.34f;
                lnrOrderNumberTitle.LayoutParameters = Params;
                LinearLayout.LayoutParams TempParams = (LinearLayout.LayoutParams)lnrOrderNumberValue.LayoutParameters;
                TempParams.Height = WindowManagerLayoutParams.WrapContent;
                TempParams.Weight = 0.66f;
                lnrOrderNumberValue.LayoutParameters = TempParams;

                //Gone..
                materialRippleLayout.Visibility = ViewStates.Gone;
                materialRippleReadyforDispatch.Visibility = ViewStates.Gone;

                //Font Style...
                txtOrderNumberTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderNumberValue.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtOrderTypeTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderTypeValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderCodTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderCodValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDateTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOrderDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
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

                //Click events...
                rltNext.Click -= ImgNext_Click;
                rltNext.Click += ImgNext_Click;

                lnrConfirmDelivery.Click -= LnrConfirmDelivery_Click;
                lnrConfirmDelivery.Click += LnrConfirmDelivery_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the delivery confirmation dialog for the bound order. _context is cast with "as",
        /// so if the activity is not an OrderStatusDetailsActivity the result is null and the
        /// access throws, which is caught and logged.
        /// </summary>
        private void LnrConfirmDelivery_Click(object sender, EventArgs e)
        {
            try
            {
                Android.Support.V4.App.FragmentTransaction ft = (_context as OrderStatusDetailsActivity).SupportFragmentManager.BeginTransaction();
                Android.Support.V4.App.Fragment prev = (_context as OrderStatusDetailsActivity).SupportFragmentManager.FindFragmentByTag("dialog");
                // Any fragment already tagged "dialog" is removed in the same transaction, so only
                // one confirmation dialog is shown.
                if (prev != null)
                {
                    ft.Remove(prev);
                }
                // Adding the transaction to the back stack lets Back dismiss the dialog and
                // restore the removed one, if any.
                ft.AddToBackStack(null);

                Bundle dict = new Bundle();
                // The dialog receives the main order id under the key "OrderId", not the sub-order
                // id.
                dict.PutInt("OrderId", Item.MainOrderInfoId);
                OrderRecivedConfirmationDialogFragment dialogFragment = OrderRecivedConfirmationDialogFragment.NewInstace(dict);

                dialogFragment.Show(ft, "dialog");
                // When the dialog raises ReloadData, ReloadAPI refreshes the current activity. A
                // new subscription is added on each click, each to a newly created dialog.
                dialogFragment.ReloadData += ReloadAPI;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Refreshes the current activity's data by calling its BindData. There is no try/catch
        /// here, so an exception propagates to whoever raised ReloadData.
        /// </summary>
        private void ReloadAPI()
        {
            (_context as OrderStatusDetailsActivity).BindData();
        }

        /// <summary>
        /// Opens OrderStatusDetailsActivity for the bound order, passing both order ids, a
        /// ConfirmDelivery flag that is always true from this list, and the raw PaymentMode string
        /// under "CashOnDelivery".
        /// </summary>
        private void ImgNext_Click(object sender, EventArgs e)
        {
            try
            {
                Intent OrderDetailsIntent = new Intent(_context, typeof(OrderStatusDetailsActivity));
                OrderDetailsIntent.PutExtra("OrderInfoId", Item.OrderInfoId);
                OrderDetailsIntent.PutExtra("MainOrderInfoId", Item.MainOrderInfoId);
                // With ClearTop, an existing OrderStatusDetailsActivity in the task is brought
                // forward and the activities above it are closed, instead of a second copy being
                // stacked.
                OrderDetailsIntent.AddFlags(ActivityFlags.ClearTop);
                OrderDetailsIntent.PutExtra("ConfirmDelivery", true);
                OrderDetailsIntent.PutExtra("CashOnDelivery", Item.PaymentMode);
                _context.StartActivity(OrderDetailsIntent);
                // Runs the shared enter transition after the activity is started.
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Method...
        /// <summary>
        /// Fills the recycled row with one order, so the visibility and margin of every optional
        /// section are set in each branch. Exceptions are logged, which can leave the row partly
        /// updated.
        /// </summary>
        public void BindData(DealerOrderModel _item)
        {
            try
            {
                Item = _item;
                txtOrderNumberValue.Text = Item.OrderNo;

                //Order Type wise Image and Return Order/Item/Quantity...
                if (!string.IsNullOrEmpty(Item.LocaleOrderType))
                {
                    // Exact, case-sensitive matches. "Return Order" shows both return rows and the
                    // return icon, "Gift Redeem" shows only the gift icon, and any other type
                    // hides all three.
                    if (Item.LocaleOrderType == "Return Order")
                    {
                        lnrOrderReturnItem.Visibility = ViewStates.Visible;
                        lnrOrderReturnQuantity.Visibility = ViewStates.Visible;
                        imgIcon.Visibility = ViewStates.Visible;
                        imgIcon.SetImageResource(Resource.Drawable.return_order_list_icon);
                    }
                    else if (Item.LocaleOrderType == "Gift Redeem")
                    {
                        lnrOrderReturnItem.Visibility = ViewStates.Gone;
                        lnrOrderReturnQuantity.Visibility = ViewStates.Gone;
                        imgIcon.Visibility = ViewStates.Visible;
                        imgIcon.SetImageResource(Resource.Drawable.dealer_order_gift_redeem_icon);
                    }
                    else
                    {
                        lnrOrderReturnItem.Visibility = ViewStates.Gone;
                        lnrOrderReturnQuantity.Visibility = ViewStates.Gone;
                        imgIcon.Visibility = ViewStates.Gone;
                    }
                }

                //Payment Mode
                if (Item.PaymentMode == "COD")
                {
                    lnrOrderCod.Visibility = ViewStates.Visible;

                    //Layout Margin...
                    LinearLayout.LayoutParams TempParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    TempParams.SetMargins(0, 10.DpToPixels(), 0, 0);
                    lnrOrderCod.LayoutParameters = TempParams;
                    LinearLayout.LayoutParams TempParams1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    TempParams1.SetMargins(0, 10.DpToPixels(), 0, 0);
                    lnrOrderDate.LayoutParameters = TempParams1;
                }
                else
                {
                    lnrOrderCod.Visibility = ViewStates.Gone;

                    //Layout Margin...
                    LinearLayout.LayoutParams TempParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    TempParams.SetMargins(0, 10.DpToPixels(), 0, 0);
                    lnrOrderDate.LayoutParameters = TempParams;
                }

                // The return item and quantity texts are filled even when their rows are hidden.
                // ReturnQuantity and ProductItem are shown as their plain ToString output.
                txtOrderDateValue.Text = Item.OrderDate.ToString(Utility.DateFormat);
                txtOrderNameValue.Text = Item.LocaleCustomerName;
                txtOrderRegionValue.Text = Item.LocaleShippingVillage;
                txtOrderReturnItemValue.Text = Item.LocaleReturnProductName;
                txtOrderReturnQuantityValue.Text = Item.ReturnQuantity.ToString();
                txtProductItemValue.Text = Item.ProductItem.ToString();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }

    /// <summary>
    /// Holder for the trailing spinner row. It keeps the activity reference, and the adapter makes
    /// its container visible on each bind.
    /// </summary>
    public class OrderStatusDeliverdLoadViewHolder : RecyclerView.ViewHolder
    {
        #region Properties...
        Android.App.Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }
        #endregion

        #region Constructor...

        public OrderStatusDeliverdLoadViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                //Id...
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                // Tints the indeterminate spinner with the app's top navigation background color
                // so it matches the header.
                progressBarCircular.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(Helper.Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion
    }
}
