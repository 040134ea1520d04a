/*
 * Feeds a RecyclerView with one ledger row for each dealer COD order item, in list order and with
 * no header. Each holder is built with the activity and the LedgerReportFragment, and UpdateItem
 * can replace both the list and the fragment before asking for a full redraw. Errors in the
 * constructor, binding and update are logged and swallowed.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using System.Collections.Generic;
using CalleRix.Models;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Droid.Fragments.Dealer;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class DealerLedgerReportAdapter : RecyclerView.Adapter
    {

        private Android.App.Activity _context;
        /// <summary>
        /// Held by reference, so ItemCount and binding read the caller's current list.
        /// </summary>
        List<DealerCodOrderItem> _lstDealerCodOrderItem;
        LedgerReportFragment _frag;

        public DealerLedgerReportAdapter(Android.App.Activity context, List<DealerCodOrderItem> lstDealerCodOrderItem, LedgerReportFragment frag)
        {
            try
            {
                _context = context;
                _lstDealerCodOrderItem = lstDealerCodOrderItem;
                _frag = frag;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount
        {
            // A null list throws here, because this getter has no try block.
            get { return _lstDealerCodOrderItem.Count ; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                ((DealerLedgerReportListViewHolder)holder).BindData(_lstDealerCodOrderItem[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View menuItemView = LayoutInflater.FromContext(parent.Context)
                           .Inflate(Resource.Layout.dealerLedgerRow, parent, false);

            // Every holder gets the fragment that is current when the holder is created.
            return new DealerLedgerReportListViewHolder(menuItemView, _context, _frag);
        }

        /// <summary>
        /// Holders that already exist keep the fragment they were built with. Only holders created
        /// after this call get the new one.
        /// </summary>
        public void UpdateItem(List<DealerCodOrderItem> lstDealerCodOrderItem, LedgerReportFragment frag)
        {
            try
            {
                _lstDealerCodOrderItem = lstDealerCodOrderItem;
                _frag = frag;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
