/*
 * Feeds a RecyclerView of event cards with an optional loading row at the end. The row type
 * depends on the data: if the last list item has EventId 0, that position shows a progress-bar
 * footer, and every other position shows an event card. Event cards show title, location, date,
 * category, up to three attendee avatars with a count, an event image and a video marker. Tapping
 * a card opens EventDetailsActivity for that event. UpdateItem replaces the list and redraws
 * everything.
 */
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
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using Com.Balysv.Materialripple;
using CalleRix.Droid.Activity.Events;
using CalleRix.Droid.Helper;
using Square.Picasso;
using System;
using System.Collections.Generic;

namespace CalleRix.Droid.Adapter.Events
{
    using Activity = Android.App.Activity;

    /// <summary>
    /// To show the loader, callers append an item with EventId 0 as the last element of the list.
    /// </summary>
    public class EventsRecommendedListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// View type codes, shared by GetItemViewType and OnCreateViewHolder.
        /// </summary>
        private static readonly int LAYOUT_LOADER = 0;
        private static readonly int LAYOUT_LIST = 1;
        Activity _context;
        List<EventsModel> _lstEvents;

        public EventsRecommendedListAdapter(Activity context, List<EventsModel> lstEvents)
        {
            try
            {
                _context = context;
                _lstEvents = lstEvents;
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
                return _lstEvents.Count;
            }
        }

        /// <summary>
        /// Dispatches on the view type, so the holder cast matches what OnCreateViewHolder built
        /// for that type.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                int itemViewType = GetItemViewType(position);
                if (itemViewType == LAYOUT_LIST)
                {
                    ((EventsRecommendedListViewHolder)holder).BindData(_lstEvents[position]);
                }
                else if (itemViewType == LAYOUT_LOADER)
                {
                    ((EventsRecommendedListLoadViewHolder)holder).lnrLoader.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Only the final position can be the loader. For example, with five items where the fifth
        /// has EventId 0, positions 0–3 are cards and position 4 is the loader.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == _lstEvents.Count - 1 && _lstEvents[position].EventId == 0)
            {
                return LAYOUT_LOADER;
            }
            else
            {
                return LAYOUT_LIST;
            }
        }

