/*
 * Shows one order as a scrolling list made of a header row with the order number, one row per
 * ordered product, and a footer row. GetItemViewType maps each adapter position to one of three
 * view types, OnCreateViewHolder inflates the matching holder, and OnBindViewHolder binds it from
 * the shared order model. Product rows also receive the first order-info entry whose ProductId
 * matches. The footer holder is remembered when it is bound, so an invoice download can be
 * forwarded to it. UpdateItem swaps in new data and redraws every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using CalleRix.Models;
using Android.Support.V7.Widget;
using Android.Widget;
using CalleRix.LocalizeStrings;
using CalleRix.Droid.Helper;
using CalleRix.Droid.Fragments.MyOrder;
using Android.Content;
using Android.Views.InputMethods;

namespace CalleRix.Droid.Adapter.MyOrder
{
    public class OrderdetailsAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        private Android.App.Activity _context;

        /// <summary>
        /// The view-type values also serve as offsets in the arithmetic below: LAYOUT_LIST (1) is
        /// the one header row before the products, and LAYOUT_FOOTER (2) is the count of extra
        /// rows.
        /// </summary>
        private static readonly int LAYOUT_HEADER = 0;
        private static readonly int LAYOUT_LIST = 1;
        private static readonly int LAYOUT_FOOTER = 2;

        private OrderModel _OrderItem;
        private List<OrderInfoModel> _lstOrderInfoModels;
        /// <summary>
        /// Set each time the footer row is bound; it stays null until the footer has been bound at
        /// least once.
        /// </summary>
        private OrderdetailsFooterHolder footerholder;

        public OrderdetailsAdapter(Android.App.Activity context, OrderModel OrderItem, List<OrderInfoModel> lstOrderInfoModels)
        {
            try
            {
                _context = context;
                _OrderItem = OrderItem;
                _lstOrderInfoModels = lstOrderInfoModels;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount
        {
            get
            {
                // Products plus two extra rows. Example: 3 products give 5 rows, at positions 0 to
                // 4.
                return _OrderItem.OrderProductItem.Count + LAYOUT_FOOTER; //Header + _OrderItems.Count + Footer
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // The view type decides which holder cast is valid. A product row reads product
                // index position - 1 because row 0 is the header. Its order-info argument is null
                // when no entry has a matching ProductId.
                var viewType = GetItemViewType(position);

                if (viewType == LAYOUT_HEADER)
                {
                    ((OrderdetailsHeaderHolder)holder).BindData(_OrderItem);
                }
                else if (viewType == LAYOUT_FOOTER)
                {
                    // Kept so that DownloadIncoiceAdapter can reach the footer later.
                    footerholder = (OrderdetailsFooterHolder)holder;
                    ((OrderdetailsFooterHolder)holder).BindData(_OrderItem);
                }
                else if (viewType == LAYOUT_LIST)
                {
                    ((OrderdetailsListHolder)holder).BindData(_OrderItem.OrderProductItem[position - 1], _lstOrderInfoModels.Where(x => x.ProductId.Equals(_OrderItem.OrderProductItem[position - 1].ProductId)).FirstOrDefault());

                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int GetItemViewType(int position)
        {
            // Position 0 is the header, position Count + 1 is the footer one past the last
            // product, and everything between is a product. With 3 products: 0 is the header, 1 to
            // 3 are products and 4 is the footer.
            if (position == 0)
            {
                return LAYOUT_HEADER;
            }
            else if (position == _OrderItem.OrderProductItem.Count + LAYOUT_LIST)
            {
                return LAYOUT_FOOTER;
            }
            else
            {
                return LAYOUT_LIST;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_HEADER)
            {
                View view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.order_details_header_items, parent, false);
                return new OrderdetailsHeaderHolder(view, _context);
            }
            else if (viewType == LAYOUT_LIST)
            {
                View view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.order_details_list_items, parent, false);
                return new OrderdetailsListHolder(view, _context);
            }
            else if (viewType == LAYOUT_FOOTER)
            {
                var view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.order_details_footer_items, parent, false);
                return new OrderdetailsFooterHolder(view, _context);
            }

            // Reached only for a view type other than 0, 1 or 2, which GetItemViewType never
            // returns.
            return null;
        }

        public void UpdateItem(OrderModel OrderItem,List<OrderInfoModel> lstOrderInfoModels)
        {
            try
            {
                _OrderItem       = OrderItem;
                _lstOrderInfoModels = lstOrderInfoModels;
                // A full refresh, since both the row count and every row may change with the new
                // order.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void DownloadIncoiceAdapter()
        {
            try
            {
                // Does nothing until a footer row has been bound.
                if (footerholder != null)
                {
                    footerholder.DownloadInvoice();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }

    public class OrderdetailsHeaderHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        public TextView txtOrderId { get; set; }

        private OrderModel Item;
        private int position;

        public OrderdetailsHeaderHolder(View itemView, Android.App.Activity context) : base(itemView)
        {
            try
            {
                _context = context;

                txtOrderId = itemView.FindViewById<TextView>(Resource.Id.txtOrderId);

                // The font is set once per holder here, so BindData only has to change the text.
                txtOrderId.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(OrderModel _item)
        {
            try
            {
                Item = _item;

                // Shows the localized order-number label, a space, then the order's number.
                txtOrderId.Text       = string.Format("{0} {1}", LocalizationResources.Global_OrderNo, Item.OrderNo);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
