/*
 * Drives the three-column category grid nested in the dashboard, with one CategoryHolder per
 * DashboardModel showing its name and icon. The icon is loaded from ImageUrl through
 * Utils.SetRemoteImage with a placeholder drawable, and the placeholder alone is shown when the
 * URL is null or empty. UpdateItem lets the owning holder swap in a new list without replacing the
 * adapter.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter
{
    public class DashboardCategoryGridAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        private List<DashboardModel> _lstCategory;

        public DashboardCategoryGridAdapter(Android.App.Activity context, List<DashboardModel> lstCategory)
        {
            try
            {
                _context = context;
                _lstCategory = lstCategory;
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        /// <summary>
        /// The list must be non-null; an empty list shows no cells.
        /// </summary>
        public override int ItemCount
        {
            get { return _lstCategory.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                ((CategoryHolder)holder).BindData(_lstCategory[position]);
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        /// <summary>
        /// There is only one layout, so viewType is not used.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_dashboard_category, parent, false);
            return new CategoryHolder(view, _context);
        }

        /// <summary>
        /// Also replaces the activity, so holders created after this call use the context passed
        /// here; every cell is then redrawn.
        /// </summary>
        public void UpdateItem(Android.App.Activity context, List<DashboardModel> lstCategory)
        {
            try
            {
                _context = context;
                _lstCategory = lstCategory;
                NotifyDataSetChanged();
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }
    }


    public class CategoryHolder : RecyclerView.ViewHolder
    {
        public TextView txtCategorieTitle { get; set; }
        public ImageView imgCategoriesIcon { get; set; }
        private Android.App.Activity _context;
        private DashboardModel Item;

        public CategoryHolder(View v, Android.App.Activity context) : base(v)
        {
            try
            {
                _context = context;
                imgCategoriesIcon = v.FindViewById<ImageView>(Resource.Id.imgCategoriesIcon);
                txtCategorieTitle = v.FindViewById<TextView>(Resource.Id.txtCategorieTitle);
                // The font is set once when the holder is built rather than on each bind, since a
                // recycled holder keeps it.
                txtCategorieTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }

        public void BindData(DashboardModel _item)
        {
            try
            {
                Item = _item;
                txtCategorieTitle.Text = Item.Name;
                // A null or empty URL skips the network load and sets the placeholder directly.
                // This also replaces any icon a recycled holder still shows from an earlier
                // category.
                if (!string.IsNullOrEmpty(Item.ImageUrl))
                {
                  Helper.Utils.SetRemoteImage(imgCategoriesIcon, Item.ImageUrl, false, true, ContextCompat.GetDrawable(_context, Resource.Drawable.placeholder), 0, 0, 2, 0);
                }
                else
                {
                    imgCategoriesIcon.SetImageResource(Resource.Drawable.placeholder);
                }

            }
            catch (Exception Ex)
            {
                Ex.LogException();
            }
        }
    }
}
