/*
 * Backs a RecyclerView with a list of DealerProductModel items: each row is inflated from
 * custom_my_initial_import_list_items and bound by ExportListViewHolder, and UpdateItem swaps in a
 * new list and redraws.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class ExportListAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        private Android.App.Activity _context;

        private List<DealerProductModel> _lstDealerProduct;

        public ExportListAdapter(Android.App.Activity context, List<DealerProductModel> lstDealerProduct)
        {
            try
            {
                _context = context;
                _lstDealerProduct = lstDealerProduct;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Reads the current list directly, so the list must be non-null whenever the RecyclerView
        /// asks for a count.
        /// </summary>
        public override int ItemCount => _lstDealerProduct.Count;

        //Fill the contents of the item and also handle clicks
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // A holder of another type makes the cast yield null; the BindData call then
                // throws, and the catch only logs it, leaving the row unbound.
                var viewHolder = holder as ExportListViewHolder;
                viewHolder.BindData(_lstDealerProduct[position]);
            }
            catch(Exception ex)
            {
                ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.custom_my_initial_import_list_items, parent, false);
            return new ExportListViewHolder(view, _context);
        }

        public void UpdateItem(List<DealerProductModel> lstDealerProduct)
        {
            try
            {
                _lstDealerProduct = lstDealerProduct;
                // Stores the new list reference rather than a copy, then forces every visible row
                // to be rebound against it.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }
}
