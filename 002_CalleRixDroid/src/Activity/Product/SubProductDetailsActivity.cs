/*
 * Shows the details of one product: its name, category, description and a pager of image and video
 * URLs. OnCreate reads the "ProductId" and "IsCombo" extras into the view model and fields.
 * OnResume either waits for the first load with a loader covering the content, or shows the cached
 * item at once and refreshes it in the background. LoadApi fetches the item through
 * ProductDetailViewModel.LoadComboAPIAsync and then calls BindData. BindData fills the text views
 * and rebuilds the slider from the item's files and its comma-separated VideoUrl.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Webkit;
using Android.Widget;
using CalleRix.Droid.Adapter;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using Android.Support.V7.Widget;
using CalleRix.ViewModels;
using Android.Views;
using Android.Support.V4.View;
using System.Collections.Generic;
using Android.Runtime;
using System.Linq;
using CalleRix.Models;
using Android.Text.Method;
using Android.Text;
using Android.Text.Style;
using Android.Content.PM;
using Android.Graphics;
using Android.Support.V4.Content;
using CalleRix.Droid.Adapter.Product;
using static Android.Widget.AdapterView;
using static Android.Support.V4.View.ViewPager;
using CalleRix.Utilities.Extensions;

namespace CalleRix.Droid.Activity.Product
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SubProductDetailsActivity : BaseActivity
    {
        LinearLayout lnrheader, lnrLoader;
        CirclePageIndicator productPageIndicator;
        ViewPager viewPagerProductDetails;
        TextView txtProductNameDetails, txtCategorNameDetails, txtDescriptionTitle, txtDescriptionValue;
        RelativeLayout rltMain;
        private List<string> attachmentList = new List<string>();
        BannerProductFragmentAdapter productslider;
        ProductDetailViewModel _productDetailViewModel;
        ImageView imgProductDetails;
        /// <summary>
        /// Stays 0 if the "ProductId" extra is missing; 0 is the value then passed to the API call.
        /// </summary>
        private int productId = 0;

        /// <summary>
        /// Reads the view model's Item on every access, so it is null until the first load
        /// completes. BindData must not run before then.
        /// </summary>
        private ProductModel subProduct
        {
            get => _productDetailViewModel.Item;
        }

        /// <summary>
        /// Defaults to false when the "IsCombo" extra is missing; it is passed with productId to
        /// LoadComboAPIAsync.
        /// </summary>
        private bool isCombo;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.productdetails);
                var Toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                Toolbar.SetBackgroundColor(Android.Graphics.Color.White);
                SetSupportActionBar(Toolbar);
                SupportActionBar.Title = string.Empty;
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                rltMain = FindViewById<RelativeLayout>(Resource.Id.rltMain);

                ProgressBar mprogressBarCircular = FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                mprogressBarCircular.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                RelativeLayout rlcart = FindViewById<RelativeLayout>(Resource.Id.rlcart);

                lnrheader = FindViewById<LinearLayout>(Resource.Id.lnrheader);
                imgProductDetails = FindViewById<ImageView>(Resource.Id.imgProductDetails);
                viewPagerProductDetails = FindViewById<ViewPager>(Resource.Id.viewPagerProductDetails);
                productPageIndicator = FindViewById<CirclePageIndicator>(Resource.Id.productPageIndicator);

                txtProductNameDetails = FindViewById<TextView>(Resource.Id.txtProductNameDetails);
                txtCategorNameDetails = FindViewById<TextView>(Resource.Id.txtCategorNameDetails);
                txtDescriptionTitle = FindViewById<TextView>(Resource.Id.txtDescriptionTitle);
                txtDescriptionValue = FindViewById<TextView>(Resource.Id.txtDescriptionValue);

                txtProductNameDetails.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtCategorNameDetails.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                lnrheader.Background = DrawableUtils.CustomDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.color_ButtonBg)), 30, 30, 0, 0, 0, 0);

                _productDetailViewModel = new ProductDetailViewModel();
                // RefId and productId are read from the same extra; only productId is passed to
                // the load call in this class.
                _productDetailViewModel.RefId = Intent.GetIntExtra("ProductId", 0);

                productId = Intent.GetIntExtra("ProductId", 0);
                isCombo = Intent.GetBooleanExtra("IsCombo", false);
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        protected override async void OnResume()
        {
            try
            {
                base.OnResume();

                // On the first resume nothing is loaded yet, so the content is hidden behind the
                // loader until LoadApi finishes.
                if (_productDetailViewModel.Item == null)
                {
                    lnrLoader.Visibility = Android.Views.ViewStates.Visible;
                    rltMain.Visibility = Android.Views.ViewStates.Gone;
                    await LoadApi();
                }
                else
                {
                    // On later resumes the cached item is shown immediately. LoadApi then runs
                    // without being awaited, and with its default showLoader of true it briefly
                    // swaps the content for the loader again.
                    BindData();
                    LoadApi();
                }

            }
            catch (Exception e)
            {
                // Exceptions from the awaited first load are caught inside LoadApi. This handler
                // covers failures that escape before then.
                lnrLoader.Visibility = Android.Views.ViewStates.Gone;
                e.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                var id = item.ItemId;
                if (id == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception e)
            {
                e.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// showLoader controls only whether the loader is shown at the start. Success and failure
        /// both end with the loader hidden, and only success shows rltMain and rebinds.
        /// </summary>
        private async Task LoadApi(bool showLoader = true)
        {
            try
            {
                if (showLoader)
                {
                    lnrLoader.Visibility = Android.Views.ViewStates.Visible;
                    rltMain.Visibility = Android.Views.ViewStates.Gone;

                }

                // Only after this await completes does Item hold data, which is why BindData
                // follows it.
                await _productDetailViewModel.LoadComboAPIAsync(productId, isCombo);

                lnrLoader.Visibility = Android.Views.ViewStates.Gone;
                rltMain.Visibility = Android.Views.ViewStates.Visible;
                BindData();
            }
            catch (Exception e)
            {
                lnrLoader.Visibility = Android.Views.ViewStates.Gone;
                e.LogException();
            }
        }

        public void BindData()
        {
            try
            {
                // This also makes the content visible when BindData is called directly from
                // OnResume without a reload.
                rltMain.Visibility = Android.Views.ViewStates.Visible;

                // If Item is still null, this line throws. The exception is logged and the rest of
                // the binding is skipped.
                txtProductNameDetails.Text = subProduct.LocaleName;
                txtCategorNameDetails.Text = subProduct.LocaleCategoryName;

                txtDescriptionTitle.Text = LocalizeStrings.LocalizationResources.Global_Description;
                txtDescriptionValue.Text = subProduct.LocaleDescription;

                // Product Slider
                productslider = new BannerProductFragmentAdapter(SupportFragmentManager);
                // A new adapter replaces the old one on every bind, so the pager restarts at the
                // first page.
                viewPagerProductDetails.Adapter = productslider;
                viewPagerProductDetails.SetCurrentItem(0, true);
                productPageIndicator.SetViewPager(viewPagerProductDetails);
                float density = Resources.DisplayMetrics.Density;
                // Sizes are given in dp and converted to pixels with the screen density. At
                // density 2.0, the radius is 8 px and the extra spacing is 4 px.
                productPageIndicator.SetRadius(4 * density);
                productPageIndicator.SetPageColor(Color.ParseColor("#828282"));
                productPageIndicator.SetFillColor(Color.ParseColor("#000000"));
                productPageIndicator.SetStrokeColor(Color.Transparent);
                productPageIndicator.SetStrokeWidth(0);
                productPageIndicator.SetCentered(true);
                productPageIndicator.SetExtraSpacing(2 * density);

                // Product Image 
                attachmentList.Clear();
                if (subProduct.ProductFiles != null)
                {
                    // Each file adds its ImageUrl as a separate slider page.
                    var imageList = subProduct.ProductFiles.ToList();
                    if (imageList != null && imageList.Count > 0)
                    {
                        for (int i = 0; i < imageList.Count; i++)
                        {
                            var item = imageList[i];
                            attachmentList.Add(item.ImageUrl);
                        }
                    }
                }

                // Product Video 
                if (!string.IsNullOrEmpty(subProduct.VideoUrl))
                {
                    var strAttachment = subProduct.VideoUrl;
                    // Each comma-separated part becomes one page. For example, "a,b" adds two
                    // pages, and a trailing comma in "a," adds "a" and an empty string.
                    var urlList = strAttachment.Split(',').ToList<string>();
                    if (urlList != null && urlList.Count > 0)
                    {
                        for (int i = 0; i < urlList.Count; i++)
                        {
                            var item = urlList[i];
                            attachmentList.Add(item);
                        }
                    }
                }

                // When there is at least one URL the pager and indicator are shown and the single
                // image view is hidden; when there are none, only the single image view is shown
                // and the adapter gets no items.
                if (attachmentList.Count > 0)
                {
                    imgProductDetails.Visibility = Android.Views.ViewStates.Gone;
                    viewPagerProductDetails.Visibility = Android.Views.ViewStates.Visible;
                    productPageIndicator.Visibility = Android.Views.ViewStates.Visible;
                    productslider.SetProductItems(attachmentList);
                }
                else
                {
                    imgProductDetails.Visibility = Android.Views.ViewStates.Visible;
                    viewPagerProductDetails.Visibility = Android.Views.ViewStates.Gone;
                    productPageIndicator.Visibility = Android.Views.ViewStates.Gone;
                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
    }
}
