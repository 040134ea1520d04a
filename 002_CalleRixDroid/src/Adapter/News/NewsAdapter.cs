/*
 * Drives a RecyclerView news feed whose rows are an optional banner header, trending section rows,
 * regular news rows and a trailing loading spinner. The adapter holds two lists: the header list
 * feeds a horizontal banner pager in row 0, and the news list supplies every other row, shifted
 * down by one when a header exists. GetItemViewType decides each row's kind, OnCreateViewHolder
 * inflates the matching holder and OnBindViewHolder casts it back and fills it, so all three must
 * agree on the type codes. UpdateItem swaps both lists and redraws the whole feed, and tapping a
 * row opens NewsListActivity or NewsDetailsActivity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.News;
using CalleRix.Droid.Fragments.News;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using Square.Picasso;

namespace CalleRix.Droid.Adapter.News
{
    public class NewsAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        Android.App.Activity _context;
        List<NewsModel> _lstNews;
        /// <summary>
        /// Banner items for row 0; whenever this list holds any entries, every index into _lstNews
        /// is shifted by one.
        /// </summary>
        List<NewsModel> _lstNewsHeader;
        /// <summary>
        /// View-type codes returned by GetItemViewType and matched in OnCreateViewHolder and
        /// OnBindViewHolder: header 0, trending 1, regular 2, loader 3.
        /// </summary>
        public static int View_Header = 0;
        public static int ITEM_TYPE_TRENDINGNEWS = 1;
        public static int ITEM_TYPE_NEWNEWS = 2;
        public static int LAYOUT_LOADER = 3;
        public NewsAdapter(Android.App.Activity context, List<NewsModel> lstNews, List<NewsModel> lstNewsHeader)
        {
            try
            {
                _context = context;
                _lstNews = lstNews;
                _lstNewsHeader = lstNewsHeader;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override int ItemCount
        {
            get
            {
                // Adds one row for the header when banners exist, using ITEM_TYPE_TRENDINGNEWS
                // only for its value 1; for example 5 news items with 3 banners give 6 rows, and
                // without banners 5.
                if (_lstNewsHeader.Count > 0)
                    return _lstNews.Count + ITEM_TYPE_TRENDINGNEWS;
                else
                    return _lstNews.Count;
            }
        }
        /// <summary>
        /// Picks a row kind from the model's Key and NewsId, testing for trending before the
        /// loader, so an entry keyed TrendingNews is never drawn as a spinner.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (_lstNewsHeader.Count > 0)
            {
                if (position == 0)
                {
                    return View_Header;
                }
                else if (_lstNews[position - 1].Key == NewsCellKey.TrendingNews)
                {
                    return ITEM_TYPE_TRENDINGNEWS;
                }
                else if (position == _lstNews.Count && _lstNews[position - 1].NewsId == 0)
                {
                    // Only the last row can be the loader: with a header, position equal to
                    // _lstNews.Count maps to the final item, so 5 items make position 5 read
                    // _lstNews[4], and a NewsId of 0 there marks it as the placeholder.
                    return LAYOUT_LOADER;
                }
                else
                    return ITEM_TYPE_NEWNEWS;
            }
            else
            {
                // Without a header, positions map straight onto _lstNews, so the loader test uses
                // the last index, Count - 1, instead.
                if (_lstNews[position].Key == NewsCellKey.TrendingNews)
                {
                    return ITEM_TYPE_TRENDINGNEWS;
                }
                else if (position == _lstNews.Count - 1 && _lstNews[position].NewsId == 0)
                {
                    return LAYOUT_LOADER;
                }
                else
                    return ITEM_TYPE_NEWNEWS;
            }
        }
        /// <summary>
        /// Recomputes the type for the position and casts the holder to the class
        /// OnCreateViewHolder built for that type; a mismatched cast throws, and the exception is
        /// only logged, leaving the row unbound.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                int ViewType = GetItemViewType(position);
                if (_lstNewsHeader.Count > 0)
                {
                    // With a header, item rows read _lstNews[position - 1] to skip row 0, while
                    // the header row receives the whole banner list.
                    if (ViewType == View_Header)
                    {
                        ((NewsHeaderHolder)holder).BindData(_lstNewsHeader);
                    }
                    else if (ViewType == ITEM_TYPE_TRENDINGNEWS)
                    {
                        ((NewsTrendingViewHolder)holder).BindData(_lstNews[position - 1]);
                    }
                    else if (ViewType == ITEM_TYPE_NEWNEWS)
                    {
                        ((NewNewsViewHolder)holder).BindData(_lstNews[position - 1]);
                    }
                    else if (ViewType == LAYOUT_LOADER)
                    {
                        ((NewsListLoaderViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    // Without a header, the position indexes _lstNews directly.
                    if (ViewType == ITEM_TYPE_TRENDINGNEWS)
                    {
                        ((NewsTrendingViewHolder)holder).BindData(_lstNews[position]);
                    }
                    else if (ViewType == ITEM_TYPE_NEWNEWS)
                    {
                        ((NewNewsViewHolder)holder).BindData(_lstNews[position]);
                    }
                    else if (ViewType == LAYOUT_LOADER)
                    {
                        ((NewsListLoaderViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                    }
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Inflates one of four row layouts by type code without attaching it to the parent, since
        /// RecyclerView adds the view itself; the activity goes to each holder for fonts, the
        /// fragment manager and navigation.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == View_Header)
            {
                // Setup your layout here
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.raw_news_header, parent, false);
                var vh = new NewsHeaderHolder(itemView, _context);
                return vh;
            }
            else if (viewType == ITEM_TYPE_TRENDINGNEWS)
            {
                // Setup your layout here
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.raw_news_trending, parent, false);
                var vh = new NewsTrendingViewHolder(itemView, _context);
                return vh;
            }
            else if (viewType == ITEM_TYPE_NEWNEWS)
            {
                // Setup your layout here
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.raw_news_new, parent, false);
                var vh = new NewNewsViewHolder(itemView, _context);
                return vh;
            }
            else if (viewType == LAYOUT_LOADER)
            {
                // Setup your layout here
                View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.layout_loader, parent, false);
                var vh = new NewsListLoaderViewHolder(itemView, _context);
                return vh;
            }

            // An unknown type code yields null; GetItemViewType only ever produces the four codes
            // handled above.
            return null;
        }

        /// <summary>
        /// Replaces both list references rather than copying them, then NotifyDataSetChanged
        /// rebinds every row, so header presence and index offsets are recomputed from the new
        /// lists.
        /// </summary>
        public void UpdateItem(List<NewsModel> lstNews, List<NewsModel> lstNewsHeader)
        {
            try
            {
                _lstNews = lstNews;
                _lstNewsHeader = lstNewsHeader;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Row-0 holder that hosts the banner ViewPager; it keeps the latest banner list and a
    /// BannerNewsFragmentAdapter that is rebuilt on every bind.
    /// </summary>
    public class NewsHeaderHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        List<NewsModel> _lstNewsHeader;
        public LinearLayout lnrHeaderView { get; set; }
        public ViewPager newsViewPager { get; set; }
        BannerNewsFragmentAdapter newsSlider;

        public NewsHeaderHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrHeaderView = view.FindViewById<LinearLayout>(Resource.Id.lnrHeaderView);
                newsViewPager = view.FindViewById<ViewPager>(Resource.Id.newsViewPager);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void BindData(List<NewsModel> lstNewsHeader)
        {
            try
            {
                _lstNewsHeader = lstNewsHeader;
                // The pager is hidden when the list is empty; the feed adapter only creates this
                // holder when banners exist, so this branch covers an empty list passed in
                // directly.
                if (_lstNewsHeader.Count > 0)
                {
                    newsViewPager.Visibility = ViewStates.Visible;
                    // A new pager adapter is built on each bind from the activity's
                    // SupportFragmentManager, which requires _context to be a MainActivity; any
                    // other activity throws InvalidCastException, and the catch logs it.
                    newsSlider = new BannerNewsFragmentAdapter(((MainActivity)_context).SupportFragmentManager);
                    newsViewPager.Adapter = newsSlider;
                    // With several banners, equal 10 dp side padding and disabled padding clipping
                    // let neighbouring pages draw inside the padding, matching the 0.9 page width;
                    // a single banner gets 6 dp on the right instead.
                    if (_lstNewsHeader.Count > 1)
                    {
                        newsViewPager.SetClipToPadding(false);
                        newsViewPager.SetPadding(Utils.DpToPixels(10), 0, Utils.DpToPixels(10), 0);
                        newsViewPager.PageMargin = Utils.DpToPixels(10);
                        // Items are set after the adapter is attached; SetProductItems raises
                        // NotifyDataSetChanged so the pager picks up the new count.
                        newsSlider.SetProductItems(_lstNewsHeader);
                    }
                    else
                    {
                        newsViewPager.SetClipToPadding(false);
                        newsViewPager.SetPadding(Utils.DpToPixels(10), 0, Utils.DpToPixels(6), 0);
                        newsViewPager.PageMargin = Utils.DpToPixels(10);
                        newsSlider.SetProductItems(_lstNewsHeader);
                    }
                }
                else
                {
                    newsViewPager.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Section-title row for entries keyed TrendingNews, showing the category name and a localized
    /// See All link.
    /// </summary>
    public class NewsTrendingViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        NewsModel Item;
        public RelativeLayout lnrTrendingNews { get; set; }
        public TextView txTrendingNews { get; set; }
        public TextView txTrendingNewsSeeAll { get; set; }

        public NewsTrendingViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrTrendingNews = view.FindViewById<RelativeLayout>(Resource.Id.lnrTrendingNews);
                txTrendingNews = view.FindViewById<TextView>(Resource.Id.txTrendingNews);
                txTrendingNewsSeeAll = view.FindViewById<TextView>(Resource.Id.txTrendingNewsSeeAll);
                txTrendingNewsSeeAll.Text = LocalizationResources.Global_SeeAll;
                txTrendingNews.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txTrendingNewsSeeAll.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                // Removing the handler before adding it keeps at most one subscription on the
                // link, even if this code runs again for the same view.
                txTrendingNewsSeeAll.Click -= TxTrendingNewsSeeAll_Click;
                txTrendingNewsSeeAll.Click += TxTrendingNewsSeeAll_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Opens the full news list with ClearTop, so if a NewsListActivity already exists in the
        /// task, the activities above it are closed, then plays the shared enter animation.
        /// </summary>
        void TxTrendingNewsSeeAll_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_context, typeof(NewsListActivity));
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
        /// Only the category name is displayed; the See All link opens the same list whichever row
        /// it belongs to.
        /// </summary>
        public void BindData(NewsModel _item)
        {
            try
            {
                Item = _item;
                txTrendingNews.Text = Item.CategoryName;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Regular news row with thumbnail, title, date and video badge; tapping anywhere in the ripple
    /// layout opens the detail screen for the item bound most recently.
    /// </summary>
    public class NewNewsViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        NewsModel Item;
        public Android.Support.V7.Widget.CardView lnrNewsList { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }

        public ImageView imgNews { get; set; }
        public ImageView imgVideo { get; set; }
        public TextView txtNewsName { get; set; }
        public TextView txtNewsTime { get; set; }

        public NewNewsViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrNewsList = view.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.lnrNewsList);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                imgNews = view.FindViewById<ImageView>(Resource.Id.imgNews);
                imgVideo = view.FindViewById<ImageView>(Resource.Id.imgVideo);
                txtNewsName = view.FindViewById<TextView>(Resource.Id.txtNewsName);
                txtNewsTime = view.FindViewById<TextView>(Resource.Id.txtNewsTime);

                txtNewsName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtNewsTime.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                // The video badge starts hidden, and BindData shows it item by item.
                imgVideo.Visibility = ViewStates.Gone;
                materialRippleLayout.Click -= LnrNewsList_Click;
                materialRippleLayout.Click += LnrNewsList_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Reads Item at tap time, so after recycling the NewsId extra belongs to whichever item
        /// BindData stored last; a tap before any bind finds Item null, and the exception is
        /// logged.
        /// </summary>
        void LnrNewsList_Click(object sender, EventArgs e)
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

        public void BindData(NewsModel _item)
        {
            try
            {
                Item = _item;
                txtNewsName.Text = Item.LocaleTitle;
                // The date is formatted with the shared Utility.DateFormat pattern.
                txtNewsTime.Text = Item.Date.ToString(Utility.DateFormat);

                // When FileUrl is non-empty, the thumbnail is fixed at 75 by 75 dp and
                // Utils.SetRemoteImage loads ImageUrl resized to those pixel sizes, passing the
                // app icon drawable; otherwise the app icon is set directly.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    // The cast assumes imgNews sits inside a FrameLayout; a different parent
                    // layout type would throw here.
                    FrameLayout.LayoutParams _params = (FrameLayout.LayoutParams)imgNews.LayoutParameters;
                    _params.Height = Utils.DpToPixels(75);
                    _params.Width = Utils.DpToPixels(75);
                    imgNews.LayoutParameters = _params;

                    Utils.SetRemoteImage(imgNews, Utility.GetResizeImageURL(Item.ImageUrl, _params.Width, _params.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Mipmap.appicon), 0, 0,3);
                }
                else
                {
                    imgNews.SetImageResource(Resource.Mipmap.appicon);
                }

                // Badge visibility is set in both directions because the holder is reused for rows
                // with and without video.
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
    /// Spinner row for the end of the feed; its progress bar is tinted with the top navigation
    /// colour.
    /// </summary>
    public class NewsListLoaderViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }
        public NewsListLoaderViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                // ColorStateList.ValueOf builds a single-colour list, so the indeterminate bar
                // shows that colour in every state.
                progressBarCircular.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
