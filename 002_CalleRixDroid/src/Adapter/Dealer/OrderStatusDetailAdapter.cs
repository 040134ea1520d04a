/*
 * Shows one dealer order's detail as a RecyclerView list: position 0 is a header row bound to the
 * whole order, and each later position is a product row bound to one OrderInfoModel. For product
 * rows, the matching DealerOrderProduct is found by ProductId. The activity, confirm-delivery flag
 * and cash-on-delivery text are passed to the header holder when it is created. UpdateItem swaps
 * in new data and redraws the whole list. Errors while binding or updating are logged and not
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Droid.Fragments.Dealer;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class OrderStatusDetailAdapter : RecyclerView.Adapter
    {
        Android.App.Activity _context; List<OrderInfoModel> _lstOrderInfoModels;
        DealerOrderModel _order;
        bool _isConfirmDelivery;
        string _cashOnDelivery;

        /// <summary>
        /// Row-type codes returned by GetItemViewType: 0 marks the single header row and 1 marks
        /// every product row.
        /// </summary>
        public static int View_Header = 0;
        public static int ITEM_PRODUCTITEM = 1;

        /// <summary>
        /// The value 1 of ITEM_PRODUCTITEM is reused here to count the header row, so 3 order lines
        /// give 4 rows.
        /// </summary>
        public override int ItemCount => _lstOrderInfoModels.Count + ITEM_PRODUCTITEM;

        public OrderStatusDetailAdapter(Android.App.Activity context, DealerOrderModel order, List<OrderInfoModel> lstOrderInfoModels, bool isConfirmDelivery, string cashOnDelivery)
        {
            try
            {
                _context = context;
                _order = order;
                _lstOrderInfoModels = lstOrderInfoModels;
                _isConfirmDelivery = isConfirmDelivery;
                _cashOnDelivery = cashOnDelivery;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Product rows are offset by one for the header, so position 2 binds
                // _lstOrderInfoModels[1]. Its product is the first DealerOrderProduct with the
                // same ProductId, or null when none matches.
                var itemViewType = GetItemViewType(position);
                if (itemViewType == View_Header)
                {
                    ((OrderStatusDetailHeaderHolder)holder).BindData(_order);
                }
                else if (itemViewType == ITEM_PRODUCTITEM)
                {
                    ((OrderStatusDetailListViewHolder)holder).BindData(_lstOrderInfoModels[position - 1], _order.DealerOrderProduct.Where(x => x.ProductId.Equals(_lstOrderInfoModels[position - 1].ProductId)).FirstOrDefault());
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public override int GetItemViewType(int position)
        {
            if (position == 0)
                return View_Header;
            else return ITEM_PRODUCTITEM;
        }

        /// <summary>
        /// A new holder gets the flag and text stored at the time it is created, so a header holder
        /// built before UpdateItem keeps the older values.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == View_Header)
            {
                View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.OrderStatusDetailHeader, parent, false);
                return new OrderStatusDetailHeaderHolder(view, _context, _isConfirmDelivery, _cashOnDelivery);
            }
            else if (viewType == ITEM_PRODUCTITEM)
            {
                View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.OrderStatusDetailListView, parent, false);
                return new OrderStatusDetailListViewHolder(view, _context);
            }
            // GetItemViewType returns only 0 or 1, so this null return is reached only if the two
            // static codes are changed to other values.
            return null;
        }

        public void UpdateItem(DealerOrderModel order, List<OrderInfoModel> lstOrderInfoModels, bool isConfirmDelivery, string cashOnDelivery)
        {
            try
            {
                _order = order;
                _lstOrderInfoModels = lstOrderInfoModels;
                _isConfirmDelivery = isConfirmDelivery;
                _cashOnDelivery = cashOnDelivery;
                // All rows, including the header, are redrawn because the order and the list are
                // both replaced.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
