/*
 * Feeds a RecyclerView with blog posts using two row kinds: a full post row and a loading-spinner
 * row. The adapter picks the kind for each position, inflates the matching layout, and hands the
 * model to BlogListViewHolder.BindData. The holder styles its views once in its constructor and
 * rewrites every per-post view on each bind, because rows are recycled. It keeps the bound model
 * in Item so its click handlers act on the post currently shown. Like and bookmark taps go through
 * the owning BlogTabListFragment's view model and then ask that fragment to reload. Comment and
 * read-more taps open activities and pass the post's BlogId.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix;
using CalleRix.Droid.Activity.Blog;
using CalleRix.Droid.Fragments.Blog;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using Square.Picasso;

namespace CalleRix.Droid.Adapter.Blog
{
    /// <summary>
    /// Adapter over a single list of BlogModel in which a trailing placeholder model can stand for
    /// the loading row, so both row kinds share one index space.
    /// </summary>
    public class BlogListAdapter : RecyclerView.Adapter
    {
        Android.App.Activity _context;
        /// <summary>
        /// Passed into every post row holder so the row can reach the fragment's view model and its
        /// LoadApi reload.
        /// </summary>
        BlogTabListFragment _frag;
        /// <summary>
        /// Backing list, held by reference rather than copied. It may end with a model whose BlogId
        /// is 0, which GetItemViewType turns into the spinner row.
        /// </summary>
        List<BlogModel> _lstBlog;

        /// <summary>
        /// Only stores references. A caller that mutates the same list later must still notify the
        /// adapter for the RecyclerView to redraw.
        /// </summary>
        public BlogListAdapter(Android.App.Activity context, List<BlogModel> lstBlog, BlogTabListFragment frag)
        {
            try
            {
                _context = context;
                _lstBlog = lstBlog;
                _frag = frag;
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }

        /// <summary>
        /// Counts the placeholder too. For example, 10 posts plus a trailing BlogId 0 model give 11
        /// rows, the last being the spinner.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return _lstBlog.Count;
            }
        }

        /// <summary>
        /// Recomputes the view type for the position instead of inspecting the holder. The casts
        /// are valid because OnCreateViewHolder builds exactly these holder classes for the same
        /// two type values.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                int viewType = GetItemViewType(position);
                // Post rows get their full data bind. The loader row only needs its container made
                // visible.
                if (viewType == LAYOUT_LIST)
                {
                    ((BlogListViewHolder)holder).BindData(_lstBlog[position]);
                }
                else if (viewType == LAYOUT_LOADER)
                {
                    ((BlogListLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }

        /// <summary>
        /// View-type ids returned by GetItemViewType and matched in both OnCreateViewHolder and
        /// OnBindViewHolder. They must stay distinct.
        /// </summary>
        static readonly int LAYOUT_LOADER = 0;
        static readonly int LAYOUT_LIST = 1;

        /// <summary>
        /// Only the last position can be the loader, and only when its model's BlogId is 0. With 11
        /// items and item 10 having BlogId 0, position 10 returns LAYOUT_LOADER and positions 0–9
        /// return LAYOUT_LIST. A BlogId 0 model anywhere else is bound as a normal post.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            //show loader on last end when load next is true
            if (position == _lstBlog.Count - 1 && _lstBlog[position].BlogId == 0)
            {
                return LAYOUT_LOADER;
            }
            else
            {
                return LAYOUT_LIST;
            }
        }

        /// <summary>
        /// Builds a holder for the requested type. The null branch cannot be reached from this
        /// adapter, because GetItemViewType returns only the two constants.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                // Passing parent with attachToRoot false lets the row's layout params resolve
                // against the RecyclerView while leaving attachment to the RecyclerView itself.
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.blog_list_row, parent, false);
                return new BlogListViewHolder(itemView, _context, _frag);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_list_loader, parent, false);
                return new BlogListLoadViewHolder(itemView, _context);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Swaps in a new list and fragment, then redraws everything. No diffing is done, so every
        /// visible row is rebound and scroll-driven placeholder changes go through here too.
        /// </summary>
        public void UpdateItem(List<BlogModel> lstBlog, BlogTabListFragment frag)
        {
            try
            {
                _lstBlog = lstBlog;
                _frag = frag;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holder for a post row. Styling, fonts, sizes and click wiring happen once per created view.
    /// Text, images and like/bookmark state are reapplied per post in BindData.
    /// </summary>
    public class BlogListViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        BlogTabListFragment _frag;
        /// <summary>
        /// Set by BindData on every bind. The click handlers read it, so they always act on the
        /// post currently shown even after the view has been recycled for another position.
        /// </summary>
        BlogModel Item;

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

        /// <summary>
        /// Looks up all child views, then applies the theme color, localized labels and fonts that
        /// do not depend on the post.
        /// </summary>
        public BlogListViewHolder(View view, Android.App.Activity context, BlogTabListFragment frag) : base(view)
        {
            try
            {
                _context = context;
                _frag = frag;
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

                //changes for TextColor
                txtReadMore.SetTextColor(Utils.TopNavBackgroundColor);

                //Localized
                txtReadMore.Text = LocalizationResources.Blog_ReadMore;
                txtBlogLike.Text = LocalizationResources.Global_Like;
                txtBlogComment.Text = LocalizationResources.Global_Comment;
                txtBlogBookmark.Text = LocalizationResources.Global_Bookmark;

                //Set Font
                txtBlogName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtBlogCategory.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtBlogDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtBlogDescription.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtReadMore.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtBlogLike.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtBlogComment.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtBlogBookmark.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                //set background color for news category
                txtBlogCategory.Background = DrawableUtils.CustomDrawable(Utils.SetBackgroundColorAlpha(40), 2);
                txtBlogCategory.SetTextColor(Utils.TopNavBackgroundColor);

                // Hidden by default. BindData shows it only when the post has a VideoUrl.
                imgVideo.Visibility = ViewStates.Gone;

                //Set Size For Device
                DisplayMetrics displayMetrics = _context.Resources.DisplayMetrics;
                int width = displayMetrics.WidthPixels;
                // Screens narrower than 720 physical pixels get 19×19-pixel action icons and
                // smaller sp text sizes. Wider screens keep the layout's icon sizes and only set
                // the action labels to 12sp. One LayoutParams instance is shared by all three
                // icons.
                if (width < 720)
                {
                    var widthpadding = 19;
                    var heightpadding = 19;
                    LinearLayout.LayoutParams parms = new LinearLayout.LayoutParams(widthpadding, heightpadding);
                    imgBlogLike.LayoutParameters = parms;
                    imgBlogComment.LayoutParameters = parms;
                    imgBlogBookmark.LayoutParameters = parms;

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

                // Removing before adding keeps exactly one subscription per view, so a tap fires
                // each handler once.
                lnrBlogLike.Click -= LnrBlogLike_Click;
                lnrBlogLike.Click += LnrBlogLike_Click;

                txtReadMore.Click -= TxtReadMore_Click;
                txtReadMore.Click += TxtReadMore_Click;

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
        /// Sends the inverse of the bound post's IsBookmark to the view model and waits for it. It
        /// then asks the fragment to reload with LoadRefresh instead of editing Item locally, so
        /// the shown state comes from the reload.
        /// </summary>
        async void LnrBlogBookmark_Click(object sender, EventArgs e)
        {
            try
            {
                await _frag._blogViewModel.SetBookmark(Item.BlogId, !Item.IsBookmark);
                _frag.LoadApi(false, APIGetType.LoadRefresh);
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }

        /// <summary>
        /// Same flow as bookmarking: toggle IsLike through the view model, await it, then ask the
        /// fragment for a LoadRefresh reload.
        /// </summary>
        async void LnrBlogLike_Click(object sender, EventArgs e)
        {
            try
            {
                await _frag._blogViewModel.SetLike(Item.BlogId, !Item.IsLike);
                _frag.LoadApi(false, APIGetType.LoadRefresh);
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }

        /// <summary>
        /// Opens BlogCommentActivity for this post's BlogId. ClearTop is added to the intent, and
        /// Utils.EnterAnim runs after StartActivity.
        /// </summary>
        void LnrBlogComment_Click(object sender, EventArgs e)
        {
            try
            {
                Intent commentIntent = new Intent(_context, typeof(BlogCommentActivity));
                commentIntent.PutExtra("BlogId", Item.BlogId);
                commentIntent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(commentIntent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }

        /// <summary>
        /// The "read more" link and a tap on the whole card (LnrBlogMain_Click) both open
        /// BlogDetailsActivity with the same BlogId extra and flags.
        /// </summary>
        void TxtReadMore_Click(object sender, EventArgs e)
        {
            try
            {
                Intent blogDetailsIntent = new Intent(_context, typeof(BlogDetailsActivity));
                blogDetailsIntent.PutExtra("BlogId", Item.BlogId);
                blogDetailsIntent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(blogDetailsIntent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }

        void LnrBlogMain_Click(object sender, EventArgs e)
        {
            try
            {
                Intent blogDetailsIntent = new Intent(_context, typeof(BlogDetailsActivity));
				blogDetailsIntent.PutExtra("BlogId", Item.BlogId);
                blogDetailsIntent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(blogDetailsIntent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }

        /// <summary>
        /// Overwrites every per-post view, including visibility, icons, color filters and text
        /// colors, in both branches of each check. Because holders are reused, a view left unset
        /// would keep the previous post's state.
        /// </summary>
        public void BindData(BlogModel _item)
        {
            try
            {
                Item = _item;

                // When FileUrl is non-empty, the image view is sized to 150dp tall by the system
                // width. The image is then loaded from ImageUrl resized to those same pixel
                // dimensions, with img_blanch as placeholder. Otherwise img_blanch is shown
                // directly.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    FrameLayout.LayoutParams param = (FrameLayout.LayoutParams)imgBlog.LayoutParameters;
                    param.Height = Utils.DpToPixels(150);
                    param.Width = Utils.GetSystemWidth(_context);
                    imgBlog.LayoutParameters = param;
                    Utils.SetRemoteImage(imgBlog, Utility.GetResizeImageURL(Item.ImageUrl, param.Width, param.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.img_blanch), 0, 0, 3, 0);
                }
                else
                {
                    imgBlog.SetImageResource(Resource.Drawable.img_blanch);
                }

                //for video
                if (!string.IsNullOrEmpty(Item.VideoUrl))
                {
                    imgVideo.Visibility = ViewStates.Visible;
                }
                else
                {
                    imgVideo.Visibility = ViewStates.Gone;
                }

                //parameter according to view
                txtBlogName.Text = Item.LocaleTitle;
                txtBlogCategory.Text = Item.LocaleCategoryName;
                // Date is rendered with the shared Utility.DateFormat pattern.
                txtBlogDate.Text = Item.Date.ToString(Utility.DateFormat);

                if (!string.IsNullOrEmpty(Item.LocaleShortDescription))
                {
                    txtBlogDescription.Text = Item.LocaleShortDescription;
                    txtBlogDescription.Visibility = ViewStates.Visible;
                }
                else
                {
                    txtBlogDescription.Visibility = ViewStates.Gone;
                }

                // A zero count is left out of the label. For example, BlogComment 3 gives "3 "
                // followed by the localized comment word, while 0 gives an empty count, so the
                // text starts with a single space before the word. Likes follow the same rule.
                txtBlogComment.Text = string.Format("{0} {1}", Item.BlogComment != 0 ? Item.BlogComment.ToString() : string.Empty, LocalizationResources.Global_Comment);
                txtBlogLike.Text = string.Format("{0} {1}", Item.BlogLike != 0 ? Item.BlogLike.ToString() : string.Empty, LocalizationResources.Global_Like);

                // Liked posts use the selected icon and theme-colored text. Others revert to the
                // deselected icon and the extra_light_text_color resource.
                if (Item.IsLike)
                {
                    imgBlogLike.SetImageResource(Resource.Drawable.new_like_selected);
                    txtBlogLike.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgBlogLike.SetImageResource(Resource.Drawable.new_like_deselected);
                    txtBlogLike.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.extra_light_text_color)));
                }

                // The bookmark icon is tinted with a color filter only when bookmarked. The filter
                // is cleared explicitly otherwise, because a recycled view would keep it.
                if (Item.IsBookmark)
                {
                    imgBlogBookmark.SetImageResource(Resource.Drawable.blogDetailsStarSelected);
                    imgBlogBookmark.SetColorFilter(Utils.TopNavBackgroundColor);
                    txtBlogBookmark.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    imgBlogBookmark.ClearColorFilter();
                    imgBlogBookmark.SetImageResource(Resource.Drawable.blogDetailsNotStared);
                    txtBlogBookmark.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.extra_light_text_color)));
                }

                //disable comment button
                if (Item.SpamUser)
                {
                    // Posts flagged SpamUser hide the comment action entirely. Others show it
                    // again in case the recycled view had hidden it.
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
    /// Holder for the trailing spinner row. Apart from tinting the progress bar with the theme
    /// color, it has no per-item data.
    /// </summary>
    public class BlogListLoadViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;

        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        public BlogListLoadViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);

                //set color to loader
                progressBarCircular.IndeterminateTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {
				ex.LogException();
            }
        }
    }
}
