/*
 * Feeds a RecyclerView of events whose rows can start with an optional header carousel, followed
 * by recommended rows, plain event rows and a trailing load-more spinner. The adapter keeps two
 * lists. The header list decides whether position 0 is a header row, and every other position maps
 * into the event list, shifted down by one when a header is present. GetItemViewType picks the row
 * kind, OnCreateViewHolder inflates the matching layout and holder, and OnBindViewHolder repeats
 * the same index shift to hand each holder its data. The header holder builds a ViewPager slider
 * from the header list, and the header and recommended holders open full list screens from their
 * see-all links.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Events;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.Droid.Adapter.Events
{
    public class EventsAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Row view-type codes returned by GetItemViewType and switched on in OnCreateViewHolder
        /// and OnBindViewHolder, so the four values must stay distinct. ITEM_TYPE_RECOMMENDED is
        /// also used as the number 1 in ItemCount.
        /// </summary>
        public static int View_Header = 0;
        public static int ITEM_TYPE_RECOMMENDED = 1;
        public static int ITEM_TYPE_NEWEVENTS = 2;
        public static int LAYOUT_LOADER = 3;
        private Android.App.Activity _context;
        /// <summary>
        /// Event rows. A last entry whose EventId is 0 is drawn as the loader spinner instead of an
        /// event.
        /// </summary>
        private System.Collections.Generic.List<EventsModel> _lstEvents;
        /// <summary>
        /// Slider items. When this list is non-empty, an extra header row takes position 0 and
        /// every event index shifts by one.
        /// </summary>
        private System.Collections.Generic.List<EventsModel> _lstEventsHeader;
        public EventsAdapter(Android.App.Activity context, System.Collections.Generic.List<EventsModel> lstEvents, System.Collections.Generic.List<EventsModel> lstEventsHeader)
        {
            try
            {
                _context = context;
                _lstEvents = lstEvents;
                _lstEventsHeader = lstEventsHeader;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Adds one row for the header when the header list has items, using ITEM_TYPE_RECOMMENDED
        /// for its value of 1. For example, 5 events with headers give 6 rows, and 5 events without
        /// headers give 5 rows.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (_lstEventsHeader.Count > 0)
                {
                    return _lstEvents.Count + ITEM_TYPE_RECOMMENDED;
                }
                else
                {
                    return _lstEvents.Count;
                }
            }
        }

        /// <summary>
        /// Chooses a row kind by position. The Recommended key is tested before the loader check,
        /// so a Recommended entry is never shown as the loader, even when it is last and has
        /// EventId 0.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (_lstEventsHeader.Count > 0)
            {
                if (position == 0)
                    return View_Header;
                // With a header, row p shows _lstEvents[p - 1], so position == _lstEvents.Count is
                // the last row. For example, with 5 events, row 5 reads _lstEvents[4] and becomes
                // the loader when its EventId is 0.
                if (_lstEvents[position - 1].Key == EventsCellKey.Recommended)
                    return ITEM_TYPE_RECOMMENDED;
                else if (position == _lstEvents.Count && _lstEvents[position - 1].EventId == 0)
                    return LAYOUT_LOADER;
                else
                    return ITEM_TYPE_NEWEVENTS;
            }
            else
            {
                // Without a header, positions map straight to list indexes, so the last row is
                // _lstEvents.Count - 1.
                if (_lstEvents[position].Key == EventsCellKey.Recommended)
                    return ITEM_TYPE_RECOMMENDED;
                else if (position == _lstEvents.Count - 1 && _lstEvents[position].EventId == 0)
                    return LAYOUT_LOADER;
                else
                    return ITEM_TYPE_NEWEVENTS;
            }
            
        }

        /// <summary>
        /// Binds using the same index shift as GetItemViewType. Each cast relies on
        /// OnCreateViewHolder having built that holder for the same type. Any exception, such as a
        /// failed cast or a bad index, is logged rather than thrown.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var type = GetItemViewType(position);

                if (_lstEventsHeader.Count > 0)
                {
                    // The header holder receives the whole header list rather than a single item.
                    if (type == View_Header)
                    {
                        ((EventsHeaderHolder)holder).BindData(_lstEventsHeader);
                    }
                    else if (type == ITEM_TYPE_RECOMMENDED)
                    {
                        ((EventsRecommendedViewHolder)holder).BindData(_lstEvents[position - 1]);
                    }
                    else if (type == ITEM_TYPE_NEWEVENTS)
                    {
                        ((EventsViewHolder)holder).BindData(_lstEvents[position - 1]);
                    }
                    //if load more layout
                    else if (type == LAYOUT_LOADER)
                    {
                        ((EventsListLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    // Without a header no position yields View_Header, so that case is not handled
                    // in this branch.
                    if (type == ITEM_TYPE_RECOMMENDED)
                    {
                        ((EventsRecommendedViewHolder)holder).BindData(_lstEvents[position]);
                    }
                    else if (type == ITEM_TYPE_NEWEVENTS)
                    {
                        ((EventsViewHolder)holder).BindData(_lstEvents[position]);
                    }
                    //if load more layout
                    else if (type == LAYOUT_LOADER)
                    {
                        ((EventsListLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Inflates one layout per view type with attachToRoot false, because RecyclerView attaches
        /// rows itself. An unknown view type returns null.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            //Setting the view of Views  
            if (viewType == View_Header)
            {
                //Inflating the Layout  
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.events_header_item, parent, false);
                return new EventsHeaderHolder(itemView, _context);
            }
            else if (viewType == ITEM_TYPE_RECOMMENDED)
            {
                //Inflating the Layout  
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.event_recommended_item, parent, false);
                return new EventsRecommendedViewHolder(itemView, _context);
            }
            else if (viewType == ITEM_TYPE_NEWEVENTS)
            {
                //Inflating the Layout  
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.news_item, parent, false);
                return new EventsViewHolder(itemView, _context);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                //Inflating the Layout  
                View load_view = LayoutInflater.FromContext(parent.Context)
                          .Inflate(Resource.Layout.load_more_list_item, parent, false);
                return new EventsListLoadViewHolder(load_view, _context);
            }

            return null;
        }

        /// <summary>
        /// when data change we'll update data
        /// </summary>
        /// <param name="lstEvents"></param>
        public void UpdateItem(System.Collections.Generic.List<EventsModel> lstEvents, System.Collections.Generic.List<EventsModel> lstEventsHeader)
        {
            try
            {
                // Both lists are replaced together before notifying, because ItemCount and every
                // position mapping depend on both of them. NotifyDataSetChanged then rebinds all
                // visible rows.
                _lstEvents = lstEvents;
                _lstEventsHeader = lstEventsHeader;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Header row holding a title, a see-all link and a ViewPager that shows the header events as
    /// slides.
    /// </summary>
    public class EventsHeaderHolder : RecyclerView.ViewHolder
    {
        public LinearLayout lnrEventMain { get; set; }
        public TextView txNewRelease { get; set; }
        public TextView txtSeeAll { get; set; }
        public Android.Support.V4.View.ViewPager eventsViewPager { get; set; }
        private Android.App.Activity _context;
        private System.Collections.Generic.List<EventsModel> _lstEventsHeader;
        private BannerEventsFragmentAdapter evnetSlider;
        public EventsHeaderHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                lnrEventMain = view.FindViewById<LinearLayout>(Resource.Id.lnrEventMain);
                txNewRelease = view.FindViewById<TextView>(Resource.Id.txNewRelease);
                txtSeeAll = view.FindViewById<TextView>(Resource.Id.txtSeeAll);
                eventsViewPager = view.FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.eventsViewPager);

                txNewRelease.Text = LocalizationResources.Event_NewRelease;
                txtSeeAll.Text = LocalizationResources.Global_SeeAll;

                txNewRelease.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtSeeAll.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // Removing the handler before adding it keeps a single subscription, even if this
                // code runs again for the same view.
                txtSeeAll.Click -= TxtSeeAll_Click;
                txtSeeAll.Click += TxtSeeAll_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void TxtSeeAll_Click(object sender, EventArgs e)
        {
            try
            {
                // ClearTop means that if the list activity already exists in the task, the
                // activities above it are finished instead of a new copy being stacked.
                Intent intent = new Intent(_context, typeof(EventsNewReleaseListActivity));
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
        /// Rebuilds the slider on every bind: a new BannerEventsFragmentAdapter is created,
        /// attached to the pager and then filled with the header list.
        /// </summary>
        public void BindData(System.Collections.Generic.List<EventsModel> lstEventsHeader)
        {
            try
            {
                _lstEventsHeader = lstEventsHeader;

                if (_lstEventsHeader.Count > 0)
                {
                    lnrEventMain.Visibility = ViewStates.Visible;
                    // The context must be a MainActivity. Otherwise the as-cast yields null, the
                    // property access throws, and the catch logs it, leaving the pager without a
                    // new adapter while the block is already visible.
                    evnetSlider = new BannerEventsFragmentAdapter((_context as MainActivity).SupportFragmentManager);
                    eventsViewPager.Adapter = evnetSlider;

                    // Both branches turn off padding clipping so pages can draw into the padding
                    // area. Several slides get 8 dp on each side, while a single slide gets 4 dp
                    // on the right.
                    if (_lstEventsHeader.Count > 1)
                    {
                        eventsViewPager.SetClipToPadding(false);
                        eventsViewPager.SetPadding(Utils.DpToPixels(8), 0, Utils.DpToPixels(8), 0);
                        eventsViewPager.PageMargin = Utils.DpToPixels(8);
                        evnetSlider.SetProductItems(_lstEventsHeader);
                    }
                    else
                    {
                        eventsViewPager.SetClipToPadding(false);
                        eventsViewPager.SetPadding(Utils.DpToPixels(8), 0, Utils.DpToPixels(4), 0);
                        eventsViewPager.PageMargin = Utils.DpToPixels(8);
                        evnetSlider.SetProductItems(_lstEventsHeader);
                    }
                }
                else
                {
                    // An empty header list hides the whole header block.
                    lnrEventMain.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Section heading row for recommended events. BindData shows only the item's Title, and the
    /// see-all link opens EventsRecommendedListActivity.
    /// </summary>
    public class EventsRecommendedViewHolder: RecyclerView.ViewHolder
    {
        public RelativeLayout lnrRecommendedEvents { get; set; }
        public TextView txtRecommendedEvents { get; set; }
        public TextView txtRecommendedEventsSeeAll { get; set; }
        private Android.App.Activity _context;
        private EventsModel Item;
        public EventsRecommendedViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;

                lnrRecommendedEvents = view.FindViewById<RelativeLayout>(Resource.Id.lnrRecommendedEvents);
                txtRecommendedEvents = view.FindViewById<TextView>(Resource.Id.txtRecommendedEvents);
                txtRecommendedEventsSeeAll = view.FindViewById<TextView>(Resource.Id.txtRecommendedEventsSeeAll);
                txtRecommendedEventsSeeAll.Text = LocalizationResources.Global_SeeAll;

                txtRecommendedEvents.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtRecommendedEventsSeeAll.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                // The detach-then-attach pattern keeps one click subscription per holder.
                txtRecommendedEventsSeeAll.Click -= TxtRecommendedEventsSeeAll_Click;
                txtRecommendedEventsSeeAll.Click += TxtRecommendedEventsSeeAll_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void TxtRecommendedEventsSeeAll_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_context, typeof(EventsRecommendedListActivity));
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
                //set item data on UI
                Item = _item;
                txtRecommendedEvents.Text = Item.Title;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
