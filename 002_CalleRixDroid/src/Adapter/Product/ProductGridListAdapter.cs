/*
 * Lays out a product grid in a RecyclerView with a single cell type, one cell per product in the
 * list. Each holder styles its text once when created, choosing smaller sizes on screens narrower
 * than 720 pixels. BindData then fills the image, video marker, name, category, price and discount
 * from the product. Tapping a cell opens ProductDetailsActivity for the product last bound to that
 * holder. UpdateItem replaces the list and redraws all cells.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Product;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Product
{
    public class ProductGridListAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        private List<ProductModel> _lstProduct;

        public ProductGridListAdapter(Android.App.Activity context, List<ProductModel> lstProduct)
        {
            try
            {
                _context = context;
                _lstProduct = lstProduct;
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
                return _lstProduct.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                ((ProductGridListViewHolder)holder).BindData(_lstProduct[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // viewType is ignored because every cell uses the same layout.
            View View = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.product_gridlist_items, parent, false);

            return new ProductGridListViewHolder(View, _context);
        }

        public void UpdateItem(List<ProductModel> lstProduct)
        {
            try
            {
                _lstProduct = lstProduct;

                // A full refresh, since the list itself is replaced.
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    public class ProductGridListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        /// <summary>
        /// Set by BindData and read by the click handler, so a tap acts on the product this holder
        /// currently shows.
        /// </summary>
        private ProductModel Item;

        public CardView lnrProductGrid { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
        public ImageView imgProduct { get; set; }
        public ImageView imgVideo { get; set; }
        public TextView txtProductName { get; set; }
        public TextView txtCategoryName { get; set; }
        public TextView txtOldPrice { get; set; }
        public TextView txtNewPrice { get; set; }
        public TextView txtPercentageOff { get; set; }

        public ProductGridListViewHolder(View itemView, Android.App.Activity context) : base(itemView)
        {
            try
            {
                _context = context;

                lnrProductGrid = itemView.FindViewById<CardView>(Resource.Id.lnrProductGrid);
                materialRippleLayout = itemView.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                imgProduct = itemView.FindViewById<ImageView>(Resource.Id.imgProduct);
                imgVideo = itemView.FindViewById<ImageView>(Resource.Id.imgVideo);
                txtProductName = itemView.FindViewById<TextView>(Resource.Id.txtProductName);
                txtCategoryName = itemView.FindViewById<TextView>(Resource.Id.txtCategoryName);
                txtOldPrice = itemView.FindViewById<TextView>(Resource.Id.txtOldPrice);
                txtNewPrice = itemView.FindViewById<TextView>(Resource.Id.txtNewPrice);
                txtPercentageOff = itemView.FindViewById<TextView>(Resource.Id.txtPercentageOff);

                txtProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtOldPrice.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtNewPrice.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtPercentageOff.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // The tap target is the ripple layout, not the card; detaching and then attaching
                // keeps one handler.
                materialRippleLayout.Click -= LnrProductGrid_Click;
                materialRippleLayout.Click += LnrProductGrid_Click;

                var displayMetrics = _context.Resources.DisplayMetrics;
                // Width is in raw pixels, not dp, so the cutoff depends on screen resolution. A
                // 720 px wide screen takes the larger sizes (15, 13, 13, 10, 10 sp), while a 719
                // px screen takes the smaller ones (13, 11, 11, 8, 8 sp).
                var width = displayMetrics.WidthPixels;

                if (width < 720)
                {
                    txtProductName.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                    txtCategoryName.SetTextSize(Android.Util.ComplexUnitType.Sp, 11);
                    txtNewPrice.SetTextSize(Android.Util.ComplexUnitType.Sp, 11);
                    txtOldPrice.SetTextSize(Android.Util.ComplexUnitType.Sp, 8);
                    txtPercentageOff.SetTextSize(Android.Util.ComplexUnitType.Sp, 8);
                }
                else
                {
                    txtProductName.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
                    txtCategoryName.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                    txtNewPrice.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
                    txtOldPrice.SetTextSize(Android.Util.ComplexUnitType.Sp, 10);
                    txtPercentageOff.SetTextSize(Android.Util.ComplexUnitType.Sp, 10);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void LnrProductGrid_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_context, typeof(ProductDetailsActivity));
                // The product Id travels as the ProductId extra. ClearTop clears the activities
                // above an existing ProductDetailsActivity in the task instead of stacking on top
                // of them.
                intent.PutExtra("ProductId", Item.Id);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                CalleRix.Droid.Helper.Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(ProductModel _item)
        {
            try
            {
                Item = _item;

                // When FileUrl is set, the image view is fixed at 150 by 120 dp and the picture is
                // fetched from ImageUrl at that pixel size, with the default image as placeholder.
                // Otherwise the default image is shown directly.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    // The cast requires the image's parent to be a RelativeLayout; otherwise it
                    // throws and the rest of the bind is skipped and logged.
                    RelativeLayout.LayoutParams localLayoutParams = (RelativeLayout.LayoutParams)imgProduct.LayoutParameters;
                    localLayoutParams.Height = Utils.DpToPixels(120);
                    localLayoutParams.Width = Utils.DpToPixels(150);
                    imgProduct.LayoutParameters = localLayoutParams;
                    Utils.SetRemoteImage(imgProduct, Utility.GetResizeImageURL(Item.ImageUrl, localLayoutParams.Width, localLayoutParams.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.icon_default_image), 0, 0, 3, 0, null);
                }
                else
                {
                    imgProduct.SetImageResource(Resource.Drawable.icon_default_image);
                }

                // The video icon only signals that a VideoUrl is present.
                if (!string.IsNullOrEmpty(Item.VideoUrl))
                {
                    imgVideo.Visibility = ViewStates.Visible;
                }
                else
                {
                    imgVideo.Visibility = ViewStates.Gone;
                }

                txtProductName.Text = Item.LocaleName;
                txtCategoryName.Text = Item.LocaleCategoryName;
                // Prices are formatted through the localized Global_Desc pattern, with the price
                // as its single argument.
                txtNewPrice.Text = string.Format(LocalizationResources.Global_Desc, Item.Price);

                // Only the exact string "0" hides the discount. Any other text, such as "0.0",
                // shows the struck-through actual price and the percentage.
                if (Item.DiscountInPerc != "0")
                {
                    txtOldPrice.Visibility = ViewStates.Visible;
                    txtPercentageOff.Visibility = ViewStates.Visible;

                    txtOldPrice.Text = string.Format(LocalizationResources.Global_Desc, Item.ActualPrice);
                    // Assigning replaces all paint flags on this view with strike-through alone.
                    txtOldPrice.PaintFlags = Android.Graphics.PaintFlags.StrikeThruText;
                    txtPercentageOff.Text = $"{Item.DiscountInPerc}% off";
                }
                else
                {
                    // Both are hidden so that a recycled cell keeps no discount from a previous
                    // product.
                    txtOldPrice.Visibility = ViewStates.Gone;
                    txtPercentageOff.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
