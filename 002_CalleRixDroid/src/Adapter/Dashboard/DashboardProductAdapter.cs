/*
 * Lists every product in the list as a tappable RecyclerView row, with no cap on the count. The
 * adapter holds the list and the activity, inflates a row for each new holder, and passes each
 * position's product to BindData, which sets a wide image and the name. The holder remembers the
 * bound product so a tap opens the product details screen for it. Every row carries the same
 * Global_PremiumKit label, set once when the holder is created. UpdateItem replaces the list and
 * redraws.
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
using CalleRix.Droid.Activity.Product;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Android.Support.V7.Widget;

namespace CalleRix.Droid.Adapter.Dashboard
{
    public class DashboardProductAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _activity;
        private List<DashboardProductModel> _lstProduct;

        public DashboardProductAdapter(Android.App.Activity activity, List<DashboardProductModel> lstProduct)
        {
            try
            {
                _activity = activity;
                _lstProduct = lstProduct;
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardProductAdapter.cs", ".ctor", 31);
            }
        }

        /// <summary>
        /// Every product gets a row. The list must not be null, because Count is read directly.
        /// </summary>
        public override int ItemCount => _lstProduct.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Casting with as gives null for a holder of another type, so BindData throws and
                // the catch handles it.
                var viewholder = holder as DashboardTopProductViewHolder;
                viewholder.BindData(_lstProduct[position]);

            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardProductAdapter.cs", "OnBindViewHolder", 45);
            }
        }

        /// <summary>
        /// Inflates without attaching to the parent, since RecyclerView adds the row, and gives the
        /// holder the activity.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.adapter_dashboard_item, parent, false);
            return new DashboardTopProductViewHolder(view, _activity);
        }

        /// <summary>
        /// Stores the new reference and redraws every row.
        /// </summary>
        public void UpdateItem(List<DashboardProductModel> lstProduct)
        {
            try
            {
                _lstProduct = lstProduct;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardProductAdapter.cs", "UpdateItem", 64);
            }
        }
    }

    public class DashboardTopProductViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        /// <summary>
        /// Written in BindData and read on tap, so the tap follows the product last bound to this
        /// recycled holder.
        /// </summary>
        private DashboardProductModel Item { get; set; }

        public MaterialRippleLayout materialRippleLayout { get; set; }
        public TextView txtPremiumKit { get; set; }
        public ImageView imgProduct { get; set; }
        public TextView txtProductName { get; set; }

        public DashboardTopProductViewHolder(View itemView, Android.App.Activity context) : base(itemView)
        {
            try
            {
                _context = context;
                materialRippleLayout = itemView.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                txtPremiumKit = itemView.FindViewById<TextView>(Resource.Id.txtPremiumKit);
                imgProduct = itemView.FindViewById<ImageView>(Resource.Id.imgProduct);
                txtProductName = itemView.FindViewById<TextView>(Resource.Id.txtProductName);

                txtProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtPremiumKit.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                // The label is the same for every row, so it is set once here and never in
                // BindData.
                txtPremiumKit.Text = LocalizeStrings.LocalizationResources.Global_PremiumKit;

                // Removing the handler before adding it keeps only one subscription.
                materialRippleLayout.Click -= MaterialRippleLayout_Click;
                materialRippleLayout.Click += MaterialRippleLayout_Click;
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardProductAdapter.cs", ".ctor", 99);
            }
        }

        /// <summary>
        /// Opens product details for the bound ProductId. ClearTop brings an existing details
        /// screen forward and closes the screens above it instead of stacking another; EnterAnim
        /// follows the start. If nothing has been bound yet, Item is null and the catch handles the
        /// exception.
        /// </summary>
        private void MaterialRippleLayout_Click(object sender, System.EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_context, typeof(ProductDetailsActivity));
                intent.PutExtra("ProductId", Item.ProductId);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (System.Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardProductAdapter.cs", "MaterialRippleLayout_Click", 115);
            }
        }

        public void BindData(DashboardProductModel _item)
        {
            try
            {
                Item = _item;

                // A non-empty FileUrl selects a remote load from ImageUrl. Otherwise the
                // placeholder is shown, which also replaces an image left over from this row's
                // earlier product.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    // The image must sit in a LinearLayout for this cast. Its size is set to 270
                    // by 100 dp and written back before the URL is built, so if DpToPixels doubles
                    // its input, the resize URL asks for 540 by 200 pixels.
                    var imgParams = (LinearLayout.LayoutParams)imgProduct.LayoutParameters;
                    imgParams.Height = Utils.DpToPixels(100);
                    imgParams.Width = Utils.DpToPixels(270);
                    imgProduct.LayoutParameters = imgParams;
                    Utils.SetRemoteImage(imgProduct, Utility.GetResizeImageURL(Item.ImageUrl, imgParams.Width, imgParams.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.image_placeholder));
                }
                else
                {
                    imgProduct.SetImageResource(Resource.Drawable.image_placeholder);
                }

                txtProductName.Text = Item.LocaleName;
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/Dashboard/DashboardProductAdapter.cs", "BindData", 142);
            }
        }
    }
}
