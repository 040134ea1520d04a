/*
 * Displays one news item: a pager of its images and video links, its category, title, address and
 * date, an HTML description in a WebView, and a like, comment and bookmark bar. OnCreate finds and
 * styles the views, shrinks the action bar icons and labels on narrow screens, and creates a
 * NewsDetailViewModel keyed by the "NewsId" extra. OnResume attaches click handlers, which OnPause
 * detaches, and calls BindData, which re-reads the view model's Item and redraws everything. Like
 * and bookmark clicks send the toggled flag to the view model and rebind. The comment entry opens
 * NewsCommentActivity for the same news id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CalleRix.Droid.Adapter.News;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Activity.News
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class NewsDetailsActivity : BaseActivity
    {
        private LinearLayout lnrLoader;
        private LinearLayout lnrNewsLike, lnrNewsComment, lnrNewsBookmark;
        private RelativeLayout rltNewsHeader;

        private ImageView imgNewsBack, imgNewsDetails;
        private ImageView imgNewsShare, imgNewsLike, imgNewsComment, imgNewsBookmark;
        private TextView txtNewsName, txtNewsCategory, txtNewsAddress, txtNewsDate,
            txtNewsDescription, txtNewsLike, txtNewsComment, txtNewsBookmark;
        private CirclePageIndicator newsPageIndicator;
        private ViewPager viewPagerNewsDetails;
        private BannerNewsDetailFragmentAdapter newsSlider;
        /// <summary>
        /// Collects the URLs handed to the pager. BindData clears it before gathering attachments,
        /// so rebinding does not duplicate entries.
        /// </summary>
        List<string> attachmentList = new List<string>();

        NewsDetailViewModel _newsDetailViewModel;
        /// <summary>
        /// The item last read from the view model. OnResume and BindData refresh it from Item, and
        /// the click handlers read its flags and id.
        /// </summary>
        Models.NewsModel News;
        WebView wvNewsDescription;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ActivityNewsDetails);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                var progressBarMark = FindViewById<ProgressBar>(Resource.Id.progressBarMark);
                progressBarMark.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                //HEADER SETTINGS
                rltNewsHeader = FindViewById<RelativeLayout>(Resource.Id.rltNewsHeader);
                imgNewsBack = FindViewById<ImageView>(Resource.Id.imgNewsBack);
                imgNewsShare = FindViewById<ImageView>(Resource.Id.imgNewsShare);
                imgNewsDetails = FindViewById<ImageView>(Resource.Id.imgNewsDetails);

                viewPagerNewsDetails = FindViewById<ViewPager>(Resource.Id.viewPagerNewsDetails);
                newsPageIndicator = FindViewById<CirclePageIndicator>(Resource.Id.newsPageIndicator);

                LinearLayout lnrAboutUsTop = FindViewById<LinearLayout>(Resource.Id.lnrAboutUsTop);

                txtNewsName = FindViewById<TextView>(Resource.Id.txtNewsName);
                txtNewsCategory = FindViewById<TextView>(Resource.Id.txtNewsCategory);
                txtNewsAddress = FindViewById<TextView>(Resource.Id.txtNewsAddress);
                ImageView imgNewsLocation = FindViewById<ImageView>(Resource.Id.imgNewsLocation);
                txtNewsDate = FindViewById<TextView>(Resource.Id.txtNewsDate);
                TextView txtNewsDescriptionTitle = FindViewById<TextView>(Resource.Id.txtNewsDescriptionTitle);
                txtNewsDescription = FindViewById<TextView>(Resource.Id.txtNewsDescription);
                lnrNewsLike = FindViewById<LinearLayout>(Resource.Id.lnrNewsLike);
                imgNewsLike = FindViewById<ImageView>(Resource.Id.imgNewsLike);
                txtNewsLike = FindViewById<TextView>(Resource.Id.txtNewsLike);
                lnrNewsComment = FindViewById<LinearLayout>(Resource.Id.lnrNewsComment);
                imgNewsComment = FindViewById<ImageView>(Resource.Id.imgNewsComment);
                txtNewsComment = FindViewById<TextView>(Resource.Id.txtNewsComment);
                lnrNewsBookmark = FindViewById<LinearLayout>(Resource.Id.lnrNewsBookmark);
                imgNewsBookmark = FindViewById<ImageView>(Resource.Id.imgNewsBookmark);
                txtNewsBookmark = FindViewById<TextView>(Resource.Id.txtNewsBookmark);

                txtNewsDescriptionTitle.Text = LocalizeStrings.LocalizationResources.Global_Description;
                txtNewsLike.Text = LocalizeStrings.LocalizationResources.Global_Like;
                txtNewsComment.Text = LocalizeStrings.LocalizationResources.Global_Comment;
                txtNewsBookmark.Text = LocalizeStrings.LocalizationResources.Global_Bookmark;

                //FONTS
                txtNewsCategory.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtNewsName.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtNewsAddress.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtNewsDate.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtNewsDescriptionTitle.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtNewsDescription.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtNewsLike.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtNewsComment.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtNewsBookmark.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                wvNewsDescription = FindViewById<WebView>(Resource.Id.wvNewsDescription);

                // The description heading is hidden; BindData renders the description itself in
                // the WebView.
                txtNewsDescriptionTitle.Visibility = ViewStates.Gone;

                lnrAboutUsTop.Background = DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);

                //Density
                DisplayMetrics dm = this.Resources.DisplayMetrics;
                var screenwidth = dm.WidthPixels;
                // Screen width is in physical pixels, so the 720 threshold depends on resolution
                // rather than on density-independent size. Below it, the three action icons get
                // fixed 19 by 19 pixel layout parameters and their labels drop to 10sp. Wider
                // screens keep the layout's icon size and use 11sp.
                if (screenwidth < 720)
                {
                    //VerySmallScreen
                    int width = 19;
                    int height = 19;
                    // One LayoutParams instance is shared by all three icons; its width and height
                    // are raw pixels, not dp.
                    LinearLayout.LayoutParams linearlayoutpar = new LinearLayout.LayoutParams(width, height);
                    imgNewsLike.LayoutParameters = linearlayoutpar;
                    imgNewsComment.LayoutParameters = linearlayoutpar;
                    imgNewsBookmark.LayoutParameters = linearlayoutpar;

                    txtNewsLike.SetTextSize(ComplexUnitType.Sp, 10);
                    txtNewsComment.SetTextSize(ComplexUnitType.Sp, 10);
                    txtNewsBookmark.SetTextSize(ComplexUnitType.Sp, 10);
                }
                else
                {
                    txtNewsLike.SetTextSize(ComplexUnitType.Sp, 11);
                    txtNewsComment.SetTextSize(ComplexUnitType.Sp, 11);
                    txtNewsBookmark.SetTextSize(ComplexUnitType.Sp, 11);
                }

                _newsDetailViewModel = new NewsDetailViewModel();
                // A missing extra gives RefId 0. No load is started here, and BindData later reads
                // the view model's Item as it stands.
                _newsDetailViewModel.RefId = Intent.GetIntExtra("NewsId", 0);
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are attached on resume and removed in OnPause, so each is subscribed
                // once while the activity is visible.
                imgNewsBack.Click += ImgNewsBack_Click;
                lnrNewsLike.Click += ImgNewsLike_Click;
                lnrNewsComment.Click += LnrNewsComment_Click;
                lnrNewsBookmark.Click += LnrNewsBookmark_Click;

                // BindData assigns News again from the same Item.
                News = _newsDetailViewModel.Item;
                BindData();
            }
            catch (Exception e)
            {
                // Hides the loader if resuming fails.
                lnrLoader.Visibility = ViewStates.Gone;
                e.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                imgNewsBack.Click -= ImgNewsBack_Click;
                lnrNewsLike.Click -= ImgNewsLike_Click;
                lnrNewsComment.Click -= LnrNewsComment_Click;
                lnrNewsBookmark.Click -= LnrNewsBookmark_Click;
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
                Finish();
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
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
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

        private void ImgNewsBack_Click(object sender, EventArgs e)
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

        private async void ImgNewsLike_Click(object sender, EventArgs e)
        {
            try
            {
                // Sends the opposite of the like state currently shown. BindData then re-reads
                // Item, so the icon, colour and count show whatever the view model holds after the
                // call.
                await _newsDetailViewModel.SetNewsLike(!News.IsLike);
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void LnrNewsComment_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(NewsCommentActivity));
                // Passes NewsId from the bound News item rather than the view model's RefId.
                intent.PutExtra("NewsId", News.NewsId);
                // With ClearTop, if a NewsCommentActivity is already on the back stack, the
                // activities above it are closed instead of another copy being stacked on top.
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async void LnrNewsBookmark_Click(object sender, EventArgs e)
        {
            try
            {
                // Follows the same pattern as the like toggle: the negated bookmark flag is sent,
                // then the whole screen is rebound.
                await _newsDetailViewModel.SetNewsBookmark(!News.IsBookmark);
                BindData();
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
                News = _newsDetailViewModel.Item;

                // A new pager adapter is created on every bind, and the pager is moved back to the
                // first page.
                newsSlider = new BannerNewsDetailFragmentAdapter(SupportFragmentManager);
                viewPagerNewsDetails.Adapter = newsSlider;
                viewPagerNewsDetails.SetCurrentItem(0, true);

                newsPageIndicator.SetViewPager(viewPagerNewsDetails);

                // NEW PAGER
                float density = this.Resources.DisplayMetrics.Density;
                // Radius and spacing are given in dp and converted to pixels by screen density. At
                // density 2.0 the dots get an 8-pixel radius and 4 pixels of extra spacing.
                newsPageIndicator.SetRadius(4 * density);
                newsPageIndicator.SetPageColor(Color.ParseColor("#828282"));
                newsPageIndicator.SetFillColor(Color.ParseColor("#f98418"));
                newsPageIndicator.SetStrokeColor(Color.Transparent);
                newsPageIndicator.SetStrokeWidth(0);
                newsPageIndicator.SetCentered(true);
                newsPageIndicator.SetExtraSpacing(2 * density);

                // Image URLs from NewsFiles are added first, in list order, and any video URLs
                // follow them.
                attachmentList.Clear();
                if (News.NewsFiles != null)
                {
                    var bannerItemsList = News.NewsFiles.ToList();
                    if (bannerItemsList != null && bannerItemsList.Count > 0)
                    {
                        for (int i = 0; i < bannerItemsList.Count; i++)
                        {
                            var bannerItem = bannerItemsList[i];
                            attachmentList.Add(bannerItem.ImageUrl);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(News.VideoUrl))
                {
                    var item = News.VideoUrl;
                    // VideoUrl holds a comma-separated list, and each piece becomes its own pager
                    // entry. Example: "a,b" adds two entries after the images. Split keeps empty
                    // pieces, so a trailing comma adds an empty-string entry.
                    List<string> Urls = item.Split(',').ToList();
                    if (Urls != null && Urls.Count > 0)
                    {
                        for (int i = 0; i < Urls.Count; i++)
                        {
                            var url = Urls[i];
                            attachmentList.Add(url);
                        }
                    }
                }
                // With at least one attachment, the pager and its dots replace the single fallback
                // image. With none, only imgNewsDetails is shown and the new adapter receives no
                // items.
                if (attachmentList.Count > 0)
                {
                    imgNewsDetails.Visibility = ViewStates.Gone;
                    viewPagerNewsDetails.Visibility = ViewStates.Visible;
                    newsPageIndicator.Visibility = ViewStates.Visible;
                    newsSlider.SetProductItems(attachmentList);
                }
                else
                {
                    imgNewsDetails.Visibility = ViewStates.Visible;
                    viewPagerNewsDetails.Visibility = ViewStates.Gone;
                    newsPageIndicator.Visibility = ViewStates.Gone;
                }
                
                txtNewsCategory.Text = News.LocaleCategoryName;
                txtNewsName.Text = News.LocaleTitle;
                txtNewsAddress.Text = News.LocaleAddress;
                // Formatted with the shared Utility.DateFormat pattern.
                txtNewsDate.Text = News.Date.ToString(Utility.DateFormat);
                wvNewsDescription.Settings.JavaScriptEnabled = true;
                // Setting a plain WebViewClient keeps link navigation inside this WebView instead
                // of handing it to another app.
                wvNewsDescription.SetWebViewClient(new WebViewClient());
                // The description is loaded as an HTML string rather than from a URL, decoded as
                // UTF-8.
                wvNewsDescription.LoadDataWithBaseURL(string.Empty, News.LocaleDescription, "text/html", "UTF-8", null);
                // A zero count is left out, so the label is just the localized word after a
                // leading space. With 5 comments it reads "5 " followed by the word.
                txtNewsComment.Text = string.Format("{0} {1}", News.NewsComment != 0 ? News.NewsComment.ToString() : string.Empty, LocalizeStrings.LocalizationResources.Global_Comment);
                txtNewsLike.Text = string.Format("{0} {1}", News.NewsLike != 0 ? News.NewsLike.ToString() : string.Empty, LocalizeStrings.LocalizationResources.Global_Like);
                // The heart icon and the label colour both follow IsLike, so after a toggle and
                // rebind they flip together.
                if (News.IsLike)
                {
                    imgNewsLike.SetImageResource(Resource.Drawable.icon_heartred);
                    txtNewsLike.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgNewsLike.SetImageResource(Resource.Drawable.icon_heartgray);
                    txtNewsLike.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.FontColor)));
                }
                if (News.IsBookmark)
                {
                    imgNewsBookmark.SetColorFilter(Utils.TopNavBackgroundColor);
                    imgNewsBookmark.SetImageResource(Resource.Drawable.icon_commentbookmark);
                    txtNewsBookmark.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    // The tint from a previous bookmarked state must be cleared explicitly. The
                    // same ImageView is reused across rebinds, and its colour filter would
                    // otherwise stay on the gray icon.
                    imgNewsBookmark.ClearColorFilter();
                    imgNewsBookmark.SetImageResource(Resource.Drawable.icon_commentbookmarkgray);
                    txtNewsBookmark.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.FontColor)));
                }
                // When the item is flagged SpamUser, the comment entry is hidden, so
                // LnrNewsComment_Click cannot be reached from the screen.
                if (News.SpamUser)
                {
                    lnrNewsComment.Visibility = ViewStates.Gone;
                }
                else
                {
                    lnrNewsComment.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception e)
            {
                e.LogException();
            }
        }
    }
}
