/*
 * Shows one dashboard product as a full-width image card with its name, and opens the product
 * details screen when tapped. NewInstance stores the product as JSON in the fragment arguments;
 * OnViewCreated reads it back into productItem, sizes the image view and loads the picture.
 * OnResume and OnPause attach and detach the click handler, which reads productItem for the
 * product id.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Product;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Newtonsoft.Json;

namespace CalleRix.Droid.Fragments.Dashboard
{
    public class DashboardLatestListProductFragment : BaseFragment
    {
        ImageView imgProduct;
        DashboardProductModel productItem;
        Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout;

        public static DashboardLatestListProductFragment NewInstance(DashboardProductModel productitem)
        {
            DashboardLatestListProductFragment f = new DashboardLatestListProductFragment();
            Bundle b = new Bundle();
            // Serialising into the arguments Bundle keeps the product available when Android
            // recreates the fragment, whereas fields set on the instance would be lost.
            b.PutString("LatestListProduct", JsonConvert.SerializeObject(productitem));
            f.Arguments = b;
            return f;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.layout_popular_products, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.imageView_details);
                imgProduct = view.FindViewById<ImageView>(Resource.Id.imgProduct);
                TextView textViewProductName = view.FindViewById<TextView>(Resource.Id.textViewProductName);
                textViewProductName.Visibility = ViewStates.Visible;

                // If the arguments lack the key, productItem stays null and the FileUrl check
                // below throws; the catch logs it and the card is left without image or name.
                if (base.Arguments != null && base.Arguments.ContainsKey("LatestListProduct"))
                {
                    productItem = JsonConvert.DeserializeObject<DashboardProductModel>(base.Arguments.GetString("LatestListProduct"));
                }
                if (!string.IsNullOrEmpty(productItem.FileUrl))
                {
                    // The cast requires the image view's parent to be a RelativeLayout. The image
                    // box is 150 dp tall and as wide as the screen in pixels, and those pixel
                    // sizes go to GetResizeImageURL, so a 1080-pixel-wide screen requests a
                    // 1080-wide image.
                    RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)imgProduct.LayoutParameters;
                    layoutParams.Height = Utils.DpToPixels(150);
                    layoutParams.Width = Utils.GetSystemWidth(base.Activity);
                    imgProduct.LayoutParameters = layoutParams;
                    Utils.SetRemoteImage(imgProduct, Utility.GetResizeImageURL(productItem.ImageUrl, layoutParams.Width, layoutParams.Height), false, false, ContextCompat.GetDrawable(base.Activity, Resource.Drawable.image_placeholder));
                }
                else
                {
                    // Without a file URL no remote request is made and the placeholder drawable is
                    // set directly.
                    imgProduct.SetImageResource(Resource.Drawable.image_placeholder);
                }
                textViewProductName.SetTypeface(FontFactory.GetGothaProMedium(base.Activity), TypefaceStyle.Normal);
                textViewProductName.Text = productItem.LocaleName;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Attaching on resume and detaching on pause means taps are handled only while the
                // fragment is active, and the handler is never attached twice.
                materialRippleLayout.Click += MaterialRippleLayout_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                materialRippleLayout.Click -= MaterialRippleLayout_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void MaterialRippleLayout_Click(object sender, EventArgs e)
        {
            try
            {
                Intent i = new Intent(base.Activity, typeof(ProductDetailsActivity));
                i.PutExtra("ProductId", this.productItem.ProductId);
                // With ClearTop, if a ProductDetailsActivity is already in the task, the
                // activities above it are closed rather than a new one being stacked on top.
                i.AddFlags(ActivityFlags.ClearTop);
                base.Activity.StartActivity(i);
                Utils.EnterAnim(base.Activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
