/*
 * Shows one blog post with its image and video slider, HTML description and like, comment and
 * bookmark actions. OnCreate finds and styles the views, sizes them by screen width, and creates
 * the view model with the id passed in the "BlogId" intent extra. OnResume attaches the click
 * handlers and calls BindData, and OnPause detaches them, so each handler stays subscribed once
 * per visible period. BindData copies the view model's Item into Blog and redraws the whole screen
 * from it. The like and bookmark handlers await the view model with the flipped flag and then
 * rebind. Every method catches and logs its own exceptions.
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
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CalleRix.Droid.Adapter.Blog;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;
using Square.Picasso;
using Android.Support.V7.Widget;

namespace CalleRix.Droid.Activity.Blog
{
    /// <summary>
    /// Portrait is fixed, so the width check in OnCreate always sees the portrait width of the
    /// display.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BlogDetailsActivity : BaseActivity
    {
        #region Properties

        private LinearLayout lnrLoader;

        private LinearLayout lnrBlogDetailLike;
        private LinearLayout lnrBlogDetailComment;
        private LinearLayout lnrBlogDetailBookmark;

        private RelativeLayout rltBlogHeader;
        private ImageView imgBlogBack, imgBlogDetails, imgBlogShare;
        private ImageView imgBlogDetailLike, imgBlogDetailComment, imgBlogDetailBookmark;
        private TextView txtBlogDetailName, txtBlogDetailCategory, txtBlogDetailDate, txtBlogDetailDescription;
        private TextView txtBlogDetailLike, txtBlogDetailComment, txtBlogDetailBookmark;

        private CalleRix.Droid.Helper.CirclePageIndicator blogPageIndicator;
        private Android.Support.V4.View.ViewPager viewPagerBlogDetails;
        private BannerBlogFragmentAdapter blogSlider;
        /// <summary>
        /// Holds RefId and Item; BindData reads Item on each call, so Blog picks up whatever state
        /// the view model holds after a like or bookmark call.
        /// </summary>
        BlogDetailViewModel _blogDetailViewModel;

        /// <summary>
        /// Reused across BindData calls; it is cleared at the start of each bind so that repeated
        /// rebinds do not pile up duplicate entries.
        /// </summary>
        private List<string> attachmentList = new List<string>();
        /// <summary>
        /// Snapshot taken by BindData; the click handlers read its IsLike, IsBookmark and BlogId,
        /// so they rely on BindData having run in OnResume first.
        /// </summary>
        private BlogModel Blog;
        private WebView wvBlogDetailDescription;
        #endregion Properties

        #region Functions

        /// <summary>
        /// Builds and styles the views only; no blog data is shown until OnResume calls BindData.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.activity_blog_details);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                var progressBar = this.FindViewById<ProgressBar>(Resource.Id.rocketLaunchProgress);
                // Tints the indeterminate spinner with the theme colour using Multiply blending.
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, Android.Graphics.PorterDuff.Mode.Multiply);

                rltBlogHeader = this.FindViewById<RelativeLayout>(Resource.Id.rltBlogHeader);
                imgBlogBack = FindViewById<ImageView>(Resource.Id.imgBlogBack);
                imgBlogShare = FindViewById<ImageView>(Resource.Id.imgBlogShare);
                imgBlogDetails = FindViewById<ImageView>(Resource.Id.imgBlogDetails);

                viewPagerBlogDetails = this.FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.pagerBlogDetails);
                blogPageIndicator = this.FindViewById<CalleRix.Droid.Helper.CirclePageIndicator>(Resource.Id.indicatorBlogDetails);

                LinearLayout lnrBlogDetailDescriptionHolder = FindViewById<LinearLayout>(Resource.Id.lnrBlogDetailDescriptionHolder);
                txtBlogDetailName = FindViewById<TextView>(Resource.Id.txtBlogDetailName);
                txtBlogDetailCategory = FindViewById<TextView>(Resource.Id.txtBlogDetailCategory);
                txtBlogDetailDate = FindViewById<TextView>(Resource.Id.txtBlogDetailDate);
                txtBlogDetailDescription = FindViewById<TextView>(Resource.Id.txtBlogDetailDescription);
                wvBlogDetailDescription = FindViewById<WebView>(Resource.Id.wvBlogDetailDescription);

                lnrBlogDetailLike = FindViewById<LinearLayout>(Resource.Id.lnrBlogDetailLike);
                imgBlogDetailLike = FindViewById<ImageView>(Resource.Id.imgBlogDetailLike);
                txtBlogDetailLike = FindViewById<TextView>(Resource.Id.txtBlogDetailLike);

                lnrBlogDetailComment = FindViewById<LinearLayout>(Resource.Id.lnrBlogDetailComment);
                imgBlogDetailComment = FindViewById<ImageView>(Resource.Id.imgBlogDetailComment);
                txtBlogDetailComment = FindViewById<TextView>(Resource.Id.txtBlogDetailComment);

                lnrBlogDetailBookmark = FindViewById<LinearLayout>(Resource.Id.lnrBlogDetailBookmark);
                imgBlogDetailBookmark = FindViewById<ImageView>(Resource.Id.imgBlogDetailBookmark);
                txtBlogDetailBookmark = FindViewById<TextView>(Resource.Id.txtBlogDetailBookmark);

                txtBlogDetailLike.Text = LocalizationResources.Global_Like;
                txtBlogDetailComment.Text = LocalizationResources.Global_Comment;
                txtBlogDetailBookmark.Text = LocalizationResources.Global_Bookmark;

                txtBlogDetailName.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtBlogDetailCategory.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtBlogDetailDate.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtBlogDetailDescription.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtBlogDetailLike.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtBlogDetailComment.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtBlogDetailBookmark.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                // The description holder gets a white drawable from DrawableUtils, and the
                // category label gets a faint alpha-40 tint of the theme colour behind text in the
                // full theme colour.
                lnrBlogDetailDescriptionHolder.Background = DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);
                txtBlogDetailCategory.Background = DrawableUtils.CustomDrawable(Utils.SetBackgroundColorAlpha(40), 2);
                txtBlogDetailCategory.SetTextColor(Utils.TopNavBackgroundColor);

                var displayMetrics = Resources.DisplayMetrics;
                var width = displayMetrics.WidthPixels;
                // Screens narrower than 720 pixels get 19 by 19 pixel icons and smaller sp text.
                // For example, a 480 px wide display takes this branch, while a 1080 px display
                // takes the else branch, which only sets the three action labels to 11 sp.
                if (width < 720)
                {
                    var iconWidth = 19;
                    var iconHeight = 19;
                    // One LayoutParams instance is shared by all three action icons.
                    LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(iconWidth, iconHeight);
                    imgBlogDetailLike.LayoutParameters = lp;
                    imgBlogDetailComment.LayoutParameters = lp;
                    imgBlogDetailBookmark.LayoutParameters = lp;

                    txtBlogDetailName.SetTextSize(ComplexUnitType.Sp, 14);
                    txtBlogDetailCategory.SetTextSize(ComplexUnitType.Sp, 10);
                    txtBlogDetailDate.SetTextSize(ComplexUnitType.Sp, 12);
                    txtBlogDetailDescription.SetTextSize(ComplexUnitType.Sp, 12);
                    txtBlogDetailLike.SetTextSize(ComplexUnitType.Sp, 10);
                    txtBlogDetailComment.SetTextSize(ComplexUnitType.Sp, 10);
                    txtBlogDetailBookmark.SetTextSize(ComplexUnitType.Sp, 10);
                }
                else
                {
                    txtBlogDetailLike.SetTextSize(ComplexUnitType.Sp, 11);
                    txtBlogDetailComment.SetTextSize(ComplexUnitType.Sp, 11);
                    txtBlogDetailBookmark.SetTextSize(ComplexUnitType.Sp, 11);
                }

                _blogDetailViewModel = new BlogDetailViewModel();
                // RefId comes from the "BlogId" extra and falls back to 0 when the extra is
                // absent.
                _blogDetailViewModel.RefId = Intent.GetIntExtra("BlogId", 0);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Pairing these subscriptions with the removals in OnPause keeps one subscription per
        /// handler. Because BindData runs on every resume, coming back from the comment screen
        /// redraws the post.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                imgBlogBack.Click += ImgBlogBack_Click;

                lnrBlogDetailLike.Click += LnrBlogDetailLike_Click;
                lnrBlogDetailComment.Click += LnrBlogDetailComment_Click;
                lnrBlogDetailBookmark.Click += LnrBlogDetailBookmark_Click;

                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                // Mirrors OnResume so that the next resume does not add a second copy of each
                // handler.
                imgBlogBack.Click -= ImgBlogBack_Click;
                lnrBlogDetailLike.Click -= LnrBlogDetailLike_Click;
                lnrBlogDetailComment.Click -= LnrBlogDetailComment_Click;
                lnrBlogDetailBookmark.Click -= LnrBlogDetailBookmark_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Shared by the hardware back key, the header back image and the action bar Home item.
        /// Utils.ExitAnim runs after Finish so that the exit transition is applied to this closing
        /// screen.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion Functions

        #region Methods

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    // Home is the action bar up button; it goes through the same back path as the
                    // header back image.
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                // If handling fails, the item is passed on to the base implementation.
                return base.OnOptionsItemSelected(item);
            }
        }

        private void ImgBlogBack_Click(object sender, EventArgs e)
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

        /// <summary>
        /// An async void event handler; its try block also catches exceptions thrown by the awaited
        /// call. After the toggle completes, BindData redraws the icon and the count from the view
        /// model's Item.
        /// </summary>
        private async void LnrBlogDetailLike_Click(object sender, EventArgs e)
        {
            try
            {
                // Sends the inverse of the shown state; for example, when Blog.IsLike is true,
                // SetLike(false) is called.
                await _blogDetailViewModel.SetLike(!Blog.IsLike);
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void LnrBlogDetailComment_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(BlogCommentActivity));
                // The comment screen receives Blog.BlogId under the same "BlogId" key that this
                // activity reads in OnCreate.
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.PutExtra("BlogId", Blog.BlogId);
                StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private async void LnrBlogDetailBookmark_Click(object sender, EventArgs e)
        {
            try
            {
                await _blogDetailViewModel.SetBookmark(!Blog.IsBookmark);
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Redraws the whole screen from the view model; it is called from OnResume and after each
        /// like or bookmark toggle.
        /// </summary>
        public void BindData()
        {
            try
            {
                Blog = _blogDetailViewModel.Item;

                // A fresh adapter replaces the previous one on every call, the pager returns to
                // page 0, and the indicator is reattached to it.
                blogSlider = new BannerBlogFragmentAdapter(SupportFragmentManager);
                viewPagerBlogDetails.Adapter = blogSlider;
                viewPagerBlogDetails.SetCurrentItem(0, true);

                blogPageIndicator.SetViewPager(viewPagerBlogDetails);
                float density = Resources.DisplayMetrics.Density;
                // The radius of 4 and the spacing of 2 are scaled by density into pixels; at
                // density 2.0 this gives an 8 px radius and 4 px of extra spacing.
                blogPageIndicator.SetRadius(4 * density);
                blogPageIndicator.SetPageColor(Color.ParseColor("#828282"));
                blogPageIndicator.SetFillColor(Color.ParseColor("#f98418"));
                blogPageIndicator.SetStrokeColor(Color.Transparent);
                blogPageIndicator.SetStrokeWidth(0);
                blogPageIndicator.SetCentered(true);
                blogPageIndicator.SetExtraSpacing(2 * density);

                // Image URLs are added first and video URLs after them, so the slider shows all
                // images before any video.
                attachmentList.Clear();

                if (Blog.BlogFiles != null)
                {
                    List<AttachmentFiles> attachments = Blog.BlogFiles.ToList();
                    if (attachments != null && attachments.Count > 0)
                    {
                        for (int i = 0; i < attachments.Count; i++)
                        {
                            AttachmentFiles files = attachments[i];
                            attachmentList.Add(files.ImageUrl);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(Blog.VideoUrl))
                {
                    var value = Blog.VideoUrl;
                    // VideoUrl is split on commas with no trimming or filtering, so "a,b" gives
                    // two entries and "a,,b" gives three, the middle one empty.
                    List<string> videos = value.Split(',').ToList();
                    if (videos != null && videos.Count > 0)
                    {
                        for (int i = 0; i < videos.Count; i++)
                        {
                            var video = videos[i];
                            attachmentList.Add(video);
                        }
                    }
                }

                // When at least one image or video exists, the static image is hidden and the
                // pager and indicator are shown; otherwise the reverse applies and the adapter
                // gets no items.
                if (attachmentList.Count > 0)
                {
                    imgBlogDetails.Visibility = ViewStates.Gone;
                    viewPagerBlogDetails.Visibility = ViewStates.Visible;
                    blogPageIndicator.Visibility = ViewStates.Visible;
                    blogSlider.SetProductItems(attachmentList);
                }
                else
                {
                    imgBlogDetails.Visibility = ViewStates.Visible;
                    viewPagerBlogDetails.Visibility = ViewStates.Gone;
                    blogPageIndicator.Visibility = ViewStates.Gone;
                }

                txtBlogDetailName.Text = Blog.LocaleTitle;
                txtBlogDetailCategory.Text = Blog.LocaleCategoryName;
                txtBlogDetailDate.Text = Blog.Date.ToString(Utility.DateFormat);

                // JavaScript stays off, and a plain WebViewClient makes links open inside the
                // WebView instead of handing them to another app.
                wvBlogDetailDescription.Settings.JavaScriptEnabled = false;
                wvBlogDetailDescription.SetWebViewClient(new WebViewClient());
                wvBlogDetailDescription.LoadDataWithBaseURL(string.Empty, Blog.LocaleDescription, "text/html", "UTF-8", null);

                // A zero count shows no number, only a space and the label: 0 comments gives "
                // Comment" and 5 gives "5 Comment" (the label text is localized). The like count
                // follows the same rule.
                txtBlogDetailComment.Text = string.Format("{0} {1}", Blog.BlogComment != 0 ? Blog.BlogComment.ToString() : string.Empty,
                                                                     LocalizationResources.Global_Comment);
                txtBlogDetailLike.Text = string.Format("{0} {1}", Blog.BlogLike != 0 ? Blog.BlogLike.ToString() : string.Empty,
                                                                  LocalizationResources.Global_Like);

                // A liked post shows the selected icon and theme-coloured text; otherwise the
                // deselected icon and the icons_color text are shown.
                if (Blog.IsLike)
                {
                    imgBlogDetailLike.SetImageResource(Resource.Drawable.ic_like);
                    txtBlogDetailLike.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgBlogDetailLike.SetImageResource(Resource.Drawable.ic_like_deselect);
                    txtBlogDetailLike.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.icons_color)));
                }

                // The bookmark icon is also tinted when set. The else branch clears that tint
                // because the same ImageView is reused across rebinds, and a tint from an earlier
                // bookmarked state would otherwise remain.
                if (Blog.IsBookmark)
                {
                    imgBlogDetailBookmark.SetColorFilter(Utils.TopNavBackgroundColor);
                    imgBlogDetailBookmark.SetImageResource(Resource.Drawable.ic_bookmark);
                    txtBlogDetailBookmark.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgBlogDetailBookmark.ClearColorFilter();
                    imgBlogDetailBookmark.SetImageResource(Resource.Drawable.ic_bookmark_deselect);
                    txtBlogDetailBookmark.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.icons_color)));
                }

                // For a spam user the comment action is hidden, so LnrBlogDetailComment_Click
                // cannot be reached from the screen.
                if (Blog.SpamUser)
                {
                    lnrBlogDetailComment.Visibility = ViewStates.Gone;
                }
                else
                {
                    lnrBlogDetailComment.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion Methods
    }
}
