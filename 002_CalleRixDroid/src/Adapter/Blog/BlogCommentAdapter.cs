/*
 * Displays a blog post's comments in a RecyclerView, each row showing the commenter's name and
 * text, with an optional loading spinner row at the end. GetItemViewType treats the last entry as
 * a loader when its BlogCommentId is 0. OnCreateViewHolder inflates the matching layout and
 * OnBindViewHolder fills it. UpdateItem swaps in a new list and redraws every row.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using System;
using System.Collections.Generic;
using CalleRix.Droid.Activity.Blog;
using CalleRix.Droid.Helper;

namespace CalleRix.Droid.Adapter.Blog
{
    public class BlogCommentAdapter : RecyclerView.Adapter
    {
        Android.App.Activity _context;
        List<BlogCommentModel> _lstBlogComment;

        /// <summary>
        /// View-type codes shared by GetItemViewType, OnCreateViewHolder and OnBindViewHolder.
        /// </summary>
        private static readonly int LAYOUT_LOADER = 0;
        private static readonly int LAYOUT_LIST = 1;

        public BlogCommentAdapter(Android.App.Activity context, List<BlogCommentModel> lstBlogComment)
        {
            try
            {
                _context = context;
                _lstBlogComment = lstBlogComment;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount
        {
            get { return _lstBlogComment.Count; }
        }

        /// <summary>
        /// The position's type decides which holder class the cast targets; a loader row only needs
        /// lnrLoader made visible.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var type = GetItemViewType(position);

                if (type == LAYOUT_LIST)
                {
                    (holder as BlogCommentListViewHolder).BindData(_lstBlogComment[position]);
                }
                else if (type == LAYOUT_LOADER)
                {
                    (holder as BlogCommentLoadViewHolder).lnrLoader.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Only the final position can be the loader, and only when its model has BlogCommentId 0.
        /// With 3 comments whose last has id 0, position 2 shows the spinner, while a zero id at
        /// position 0 still renders as a normal comment.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == _lstBlogComment.Count - 1 && _lstBlogComment[position].BlogCommentId == 0)
            {
                return LAYOUT_LOADER;
            }
            else
            {
                return LAYOUT_LIST;
            }
        }

        /// <summary>
        /// Comment rows use the blog comment item layout. Loader rows reuse the product comment
        /// loader layout, which must contain lnrLoader and progressBarCircular for
        /// BlogCommentLoadViewHolder.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                var itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.layout_blog_comment_list_item, parent, false);
                return new BlogCommentListViewHolder(itemView, _context);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                var itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.layout_product_comment_list_loader, parent, false);
                return new BlogCommentLoadViewHolder(itemView, _context);
            }
            return null;
        }

        /// <summary>
        /// Replaces the list reference and rebinds every row; old and new items are not compared,
        /// so any change redraws the whole list.
        /// </summary>
        public void UpdateItem(List<BlogCommentModel> lstBlogComment)
        {
            try
            {
                _lstBlogComment = lstBlogComment;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Fonts are set once when the holder is created and BindData changes only the two texts, so a
    /// reused holder keeps its styling.
    /// </summary>
    public class BlogCommentListViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        BlogCommentModel Item;
        public LinearLayout lnrCommentView { get; set; }
        public TextView txtCommentUserName { get; set; }
        public TextView txtComment { get; set; }

        public BlogCommentListViewHolder(View view, Android.App.Activity context)
           : base(view)
        {
            try
            {
                _context = context;

                lnrCommentView = view.FindViewById<LinearLayout>(Resource.Id.lnrCommentView);
                txtCommentUserName = view.FindViewById<TextView>(Resource.Id.txtCommentUserName);
                txtComment = view.FindViewById<TextView>(Resource.Id.txtComment);

                txtCommentUserName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtComment.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(BlogCommentModel _item)
        {
            try
            {
                Item = _item;

                txtCommentUserName.Text = Item.CommentBy;
                txtComment.Text = Item.Comment;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Spinner row holder; the indeterminate progress bar is tinted with the nav color once at
    /// creation.
    /// </summary>
    public class BlogCommentLoadViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        public BlogCommentLoadViewHolder(View view, Android.App.Activity context)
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
