/*
 * Provides the row holders for a news RecyclerView: a card that shows one NewsModel and opens its
 * detail screen, and a loader row with a tinted progress spinner. The card holder subscribes its
 * tap handler once in the constructor and keeps the last bound item in a field. A tap therefore
 * opens the item most recently passed to BindData.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Interop;
using CalleRix.Droid.Activity.News;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;


namespace CalleRix.Droid.Adapter.News
{
    public class NewsListViewHolder : RecyclerView.ViewHolder
    {
        public CardView lnrNewsList { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
        public ImageView imgNews { get; set; }
        public ImageView imgVideo { get; set; }
        public TextView txtNewsName { get; set; }
        public TextView txtNewsTime { get; set; }
        private Android.App.Activity _context;
        private NewsModel Item;

        public NewsListViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                lnrNewsList = view.FindViewById<CardView>(Resource.Id.lnrNewsList);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                imgNews = view.FindViewById<ImageView>(Resource.Id.imgNews);
                imgVideo = view.FindViewById<ImageView>(Resource.Id.imgVideo);
                txtNewsName = view.FindViewById<TextView>(Resource.Id.txtNewsName);
                txtNewsTime = view.FindViewById<TextView>(Resource.Id.txtNewsTime);

                txtNewsName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtNewsTime.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // Removing then adding the handler keeps a single subscription for the holder's
                // lifetime.
                materialRippleLayout.Click -= LnrNewsList_Click;
                materialRippleLayout.Click += LnrNewsList_Click;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Builds the detail intent from the currently bound Item and passes its id as the "NewsId"
        /// extra. ClearTop reuses an existing NewsDetailsActivity in the task by closing the
        /// activities above it. Exceptions, such as a tap before any bind, are logged.
        /// </summary>
        private void LnrNewsList_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_context, typeof(NewsDetailsActivity));
                intent.PutExtra("NewsId", Item.NewsId);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Called each time the holder is reused, so every view it touches is set in both branches
        /// to clear the previous item's state.
        /// </summary>
        public void BindData(NewsModel _item)
        {
            try
            {
                Item = _item;

                txtNewsName.Text = Item.LocaleTitle;
                // Formats the date with the shared Utility.DateFormat pattern.
                txtNewsTime.Text = Item.Date.ToString(Utility.DateFormat);

                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    // Fixes imgNews at 75 dp square before building the URL, so GetResizeImageURL
                    // gets the pixel size the view will draw at. The cast requires a FrameLayout
                    // parent.
                    var rootParamsLp = (FrameLayout.LayoutParams)imgNews.LayoutParameters;
                    rootParamsLp.Height = Utils.DpToPixels(75);
                    rootParamsLp.Width = Utils.DpToPixels(75);
                    imgNews.LayoutParameters = rootParamsLp;

                    imgNews.SetRemoteImage(Utility.GetResizeImageURL(Item.ImageUrl,
                            rootParamsLp.Width, rootParamsLp.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.no_img),0, 0,3,0,default);
                }
                else
                {
                    // Shows the placeholder when FileUrl is empty, replacing any thumbnail from a
                    // previous bind.
                    imgNews.SetImageResource(Resource.Drawable.no_img);
                }

                // The video marker follows VideoUrl alone: it is visible when VideoUrl is set and
                // gone otherwise.
                if (!string.IsNullOrEmpty(Item.VideoUrl))
                {
                    imgVideo.Visibility = ViewStates.Visible;
                }
                else
                {
                    imgVideo.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Loader row with a circular progress bar tinted with Utils.TopNavBackgroundColor.
    /// </summary>
    public class NewsListLoadViewHolder : RecyclerView.ViewHolder
    {
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }
        private Android.App.Activity _context;

        public NewsListLoadViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                progressBarCircular.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
