/*
 * Feeds a RecyclerView with one row per CODTransactionItem, showing the item's transfer date and
 * its amount in rupees. The adapter keeps a reference to the caller's list and to the
 * LedgerReportFragment. OnCreateViewHolder inflates a row and builds a
 * CODTransactionLedgerReportListViewHolder, which looks up its text views once. OnBindViewHolder
 * then hands the item at each position to that holder's BindData. UpdateItem swaps in a new list
 * and redraws every row, so ItemCount reflects whichever list was supplied last.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class CODTransactionLedgerReportAdapter : RecyclerView.Adapter
    {
        Android.App.Activity _context;
        List<CODTransactionItem> _lstCodTransaction;
        LedgerReportFragment _frag;
        /// <summary>
        /// The list is held by reference, so later changes the caller makes to it appear in the
        /// rows after the next NotifyDataSetChanged.
        /// </summary>
        public CODTransactionLedgerReportAdapter(Android.App.Activity context, List< CODTransactionItem > lstCodTransaction,LedgerReportFragment frag)
        {
            try
            {
                _context = context;
                _lstCodTransaction = lstCodTransaction;
                _frag = frag;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        public override int ItemCount
        {
            get
            {
                return _lstCodTransaction.Count;

            }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // A holder of any other type makes the cast yield null, and the exception that
                // follows is caught and logged. That row stays unbound, but the list keeps
                // working.
                var viewHolder = holder as CODTransactionLedgerReportListViewHolder;
                viewHolder.BindData(_lstCodTransaction[position]);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var layoutInflater = LayoutInflater.From(parent.Context);
            // The row is inflated with attachToRoot set to false because RecyclerView adds each
            // row to the parent itself.
            var view = layoutInflater.Inflate(Resource.Layout.row_cod_transaction_ledger_report, parent, false);
            CODTransactionLedgerReportListViewHolder viewHolder = new CODTransactionLedgerReportListViewHolder(view, _context, _frag);
            return viewHolder;
        }


        /// <summary>
        /// Replaces the backing list and the fragment. NotifyDataSetChanged then makes every
        /// visible row rebind from the new list.
        /// </summary>
        public void UpdateItem(List<CODTransactionItem> lstCodTransaction, LedgerReportFragment frag)
        {
            try
            {
                _lstCodTransaction = lstCodTransaction;
                _frag = frag;
                NotifyDataSetChanged();
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }


    public class CODTransactionLedgerReportListViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;

        LedgerReportFragment _frag;
        CODTransactionItem Item;
        public LinearLayout lnrCodTransactionLedgerReport { get; set; }
        public TextView txtCodTransactionLedgerTransferDateValue { get; set; }
        public TextView txtCodTransactionLedgerAmountValue { get; set; }
        /// <summary>
        /// Resolves the row's views and applies the regular font once per holder. BindData runs
        /// each time the holder is reused for a new position, so it only has to set text.
        /// </summary>
        public CODTransactionLedgerReportListViewHolder(View view, Android.App.Activity context, LedgerReportFragment frag) : base(view)
        {
            try
            {
                _context = context;
                _frag = frag;

                lnrCodTransactionLedgerReport = view.FindViewById<LinearLayout>(Resource.Id.lnrCodTransactionLedgerReport);
                txtCodTransactionLedgerTransferDateValue = view.FindViewById<TextView>(Resource.Id.txtCodTransactionLedgerTransferDateValue);
                txtCodTransactionLedgerAmountValue = view.FindViewById<TextView>(Resource.Id.txtCodTransactionLedgerAmountValue);

                txtCodTransactionLedgerTransferDateValue.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
                txtCodTransactionLedgerAmountValue.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
        public void BindData(CODTransactionItem _item)
        {
            try
            {
                Item = _item;
                // An unset TransferDate shows as blank instead of as year 1. Besides the MinValue
                // check, the default ToString is compared with several fixed renderings of that
                // date, because its text depends on the current culture; a match on any of them
                // also leaves the field empty.
                if (Item.TransferDate == DateTime.MinValue
                    || Item.TransferDate.ToString().Equals("01-01-0001 00:00:00") 
                    || Item.TransferDate.ToString().Equals("01/01/0001 12:00:00 AM")
                    || Item.TransferDate.ToString().Equals("1/1/0001 00:00:00 AM")
                    || Item.TransferDate.ToString().Equals("1/1/0001 12:00:00 AM")
                    || Item.TransferDate.ToString().Equals("1-1-0001 12:00:00 AM")
                    || Item.TransferDate.ToString().Equals("1-1-0001 00:00:00 AM")
                    )
                {
                    txtCodTransactionLedgerTransferDateValue.Text = string.Empty;
                }
                else
                {
                    // Any other date is printed with the app-wide Helpers.Utility.DateFormat
                    // pattern.
                    txtCodTransactionLedgerTransferDateValue.Text = Item.TransferDate.ToString(Helpers.Utility.DateFormat);

                }
                // The rupee sign is prefixed to the amount's default text, so an amount of 250
                // shows as ₹250.
                txtCodTransactionLedgerAmountValue.Text = string.Format("₹{0}",Item.Amount.ToString());

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
