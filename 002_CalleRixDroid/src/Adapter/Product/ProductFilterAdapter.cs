/*
 * Lays out a filter list as a category header, one row per ProductModel in _lstCategory, and a
 * price row after the last category. GetItemViewType maps each position to one of the three row
 * types, and OnCreateViewHolder inflates the matching layout and holder. OnBindViewHolder turns
 * the position back into a list index for category rows. UpdateItem swaps the list and redraws
 * every row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Android.Views;
using Android.Support.V4.Content;
using Android.Graphics;
using Android.Content;
using Android.Content.Res;

namespace CalleRix.Droid.Adapter.Product
{
    public class ProductFilterAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;

        List<ProductModel> _lstCategory;

        public ProductFilterAdapter(Android.App.Activity context, List<ProductModel> lstCategory)
        {
            try
            {
                _context = context;
                _lstCategory = lstCategory;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }


        /// <summary>
        /// View type codes. ItemCount also adds ITEM_PRICE's value of 2 as the number of extra
        /// rows: the header and the price row.
        /// </summary>
        private static int View_Header = 0;
        private static int ITEM_CATEGORY = 1;
        private static int ITEM_PRICE = 2;
        

        public override int ItemCount
        {
            get
            {  
                   // Example: 3 categories give 5 rows, with the header at 0, categories at 1 to 3
                   // and the price row at 4.
                   return _lstCategory.Count + ITEM_PRICE;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var layoutType = GetItemViewType(position);

                if (layoutType == View_Header)
                {
                    var _viewHolder = holder as ProductFilterHeaderHolder;

                    _viewHolder.BindData();
                }
                else if (layoutType == ITEM_CATEGORY)
                {
                    var _viewHolder = holder as ProductFilterListHolder;

                    // Category rows are shifted by one for the header, so position 1 binds
                    // _lstCategory[0].
                    _viewHolder.BindData(_lstCategory[position - 1], position);
                }
                else if (layoutType == ITEM_PRICE)
                {
                    var _viewHolder = holder as ProductFilterFooterHolder;

                    // The price row is passed its own position, which GetItemViewType fixes at
                    // _lstCategory.Count + 1.
                    _viewHolder.BindData(position);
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
            {
                return View_Header;
            }
            else if (position == _lstCategory.Count + 1)
            {
                return ITEM_PRICE;
            }
            else
            {
                return ITEM_CATEGORY;
            }


        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == View_Header)
            {
                View itemView = LayoutInflater.From(parent.Context).
                             Inflate(Resource.Layout.ListItemProductFilterHeader, parent, false);

                return new ProductFilterHeaderHolder(itemView, _context);

            }
            else if (viewType == ITEM_CATEGORY)
            {
                View itemView = LayoutInflater.From(parent.Context).
                                        Inflate(Resource.Layout.ListItemProductFilterList, parent, false);

                return new ProductFilterListHolder(itemView, _context);
            }
            else if (viewType == ITEM_PRICE)
            {
                View itemView = LayoutInflater.From(parent.Context).
                                      Inflate(Resource.Layout.ListItemProductFilterFooter, parent, false);

                return new ProductFilterFooterHolder(itemView, _context);
            }


            return null;
        }



        public void UpdateItem(List<ProductModel> lstCategory)
        {
            try
            {
                this._lstCategory = lstCategory;
                NotifyDataSetChanged();

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Header row showing the localized category title in the medium font. The text is set once at
    /// construction, so BindData has nothing to set per position.
    /// </summary>
    public class ProductFilterHeaderHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        public TextView txtCategory { get; set; }


        public ProductFilterHeaderHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                txtCategory = view.FindViewById<TextView>(Resource.Id.txtCategory);

                txtCategory.Text = LocalizeStrings.LocalizationResources.Filter_Category;

                txtCategory.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData()
        {
            
        }
    }
}
