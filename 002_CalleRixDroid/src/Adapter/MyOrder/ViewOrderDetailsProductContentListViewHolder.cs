/*
 * Fills one product row of an order's details list with a picture, the product name, the category
 * name and the quantity. The constructor looks up the row's views and sets their fonts once.
 * BindData then writes the values of one Content entry, so the same holder can be reused for
 * another entry. The row has no click handling.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using CalleRix.Droid.Activity.MarketPrice;
using CalleRix.Droid.Activity.Product;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.Utilities;
using static Android.Resource;

namespace CalleRix.Droid.Adapter.MyOrder
{
    public class ViewOrderDetailsProductContentListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private Content Item { get; set; }

        public ImageView imgOrderDetail { get; set; }
        public TextView txtOrderDetailProductName { get; set; }
        public TextView txtOrderDetailCategoryName { get; set; }
        public TextView txtOrderDetailQuantity { get; set; }

        /// <summary>
        /// The activity is kept for fonts and the placeholder drawable. An exception during lookup
        /// skips the remaining setup.
        /// </summary>
        public ViewOrderDetailsProductContentListViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                imgOrderDetail = view.FindViewById<ImageView>(Resource.Id.imgOrderDetail);
                txtOrderDetailProductName = view.FindViewById<TextView>(Resource.Id.txtOrderDetailProductName);
                txtOrderDetailCategoryName = view.FindViewById<TextView>(Resource.Id.txtOrderDetailCategoryName);
                txtOrderDetailQuantity = view.FindViewById<TextView>(Resource.Id.txtOrderDetailQuantity);
                txtOrderDetailProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtOrderDetailQuantity.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtOrderDetailCategoryName.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/MyOrder/OrderDetailsProductContentAdapter.cs", ".ctor", 93);
            }
        }

        public void BindData(Content _item)
        {
            try
            {
                Item = _item;

                // A non-empty FileUrl selects a remote load from ImageUrl. Otherwise the
                // placeholder is set, which also replaces an image left over from this holder's
                // earlier entry.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    // The cast requires the image to sit in a RelativeLayout. The 50 by 50 dp size
                    // is written back before the URL is built so the request matches: if
                    // DpToPixels(50) returns 150, the URL asks for 150 by 150.
                    var imgParams = (RelativeLayout.LayoutParams)imgOrderDetail.LayoutParameters;
                    imgParams.Height = Utils.DpToPixels(50);
                    imgParams.Width = Utils.DpToPixels(50);
                    imgOrderDetail.LayoutParameters = imgParams;
                    Utils.SetRemoteImage(imgOrderDetail, Utility.GetResizeImageURL(Item.ImageUrl, imgParams.Width, imgParams.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.image_placeholder));
                }
                else
                {
                    imgOrderDetail.SetImageResource(Resource.Drawable.image_placeholder);
                }

                txtOrderDetailProductName.Text = Item.LocaleCompositeProductName;
                txtOrderDetailCategoryName.Text = Item.LocaleCategoryName;
                // Quantity is shown through ToString with no format, so a quantity of 3 appears as
                // 3.
                txtOrderDetailQuantity.Text = Item.Quantity.ToString();
            }
            catch (Exception ex)
            {
                ex.LogException("/Users/developer/Projects/callerixmobile/CalleRix.Droid/Adapter/MyOrder/OrderDetailsProductContentAdapter.cs", "BindData", 123);
            }
        }
    }
}
