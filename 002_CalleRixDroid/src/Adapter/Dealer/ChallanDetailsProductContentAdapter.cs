/*
 * Lists the products contained in one kit inside a challan detail row. ChallanDetailListViewHolder
 * creates this adapter on its first kit bind and calls UpdateItem on later binds. Every position
 * uses a single layout and a ChallanDetailsProductContentListViewHolder, which shows the product
 * image, composite name and quantity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using CalleRix.Helpers;
using CalleRix.ViewModels;
using CalleRix.Models;
using CalleRix.Droid.Helper;
using Android.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.App;

namespace CalleRix.Droid.Adapter.Dealer
{
    public class ChallanDetailsProductContentAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _context;
        /// <summary>
        /// List reference supplied by the owning holder. It is replaced wholesale by UpdateItem and
        /// never copied or edited here.
        /// </summary>
        private List<ProductInfo> _lstProductContent;

        public ChallanDetailsProductContentAdapter(Android.App.Activity context, List<ProductInfo> lstProductContent)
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

        //Item count
        public override int ItemCount => _lstProductContent.Count;

        //OnBind view holder
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // OnCreateViewHolder produces only this holder type, so the cast always matches.
            try
            {
                (holder as ChallanDetailsProductContentListViewHolder).BindData(_lstProductContent[position]);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        //OnCreateViewHolder
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            // Inflated against the parent without attaching, as RecyclerView requires. The holder
            // receives the activity so it can load fonts and drawables.
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.activity_challan_details_product_content_list, parent, false);

            return new ChallanDetailsProductContentListViewHolder(view, _context);

        }

        /// <summary>
        /// Swaps the list reference and redraws all rows. No per-item change notifications are
        /// sent.
        /// </summary>
        public void UpdateItem(List<ProductInfo> lstProductContent)
        {
            try
            {
                _lstProductContent = lstProductContent;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Row holder for one ProductInfo. Fonts are set once in the constructor, and content is set on
    /// each bind.
    /// </summary>
    public class ChallanDetailsProductContentListViewHolder : RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;
        private ProductInfo Item;

        public ImageView imgChallanDetails { get; set; }
        public TextView txChallanDetailsProductName { get; set; }
        public TextView txtChallanDetailsQuantity { get; set; }

        public ChallanDetailsProductContentListViewHolder(View view, Android.App.Activity context) : base(view)
        {

            try
            {
                _context = context;

                imgChallanDetails = view.FindViewById<ImageView>(Resource.Id.imgChallanDetails);
                txChallanDetailsProductName = view.FindViewById<TextView>(Resource.Id.txChallanDetailsProductName);
                txtChallanDetailsQuantity = view.FindViewById<TextView>(Resource.Id.txtChallanDetailsQuantity);

                txChallanDetailsProductName.SetTypeface(FontFactory.GetGothaProMedium(_context), Android.Graphics.TypefaceStyle.Normal);
                txtChallanDetailsQuantity.SetTypeface(FontFactory.GetGothaProRegular(_context), Android.Graphics.TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(ProductInfo _item)
        {
            try
            {
                Item = _item;

                // Uses the same 50 dp image rule as the challan line. Here the image sits in a
                // RelativeLayout, so the parameters are cast to RelativeLayout.LayoutParams, and
                // the cast must match the parent type in the layout.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    RelativeLayout.LayoutParams l = (RelativeLayout.LayoutParams)imgChallanDetails.LayoutParameters;
                    l.Height = Utils.DpToPixels(50);
                    l.Width = Utils.DpToPixels(50);
                    imgChallanDetails.LayoutParameters = l;
                    Utils.SetRemoteImage(imgChallanDetails, Utility.GetResizeImageURL(Item.ImageUrl, l.Width, l.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.prod_default), 0, 0, 3);
                }
                else
                {
                    imgChallanDetails.SetImageResource(Resource.Drawable.prod_default);
                }


                // The name comes from LocaleCompositeProductName, and the quantity is shown as the
                // plain ToString of Quantity.
                txChallanDetailsProductName.Text = Item.LocaleCompositeProductName;
                txtChallanDetailsQuantity.Text = Item.Quantity.ToString();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
