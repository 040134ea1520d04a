/*
 * Shows the details of one market product: an image slider or a single image, plus name, category,
 * address text, date and description. OnCreate styles the views and sets the view model's RefId
 * from the "MarketProductId" extra. OnResume wires the click handlers and calls BindData, which
 * reads everything from the view model's Item through the Market property. The slider is used when
 * the product has attached files. Otherwise the single image is shown, and tapping it opens
 * Market.ImageUrl in full screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Exception = System.Exception;
using String = System.String;
using Android.Support.V7.Widget;
using CalleRix.ViewModels;
using CalleRix.Droid.Adapter.MarketPrice;
using Android.Support.V4.View;
using Android.Graphics;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;

namespace CalleRix.Droid.Activity.MarketPrice
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MarketPriceDetailsActivity : BaseActivity
    {
        #region Variables

        private LinearLayout lnrLoader;
        private ImageView imgMarketBack, imgMarketDetails;
        private TextView txtMarketName, txtMarketDetailCategory, txtMarketAddress, txtMarketDate, txtMarketDescription;
        private CirclePageIndicator marketPageIndicator;
        private ViewPager viewPagerMarketDetails;
        /// <summary>
        /// Recreated on every BindData call and given the attachment URLs.
        /// </summary>
        private BannerMarketDetailsFragmentAdapter marketSlider;

        MarketProductDetailViewModel _marketProductDetailViewModel;
        /// <summary>
        /// Image URLs of the product's files, rebuilt from scratch in each BindData call.
        /// </summary>
        List<string> attachmentList = new List<string>();
        /// <summary>
        /// Evaluated on each access, so it follows the view model's current Item. If Item is null,
        /// any member access through it throws, and the surrounding catch logs the error.
        /// </summary>
        private Models.MarketProduct Market => _marketProductDetailViewModel.Item;

        #endregion

        #region Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.MarketPriceDetailsLayout);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                var progressBar = FindViewById<ProgressBar>(Resource.Id.progress);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                RelativeLayout rltMarketDetail = FindViewById<RelativeLayout>(Resource.Id.rltMarketDetail);
                viewPagerMarketDetails = FindViewById<ViewPager>(Resource.Id.viewPagerMarketDetails);
                marketPageIndicator = FindViewById<CirclePageIndicator>(Resource.Id.marketPageIndicator);
                imgMarketDetails = FindViewById<ImageView>(Resource.Id.imgMarketDetails);
                imgMarketBack = FindViewById<ImageView>(Resource.Id.imgMarketBack);
                LinearLayout lnrMarketDetail = FindViewById<LinearLayout>(Resource.Id.lnrMarketDetail);
                txtMarketName = FindViewById<TextView>(Resource.Id.txtMarketName);
                txtMarketDetailCategory = FindViewById<TextView>(Resource.Id.txtMarketDetailCategory);
                txtMarketAddress = FindViewById<TextView>(Resource.Id.txtMarketAddress);
                ImageView imgMarketAddress = FindViewById<ImageView>(Resource.Id.imgMarketAddress);
                txtMarketDate = FindViewById<TextView>(Resource.Id.txtMarketDate);
                TextView txtMarketDescriptionTitle = FindViewById<TextView>(Resource.Id.txtMarketDescriptionTitle);
                txtMarketDescription = FindViewById<TextView>(Resource.Id.txtMarketDescription);

                txtMarketDescriptionTitle.Text = LocalizationResources.Global_Description;

                txtMarketName.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtMarketDetailCategory.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtMarketAddress.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtMarketDate.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtMarketDescriptionTitle.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtMarketDescription.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                lnrMarketDetail.Background = DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);
                txtMarketDetailCategory.Background = DrawableUtils.CustomDrawable(Utils.SetBackgroundColorAlpha(40), 2);
                txtMarketDetailCategory.SetTextColor(Utils.TopNavBackgroundColor);

                _marketProductDetailViewModel = new MarketProductDetailViewModel();
                // Defaults to 0 when the caller omits the extra.
                _marketProductDetailViewModel.RefId = Intent.GetIntExtra("MarketProductId", 0);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Attached on resume and removed in OnPause, so repeated resumes do not stack
                // duplicate handlers.
                imgMarketBack.Click += ImgMarketBack_Click;
                imgMarketDetails.Click += ImgMarketDetails_Click;
                // Runs on every resume, rebuilding the slider and all text fields from Market.
                BindData();
            }
            catch (Exception ex)
            {
                lnrLoader.Visibility = ViewStates.Gone;
                ex.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                imgMarketBack.Click -= ImgMarketBack_Click;
                imgMarketDetails.Click -= ImgMarketDetails_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
                Helper.Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int viewId = item.ItemId;
                if (viewId == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        private void ImgMarketBack_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void ImgMarketDetails_Click(object sender, EventArgs e)
        {
            try
            {
                // Reached only while imgMarketDetails is visible, and BindData makes it visible
                // only when the product has no file URLs.
                Helper.Utils.ToFullScreen(this, Market.ImageUrl);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        public void BindData()
        {
            try
            {
                // A new adapter replaces the previous one on each call, and the pager is moved
                // back to the first page.
                marketSlider = new BannerMarketDetailsFragmentAdapter(this.SupportFragmentManager);
                viewPagerMarketDetails.Adapter = marketSlider;
                viewPagerMarketDetails.SetCurrentItem(0, true);

                // The indicator is attached after the adapter is assigned, so it follows this
                // pager's pages.
                marketPageIndicator.SetViewPager(viewPagerMarketDetails);
                var density = Resources.DisplayMetrics.Density;
                // Sizes scale with screen density. At density 2.0 the dot radius is 8 px and the
                // extra spacing is 4 px.
                marketPageIndicator.SetRadius(4 * density);
                marketPageIndicator.SetPageColor(Color.ParseColor("#828282"));
                marketPageIndicator.SetFillColor(Color.ParseColor("#f98418"));
                marketPageIndicator.SetStrokeColor(Color.Transparent);
                marketPageIndicator.SetStrokeWidth(0);
                marketPageIndicator.SetCentered(true);
                marketPageIndicator.SetExtraSpacing(2 * density);

                // Cleared first because BindData runs on each resume and would otherwise append
                // the same URLs again.
                attachmentList.Clear();

                // A null file collection and an empty one both leave attachmentList empty, which
                // leads to the single-image layout.
                if (Market.MarketProductFiles != null)
                {
                    var marketProductFiles = Market.MarketProductFiles?.ToList();

                    // Copies each file's ImageUrl in order, so the slider pages follow the order
                    // of MarketProductFiles.
                    if (marketProductFiles != null && marketProductFiles?.Count > 0)
                    {
                        for (int i = 0; i < marketProductFiles.Count; i++)
                        {
                            var data = marketProductFiles[i];
                            attachmentList.Add(data.ImageUrl);
                        }
                    }
                }

                // With at least one URL, the pager and indicator replace the single image. With
                // none, the single image is shown instead.
                if (attachmentList.Count > 0)
                {
                    imgMarketDetails.Visibility = ViewStates.Gone;
                    viewPagerMarketDetails.Visibility = ViewStates.Visible;
                    marketPageIndicator.Visibility = ViewStates.Visible;
                    // The URLs reach the adapter only on this branch. With no files, the new
                    // adapter is left without items.
                    marketSlider.SetProductItems(attachmentList);
                }
                else
                {
                    imgMarketDetails.Visibility = ViewStates.Visible;
                    viewPagerMarketDetails.Visibility = ViewStates.Gone;
                    marketPageIndicator.Visibility = ViewStates.Gone;
                }

                // If Item is null, the first Market access above throws, so none of these fields
                // are set and the catch logs the error.
                txtMarketName.Text = Market.LocaleName;
                txtMarketDetailCategory.Text = Market.LocaleCategoryName;
                txtMarketAddress.Text = Market.LocaleTalukaName;
                // Formatted with the shared date pattern in Helpers.Utility.
                txtMarketDate.Text = Market.MarketDate.ToString(Helpers.Utility.DateFormat);
                txtMarketDescription.Text = Market.LocaleDescription;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion
    }
}
