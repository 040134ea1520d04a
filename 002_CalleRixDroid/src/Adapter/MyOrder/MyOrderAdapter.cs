/*
 * Shows a scrolling list of orders and puts a loading row at the end when the last entry is a
 * placeholder whose OrderLineId is 0. GetItemViewType decides each row's kind. OnCreateViewHolder
 * inflates row_myorder or row_load for that kind, and OnBindViewHolder either fills an order row
 * or makes the loader visible. UpdateItem swaps in a new list and fragment, then redraws every
 * row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using CalleRix.Droid.Fragments.MyOrder;
using CalleRix.Helpers;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.MyOrder
{
    public class MyOrderAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        private List<OrderListModel> _lstMyOrder;
        private MyOrderFragment _myOrderFragment;

        public MyOrderAdapter(Android.App.Activity context, List<OrderListModel> lstMyOrder, MyOrderFragment myOrderFragment)
        {
            try
            {
                _context = context;
                _lstMyOrder = lstMyOrder;
                _myOrderFragment = myOrderFragment;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The count includes the placeholder entry, so the loader row counts as a position.
        /// </summary>
        public override int ItemCount => _lstMyOrder.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // The kind is worked out again from the position, so it matches the holder that
                // OnCreateViewHolder built for this position.
                var viewType = GetItemViewType(position);
                if (viewType == LAYOUT_LIST)
                {
                    (holder as Adapter.MyOrder.MyOrderListViewHolder).BindData(_lstMyOrder[position]);
                }
                else if (viewType == LAYOUT_LOADER)
                {
                    (holder as MyOrderListLoadViewHolder).lnrLoader.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private readonly static int LAYOUT_LOADER = 0;
        private readonly static int LAYOUT_LIST = 1;

        /// <summary>
        /// Only the last position can be a loader. For example, with five entries where entry 4 has
        /// OrderLineId 0, position 4 gives LAYOUT_LOADER and positions 0 to 3 give LAYOUT_LIST. An
        /// OrderLineId of 0 at any earlier position still gives a list row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == (_lstMyOrder.Count - 1)
                && _lstMyOrder[position].OrderLineId == 0)
            {
                return LAYOUT_LOADER;
            }
            return LAYOUT_LIST;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_myorder, parent, false);
                return new Adapter.MyOrder.MyOrderListViewHolder(itemView, _context, _myOrderFragment);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                var itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.row_load, parent, false);
                return new Adapter.MyOrder.MyOrderListLoadViewHolder(itemView, _context);
            }
            // GetItemViewType only ever returns 0 or 1, so this line is reached only for some
            // other view type.
            return null;
        }

        public void UpdateItem(List<OrderListModel> lstMyOrder, MyOrderFragment myOrderFragment)
        {
            try
            {
                _lstMyOrder = lstMyOrder;
                _myOrderFragment = myOrderFragment;
                // Redraws all rows at once, so the loader row's position is recalculated against
                // the new list length.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
