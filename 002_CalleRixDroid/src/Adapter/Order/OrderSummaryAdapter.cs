/*
 * Shows an order summary as one list. A header row is bound to the billing address, then one
 * product row per cart item, then a footer bound to the first cart item. The header sits at
 * position 0, the items at 1 to N and the footer at N+1. The cart list and the address are
 * supplied from outside, and address updates redraw only the header row.
 */
using Android.App;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using CalleRix.ViewModels;
using System;
using System.Collections.Generic;
using System.Timers;

namespace CalleRix.Droid.Adapter.Order
{
    using Activity = Android.App.Activity;

    public class OrderSummaryAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// These are view type ids. LAYOUT_FOOTER's value of 2 also serves in ItemCount as the
        /// number of extra rows.
        /// </summary>
        private static int LAYOUT_HEADER = 0;
        private static int LAYOUT_CHILD = 1;
        private static int LAYOUT_FOOTER = 2;
        private List<CartModel> _lstOrdersummary;
        private Activity _activity;
        private AddressModel _address;
        public OrderSummaryAdapter(Activity activity, List<CartModel> lstOrdersummary)
        {
            try
            {
                _lstOrdersummary = lstOrdersummary;
                _activity = activity;


            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount
        {
            // Item count plus the header and footer rows. For example, 3 cart items give 5 rows:
            // header at 0, items at 1 to 3, footer at 4.
            get { return _lstOrdersummary.Count + LAYOUT_FOOTER; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {

                // Item rows read index position - 1, because the header takes position 0. For
                // example, position 1 binds item 0.
                int type = GetItemViewType(position);
                if (type == LAYOUT_HEADER)
                {
                    ((OrderHeaderViewHolder)holder).BindData(_address);
                }
                else if (type == LAYOUT_CHILD)
                {
                    ((OrderProductViewHolder)holder).BindData(_lstOrdersummary[position - 1]);
                }
                else if (type == LAYOUT_FOOTER)
                {
                    ((OrderFooterViewHolder)holder).BindData(_lstOrdersummary[0]);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        /// <summary>
        /// With N items, position N+1 is the footer, and everything between 0 and N+1 is a product
        /// row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == 0)
            {
                return LAYOUT_HEADER;
            }
            if (position == _lstOrdersummary.Count + 1)
            {
                return LAYOUT_FOOTER;
            }
            return LAYOUT_CHILD;
        }

        /// <summary>
        /// Rows are inflated against the parent without attaching them, so the layout parameters
        /// apply. Only the three types from GetItemViewType reach this method.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_HEADER)
            {
                var itemView = LayoutInflater.From(parent.Context).
                 Inflate(Resource.Layout.item_order_header, parent, false);
                return new OrderHeaderViewHolder(itemView, _activity);
            }
            else if (viewType == LAYOUT_CHILD)
            {
                var itemView = LayoutInflater.From(parent.Context).
                 Inflate(Resource.Layout.item_order_product, parent, false);
                return new OrderProductViewHolder(itemView, _activity);
            }
            else if (viewType == LAYOUT_FOOTER)
            {
                var itemView = LayoutInflater.From(parent.Context).
                 Inflate(Resource.Layout.item_order_footer, parent, false);
                return new OrderFooterViewHolder(itemView, _activity);
            }
            return null;
        }

        public void UpdateItem(Activity activity, List<CartModel> lstOrdersummary)
        {
            try
            {
                _lstOrdersummary = lstOrdersummary;
                _activity = activity;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// A null address keeps the previously stored one, but the header is redrawn either way.
        /// NotifyItemRangeChanged(0, 1) touches only position 0.
        /// </summary>
        public void UpdateBillingAddress(AddressModel address)
        {
            try
            {
                if (address != null)
                {
                    _address = address;
                }
                NotifyItemRangeChanged(0, 1);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Rebinds only the header row, using the address already stored.
        /// </summary>
        public void UpdateShippingAddress()
        {
            try
            {
                NotifyItemRangeChanged(0, 1);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

    }
}