        /// <summary>
        /// Cards inflate row_events and the loader inflates row_loading_footer, both attached to
        /// the parent's layout params.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LAYOUT_LIST)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_events, parent, false);
                return new EventsRecommendedListViewHolder(itemView, _context);
            }
            else if (viewType == LAYOUT_LOADER)
            {
                View itemView = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.row_loading_footer, parent, false);
                return new EventsRecommendedListLoadViewHolder(itemView, _context);
            }
            // Reached only for a type code other than the two that GetItemViewType returns.
            return null;
        }

        /// <summary>
        /// Replaces the whole list reference and redraws, which can also add or remove the loader
        /// row depending on the new last item.
        /// </summary>
        public void UpdateItem(List<EventsModel> lstEvents)
        {
            try
            {
                _lstEvents = lstEvents;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    /// <summary>
    /// Holds one event card's views and remembers the bound model so a tap knows which event to
    /// open.
    /// </summary>
    public class EventsRecommendedListViewHolder : RecyclerView.ViewHolder
    {
        Activity _context;
        /// <summary>
        /// Set in BindData; a recycled holder points to its latest model, so a tap opens the
        /// currently shown event.
        /// </summary>
        EventsModel Item;
        public CardView lnrEventMain { get; set; }
        public MaterialRippleLayout materialRippleLayout { get; set; }
        public ImageView imgEvents { get; set; }
        public ImageView imgVideo { get; set; }
        public TextView txtEventName { get; set; }
        public TextView txtEventVenue { get; set; }
        public TextView txtEventDate { get; set; }
        public TextView txtEventCategory { get; set; }
        public ImageView imgPeople1 { get; set; }
        public ImageView imgPeople2 { get; set; }
        public ImageView imgPeople3 { get; set; }
        public TextView txtPeopleCount { get; set; }
        public RelativeLayout rltPeople { get; set; }

        public EventsRecommendedListViewHolder(View view, Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrEventMain = view.FindViewById<CardView>(Resource.Id.lnrEventMain);
                materialRippleLayout = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayout);
                imgEvents = view.FindViewById<ImageView>(Resource.Id.imgEvents);
                imgVideo = view.FindViewById<ImageView>(Resource.Id.imgVideo);
                txtEventName = view.FindViewById<TextView>(Resource.Id.txtEventName);
                txtEventVenue = view.FindViewById<TextView>(Resource.Id.txtEventVenue);
                txtEventDate = view.FindViewById<TextView>(Resource.Id.txtEventDate);
                txtEventCategory = view.FindViewById<TextView>(Resource.Id.txtEventCategory);
                imgPeople1 = view.FindViewById<ImageView>(Resource.Id.imgPeople1);
                imgPeople2 = view.FindViewById<ImageView>(Resource.Id.imgPeople2);
                imgPeople3 = view.FindViewById<ImageView>(Resource.Id.imgPeople3);
                txtPeopleCount = view.FindViewById<TextView>(Resource.Id.txtPeopleCount);
                rltPeople = view.FindViewById<RelativeLayout>(Resource.Id.rltPeople);

                txtEventName.SetTypeface(FontFactory.GetGothaProMedium(_context), TypefaceStyle.Normal);
                txtEventVenue.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtEventDate.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtEventCategory.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);
                txtPeopleCount.SetTypeface(FontFactory.GetGothaProRegular(_context), TypefaceStyle.Normal);

                txtEventCategory.Background = DrawableUtils.CustomDrawable(Utils.SetBackgroundColorAlpha(40), 2);
                txtEventCategory.SetTextColor(Utils.TopNavBackgroundColor);

                // The click is attached to the ripple layout, not the CardView.
                materialRippleLayout.Click -= LnrEventMain_Click;
                materialRippleLayout.Click += LnrEventMain_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Starts EventDetailsActivity with the event id and then plays the app's enter animation.
        /// </summary>
        private void LnrEventMain_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(_context, typeof(EventDetailsActivity));
                // The details screen reads the id under the "EventsId" key.
                intent.PutExtra("EventsId", Item.EventId);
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
        /// Fills every card view from the model and resets each visibility explicitly, because
        /// recycled holders keep state from earlier rows.
        /// </summary>
        public void BindData(EventsModel _item)
        {
            try
            {
                Item = _item;

                txtEventName.Text = Item.LocaleTitle;
                txtEventVenue.Text = Item.LocaleTalukaName;
                // Prefixes the formatted date with a bullet, for example "• " followed by the date
                // in Utility.DateFormat.
                txtEventDate.Text = string.Format("{0} {1}", "•", Item.Date.ToString(Utility.DateFormat));
                txtEventCategory.Text = Item.LocaleCategoryName;

                #region People Views

                // Up to two avatars get images here. The third avatar slot and the count represent
                // everyone beyond the first two.
                if (Item.EventsMembers.Count > 0)
                {
                    rltPeople.Visibility = ViewStates.Visible;
                    txtPeopleCount.Visibility = ViewStates.Visible;

                    // The count is members minus two. With five members, "3" is formatted into the
                    // localized text. With exactly two members the argument is empty. With one
                    // member it is -1, but the branches below hide the count for one or two
                    // members.
                    txtPeopleCount.Text = string.Format(LocalizationResources.Global_PeopleUpcoming, (Item.EventsMembers.Count - 2) == 0 ? string.Empty : (Item.EventsMembers.Count - 2).ToString());

                    if ((Item.EventsMembers.Count - 2) == 0)
                    {
                        imgPeople3.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        imgPeople3.Visibility = ViewStates.Visible;
                    }

                    // For one or two members, only that many avatars stay visible and the count
                    // label is hidden.
                    if (Item.EventsMembers.Count == 1)
                    {

                        imgPeople1.Visibility = ViewStates.Visible;
                        imgPeople3.Visibility = ViewStates.Gone;
                        imgPeople2.Visibility = ViewStates.Gone;
                        txtPeopleCount.Visibility = ViewStates.Gone;
                        Utils.SetRemoteImage(imgPeople1, Item.EventsMembers[0].ImageUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.us_people), 0, 0, 3);
                    }
                    else if (Item.EventsMembers.Count == 2)
                    {
                        imgPeople1.Visibility = ViewStates.Visible;
                        imgPeople2.Visibility = ViewStates.Visible;
                        imgPeople3.Visibility = ViewStates.Gone;
                        txtPeopleCount.Visibility = ViewStates.Gone;

                        Utils.SetRemoteImage(imgPeople1, Item.EventsMembers[0].ImageUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.us_people), 0, 0, 3);
                        Utils.SetRemoteImage(imgPeople2, Item.EventsMembers[1].ImageUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.us_people), 0, 0, 3);
                    }
                    else if (Item.EventsMembers.Count > 2)
                    {
                        // For more than two members, all three avatar slots and the count are
                        // shown, but only the first two avatars load remote images.
                        imgPeople1.Visibility = ViewStates.Visible;
                        imgPeople2.Visibility = ViewStates.Visible;
                        imgPeople3.Visibility = ViewStates.Visible;
                        txtPeopleCount.Visibility = ViewStates.Visible;

                        Utils.SetRemoteImage(imgPeople1, Item.EventsMembers[0].ImageUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.us_people), 0, 0, 3);
                        Utils.SetRemoteImage(imgPeople2, Item.EventsMembers[1].ImageUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.us_people), 0, 0, 3);
                    }

                }
                else
                {
                    // With no members, the whole attendee block is hidden.
                    rltPeople.Visibility = ViewStates.Gone;
                    txtPeopleCount.Visibility = ViewStates.Gone;
                }
                #endregion People Views

                // The image size is fixed at 120×105 dp, and the resize URL is requested in those
                // pixel dimensions.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    var height = Utils.DpToPixels(105);
                    var width = Utils.DpToPixels(120);
                    RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)imgEvents.LayoutParameters;
                    layoutParams.Height = height;
                    layoutParams.Width = width;
                    imgEvents.LayoutParameters = layoutParams;

                    // The URL is built from ImageUrl, although the branch is chosen by FileUrl
                    // being non-empty.
                    Utils.SetRemoteImage(imgEvents, Utility.GetResizeImageURL(Item.ImageUrl, layoutParams.Width, layoutParams.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.us_placeholder), 0, Utils.DpToPixels(10), 3);
                }
                else
                {
                    // Uses a local placeholder so a recycled card doesn't keep the previous
                    // event's picture.
                    imgEvents.SetImageResource(Resource.Drawable.us_placeholder);
                }

                // The video marker is shown only when the event has a video URL.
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
    /// Holder for the trailing loader row; OnBindViewHolder makes its container visible.
    /// </summary>
    public class EventsRecommendedListLoadViewHolder : RecyclerView.ViewHolder
    {
        Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }

        public EventsRecommendedListLoadViewHolder(View view, Activity context) : base(view)
        {
            try
            {
                _context = context;

                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                // Tints the spinner with Utils.TopNavBackgroundColor.
                progressBarCircular.IndeterminateTintList = ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
