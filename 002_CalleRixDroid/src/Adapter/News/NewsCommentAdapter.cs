/*
 * Shows a news article's comments in a RecyclerView as rows of user name and comment text, with a
 * spinner row standing in for the last entry while more comments load. GetItemViewType marks the
 * last position as the loader when its NewsCommentId is 0, OnCreateViewHolder inflates the
 * matching layout, and OnBindViewHolder casts the holder back to fill it. UpdateItem swaps in a
 * new list and redraws everything.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.News
{
    public class NewsCommentAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        Android.App.Activity _context;
        List<NewsCommentModel> _lstNewsComment;
        /// <summary>
        /// These type codes are local to this adapter and need not match NewsAdapter's codes.
        /// </summary>
        private static readonly int LAYOUT_LOADER = 0;
        private static readonly int LAYOUT_LIST = 1;

        public NewsCommentAdapter(Android.App.Activity context, List<NewsCommentModel> lstNewsComment)
        {
            try
            {
                _context = context;
                _lstNewsComment = lstNewsComment;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// There is no header row here, so each entry, including a loader placeholder, is one row.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return _lstNewsComment.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                int ViewType = GetItemViewType(position);
                if (ViewType == LAYOUT_LIST)
                {
                    ((NewsCommentListViewHolder)holder).BindData(_lstNewsComment[position]);
                }
                else if (ViewType == LAYOUT_LOADER)
                {
                    ((NewsCommentLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Only the final position can be the loader: with 4 entries position 3 is checked, and a
        /// NewsCommentId of 0 there makes it a spinner, while a real id keeps it a comment. An
        /// empty list gives zero rows, so no position is asked for.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == _lstNewsComment.Count - 1 && _lstNewsComment[position].NewsCommentId == 0)
            {
                return LAYOUT_LOADER;
            }
            else
                return LAYOUT_LIST;
        }

        /// <summary>
        /// Inflates without attaching to the parent, since RecyclerView adds the view; any code
        /// other than the two above returns null.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                // Setup your layout here
                View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.raw_news_comment, parent, false);
                var vh = new NewsCommentListViewHolder(itemView, _context);
                return vh;
            }
            else if (viewType == LAYOUT_LOADER)
            {
                // Setup your layout here
                View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.layout_loader, parent, false);
                var vh = new NewsCommentLoadViewHolder(itemView, _context);
                return vh;
            }
            return null;
        }

        /// <summary>
        /// Replaces the list reference and redraws every row; a trailing placeholder entry must be
        /// part of the new list for the spinner to appear.
        /// </summary>
        public void UpdateItem(List<NewsCommentModel> lstNewsComment)
        {
            try
            {
                _lstNewsComment = lstNewsComment;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holder that writes the commenter name in the medium font and the comment text in the regular
    /// font.
    /// </summary>
    public class NewsCommentListViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        NewsCommentModel Item;

        public LinearLayout lnrCommentView { get; set; }
        public TextView txtCommentUserName { get; set; }
        public TextView txtComment { get; set; }

        public NewsCommentListViewHolder(View view, Android.App.Activity context) : base(view)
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

        public void BindData(NewsCommentModel _item)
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
    /// Loader row holder that tints its progress bar with the top navigation colour, set up the
    /// same way as NewsListLoaderViewHolder.
    /// </summary>
    public class NewsCommentLoadViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        public NewsCommentLoadViewHolder(View view, Android.App.Activity context) : base(view)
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
