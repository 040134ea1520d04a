/*
 * Lists a dealer's pending orders in a RecyclerView, with an optional loading row at the end. The
 * last order counts as a loader placeholder when its MainOrderInfoId is 0. GetItemViewType makes
 * that choice, OnCreateViewHolder inflates either the order item layout or the inline progress
 * bar, and OnBindViewHolder either binds the order or shows the loader. UpdateItem swaps the list
 * and fragment and redraws.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Models;
using Newtonsoft.Json;
using Square.Picasso;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class OrderStatusPendingAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        private List<DealerOrderModel> _lstDealerOrderStatus;
        private OrderStatusPendingFragment _frag;
        /// <summary>
        /// View type codes: 0 for an order row, 1 for the loader row.
        /// </summary>
        private static readonly int LAYOUT_LIST = 0;
        public static int LAYOUT_LOADER = 1;

        public OrderStatusPendingAdapter(Android.App.Activity context, List<DealerOrderModel> lstDealerOrderStatus, OrderStatusPendingFragment frag)
        {
            try
            {
                _context = context;
                _lstDealerOrderStatus = lstDealerOrderStatus;
                _frag = frag;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The loader placeholder is an entry in the list, so it is counted and takes a row of its
        /// own.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return _lstDealerOrderStatus.Count;
            }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var type = GetItemViewType(position);

                if (type == LAYOUT_LIST)
                {
                    ((OrderStatusPendingListViewHolder)holder).BindData(_lstDealerOrderStatus[position]);
                }
                else if (type == LAYOUT_LOADER)
                {
                    ((OrderStatusPendingLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Only the last position can be the loader. Example: with 4 entries whose last has
        /// MainOrderInfoId 0, position 3 returns LAYOUT_LOADER, while an id of 0 at any earlier
        /// position still gives a list row; an empty list has no positions to ask about.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == (_lstDealerOrderStatus.Count - 1) && _lstDealerOrderStatus[position].MainOrderInfoId == 0)
                return LAYOUT_LOADER;
            else
                return LAYOUT_LIST;
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                View view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.orderstatuspendingitem, parent, false);
                // Order rows also receive the pending fragment that is current when the holder is
                // created.
                return new OrderStatusPendingListViewHolder(view, _context, _frag);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                View view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.inlineprogressbar, parent, false);
                return new OrderStatusPendingLoadViewHolder(view, _context);
            }
            return null;
        }

        public void UpdateItem(List<DealerOrderModel> lstDealerOrderStatus, OrderStatusPendingFragment frag)
        {
            try
            {
                // Both references are replaced before NotifyDataSetChanged so that the rebinding
                // pass reads the new list.
                _lstDealerOrderStatus = lstDealerOrderStatus;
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
