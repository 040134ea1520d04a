/*
 * Holds one confirmed-order row. The constructor finds the row's views once, sets their fixed
 * titles and fonts and hides the selection area. BindData then writes one order's number, amount,
 * date and buyer name each time the adapter binds the row. RecyclerView reuses holders, so
 * everything that varies per order is set in BindData and only fixed text is set in the
 * constructor.
 */
using System;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class CODOrderConfirmedListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private CODOrderConfirmedFragment _frag;
        /// <summary>
        /// The order last passed to BindData; it is replaced on every rebind of this recycled
        /// holder.
        /// </summary>
        private DealerCodOrderList Item;

        public LinearLayout lnrCodMain { get; set; }
        public LinearLayout lnrCodList { get; set; }
        public LinearLayout lnrCodOrderSelected { get; set; }
        public ImageView imgCodeSelect { get; set; }
        public LinearLayout lnrCodOrderNo { get; set; }
        public TextView txtCodOrderNoTitle { get; set; }
        public TextView txtCodOrderNoValue { get; set; }
        public TextView txtCodOrderAmountValue { get; set; }
        public LinearLayout lnrCodOrderDate { get; set; }
        public TextView txtCodOrderDateTitle { get; set; }
        public TextView txtCodOrderDateValue { get; set; }
        public LinearLayout lnrCodOrderName { get; set; }
        public TextView txtCodOrderNameTitle { get; set; }
        public TextView txtCodOrderNameValue { get; set; }

        /// <summary>
        /// If any lookup or setter throws, the exception is logged and the remaining setup steps
        /// are skipped, so later properties may stay unset.
        /// </summary>
        public CODOrderConfirmedListViewHolder(View view, Android.App.Activity context, CODOrderConfirmedFragment frag) : base(view)
        {
            try
            {
                // Locate the ViewHolder Class Row Layout Views
                _context = context;
                _frag = frag;

                lnrCodMain = view.FindViewById<LinearLayout>(Resource.Id.lnr_cod_main);
                lnrCodList = view.FindViewById<LinearLayout>(Resource.Id.lnr_cod_list);
                lnrCodOrderSelected = view.FindViewById<LinearLayout>(Resource.Id.lnr_cod_order_selected);
                imgCodeSelect = view.FindViewById<ImageView>(Resource.Id.img_code_select);
                lnrCodOrderNo = view.FindViewById<LinearLayout>(Resource.Id.lnr_cod_order_no);
                txtCodOrderNoTitle = view.FindViewById<TextView>(Resource.Id.txt_cod_order_no_title);
                txtCodOrderNoValue = view.FindViewById<TextView>(Resource.Id.txt_cod_order_no_value);
                txtCodOrderAmountValue = view.FindViewById<TextView>(Resource.Id.txt_cod_order_amount_value);
                lnrCodOrderDate = view.FindViewById<LinearLayout>(Resource.Id.lnr_cod_order_date);
                txtCodOrderDateTitle = view.FindViewById<TextView>(Resource.Id.txt_cod_order_date_title);
                txtCodOrderDateValue = view.FindViewById<TextView>(Resource.Id.txt_cod_order_date_value);
                lnrCodOrderName = view.FindViewById<LinearLayout>(Resource.Id.lnr_cod_order_name);
                txtCodOrderNameTitle = view.FindViewById<TextView>(Resource.Id.txt_cod_order_name_title);
                txtCodOrderNameValue = view.FindViewById<TextView>(Resource.Id.txt_cod_order_name_value);

                // Titles are set here rather than in BindData because they are the same for every
                // order.
                txtCodOrderNoTitle.Text = LocalizationResources.Global_OrderNumber;
                txtCodOrderDateTitle.Text = LocalizationResources.Global_ChallanDate;
                // Only the buyer-name title gets a trailing colon here; the order number and date
                // titles use the localized text unchanged.
                txtCodOrderNameTitle.Text = string.Format("{0}:", LocalizationResources.Global_BuyerName); ;

                txtCodOrderNoTitle.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                // The order number value uses the medium weight, while every other text in the row
                // uses the regular one.
                txtCodOrderNoValue.SetTypeface(_context.GetGothaProMedium(), TypefaceStyle.Normal);
                txtCodOrderAmountValue.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                txtCodOrderDateTitle.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                txtCodOrderDateValue.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                txtCodOrderNameTitle.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);
                txtCodOrderNameValue.SetTypeface(_context.GetGothaProRegular(), TypefaceStyle.Normal);

                // The selection area is hidden for every row, and BindData never shows it again.
                lnrCodOrderSelected.Visibility = Android.Views.ViewStates.Gone;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(DealerCodOrderList _item)
        {
            try
            {
                Item = _item;

                txtCodOrderNoValue.Text = Item.OrderNo;
                // Appends "/-" to the amount, so an amount of 1500 shows as "1500/-".
                txtCodOrderAmountValue.Text = string.Format("{0}/-", Item.OrderAmount.ToString());
                // Formats the date with the shared Utility.DateFormat pattern.
                txtCodOrderDateValue.Text = Item.OrderDate.ToString(Utility.DateFormat);
                txtCodOrderNameValue.Text = Item.LocaleCustomerName;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
