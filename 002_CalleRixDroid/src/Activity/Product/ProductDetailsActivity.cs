/*
 * Shows one product's details screen: it reads a product id from the launching intent, loads the
 * product through a view model and fills the header, price, quantity stepper, image and video
 * slider and content list from it. The lifecycle ties these together: OnCreate finds the views and
 * styles them, and OnResume attaches the click handlers that OnPause removes. OnResume then binds
 * once with the view model's current item, then binds again after the asynchronous load finishes.
 * Cart actions send the stepper quantity to the view model and refresh a badge in the toolbar menu
 * that reads its count from shared settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Balysv.Materialripple;
using CalleRix.Droid.Adapter.Product;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Activity.Product
{
    /// <summary>
    /// Locked to portrait, so the width-based text sizing in OnCreate is measured once per screen
    /// and is not recalculated for landscape.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProductDetailsActivity : BaseActivity
    {
        #region Fields

        /// <summary>
        /// View references are looked up once in OnCreate and reused by BindData, the click
        /// handlers and the badge logic.
        /// </summary>
        LinearLayout lnrheader, lnrQuantity, lnrTransporentView, lnrFooter, lnrAddToCart, lnrBuyNow, lnrLoader;
        MaterialRippleLayout materialPlusNew, materialMinusNew, materialAddToCart, materialBuyNow;
        CirclePageIndicator productPageIndicator;
        ViewPager viewPagerProductDetails;
        TextView txtPremiumKit, txtProductNameDetails, txtCategorNameDetails, txtNewPriceDetails, txtOldPriceDetails,
        txtPrecentageOff, txtQuantityValue, txtDescriptionValue, txtQty, txtOutOfStock, txtProductDetailsTitle, txtCartBadge, txtAddCart;
        ImageView imgProductDetails, fab_qty_add, fab_qty_sub, imgAllDetails;
        RelativeLayout rltMain, rltAllDetails, rltPlusNew, rltMinusNew;
        ProductDetailViewModel _productDetailViewModel;
        BannerProductFragmentAdapter productslider;
        /// <summary>
        /// Set when the options menu is created; it stays null until then.
        /// </summary>
        IMenuItem cartItem;
        /// <summary>
        /// Read from the view model each time it is accessed, so BindData always binds whatever
        /// Item holds at that moment, before or after loading.
        /// </summary>
        private ProductModel Product => _productDetailViewModel.Item;
        /// <summary>
        /// Shared slider source list that BindData clears and refills on each call, so repeated
        /// binds do not pile up duplicate entries.
        /// </summary>
        private List<string> attachmentList = new List<string>();
        RecyclerView productcontentRecyclerView;
        /// <summary>
        /// Created on the first bind that has content files; later binds pass it the new list
        /// instead of replacing the adapter.
        /// </summary>
        ProductContentAadapter productcontentadapter;
        #endregion Fields

        #region Events

        /// <summary>
        /// Builds the layout and view model but loads no data; binding and loading wait for
        /// OnResume. Any exception is logged and swallowed, which would leave the fields used later
        /// unset.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_product_details);

                // The toolbar replaces the action bar so that the cart menu and the back arrow can
                // appear on it.
                Android.Support.V7.Widget.Toolbar _toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolBarPrime);
                _toolbar.SetBackgroundColor(Color.White);
                SetSupportActionBar(_toolbar);

                SupportActionBar.Title = string.Empty;
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back_new_path);

                rltMain = FindViewById<RelativeLayout>(Resource.Id.rltMain);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoaderBottomBg);
                ProgressBar progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
                // Tints the spinner's drawable by multiplying it with the shared top navigation
                // color.
                progressBar.IndeterminateDrawable.SetColorFilter(Helper.Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
                RelativeLayout rlt_transparent = FindViewById<RelativeLayout>(Resource.Id.rlt_transparent);
                lnrheader = FindViewById<LinearLayout>(Resource.Id.lnrheader);
                imgProductDetails = FindViewById<ImageView>(Resource.Id.imgProductDetails);
                viewPagerProductDetails = FindViewById<ViewPager>(Resource.Id.viewPagerProductDetails);
                productPageIndicator = FindViewById<CirclePageIndicator>(Resource.Id.productPageIndicator);
                txtPremiumKit = FindViewById<TextView>(Resource.Id.txtPremiumKit);
                txtProductNameDetails = FindViewById<TextView>(Resource.Id.txtProductNameDetails);
                txtCategorNameDetails = FindViewById<TextView>(Resource.Id.txtCategorNameDetails);
                txtNewPriceDetails = FindViewById<TextView>(Resource.Id.txtNewPriceDetails);
                txtOldPriceDetails = FindViewById<TextView>(Resource.Id.txtOldPriceDetails);
                txtPrecentageOff = FindViewById<TextView>(Resource.Id.txtPrecentageOff);
                txtQuantityValue = FindViewById<TextView>(Resource.Id.txtQuantityValue);
                TextView txtDescription = FindViewById<TextView>(Resource.Id.txtDescription);
                txtDescriptionValue = FindViewById<TextView>(Resource.Id.txtDescriptionValue);
                lnrQuantity = FindViewById<LinearLayout>(Resource.Id.lnrQuantity);
                fab_qty_add = FindViewById<ImageView>(Resource.Id.fab_qty_add);
                txtQty = FindViewById<TextView>(Resource.Id.txtQty);
                fab_qty_sub = FindViewById<ImageView>(Resource.Id.fab_qty_sub);
                lnrTransporentView = FindViewById<LinearLayout>(Resource.Id.lnrTransporentView);
                materialPlusNew = FindViewById<MaterialRippleLayout>(Resource.Id.materialPlusNew);
                rltPlusNew = FindViewById<RelativeLayout>(Resource.Id.rltPlusNew);
                materialMinusNew = FindViewById<MaterialRippleLayout>(Resource.Id.materialMinusNew);
                rltMinusNew = FindViewById<RelativeLayout>(Resource.Id.rltMinusNew);
                txtOutOfStock = FindViewById<TextView>(Resource.Id.txtOutOfStock);
                txtProductDetailsTitle = FindViewById<TextView>(Resource.Id.txtProductDetailsTitle);
                rltAllDetails = FindViewById<RelativeLayout>(Resource.Id.rltAllDetails);
                TextView txtAllDetailsTitle = FindViewById<TextView>(Resource.Id.txtAllDetailsTitle);
                imgAllDetails = FindViewById<ImageView>(Resource.Id.imgAllDetails);
                // The filter tints the arrow image white whatever its source colors are.
                imgAllDetails.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.white)));
                lnrFooter = FindViewById<LinearLayout>(Resource.Id.lnrFooter);
                materialAddToCart = FindViewById<MaterialRippleLayout>(Resource.Id.materialAddToCart);
                lnrAddToCart = FindViewById<LinearLayout>(Resource.Id.lnrAddToCart);
                txtAddCart = FindViewById<TextView>(Resource.Id.txtAddCart);
                materialBuyNow = FindViewById<MaterialRippleLayout>(Resource.Id.materialBuyNow);
                lnrBuyNow = FindViewById<LinearLayout>(Resource.Id.lnrBuyNow);
                TextView txtBuyNow = FindViewById<TextView>(Resource.Id.txtBuyNow);
                productcontentRecyclerView = FindViewById<RecyclerView>(Resource.Id.productcontentRecyclerView);
                productcontentRecyclerView.SetLayoutManager(new LinearLayoutManager(this));
                txtPremiumKit.Text = LocalizationResources.Global_PremiumKit;
                txtDescription.Text = LocalizationResources.Global_Description;
                txtProductDetailsTitle.Text = LocalizationResources.ProductDetail_ProductDetailTitle;
                txtOutOfStock.Text = LocalizationResources.ProductDetail_OutofStock;
                txtAllDetailsTitle.Text = LocalizationResources.ProductDetail_AllDetailsTitle;
                txtAddCart.Text = LocalizationResources.ProductDetail_AddToCart;
                txtBuyNow.Text = LocalizationResources.ProductDetail_BuyNow;

                // Strike-through marks the old price as replaced by the discounted one shown
                // beside it.
                txtOldPriceDetails.PaintFlags = PaintFlags.StrikeThruText;

                //set typeface
                txtPremiumKit.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtProductNameDetails.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtCategorNameDetails.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtOldPriceDetails.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtPrecentageOff.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtNewPriceDetails.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtQuantityValue.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtDescription.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtDescriptionValue.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtQty.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtOutOfStock.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtProductDetailsTitle.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtAllDetailsTitle.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtAddCart.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtBuyNow.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);

                //set design
                lnrheader.Background = DrawableUtils.CustomDrawable(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorPrimaryWhite)), 30, 30, 0, 0, 0, 0);
                lnrQuantity.Background = DrawableUtils.CustomDrawable(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.app_orange_new_light)), Helper.Utils.DpToPixels(15), 1, (int)Android.Graphics.Color.White, false);
                lnrAddToCart.Background = DrawableUtils.CustomDrawable(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorPrimaryGrayNew)), 4);
                lnrBuyNow.Background = DrawableUtils.CustomDrawable(Helper.Utils.TopNavBackgroundColor, 4);

                DisplayMetrics displayMetrics = Resources.DisplayMetrics;
                int deviceWidth = displayMetrics.WidthPixels;

                // Chooses text sizes from the raw pixel width, not density-independent units. For
                // example, a 480 px wide screen gets 13 sp prices and buttons, while a 720 px or
                // 1080 px screen gets the 16 sp and 15 sp sizes in the else branch.
                if (deviceWidth < 720)
                {
                    txtPremiumKit.SetTextSize(ComplexUnitType.Sp, 11);
                    txtNewPriceDetails.SetTextSize(ComplexUnitType.Sp, 13);
                    txtOldPriceDetails.SetTextSize(ComplexUnitType.Sp, 10);
                    txtPrecentageOff.SetTextSize(ComplexUnitType.Sp, 10);
                    txtAddCart.SetTextSize(ComplexUnitType.Sp, 13);
                    txtBuyNow.SetTextSize(ComplexUnitType.Sp, 13);
                }
                else
                {
                    txtPremiumKit.SetTextSize(ComplexUnitType.Sp, 13);
                    txtNewPriceDetails.SetTextSize(ComplexUnitType.Sp, 16);
                    txtOldPriceDetails.SetTextSize(ComplexUnitType.Sp, 13);
                    txtPrecentageOff.SetTextSize(ComplexUnitType.Sp, 13);
                    txtAddCart.SetTextSize(ComplexUnitType.Sp, 15);
                    txtBuyNow.SetTextSize(ComplexUnitType.Sp, 15);
                }
                // RefId comes from the "ProductId" intent extra; a caller that omits it yields 0.
                _productDetailViewModel = new ProductDetailViewModel();
                _productDetailViewModel.RefId = Intent.GetIntExtra("ProductId", 0);
            }
            catch (Exception e)
            { e.LogException(); }
        }

        /// <summary>
        /// Handlers are attached here and removed in OnPause so each click runs one handler;
        /// without the removal every return to the screen would add another subscription. BindData
        /// runs first with the current item, then LoadApi starts without being awaited and rebinds
        /// when its data arrives.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                materialPlusNew.Click += RltPlusNew_Click;
                materialMinusNew.Click += RltMinusNew_Click;
                materialAddToCart.Click += LnrAddToCart_Click;
                materialBuyNow.Click += LnrBuyNow_Click;
                BindData();
                ShowBadgeCount();
                LoadApi();
            }
            catch (Exception e)
            { e.LogException(); }
        }

        /// <summary>
        /// Mirrors OnResume by unsubscribing the same four handlers.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                materialPlusNew.Click -= RltPlusNew_Click;
                materialMinusNew.Click -= RltMinusNew_Click;
                materialAddToCart.Click -= LnrAddToCart_Click;
                materialBuyNow.Click -= LnrBuyNow_Click;
            }
            catch (Exception e)
            { e.LogException(); }
        }

        /// <summary>
        /// Finishes the screen after the base call and then plays the shared exit transition.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
                Helper.Utils.ExitAnim(this);
            }
            catch (Exception e)
            { e.LogException(); }
        }

        /// <summary>
        /// The toolbar's up arrow arrives as the Home id and is routed through OnBackPressed, so it
        /// also runs the exit animation. If an exception is logged, the base handler still decides
        /// the return value.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception e)
            { e.LogException(); }
            return base.OnOptionsItemSelected(item);
        }


        /// <summary>
        /// The cart badge view lives inside the menu item's action view, so txtCartBadge exists
        /// only after this runs. The badge is refreshed here because OnResume may have called
        /// ShowBadgeCount while the field was still null.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            try
            {
                MenuInflater.Inflate(Resource.Menu.main_order_detail, menu);
                cartItem = menu.FindItem(Resource.Id.action_order_detail);
                cartItem.SetIcon(Resource.Drawable.ic_cart_new);
                var notifCount = cartItem.ActionView;

                txtCartBadge = notifCount.FindViewById<TextView>(Resource.Id.txtCartBadge);
                ShowBadgeCount();

                cartItem.SetVisible(true);
                // Taps on the custom action view are handled by this lambda, not by
                // OnOptionsItemSelected; it opens the cart with the entry animation.
                notifCount.Click += (object sender, EventArgs e) =>
                {
                    var intent = new Intent(this, typeof(Cart.CartActivity));
                    this.StartActivity(intent);
                    Helper.Utils.EnterAnim(this);
                };
            }
            catch (Exception e)
            { e.LogException(); }

            return base.OnCreateOptionsMenu(menu);
        }

        #endregion Events

        #region Operations

        /// <summary>
        /// Increments the quantity shown in txtQty, which is the only place the chosen quantity is
        /// stored. There is no upper bound here. If the text does not parse, the exception is
        /// logged and the text is left unchanged.
        /// </summary>
        private void RltPlusNew_Click(object sender, EventArgs e)
        {
            try
            {
                int quantity = Java.Lang.Integer.ParseInt(txtQty.Text);
                quantity = quantity + 1;
                txtQty.Text = quantity.ToString();

            }
            catch (Exception ex)
            { ex.LogException(); }
        }

        /// <summary>
        /// Decrements with a floor of 1: "3" becomes "2", and "1" stays "1", so the quantity sent
        /// to the cart is never below 1 from this stepper.
        /// </summary>
        private void RltMinusNew_Click(object sender, EventArgs e)
        {
            try
            {
                int quantity = Java.Lang.Integer.ParseInt(txtQty.Text);
                if (quantity > 1)
                {
                    quantity = quantity - 1;
                    txtQty.Text = quantity.ToString();
                }

            }
            catch (Exception ex)
            { ex.LogException(); }
        }

        /// <summary>
        /// Sends the parsed quantity to the view model. The success toast appears only when
        /// AddToCart returns true, but the badge is refreshed either way, since the count in
        /// settings may have changed.
        /// </summary>
        private async void LnrAddToCart_Click(object sender, EventArgs e)
        {
            try
            {
                if (await _productDetailViewModel.AddToCart(Convert.ToInt32(txtQty.Text)))
                    Toast.MakeText(this, LocalizationResources.ProductDetail_AddtoCartSuccessfully, ToastLength.Long).Show();
                ShowBadgeCount();
            }
            catch (Exception ex)
            { ex.LogException(); }
        }

        /// <summary>
        /// Same cart call as Add to Cart, but on success it opens the order summary. ClearTop
        /// reuses an existing order summary instance in the back stack and closes the activities
        /// above it.
        /// </summary>
        private async void LnrBuyNow_Click(object sender, EventArgs e)
        {
            try
            {
                if (await _productDetailViewModel.AddToCart(Convert.ToInt32(txtQty.Text)))
                {
                    var activity2 = new Intent(this, typeof(Order.OrderSummaryActivity));
                    activity2.AddFlags(ActivityFlags.ClearTop);
                    StartActivity(activity2);
                    Helper.Utils.EnterAnim(this);
                }
                ShowBadgeCount();
            }
            catch (Exception ex)
            { ex.LogException(); }
        }

        /// <summary>
        /// Awaits the view model's load with argument 0 and then binds again, so the screen moves
        /// from the first bind's data to the loaded product. Errors are logged, and the earlier
        /// bind stays on screen.
        /// </summary>
        private async Task LoadApi()
        {
            try
            {
                await _productDetailViewModel.LoadAPIAsync(0);
                BindData();
            }
            catch (Exception ex)
            { ex.LogException(); }
        }
        #endregion Operations

        #region Events

        /// <summary>
        /// Copies the current Product into every view; it is called once before loading and once
        /// after. Each visibility is set in both branches, so a second call fully overrides the
        /// first. Any exception, including one from missing product data, is logged and stops the
        /// binding partway.
        /// </summary>
        public void BindData()
        {
            try
            {
                rltMain.Visibility = ViewStates.Visible;

                // The comparison with true means only a true value shows the premium label;
                // anything else hides it.
                if (Product.IsPremium == true)
                {
                    txtPremiumKit.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtPremiumKit.Visibility = ViewStates.Gone;
                }

                txtProductNameDetails.Text = Product.LocaleName;
                txtCategorNameDetails.Text = Product.LocaleCategoryName;
                // Global_Desc is used as a format string with the price as argument 0.
                txtNewPriceDetails.Text = string.Format(LocalizationResources.Global_Desc, Product.Price);

                // Discount is compared as text: only exactly "0" hides the old price and
                // percentage, and any other string shows them. For example, "15" shows "15 % off"
                // next to the struck-through actual price.
                if (Product.DiscountInPerc != "0")
                {
                    txtOldPriceDetails.Visibility = ViewStates.Visible;
                    txtPrecentageOff.Visibility = ViewStates.Visible;
                    txtOldPriceDetails.Text = string.Format(LocalizationResources.Global_Desc, Product.ActualPrice);
                    txtPrecentageOff.Text = string.Format("{0} % off",Product.DiscountInPerc);
                }
                else
                {
                    txtOldPriceDetails.Visibility = ViewStates.Gone;
                    txtPrecentageOff.Visibility = ViewStates.Gone;
                }

                txtDescriptionValue.Text = Product.LocaleDescription;

                // Quantity is compared through its string form, so a value printing as "0" hides
                // the quantity-and-unit line. For example, 500 with a unit name of "g" shows "500
                // g".
                if (Product.Quantity.ToString() != "0")
                {
                    txtQuantityValue.Visibility = ViewStates.Visible;
                    txtQuantityValue.Text = string.Format("{0} {1}", Product.Quantity.ToString(), Product.LocaleUnitName);
                }
                else
                {
                    txtQuantityValue.Visibility = ViewStates.Gone;
                }

                // These four are set unconditionally on every bind: the stepper and footer are
                // shown and the out-of-stock label is hidden, whatever the product's stock data
                // holds.
                lnrQuantity.Visibility = ViewStates.Visible;
                lnrTransporentView.Visibility = ViewStates.Visible;
                txtOutOfStock.Visibility = ViewStates.Gone;
                lnrFooter.Visibility = ViewStates.Visible;

                // Starts the stepper at the quantity already in the cart, or at 1 when there is
                // none. Because this runs again after loading, it overwrites any stepper change
                // the user made before the load completed.
                if (Product.CartQuantity != 0)
                {
                    txtQty.Text = Product.CartQuantity.ToString();
                }
                else
                {
                    txtQty.Text = "1";
                }

                #region Banner

                // A new slider adapter is created on every bind, and the indicator is reattached
                // to the pager below so it tracks the current adapter.
                productslider = new BannerProductFragmentAdapter(SupportFragmentManager);
                viewPagerProductDetails.Adapter = productslider;
                viewPagerProductDetails.SetCurrentItem(0, true);

                productPageIndicator.SetViewPager(viewPagerProductDetails);

                var density = Resources.DisplayMetrics.Density;

                // Sizes scale with screen density: at density 2.0 the dots have an 8 px radius and
                // 4 px of extra spacing.
                productPageIndicator.SetRadius(4 * density);
                productPageIndicator.SetPageColor(Android.Graphics.Color.ParseColor("#828282"));
                productPageIndicator.SetFillColor(Android.Graphics.Color.ParseColor("#000000"));
                productPageIndicator.SetStrokeColor(Android.Graphics.Color.Transparent);
                productPageIndicator.SetStrokeWidth(0);
                productPageIndicator.SetCentered(true);
                productPageIndicator.SetExtraSpacing(2 * density);

                // Slider order is image URLs from ProductFiles first, then the entries of VideoUrl
                // split on commas. For example, two files and "v1,v2" give four pages in that
                // order.
                attachmentList.Clear();

                if (Product.ProductFiles != null)
                {
                    var imageList = Product.ProductFiles.ToList();

                    if (imageList != null && imageList.Count > 0)
                    {
                        for (int i = 0; i < imageList.Count; i++)
                        {
                            var item = imageList[i];
                            attachmentList.Add(item.ImageUrl);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(Product.VideoUrl))
                {
                    string videoUrl = Product.VideoUrl;
                    // Each comma-separated piece is added exactly as split, with no trimming or
                    // filtering of empty pieces.
                    var videoUrlList = videoUrl.Split(',').ToList();

                    if (videoUrlList != null && videoUrlList.Count > 0)
                    {
                        for (int i = 0; i < videoUrlList.Count; i++)
                        {
                            var item = videoUrlList[i];
                            attachmentList.Add(item);
                        }
                    }

                }

                // With at least one attachment the pager and dots replace the static image; with
                // none, only the static image view is shown.
                if (attachmentList.Count > 0)
                {
                    imgProductDetails.Visibility = ViewStates.Gone;
                    viewPagerProductDetails.Visibility = ViewStates.Visible;
                    productPageIndicator.Visibility = ViewStates.Visible;
                    productslider.SetProductItems(attachmentList);
                }
                else
                {
                    imgProductDetails.Visibility = ViewStates.Visible;
                    viewPagerProductDetails.Visibility = ViewStates.Gone;
                    productPageIndicator.Visibility = ViewStates.Gone;
                }

                // Shows the content list and its title only when there are content files.
                if(Product.ProductContentFiles.Count > 0)
                {
                    productcontentRecyclerView.Visibility = ViewStates.Visible;
                    txtProductDetailsTitle.Visibility = ViewStates.Visible;

                    // The adapter is created and attached once, then updated in place on later
                    // binds, so the list view keeps its adapter across the two binds.
                    if (productcontentadapter == null)
                    {
                        productcontentadapter = new ProductContentAadapter(this, Product.ProductContentFiles);
                        productcontentRecyclerView.SetAdapter(productcontentadapter);
                    }
                    else
                    {
                        productcontentadapter.UpdateItem(Product.ProductContentFiles);
                    }
                }
                else
                {
                    productcontentRecyclerView.Visibility = ViewStates.Gone;
                    txtProductDetailsTitle.Visibility = ViewStates.Gone;
                }

                #endregion Banner

            }
            catch (Exception e)
            { e.LogException(); }
        }

        /// <summary>
        /// Shows the badge only when the menu view exists, the user is logged in and the stored
        /// cart count is above zero, for example "3" for a count of 3. Every other case hides it.
        /// </summary>
        private void ShowBadgeCount()
        {
            try
            {
                if (txtCartBadge != null)
                {
                    if (Settings.IsLogin == true)
                    {
                        if (Settings.CartCount > 0)
                        {
                            txtCartBadge.Text = Settings.CartCount.ToString();

                            txtCartBadge.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            txtCartBadge.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        txtCartBadge.Visibility = ViewStates.Gone;
                    }
                }
            }
            catch (Exception e)
            { e.LogException(); }
        }
        #endregion Events
    }
}
