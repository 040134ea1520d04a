/*
 * Shows event rows in a RecyclerView, with an optional loading row at the end. GetItemViewType
 * decides each row's kind. A final entry whose EventId is 0 becomes a spinner row, and every other
 * entry becomes an event row. OnCreateViewHolder and OnBindViewHolder switch on that same kind, so
 * the holder cast always matches the holder that was created. UpdateItem swaps in a new list and
 * redraws all rows. Tapping an event row opens EventDetailsActivity with that row's EventId.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Content.Res;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Events;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Square.Picasso;

namespace CalleRix.Droid.Adapter.Events
{
    public class EventsNewReleaseListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The activity is handed to every holder for fonts, drawables and starting activities.
        /// </summary>
        Android.App.Activity _context;
        /// <summary>
        /// Holds the caller's list reference, not a copy, so later changes to that list show after
        /// the next notify.
        /// </summary>
        List<EventsModel> _lstEventsHeader;
        /// <summary>
        /// View type codes returned by GetItemViewType. They must stay distinct, because both
        /// OnCreateViewHolder and OnBindViewHolder branch on them.
        /// </summary>
        private static readonly int LAYOUT_LOADER = 0;
        private static readonly int LAYOUT_LIST = 1;
        public EventsNewReleaseListAdapter(Android.App.Activity context, List<EventsModel> lstEventsHeader)
        {
            try
            {
                _context = context;
                _lstEventsHeader = lstEventsHeader;
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        /// <summary>
        /// Counts the loader entry as a row. A null list throws here, outside any try/catch.
        /// </summary>
        public override int ItemCount => _lstEventsHeader.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Recomputes the type rather than reading the holder, so the cast below matches
                // the holder OnCreateViewHolder built for this position.
                int viewType = GetItemViewType(position);
                if (viewType == LAYOUT_LIST)
                {
                    ((EventsNewReleaseListHolder)holder).BindData(_lstEventsHeader[position]);
                }
                else if (viewType == LAYOUT_LOADER)
                {
                    ((EventsNewReleaseListLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                }


            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        public override int GetItemViewType(int position)
        {
            // Example: with 5 entries, position 4 is a loader row when its EventId is 0, and an
            // event row when it is 7. An EventId of 0 at any earlier position is drawn as an
            // ordinary event row.
            if (position == _lstEventsHeader.Count - 1 && _lstEventsHeader[position].EventId == 0)
            {
                return LAYOUT_LOADER;
            }

            return LAYOUT_LIST;
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.EventsNewReleaseListAdapter_List, parent, false);
                return new EventsNewReleaseListHolder(itemView, _context);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                View itemLoaderView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.LoaderLayout_List, parent, false);
                return new EventsNewReleaseListLoadViewHolder(itemLoaderView, _context);
            }
            // Reached only for a type outside 0 and 1, which GetItemViewType never returns.
            return null;
        }

        public void UpdateItem(List<EventsModel> lstEventsHeader)
        {
            try
            {
                // Every row is rebound, with no per-item change animations.
                _lstEventsHeader = lstEventsHeader;
                this.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Finds its views once, fixes fonts and the category chip style, and wires the tap. BindData
    /// then refills the views on each reuse.
    /// </summary>
    public class EventsNewReleaseListHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        /// <summary>
        /// The last bound event, read by the click handler. A tap before BindData would throw, and
        /// the exception is only logged.
        /// </summary>
        EventsModel Item;
        public CardView lnrMain { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
        public ImageView imgEventBanner { get; set; }
        public ImageView imgVideo { get; set; }
        public TextView txtEventBannerName { get; set; }
        public TextView txtEventBannerVenue { get; set; }
        public TextView txtEventBannerDate { get; set; }
        public TextView txtEventBannerCategory { get; set; }
        public EventsNewReleaseListHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrMain = view.FindViewById<CardView>(Resource.Id.cardMain);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                imgEventBanner = view.FindViewById<ImageView>(Resource.Id.imgEvent);
                imgVideo = view.FindViewById<ImageView>(Resource.Id.imgVideo);
                txtEventBannerName = view.FindViewById<TextView>(Resource.Id.txtEventBannerName);
                txtEventBannerVenue = view.FindViewById<TextView>(Resource.Id.txtEventBannerVenue);
                txtEventBannerDate = view.FindViewById<TextView>(Resource.Id.txtEventBannerDate);
                txtEventBannerCategory = view.FindViewById<TextView>(Resource.Id.txtEventBannerCategory);

                txtEventBannerName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtEventBannerVenue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtEventBannerDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtEventBannerCategory.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // The category label gets a tinted rounded background and the top bar colour, the
                // same for every row.
                txtEventBannerCategory.Background = DrawableUtils.CustomDrawable(Utils.SetBackgroundColorAlpha(40), 2);
                txtEventBannerCategory.SetTextColor(Utils.TopNavBackgroundColor);
                // Removing before adding keeps exactly one handler attached.
                materialRippleLayout.Click -= LnrMain_Click;
                materialRippleLayout.Click += LnrMain_Click;
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        private void LnrMain_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_context, typeof(EventDetailsActivity));
                // The "EventsId" key must match what EventDetailsActivity reads.
                intent.PutExtra("EventsId", Item.EventId);
                // ClearTop reuses an existing EventDetailsActivity in the task, finishing
                // activities above it instead of stacking another copy.
                intent.AddFlags(ActivityFlags.ClearTop);
                _context.StartActivity(intent);
                Utils.EnterAnim(_context);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public void BindData(EventsModel _item)
        {
            try
            {
                Item = _item;
                if (!String.IsNullOrEmpty(Item.ImageUrl))
                {
                    // The cast requires the image's parent to be a RelativeLayout. The view is
                    // fixed at 110×90 dp, and the same pixel sizes are passed to
                    // GetResizeImageURL, so the fetched image matches the view size.
                    var layoutparams = (RelativeLayout.LayoutParams)imgEventBanner.LayoutParameters;
                    layoutparams.Height = Utils.DpToPixels(90);
                    layoutparams.Width = Utils.DpToPixels(110);
                    imgEventBanner.LayoutParameters = layoutparams;
                    Utils.SetRemoteImage(imgEventBanner, Utility.GetResizeImageURL(Item.ImageUrl, layoutparams.Width, layoutparams.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.loading_icon), radious: Utils.DpToPixels(10));
                }
                else
                {
                    // Without a URL the loading icon is shown, which also clears an image left
                    // from a recycled row.
                    imgEventBanner.SetImageResource(Resource.Drawable.loading_icon);
                }

                // Both branches set visibility because holders are recycled. Setting only Visible
                // would leave the video badge on later rows that have no video.
                if (!String.IsNullOrEmpty(Item.VideoUrl))
                {
                    imgVideo.Visibility = ViewStates.Visible;
                }
                else
                {
                    imgVideo.Visibility = ViewStates.Gone;
                }
                txtEventBannerName.Text = Item.LocaleTitle;
                txtEventBannerVenue.Text = Item.LocaleTalukaName;
                // Renders as a bullet, a space, then the date in Utility.DateFormat.
                txtEventBannerDate.Text = string.Format("{0} {1}", "•", Item.Date.ToString(Utility.DateFormat));
                txtEventBannerCategory.Text = Item.LocaleCategoryName;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Spinner row shown when the list ends with an EventId 0 entry. Its spinner is tinted with the
    /// top bar colour, and OnBindViewHolder makes lnrLoader visible.
    /// </summary>
    public class EventsNewReleaseListLoadViewHolder : RecyclerView.ViewHolder
    {
        Android.App.Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        public EventsNewReleaseListLoadViewHolder(View view, Android.App.Activity context) : base(view)
        {

            try
            {
                _context = context;
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressbar);
                progressBarCircular.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

    }
}
