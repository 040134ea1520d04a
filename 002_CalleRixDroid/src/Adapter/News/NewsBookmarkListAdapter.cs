/*
 * Lists NewsBookmarkModel items in a RecyclerView, where a last entry with NewsId 0 is drawn as a
 * load-more spinner instead of a news card. GetItemViewType decides between the two kinds,
 * OnCreateViewHolder inflates the card or the loader layout, and OnBindViewHolder fills it. Each
 * card holder shows the title, a formatted date, a resized remote thumbnail and a video marker.
 * Tapping a card opens NewsDetailsActivity with the item's NewsId. UpdateItem replaces the list
 * and redraws every row.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.News;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using Com.Balysv.Materialripple;


namespace CalleRix.Droid.Adapter.News
{
    public class NewsBookmarkListAdapter : RecyclerView.Adapter
    {
        private System.Collections.Generic.List<NewsBookmarkModel> _lstNews;
        private Android.App.Activity _context;
        /// <summary>
        /// View-type codes: 0 for the loader and 1 for a normal card, matched in OnCreateViewHolder
        /// and OnBindViewHolder.
        /// </summary>
        static readonly int LAYOUT_LOADER = 0;
        static readonly int LAYOUT_LIST = 1;

        public NewsBookmarkListAdapter(Android.App.Activity context, System.Collections.Generic.List<NewsBookmarkModel> lstNews)
        {
            try
            {
                _context = context;
                _lstNews = lstNews;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Counts every entry, including a NewsId 0 sentinel, which becomes the loader row.
        /// </summary>
        public override int ItemCount => _lstNews.Count;

        /// <summary>
        /// The holder casts rely on OnCreateViewHolder having built the holder for the same view
        /// type at this position.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            //Setting the Data of List in TextView  
            var type = GetItemViewType(position);

            //if loaded list view
            if (type == LAYOUT_LIST)
            {
                ((NewsBookmarkListViewHolder)holder).BindData(_lstNews[position]);
            }
            //if load more layout
            else if (type == LAYOUT_LOADER)
            {
                ((NewsBookmarkListLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Only the last position can be the loader. With 4 entries, position 3 is the loader when
        /// _lstNews[3].NewsId is 0, and a NewsId of 0 earlier in the list is shown as a normal
        /// card.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            //Checking the if layout is default or FooterView  
            if (position == _lstNews.Count - 1 && _lstNews[position].NewsId == 0)
            {
                return LAYOUT_LOADER;
            }
            return LAYOUT_LIST;
        }

        /// <summary>
        /// Layouts are inflated with attachToRoot false, because RecyclerView adds rows itself. Any
        /// other view type yields null.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            //Setting the view of Views  
            if (viewType == LAYOUT_LIST)
            {
                //Inflating the Layout  
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.activity_news_list_item,
                    parent, false);
                return new NewsBookmarkListViewHolder(itemView, _context);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                //Inflating the Layout  
                View load_view = LayoutInflater.FromContext(parent.Context)
                          .Inflate(Resource.Layout.load_more_list_item, parent, false);
                return new NewsBookmarkListLoadViewHolder(load_view, _context);
            }
            return null;
        }


        /// <summary>
        /// when once the data was loaded i'l upload data
        /// </summary>
        /// <param name="lstNews"></param>
        public void UpdateItem(System.Collections.Generic.List<NewsBookmarkModel> lstNews)
        {
            // The adapter keeps the caller's list object, and NotifyDataSetChanged makes every
            // visible row rebind against it.
            try
            {
                _lstNews = lstNews;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Card row for one bookmark. The constructor finds the views and wires the tap handler once,
    /// and BindData runs again each time the holder is reused.
    /// </summary>
    public class NewsBookmarkListViewHolder : RecyclerView.ViewHolder
    {
        public CardView lnrNewsList { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
        public ImageView imgNews { get; set; }
        public ImageView imgVideo { get; set; }
        public TextView txtNewsName { get; set; }
        public TextView txtNewsTime { get; set; }

        private Android.App.Activity _context;
        private NewsBookmarkModel Item;
        public NewsBookmarkListViewHolder(View view, Android.App.Activity context) : base(view)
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

                // Detaching before attaching keeps one subscription, so a tap opens the detail
                // screen only once.
                materialRippleLayout.Click -= LnrNewsList_Click;
                materialRippleLayout.Click += LnrNewsList_Click;

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Item is set by BindData. A tap before any bind throws on Item, and the catch logs it.
        /// </summary>
        private void LnrNewsList_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_context, typeof(NewsDetailsActivity));
                // The detail screen receives the id under the key "NewsId", so the receiving
                // activity must read that same key.
                intent.PutExtra("NewsId", Item.NewsId);
                // ClearTop closes activities above an existing NewsDetailsActivity in the task
                // instead of stacking another copy.
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(NewsBookmarkModel _item)
        {
            try
            {
                Item = _item;

                txtNewsName.Text = Item.LocaleTitle;
                // The date uses the shared Utility.DateFormat pattern, the same as
                // NewsListViewHolder.
                txtNewsTime.Text = Item.Date.ToString(Utility.DateFormat);

                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    // The thumbnail is fixed at 75 dp square, and those pixel sizes are passed to
                    // GetResizeImageURL so the requested image matches the view size. The cast
                    // requires imgNews to sit inside a FrameLayout.
                    var rootParamsLp = (FrameLayout.LayoutParams)imgNews.LayoutParameters;
                    rootParamsLp.Height = Utils.DpToPixels(75);
                    rootParamsLp.Width = Utils.DpToPixels(75);
                    imgNews.LayoutParameters = rootParamsLp;

                    imgNews.SetRemoteImage(Utility.GetResizeImageURL(Item.ImageUrl,
                            rootParamsLp.Width, rootParamsLp.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.no_img), 0, 0, 3, 0, default);
                }
                else
                {
                    // Without a file the placeholder drawable is shown, which also replaces any
                    // image left from an earlier bind of this recycled holder.
                    imgNews.SetImageResource(Resource.Drawable.no_img);
                }

                // Both branches set the visibility, so a recycled row never keeps the previous
                // item's video marker.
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
    /// Footer spinner row. The adapter makes lnrLoader visible on bind, and the constructor tints
    /// the spinner with Utils.TopNavBackgroundColor.
    /// </summary>
    public class NewsBookmarkListLoadViewHolder : RecyclerView.ViewHolder
    {
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }
        private Android.App.Activity _context;

        public NewsBookmarkListLoadViewHolder(View view, Android.App.Activity context) : base(view)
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
