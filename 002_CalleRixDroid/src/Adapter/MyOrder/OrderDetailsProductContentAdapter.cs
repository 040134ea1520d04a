/*
 * Feeds a RecyclerView with one row per product content entry of an order. OnCreateViewHolder
 * inflates the row layout and wraps it in a ViewOrderDetailsProductContentListViewHolder.
 * OnBindViewHolder hands that holder the entry at the row's position. UpdateItem swaps in a whole
 * new list and asks the view to redraw every row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Order;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;


namespace CalleRix.Droid.Adapter.MyOrder
{
    public class OrderDetailsProductContentAdapter : RecyclerView.Adapter
    {
        #region Variable Declaration
        /// <summary>
        /// Activity handed to each holder this adapter creates.
        /// </summary>
        readonly Android.App.Activity _context;
        /// <summary>
        /// Replaced wholesale by UpdateItem; ItemCount reads it directly, so a null list throws as
        /// soon as the RecyclerView asks for the count.
        /// </summary>
        List<CalleRix.Models.Content> _lstProductContent;
        #endregion
        #region Constructor
        public OrderDetailsProductContentAdapter(Android.App.Activity context, List<CalleRix.Models.Content> lstProductContent)
        {
            try
            {
                _context = context;
                _lstProductContent = lstProductContent;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount => _lstProductContent.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // The as cast yields null for any other holder type; the resulting exception from
                // BindData is caught and logged, and the row stays unbound.
                ViewOrderDetailsProductContentListViewHolder viewHolder = holder as ViewOrderDetailsProductContentListViewHolder;
                viewHolder.BindData(_lstProductContent[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.listview_item_orderdetails_product_content, parent, false);
            return new ViewOrderDetailsProductContentListViewHolder(itemView, _context);
        }
        public void UpdateItem(List<CalleRix.Models.Content> lstProductContent)
        {
            try
            {
                _lstProductContent = lstProductContent;
                // A full-dataset notification, so every visible row is rebound and no per-item
                // animations run.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

    }
}
