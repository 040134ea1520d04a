/*
 * Drives the RecyclerView list of content entries on the dispute form. Each row inflates the
 * AddProductContent layout into a ProductDisputeContentHolder and is bound to the Content at its
 * position. Before binding, the position is written into the Tag of the row's controls, so their
 * handlers can tell which entry they belong to. UpdateItem swaps the whole list and redraws every
 * row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.MyOrder
{
    public class ProductDisputeContentAadapter : RecyclerView.Adapter
    {
        //Global Variables
        private Android.App.Activity _context;

        /// <summary>
        /// Used by reference for the count and for binding; if it is null, ItemCount throws.
        /// </summary>
        List<Content> _productContentFiles;

        public ProductDisputeContentAadapter(Android.App.Activity context, List<Content> productContentFiles)
        {
            try
            {
                _context = context;
                _productContentFiles = productContentFiles;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount => _productContentFiles.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Tags are rewritten on every bind because recycled rows move between positions. If
            // the holder is not a ProductDisputeContentHolder, the as-cast yields null and the
            // exception is logged.
            try
            {
                (holder as ProductDisputeContentHolder).lnrAttachmentValue.Tag = position;
                (holder as ProductDisputeContentHolder).rltPlusNew.Tag = position;
                (holder as ProductDisputeContentHolder).rltMinusNew.Tag = position;
                (holder as ProductDisputeContentHolder).rltTypeValue.Tag = position;
                (holder as ProductDisputeContentHolder).edtDescriptionValue.Tag = position;

                (holder as ProductDisputeContentHolder).BindData(_productContentFiles[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView adds the row itself.
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.AddProductContent, parent, false);

            var viewHolder = new ProductDisputeContentHolder(itemView, _context);

            return viewHolder;
        }

        /// <summary>
        /// Replaces the list and refreshes every row; there is no per-item change notice.
        /// </summary>
        public void UpdateItem(List<Content> productContentFiles)
        {
            try
            {
                _productContentFiles = productContentFiles;
                this.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
