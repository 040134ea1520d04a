/*
 * Shows confirmed cash-on-delivery orders in a RecyclerView, with an optional loading footer as
 * the last row. GetItemViewType picks the row kind, OnCreateViewHolder inflates the matching
 * layout and holder, and OnBindViewHolder either fills an order row or makes the loader visible.
 * UpdateItem can later swap in a new list and fragment, and then redraws every row.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class CODOrderConfirmedAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        /// <summary>
        /// Holds the caller's list reference, not a copy, so changes the caller makes to that list
        /// appear after the next notify.
        /// </summary>
        private List<DealerCodOrderList> _lstDealerCodOrder;
        private CODOrderConfirmedFragment _frag;

        public CODOrderConfirmedAdapter(Android.App.Activity context, List<DealerCodOrderList> lstDealerCodOrder, CODOrderConfirmedFragment frag)
        {
            try
            {
                _context = context;
                _lstDealerCodOrder = lstDealerCodOrder;
                _frag = frag;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// View type ids returned by GetItemViewType and matched in OnCreateViewHolder and
        /// OnBindViewHolder, so the two values must stay distinct.
        /// </summary>
        static readonly int LAYOUT_LIST = 0;
        public static int LAYOUT_LOADER = 1;

        public override int ItemCount
        {
            get { return _lstDealerCodOrder.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                int ViewType = GetItemViewType(position);
                if (ViewType == LAYOUT_LIST)
                {
                    var item = _lstDealerCodOrder[position];
                    (holder as CODOrderConfirmedListViewHolder).BindData(item);
                }
                else if (ViewType == LAYOUT_LOADER)
                {
                    (holder as CODOrderConfirmedLoadViewHolder).lnrLoader.Visibility = Android.Views.ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Only the last position can be a loader, and only when its MainOrderInfoId is 0. For
        /// example, with five items and the fifth id 0, position 4 returns LAYOUT_LOADER and
        /// positions 0 to 3 are order rows. A zero id anywhere earlier is still drawn as an order
        /// row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == _lstDealerCodOrder.Count - 1 && _lstDealerCodOrder[position].MainOrderInfoId == 0)
            {
                return LAYOUT_LOADER;
            }
            else
            {
                return LAYOUT_LIST;
            }
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.cod_order_dialog_row, parent, false);

                return new CODOrderConfirmedListViewHolder(itemView, _context, _frag);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.footer_progress_loader, parent, false);

                return new CODOrderConfirmedLoadViewHolder(itemView, _context);
            }
            // Reached only for a view type other than the two above, which GetItemViewType never
            // returns.
            return null;
        }

        public void UpdateItem(List<DealerCodOrderList> lstDealerCodOrder, CODOrderConfirmedFragment frag)
        {
            try
            {
                _lstDealerCodOrder = lstDealerCodOrder;
                _frag = frag;

                // Redraws all rows, since the whole list may have been replaced.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
