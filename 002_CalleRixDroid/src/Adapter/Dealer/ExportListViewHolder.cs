/*
 * Binds one product row of a dealer's export stock list and opens a detail screen when the row is
 * tapped. The constructor finds the card's views, applies typefaces and hooks the ripple layout's
 * Click. BindData stores the DealerProductModel, loads a resized remote image or a placeholder,
 * and writes the stock figures with localized labels. The click handler reads that stored model,
 * so a tap before the first BindData throws and is only logged. It navigates only when the
 * exported stock is non-zero, passing the product id to ExportDetailActivity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Balysv.Materialripple;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class ExportListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        /// <summary>
        /// The model of the row currently shown. It is replaced on every BindData as the holder is
        /// recycled, and read by the click handler.
        /// </summary>
        DealerProductModel Item;

        public CardView cardExportStock { get; set; }
        public MaterialRippleLayout materialRippleLayout { get; set; }
        public ImageView imgExportStock { get; set; }
        public TextView txtExportProductName { get; set; }
        public TextView txtExportOngoingOrderStock { get; set; }
        public TextView txtExportDamageStock { get; set; }
        public TextView txtExportSaleStock { get; set; }
        public TextView txtExportTotalStock { get; set; }
        public TextView txtExportAvailableStock { get; set; }
        public TextView txtDealerStockAmmount { get; set; }

        public ExportListViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                //Tile
                cardExportStock = view.FindViewById<CardView>(Resource.Id.cardexportStock);
                materialRippleLayout = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialReport);

                //content
                imgExportStock = view.FindViewById<ImageView>(Resource.Id.imgExportStock);
                txtExportProductName = view.FindViewById<TextView>(Resource.Id.txtExportProductName);

                txtExportOngoingOrderStock = view.FindViewById<TextView>(Resource.Id.txtExportOngoingOrderStock);
                txtExportDamageStock = view.FindViewById<TextView>(Resource.Id.txtExportDamageStock);
                txtExportSaleStock = view.FindViewById<TextView>(Resource.Id.txtExportSaleStock);
                txtExportTotalStock = view.FindViewById<TextView>(Resource.Id.txtExportTotalStock);
                txtExportAvailableStock = view.FindViewById<TextView>(Resource.Id.txtExportAvailableStock);
                txtDealerStockAmmount = view.FindViewById<TextView>(Resource.Id.txtDealerStockAmmount);

                txtExportProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtExportOngoingOrderStock.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportDamageStock.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportSaleStock.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportTotalStock.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtExportAvailableStock.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDealerStockAmmount.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                //events
                materialRippleLayout.Click -= MaterialRippleLayout_Click;
                materialRippleLayout.Click += MaterialRippleLayout_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// A tap on a product whose ExportedStock is 0 does nothing. Otherwise ClearTop brings back
        /// an ExportDetailActivity already in the task and closes the activities above it, instead
        /// of stacking a second copy. Utils.EnterAnim is called after the start.
        /// </summary>
        private void MaterialRippleLayout_Click(object sender, EventArgs e)
        {
            try
            {
                if (Item.ExportedStock != 0)
                {
                    Intent intent = new Intent(_context, typeof(Activity.Dealer.ExportDetailActivity));
                    // The detail screen must read the product under this same "ProductId" extra
                    // key.
                    intent.PutExtra("ProductId", Item.ProductId);
                    intent.AddFlags(ActivityFlags.ClearTop);
                    _context.StartActivity(intent);
                    Utils.EnterAnim(_context);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(DealerProductModel _item)
        {
            try
            {
                Item = _item;

                // With an image URL, the view is set to 60 dp square first. The same pixel width
                // and height then go into GetResizeImageURL, and the placeholder drawable is
                // passed to SetRemoteImage.
                if (!string.IsNullOrEmpty(Item.ImageUrl))
                {
                    RelativeLayout.LayoutParams layoutLeft = (RelativeLayout.LayoutParams)imgExportStock.LayoutParameters;
                    layoutLeft.Height = Utils.DpToPixels(60);
                    layoutLeft.Width = Utils.DpToPixels(60);
                    imgExportStock.LayoutParameters = layoutLeft;
                    Utils.SetRemoteImage(imgExportStock, Utility.GetResizeImageURL(Item.ImageUrl, layoutLeft.Width, layoutLeft.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.image_placeholder));
                }
                else
                {
                    // Setting the placeholder directly also replaces any image left over from the
                    // row this holder showed before.
                    imgExportStock.SetImageResource(Resource.Drawable.image_placeholder);
                }
                
                txtExportProductName.Text = Item.LocaleProductName;
                txtExportOngoingOrderStock.Text = $"{LocalizationResources.ExportStock_OngoingOrderStock}: {Item.OnGoingOrderStock}";
                txtExportDamageStock.Text = $"{LocalizationResources.ExportStock_DamageStock}: {Item.DamageStock}";
                txtExportSaleStock.Text = $"{LocalizationResources.ExportStock_SaleStock}: {Item.ExportedStock}";

                // The two texts read together as available over total. For example,
                // DealerAvailableStock 12 and TotalStock 40 show "12/" and "40" side by side, even
                // though the view names suggest the reverse.
                txtExportTotalStock.Text = $"{Item.DealerAvailableStock.ToString()}/";
                txtExportAvailableStock.Text = Item.TotalStock.ToString();
                // The amount gets a "/-" suffix, so 1500 shows as the label, a colon, then
                // "1500/-".
                txtDealerStockAmmount.Text = $"{LocalizationResources.ImportStock_StockAmount}: {Item.DealerStockAmmount.ToString()}/-";


            }

            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
