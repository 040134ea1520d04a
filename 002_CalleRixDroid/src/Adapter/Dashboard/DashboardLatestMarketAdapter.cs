/*
 * Shows up to two market products as tappable RecyclerView rows. The adapter keeps the product
 * list and the activity, inflates a row for each new holder, and passes each position's product to
 * BindData, which sets the image, name and price range. The holder remembers the bound product so
 * a tap can open the market price details screen for it. UpdateItem replaces the list and redraws.
 * Most steps catch exceptions and hand them to LogException.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;

using Com.Balysv.Materialripple;
using CalleRix.Droid.Activity.MarketPrice;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Android.Support.V7.Widget;

namespace CalleRix.Droid.Adapter.Dashboard
{
    public class DashboardLatestMarketAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _activity;
        private List<MarketProduct> _lstMarketProduct;

        public DashboardLatestMarketAdapter(Android.App.Activity activity, List<MarketProduct> lstMarketProduct)
        {
            try
            {
                _activity = activity;
                _lstMarketProduct = lstMarketProduct;
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardLatestMarketAdapter.cs", ".ctor", 31);
            }
        }

        /// <summary>
        /// Shows at most the first two products: 3 products give 2 rows, 2 give 2, and none gives
        /// 0. The list must be set, since Count is read with no null check.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (_lstMarketProduct.Count <= 2)
                    return _lstMarketProduct.Count;


                return 2;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // A holder of another type casts to null, so BindData throws and the catch handles
                // it.
                var viewholder = holder as DashboardLatestMarketViewHolder;
                viewholder.BindData(_lstMarketProduct[position]);
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardLatestMarketAdapter.cs", "OnBindViewHolder", 44);
            }
        }

        /// <summary>
        /// Inflates without attaching to the parent, since RecyclerView adds the row, and passes
        /// the activity to the holder.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.adapter_dashboard_latest_market_item, parent, false);
            return new DashboardLatestMarketViewHolder(view, _activity);
        }

        /// <summary>
        /// Swaps the list reference and redraws all rows; the two-row cap still applies.
        /// </summary>
        public void UpdateItem(List<MarketProduct> lstMarketProduct)
        {
            try
            {
                _lstMarketProduct = lstMarketProduct;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardLatestMarketAdapter.cs", "UpdateItem", 63);
            }
        }
    }


    public class DashboardLatestMarketViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        /// <summary>
        /// Written by BindData and read by the click handler, so a tap acts on the product last
        /// bound to this recycled row.
        /// </summary>
        private MarketProduct Item { get; set; }

        public MaterialRippleLayout materialRippleLayout { get; set; }
        public ImageView imgProduct { get; set; }
        public TextView txtMarketProductName { get; set; }
        public TextView txtMarketProductPrice { get; set; }

        public DashboardLatestMarketViewHolder(View itemView, Android.App.Activity context) : base(itemView)
        {
            try
            {
                _context = context;
                materialRippleLayout = itemView.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                imgProduct = itemView.FindViewById<ImageView>(Resource.Id.imgProduct);
                txtMarketProductName = itemView.FindViewById<TextView>(Resource.Id.txtProductName);
                txtMarketProductPrice = itemView.FindViewById<TextView>(Resource.Id.txtProductPrice);
                txtMarketProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtMarketProductPrice.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);

                // Unsubscribing first keeps a single click handler attached.
                materialRippleLayout.Click -= MaterialRippleLayout_Click;
                materialRippleLayout.Click += MaterialRippleLayout_Click;
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardLatestMarketAdapter.cs", ".ctor", 97);
            }
        }

        /// <summary>
        /// Opens the details screen for the bound MarketProductId. ClearTop brings an existing
        /// instance of that screen forward and closes the activities above it, rather than stacking
        /// another copy; EnterAnim runs after StartActivity. A tap before any bind leaves Item
        /// null, and the catch handles the exception.
        /// </summary>
        private void MaterialRippleLayout_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_context, typeof(MarketPriceDetailsActivity));
                intent.PutExtra("MarketProductId", Item.MarketProductId);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardLatestMarketAdapter.cs", "MaterialRippleLayout_Click", 113);
            }
        }

        public void BindData(MarketProduct _item)
        {
            try
            {
                Item = _item;

                // A non-empty FileUrl selects a remote load built from ImageUrl. Otherwise the
                // placeholder is set, which also replaces an image left over from this row's
                // earlier product.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    // The cast requires the image to sit in a LinearLayout. The size is written
                    // back before the URL is built, so the request asks for the same pixels: if
                    // DpToPixels(50) returns 100, the resize URL asks for 100 by 100.
                    var imgParams = (LinearLayout.LayoutParams)imgProduct.LayoutParameters;
                    imgParams.Height = Utils.DpToPixels(50);
                    imgParams.Width = Utils.DpToPixels(50);
                    imgProduct.LayoutParameters = imgParams;
                    Utils.SetRemoteImage(imgProduct, Utility.GetResizeImageURL(Item.ImageUrl, imgParams.Width, imgParams.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.image_placeholder));
                }
                else
                {
                    imgProduct.SetImageResource(Resource.Drawable.image_placeholder);
                }

                txtMarketProductName.Text = Item.LocaleName;
                // The range is built as one string and placed into the MarketPrice_PriceAvg
                // format. A LocaleMinPrice of "10" and a LocaleMaxPrice of "20" become "10 -20".
                txtMarketProductPrice.Text = string.Format(LocalizeStrings.LocalizationResources.MarketPrice_PriceAvg, Item.LocaleMinPrice + " -" + Item.LocaleMaxPrice);
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardLatestMarketAdapter.cs", "BindData", 141);
            }
        }
    }
}
