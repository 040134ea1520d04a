/*
 * Displays bookmarked blog posts in a RecyclerView, where the last entry may be a placeholder that
 * renders as a loading spinner row instead of a post. GetItemViewType picks the row type,
 * OnCreateViewHolder inflates the matching holder, and OnBindViewHolder fills it. UpdateItem
 * replaces the whole list and redraws it. Each post holder keeps the model it last bound, and its
 * click handlers act on that model through the hosting activity, which must be a
 * BlogBookmarkActivity for like and bookmark taps. Those taps call the activity's view model and
 * then ask the activity to reload, so new flags and counts arrive through UpdateItem rather than
 * being changed in place.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Blog;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using System;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.Blog
{
    public class BlogBookmarkListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The hosting activity, used for fonts, resources and starting activities, and handed to
        /// every holder this adapter creates.
        /// </summary>
        Android.App.Activity _context;
        /// <summary>
        /// The list being shown, held as the reference the caller passed; UpdateItem swaps in a
        /// different one.
        /// </summary>
        List<BlogBookmarkModel> _lstBlogBookmark;

        /// <summary>
        /// View-type codes returned by GetItemViewType and switched on in OnCreateViewHolder and
        /// OnBindViewHolder.
        /// </summary>
        private static readonly int LAYOUT_LOADER = 0;
        private static readonly int LAYOUT_LIST = 1;

        public BlogBookmarkListAdapter(Android.App.Activity context, List<BlogBookmarkModel> lstBlogBookmark)
        {
            try
            {
                _context = context;
                _lstBlogBookmark = lstBlogBookmark;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount
        {
            get { return _lstBlogBookmark.Count; }
        }

        /// <summary>
        /// Recomputes the view type for the position so the holder is cast to the class
        /// OnCreateViewHolder made for that type; a loader row only needs its container made
        /// visible.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var type = GetItemViewType(position);

                if (type == LAYOUT_LIST)
                {
                    (holder as BlogBookmarkListViewHolder).BindData(_lstBlogBookmark[position]);
                }
                else if (type == LAYOUT_LOADER)
                {
                    (holder as BlogBookmarkListLoadViewHolder).lnrLoader.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// A row is the loader only when it sits at the final position and its BlogId is 0. With 5
        /// items where item 4 has BlogId 0, position 4 returns LAYOUT_LOADER, while an item with
        /// BlogId 0 at position 2 still returns LAYOUT_LIST.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == _lstBlogBookmark.Count - 1 && _lstBlogBookmark[position].BlogId == 0)
            {
                return LAYOUT_LOADER;
            }
            else
            {
                return LAYOUT_LIST;
            }
        }

        /// <summary>
        /// Post rows use the single blog item layout, and loader rows reuse the product comment
        /// loader layout, which must contain lnrLoader and progressBarCircular for the load holder.
        /// Passing false for attachToRoot leaves adding the view to the RecyclerView.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                var itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.layout_blog_single_item_view, parent, false);
                return new BlogBookmarkListViewHolder(itemView, _context);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                var itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.layout_product_comment_list_loader, parent, false);
                return new BlogBookmarkListLoadViewHolder(itemView, _context);
            }
            return null;
        }

        /// <summary>
        /// Replaces the list reference and asks the RecyclerView to rebind every visible row; this
        /// is how reloaded data, including changed like and bookmark flags, reaches the screen.
        /// </summary>
        public void UpdateItem(List<BlogBookmarkModel> lstBlogBookmark)
        {
            try
            {
                _lstBlogBookmark = lstBlogBookmark;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holds one post row's views. Styling and click wiring happen once in the constructor, while
    /// BindData rewrites the per-post content each time the row is reused.
    /// </summary>
    public class BlogBookmarkListViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        /// <summary>
        /// The model from the most recent BindData; the click handlers read its BlogId and flags,
        /// so they act on whichever post the recycled row shows at tap time.
        /// </summary>
        BlogBookmarkModel Item;
        public LinearLayout lnrBlogMain { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
        public TextView txtBlogName { get; set; }
        public TextView txtBlogCategory { get; set; }
        public TextView txtBlogDate { get; set; }
        public ImageView imgBlog { get; set; }
        public ImageView imgVideo { get; set; }
        public TextView txtBlogDescription { get; set; }
        public TextView txtReadMore { get; set; }

        public LinearLayout lnrBlogLike { get; set; }
        public ImageView imgBlogLike { get; set; }
        public TextView txtBlogLike { get; set; }

        public LinearLayout lnrBlogComment { get; set; }
        public ImageView imgBlogComment { get; set; }
        public TextView txtBlogComment { get; set; }

        public LinearLayout lnrBlogBookmark { get; set; }
        public ImageView imgBlogBookmark { get; set; }
        public TextView txtBlogBookmark { get; set; }

        public BlogBookmarkListViewHolder(View view, Android.App.Activity context)
           : base(view)
        {
            try
            {
                _context = context;

                lnrBlogMain = view.FindViewById<LinearLayout>(Resource.Id.lnrBlogMain);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                txtBlogName = view.FindViewById<TextView>(Resource.Id.txtBlogName);
                txtBlogCategory = view.FindViewById<TextView>(Resource.Id.txtBlogCategory);
                txtBlogDate = view.FindViewById<TextView>(Resource.Id.txtBlogDate);
                imgBlog = view.FindViewById<ImageView>(Resource.Id.imgBlog);
                imgVideo = view.FindViewById<ImageView>(Resource.Id.imgVideo);
                txtBlogDescription = view.FindViewById<TextView>(Resource.Id.txtBlogDescription);
                txtReadMore = view.FindViewById<TextView>(Resource.Id.txtReadMore);

                lnrBlogLike = view.FindViewById<LinearLayout>(Resource.Id.lnrBlogLike);
                imgBlogLike = view.FindViewById<ImageView>(Resource.Id.imgBlogLike);
                txtBlogLike = view.FindViewById<TextView>(Resource.Id.txtBlogLike);

                lnrBlogComment = view.FindViewById<LinearLayout>(Resource.Id.lnrBlogComment);
                imgBlogComment = view.FindViewById<ImageView>(Resource.Id.imgBlogComment);
                txtBlogComment = view.FindViewById<TextView>(Resource.Id.txtBlogComment);

                lnrBlogBookmark = view.FindViewById<LinearLayout>(Resource.Id.lnrBlogBookmark);
                imgBlogBookmark = view.FindViewById<ImageView>(Resource.Id.imgBlogBookmark);
                txtBlogBookmark = view.FindViewById<TextView>(Resource.Id.txtBlogBookmark);

                // The Read more text takes the app's top navigation color.
                txtReadMore.SetTextColor(Helper.Utils.TopNavBackgroundColor);

                txtReadMore.Text = LocalizationResources.Blog_ReadMore;
                txtBlogLike.Text = LocalizationResources.Global_Like;
                txtBlogComment.Text = LocalizationResources.Global_Comment;
                txtBlogBookmark.Text = LocalizationResources.Global_Bookmark;

                txtBlogName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtBlogCategory.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtBlogDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtBlogDescription.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtReadMore.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtBlogLike.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtBlogComment.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtBlogBookmark.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // The category label gets a background drawable built from the nav color at alpha
                // 40, with text in the full nav color.
                txtBlogCategory.Background = DrawableUtils.CustomDrawable(Helper.Utils.SetBackgroundColorAlpha(40), 2);
                txtBlogCategory.SetTextColor(Helper.Utils.TopNavBackgroundColor);

                // Screens narrower than 720 pixels get 19 by 19 pixel action icons and smaller
                // text (14sp title, 10 or 12sp elsewhere). A width of exactly 720 or more leaves
                // the icons and title at their layout sizes and only sets the action labels to
                // 12sp.
                DisplayMetrics outMetrics = _context.Resources.DisplayMetrics;
                int __width = outMetrics.WidthPixels;
                if (__width < 720)
                {
                    int _widthW = 19, _widthH = 19;
                    // One LayoutParams instance is shared by all three icons, so they stay the
                    // same size.
                    LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(_widthW, _widthH);
                    imgBlogLike.LayoutParameters = layoutParams;
                    imgBlogComment.LayoutParameters = layoutParams;
                    imgBlogBookmark.LayoutParameters = layoutParams;

                    txtBlogName.SetTextSize(ComplexUnitType.Sp, 14);
                    txtBlogCategory.SetTextSize(ComplexUnitType.Sp, 10);
                    txtBlogDate.SetTextSize(ComplexUnitType.Sp, 12);
                    txtBlogDescription.SetTextSize(ComplexUnitType.Sp, 12);

                    txtBlogLike.SetTextSize(ComplexUnitType.Sp, 10);
                    txtBlogComment.SetTextSize(ComplexUnitType.Sp, 10);
                    txtBlogBookmark.SetTextSize(ComplexUnitType.Sp, 10);
                }
                else
                {
                    txtBlogLike.SetTextSize(ComplexUnitType.Sp, 12);
                    txtBlogComment.SetTextSize(ComplexUnitType.Sp, 12);
                    txtBlogBookmark.SetTextSize(ComplexUnitType.Sp, 12);
                }

                // Removing each handler before adding it keeps exactly one subscription per view,
                // even if this wiring runs again for the same views.
                lnrBlogLike.Click -= LnrBlogLike_Click;
                lnrBlogLike.Click += LnrBlogLike_Click;

                txtReadMore.Click -= TxtReadMore_Click;
                txtReadMore.Click += TxtReadMore_Click;

                // Tapping the ripple layout opens the details screen, the same as tapping Read
                // more.
                materialRippleLayout.Click -= LnrBlogMain_Click;
                materialRippleLayout.Click += LnrBlogMain_Click;

                lnrBlogBookmark.Click -= LnrBlogBookmark_Click;
                lnrBlogBookmark.Click += LnrBlogBookmark_Click;

                lnrBlogComment.Click -= LnrBlogComment_Click;
                lnrBlogComment.Click += LnrBlogComment_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Sends the opposite of the current bookmark flag for this post, then, once that call
        /// completes, asks the activity to reload with ForceLoadCallApi and no loader. Item is not
        /// changed locally, so the icon updates only when the reload rebinds the row. The context
        /// must be a BlogBookmarkActivity.
        /// </summary>
        async void LnrBlogBookmark_Click(object sender, EventArgs e)
        {
            try
            {
                await (_context as BlogBookmarkActivity)._blogBookmarkViewModel.SetBookmark(Item.BlogId, !Item.IsBookmark);

                (_context as BlogBookmarkActivity).LoadApi(showLoader: false, apiGetType: APIGetType.ForceLoadCallApi);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Follows the same pattern as bookmarking: it toggles IsLike through SetLike and then
        /// forces a reload so the count and icon come back rebound.
        /// </summary>
        async void LnrBlogLike_Click(object sender, EventArgs e)
        {
            try
            {
                await (_context as BlogBookmarkActivity)._blogBookmarkViewModel.SetLike(Item.BlogId, !Item.IsLike);

                (_context as BlogBookmarkActivity).LoadApi(showLoader: false, apiGetType: APIGetType.ForceLoadCallApi);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the comment screen for this post, passing its id under the BlogId extra. ClearTop
        /// means that if that activity already exists in the task, the activities above it are
        /// finished.
        /// </summary>
        private void LnrBlogComment_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(_context, typeof(BlogCommentActivity));
                intent.PutExtra("BlogId", Item.BlogId);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Helper.Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the post's details with the same BlogId extra and ClearTop flag used for the
        /// comment screen.
        /// </summary>
        private void TxtReadMore_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(_context, typeof(BlogDetailsActivity));
                intent.PutExtra("BlogId", Item.BlogId);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Helper.Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void LnrBlogMain_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(_context, typeof(BlogDetailsActivity));
                intent.PutExtra("BlogId", Item.BlogId);
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Helper.Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Rewrites every view that varies per post and sets both branches of each choice, so a
        /// recycled holder carries nothing over from the post it showed before.
        /// </summary>
        public void BindData(BlogBookmarkModel _item)
        {
            try
            {
                Item = _item;

                // When FileUrl is set, the image is forced to 150dp high and the system width, and
                // ImageUrl is requested resized to those pixel dimensions with the placeholder
                // drawable shown meanwhile. The cast requires imgBlog's parent in the layout to be
                // a FrameLayout. Otherwise the static placeholder is shown.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    FrameLayout.LayoutParams layoutParams = (FrameLayout.LayoutParams)imgBlog.LayoutParameters;
                    layoutParams.Height = Helper.Utils.DpToPixels(150);
                    layoutParams.Width = Helper.Utils.GetSystemWidth(_context);
                    imgBlog.LayoutParameters = layoutParams;

                    Helper.Utils.SetRemoteImage(imgBlog, Utility.GetResizeImageURL(Item.ImageUrl, layoutParams.Width, layoutParams.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.placeholder_image), 0, 0, 3);
                }
                else
                {
                    imgBlog.SetImageResource(Resource.Drawable.placeholder_image);
                }

                // The video badge shows only when the post has a VideoUrl.
                if (!string.IsNullOrEmpty(Item.VideoUrl))
                    imgVideo.Visibility = ViewStates.Visible;
                else
                    imgVideo.Visibility = ViewStates.Gone;

                txtBlogName.Text = Item.LocaleTitle;
                txtBlogCategory.Text = Item.LocaleCategoryName;
                txtBlogDate.Text = Item.Date.ToString(Utility.DateFormat);

                // An empty description is hidden entirely so it takes no space.
                if (!string.IsNullOrEmpty(Item.LocaleShortDescription))
                {
                    txtBlogDescription.Text = Item.LocaleShortDescription;
                    txtBlogDescription.Visibility = ViewStates.Visible;
                }
                else
                    txtBlogDescription.Visibility = ViewStates.Gone;

                // Zero counts are dropped, leaving a space and then the label. BlogComment 7 gives
                // 7 followed by the localized Comment label, while 0 gives just a space and the
                // label.
                txtBlogComment.Text = string.Format("{0} {1}", Item.BlogComment != 0 ? Item.BlogComment.ToString() : string.Empty, LocalizationResources.Global_Comment);
                txtBlogLike.Text = string.Format("{0} {1}", Item.BlogLike != 0 ? Item.BlogLike.ToString() : string.Empty, LocalizationResources.Global_Like);

                // Liked posts get the selected thumb icon and nav-colored text; the rest get the
                // deselected icon and grey_transparent text.
                if (Item.IsLike)
                {
                    imgBlogLike.SetImageResource(Resource.Drawable.thumps_up_sign_to_approve);
                    txtBlogLike.SetTextColor(Helper.Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgBlogLike.SetImageResource(Resource.Drawable.thumps_up_sign_to_approve_deselect);
                    txtBlogLike.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.grey_transparent)));
                }

                // ClearColorFilter in the unbookmarked branch removes the nav tint that an earlier
                // bookmarked bind may have left on this reused icon.
                if (Item.IsBookmark)
                {
                    imgBlogBookmark.SetImageResource(Resource.Drawable.ic_bookmark);
                    imgBlogBookmark.SetColorFilter(Helper.Utils.TopNavBackgroundColor);
                    txtBlogBookmark.SetTextColor(Helper.Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgBlogBookmark.ClearColorFilter();
                    imgBlogBookmark.SetImageResource(Resource.Drawable.ic_not_bookmark);
                    txtBlogBookmark.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.grey_transparent)));
                }

                // Posts flagged SpamUser hide the comment action, so its handler cannot be tapped;
                // all other posts show it again.
                if (Item.SpamUser)
                {
                    lnrBlogComment.Visibility = ViewStates.Gone;
                }
                else
                {
                    lnrBlogComment.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Footer row used at the loader position. Its spinner is tinted with the nav color once at
    /// creation, and OnBindViewHolder only makes lnrLoader visible.
    /// </summary>
    public class BlogBookmarkListLoadViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        public BlogBookmarkListLoadViewHolder(View view, Android.App.Activity context)
            : base(view)
        {
            try
            {
                _context = context;

                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);

                progressBarCircular.IndeterminateTintList = ColorStateList.ValueOf(Helper.Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
