/*
 * Holds one row of the dealer ledger list for a DealerCodOrderItem, showing its delivered date,
 * rupee amount, order number, buyer name and due date. The constructor looks up every view once,
 * fills in the fixed localized labels and sets the regular font, so BindData only has to write
 * per-item values. BindData also toggles the due-date row and the amount colour. A reused holder
 * keeps whatever the previous item left behind, so both states are written on every bind.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Java.Lang;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class DealerLedgerReportListViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;

        LedgerReportFragment _frag;
        /// <summary>
        /// The item most recently bound; each BindData call replaces it.
        /// </summary>
        CalleRix.Models.DealerCodOrderItem Item;
        public RelativeLayout rltDealerLedgerReport { get; set; }
        public LinearLayout lnrDealerLedgerList { get; set; }
        public LinearLayout lnrDealerLedgerDeliveredDate { get; set; }
        public TextView txtDealerLedgerDeliveredDateTitle { get; set; }
        public TextView txtDealerLedgerDeliveredDateValue { get; set; }
        public TextView txtDealerLedgerAmountValue { get; set; }
        public LinearLayout lnrDealerLedgerOrderNumber { get; set; }
        public TextView txtDealerLedgerOrderNumberTitle { get; set; }
        public TextView txtDealerLedgerOrderNumberValue { get; set; }
        public LinearLayout lnrDealerLedgerBuyerName { get; set; }
        public TextView txtDealerLedgerBuyerNameTitle { get; set; }
        public TextView txtDealerLedgerBuyerNameValue { get; set; }
        public LinearLayout lnrDealerLedgerDueDate { get; set; }
        public TextView txtDealerLedgerDueDateTitle { get; set; }
        public TextView txtDealerLedgerDueDateValue { get; set; }
        /// <summary>
        /// If any view lookup returns null, the first use of that view throws and the rest of the
        /// setup is skipped. The exception is only logged and the holder is still created.
        /// </summary>
        public DealerLedgerReportListViewHolder(View view, Android.App.Activity context, LedgerReportFragment frag) : base(view)
        {
            try
            {
                _context = context;
                _frag = frag;
                rltDealerLedgerReport = view.FindViewById<RelativeLayout>(Resource.Id.rltDealerLedgerReport);
                lnrDealerLedgerList = view.FindViewById<LinearLayout>(Resource.Id.lnrDealerLedgerList);
                lnrDealerLedgerDeliveredDate = view.FindViewById<LinearLayout>(Resource.Id.lnrDealerLedgerDeliveredDate);
                txtDealerLedgerDeliveredDateTitle = view.FindViewById<TextView>(Resource.Id.txtDealerLedgerDeliveredDateTitle);
                txtDealerLedgerDeliveredDateValue = view.FindViewById<TextView>(Resource.Id.txtDealerLedgerDeliveredDateValue);
                txtDealerLedgerAmountValue = view.FindViewById<TextView>(Resource.Id.txtDealerLedgerAmountValue);
                lnrDealerLedgerOrderNumber = view.FindViewById<LinearLayout>(Resource.Id.lnrDealerLedgerOrderNumber);
                txtDealerLedgerOrderNumberTitle = view.FindViewById<TextView>(Resource.Id.txtDealerLedgerOrderNumberTitle);
                txtDealerLedgerOrderNumberValue = view.FindViewById<TextView>(Resource.Id.txtDealerLedgerOrderNumberValue);
                lnrDealerLedgerBuyerName = view.FindViewById<LinearLayout>(Resource.Id.lnrDealerLedgerBuyerName);
                txtDealerLedgerBuyerNameTitle = view.FindViewById<TextView>(Resource.Id.txtDealerLedgerBuyerNameTitle);
                txtDealerLedgerBuyerNameValue = view.FindViewById<TextView>(Resource.Id.txtDealerLedgerBuyerNameValue);
                lnrDealerLedgerDueDate = view.FindViewById<LinearLayout>(Resource.Id.lnrDealerLedgerDueDate);
                txtDealerLedgerDueDateTitle = view.FindViewById<TextView>(Resource.Id.txtDealerLedgerDueDateTitle);
                txtDealerLedgerDueDateValue = view.FindViewById<TextView>(Resource.Id.txtDealerLedgerDueDateValue);

                // Label texts come from the localization resources. The delivered-date, buyer-name
                // and due-date labels get a trailing colon here, while the order-number label is
                // used exactly as the resource provides it.
                txtDealerLedgerDeliveredDateTitle.Text = string.Format("{0}:",LocalizeStrings.LocalizationResources.Global_DeliveredDate);
                txtDealerLedgerOrderNumberTitle.Text = LocalizeStrings.LocalizationResources.Global_OrderNumber;
                txtDealerLedgerBuyerNameTitle.Text = string.Format("{0}:", LocalizeStrings.LocalizationResources.Global_BuyerName);
                txtDealerLedgerDueDateTitle.Text =string.Format("{0}:", LocalizeStrings.LocalizationResources.Global_DueDate); 


                // The same regular typeface is applied to every title and value text view, so all
                // text in the row matches.
                txtDealerLedgerDeliveredDateTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtDealerLedgerDeliveredDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtDealerLedgerAmountValue.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtDealerLedgerOrderNumberTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtDealerLedgerOrderNumberValue.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtDealerLedgerBuyerNameTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtDealerLedgerBuyerNameValue.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtDealerLedgerDueDateTitle.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtDealerLedgerDueDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// A null item makes the first property access throw. The exception is logged and the row
        /// keeps the previous item's contents.
        /// </summary>
        public void BindData(CalleRix.Models.DealerCodOrderItem _item)
        {
            try
            {
                Item = _item;
                // Here only an exact DateTime.MinValue counts as a missing delivered date and
                // shows as blank. Any other value is printed with Helpers.Utility.DateFormat.
                if (Item.DeliveredDate == DateTime.MinValue)

                {
                    txtDealerLedgerDeliveredDateValue.Text = string.Empty;
                }
                else
                {
                    txtDealerLedgerDeliveredDateValue.Text = Item.DeliveredDate.ToString(Helpers.Utility.DateFormat);

                }
                // The rupee sign is prefixed to the amount's default text, so 1200 becomes ₹1200.
                txtDealerLedgerAmountValue.Text = string.Format("₹{0}",Item.Amount.ToString());
                txtDealerLedgerOrderNumberValue.Text = Item.OrderNumber;
                txtDealerLedgerBuyerNameValue.Text = Item.LocaleBuyerName;

                // A missing due date is detected by MinValue and also by comparing the
                // culture-dependent default ToString with several fixed renderings of that date.
                // On a match the due-date row is hidden and the amount is drawn in the new_Error
                // colour. Otherwise the formatted date is shown and the amount returns to
                // new_TextBlack.
                if (Item.DueDate == DateTime.MinValue
                    || Item.DueDate.ToString().Equals("01-01-0001 00:00:00")
                    || Item.DueDate.ToString().Equals("01/01/0001 12:00:00 AM")
                    || Item.DueDate.ToString().Equals("1/1/0001 00:00:00 AM")
                    || Item.DueDate.ToString().Equals("1/1/0001 12:00:00 AM")
                    || Item.DueDate.ToString().Equals("1-1-0001 12:00:00 AM")
                    || Item.DueDate.ToString().Equals("1-1-0001 00:00:00 AM")
                    )
                {
                    // The text is cleared as well as the row hidden, so a reused holder never
                    // carries an older item's date.
                    txtDealerLedgerDueDateValue.Text = string.Empty;
                    lnrDealerLedgerDueDate.Visibility = ViewStates.Gone;
                    txtDealerLedgerAmountValue.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.new_Error)));
                }
                else
                {
                    txtDealerLedgerDueDateValue.Text = Item.DueDate.ToString(Helpers.Utility.DateFormat);
                    // Visibility and colour are set explicitly in this branch too. Without this, a
                    // holder reused after a row with no due date would stay hidden and keep the
                    // error colour.
                    lnrDealerLedgerDueDate.Visibility = ViewStates.Visible;
                    txtDealerLedgerAmountValue.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.new_TextBlack)));

                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
