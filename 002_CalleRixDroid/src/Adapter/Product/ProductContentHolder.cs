/*
 * Binds one component of a product into a row showing its image, composite product name, quantity
 * and a shortened HTML description. The activity passed in supplies fonts, the placeholder
 * drawable and the context for opening screens. BindData stores the Content item, and the row's
 * tap handler later reads it to open SubProductDetailsActivity for its ContentProductsId. The
 * constructor sets labels and fonts once, and every bind rewrites all per-item values.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using CalleRix.Droid.Activity.Product;
using CalleRix.Droid.Helper;
using CalleRix.Models;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Support.V4.Content;
using CalleRix.Helpers;

namespace CalleRix.Droid.Adapter.Product
{
    public class ProductContentHolder :  RecyclerView.ViewHolder
    {
        private Android.App.Activity _context;

        public RelativeLayout rltCurdeProtein { get; set; }
        public ImageView imgProduct { get; set; }
        public TextView txtCrudeProtein { get; set; }
        public TextView txtCrudeProteinValue { get; set; }
        public ImageView imgDown { get; set; }

        public LinearLayout lnrDescription { get; set; }
        public TextView txtDescriptionTitle { get; set; }
        public TextView txtDescriptionValue { get; set; }

        public bool IsExpand = false;

        private Content Item { get; set; }

        public ProductContentHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                rltCurdeProtein = view.FindViewById<RelativeLayout>(Resource.Id.rltCurdeProtein);
                imgProduct = view.FindViewById<ImageView>(Resource.Id.imgProduct);
                txtCrudeProtein = view.FindViewById<TextView>(Resource.Id.txtCrudeProtein);
                txtCrudeProteinValue = view.FindViewById<TextView>(Resource.Id.txtCrudeProteinValue);
                imgDown = view.FindViewById<ImageView>(Resource.Id.imgDown);

                lnrDescription = view.FindViewById<LinearLayout>(Resource.Id.lnrDescription);
                txtDescriptionTitle = view.FindViewById<TextView>(Resource.Id.txtDescriptionTitle);
                txtDescriptionValue = view.FindViewById<TextView>(Resource.Id.txtDescriptionValue);

                txtDescriptionTitle.Text = LocalizeStrings.LocalizationResources.Global_Description;

                txtCrudeProtein.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtCrudeProteinValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtDescriptionTitle.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtDescriptionValue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // Detaching before attaching keeps a single click handler on the row.
                rltCurdeProtein.Click -= RltCurdeProtein_Click;
                rltCurdeProtein.Click += RltCurdeProtein_Click;

    

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Uses the item from the last bind, sending its ContentProductsId as the product id and
        /// IsCombo as false.
        /// </summary>
        private void RltCurdeProtein_Click(object sender, EventArgs e)
        {
            try
            {
                 Intent intent = new Intent(_context, typeof(SubProductDetailsActivity));
                 intent.PutExtra("ProductId", Item.ContentProductsId);
                intent.PutExtra("IsCombo", false);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Droid.Helper.Utils.EnterAnim(_context);

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        public void BindData(Content item)
        {
            try
            {
                Item = item;

                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    // Fixes the image box at 80 by 80dp. The cast requires a RelativeLayout
                    // parent, and the resized ImageUrl request is made only when FileUrl is set.
                    var layoutParams = (RelativeLayout.LayoutParams)imgProduct.LayoutParameters;
                    layoutParams.Height = Utils.DpToPixels(80);
                    layoutParams.Width = Utils.DpToPixels(80);
                    imgProduct.LayoutParameters = layoutParams;

                    Utils.SetRemoteImage(imgProduct,
                                     Utility.GetResizeImageURL(Item.ImageUrl, layoutParams.Width, layoutParams.Height),
                                     false, false,
                                     ContextCompat.GetDrawable(_context, Resource.Drawable.ic_placeholder), 0, 0, 3, 0, null);

                }
                else
                {
                    imgProduct.SetImageResource(Resource.Drawable.ic_placeholder);
                }

                txtCrudeProtein.Text = Item.LocaleCompositeProductName;
                // Quantity is shown as its plain ToString text, with no unit or formatting.
                txtCrudeProteinValue.Text = Item.Quantity.ToString();


                string textHtml = item.LocaleDescription;

                // Descriptions over 80 characters are cut to their first 80, counting any HTML
                // markup, then get "..." and a green " See More" suffix; a 120-character text
                // shows 80 characters plus the suffix. A null description throws here and is
                // logged, leaving the image, name and quantity already set.
                if (textHtml.Length > 80)
                {
                    textHtml = textHtml.Substring(0, 80) + "...";

                    txtDescriptionValue.TextFormatted = Android.Text.Html.FromHtml(textHtml + "<font color='#008000'> See More</font>");
                }
                else
                {                   
                    txtDescriptionValue.TextFormatted = Android.Text.Html.FromHtml(Item.LocaleDescription);
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
