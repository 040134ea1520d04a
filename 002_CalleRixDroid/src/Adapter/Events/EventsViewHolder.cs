/*
 * Provides the RecyclerView row holders for the event list: EventsViewHolder draws one event card
 * and opens its detail screen on tap, and EventsListLoadViewHolder shows a tinted circular
 * progress row. Each event is bound through BindData, and the holder keeps the bound EventsModel
 * so the click handler can read its EventId. Binding fills the title, taluka name, date and
 * category, and sets the attendee area by member count, loading the first one or two avatars. It
 * also loads a resized event image or a bundled placeholder.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.Events;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using System;

namespace CalleRix.Droid.Adapter.Events
{
    /// <summary>
    /// Event card holder; the views are looked up once here and then reused each time the row is
    /// rebound.
    /// </summary>
    public class EventsViewHolder : RecyclerView.ViewHolder
    {
        #region "Controls"
        private Android.App.Activity _context;
        /// <summary>
        /// Event from the latest BindData call, read by the click handler.
        /// </summary>
        private EventsModel Item;
        #endregion
        public CardView lnrEventMain { get; set; }
        public Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout { get; set; }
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

        #region "Constructor"
        public EventsViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrEventMain = view.FindViewById<CardView>(Resource.Id.lnrEventMain);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);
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

                // The category chip gets a translucent background from
                // Utils.SetBackgroundColorAlpha(40) and text in the top navigation color.
                txtEventCategory.Background = DrawableUtils.CustomDrawable(Utils.SetBackgroundColorAlpha(40), 2);
                txtEventCategory.SetTextColor(Utils.TopNavBackgroundColor);

                // The tap is taken on the ripple layout rather than on the card; detaching first
                // keeps a single subscription.
                materialRippleLayout.Click -= LnrEventMain_Click;
                materialRippleLayout.Click += LnrEventMain_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #endregion

        #region "Events"
        private void LnrEventMain_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens EventDetailsActivity with the event id under the "EventsId" extra.
                // ClearTop makes an instance already in the task receive the intent, closing the
                // activities above it, instead of stacking another one.
                Intent intent = new Intent(_context, typeof(EventDetailsActivity));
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
        #endregion

        #region "Methods"
        /// <summary>
        /// Sets every view on each bind, with visibility set in both states, because a recycled
        /// holder still shows the previous event's values.
        /// </summary>
        public void BindData(EventsModel _item)
        {
            try
            {
                Item = _item;
                txtEventName.Text = Item.LocaleTitle;
                txtEventVenue.Text = Item.LocaleTalukaName;
                // Prefixes a bullet and a space to the date formatted with Utility.DateFormat.
                txtEventDate.Text = string.Format("{0} {1}", "•", Item.Date.ToString(Utility.DateFormat));
                txtEventCategory.Text = Item.LocaleCategoryName;
                // The people block appears only when the event has members; with none, both the
                // block and the count label are hidden.
                if (Item.EventsMembers.Count > 0)
                {
                    rltPeople.Visibility = ViewStates.Visible;
                    txtPeopleCount.Visibility = ViewStates.Visible;
                    // The label shows how many members there are beyond two: 5 members give "3"
                    // and 2 members give an empty string. For one or two members the branches
                    // below hide the label anyway.
                    txtPeopleCount.Text = string.Format(LocalizationResources.Global_PeopleUpcoming, Item.EventsMembers.Count - 2 == 0 ? string.Empty : (Item.EventsMembers.Count - 2).ToString());
                    if (Item.EventsMembers.Count - 2 == 0)
                    {
                        imgPeople3.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        imgPeople3.Visibility = ViewStates.Visible;
                    }
                    // Final visibility depends on the member count: 1 shows one avatar, 2 show
                    // two, and more than 2 show all three image views plus the count label.
                    // Avatars are loaded only for the first two members, with ic_profile as the
                    // fallback.
                    if (Item.EventsMembers.Count == 1)
                    {
                        imgPeople1.Visibility = ViewStates.Visible;
                        imgPeople3.Visibility = ViewStates.Gone;
                        imgPeople2.Visibility = ViewStates.Gone;
                        txtPeopleCount.Visibility = ViewStates.Gone;
                        Utils.SetRemoteImage(imgPeople1, Item.EventsMembers[0].ImageUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.ic_profile));
                    }
                    else if (Item.EventsMembers.Count == 2)
                    {
                        imgPeople1.Visibility = ViewStates.Visible;
                        imgPeople2.Visibility = ViewStates.Visible;
                        imgPeople3.Visibility = ViewStates.Gone;
                        txtPeopleCount.Visibility = ViewStates.Gone;
                        Utils.SetRemoteImage(imgPeople1, Item.EventsMembers[0].ImageUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.ic_profile));
                        Utils.SetRemoteImage(imgPeople2, Item.EventsMembers[1].ImageUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.ic_profile));
                    }
                    else if (Item.EventsMembers.Count > 2)
                    {
                        imgPeople1.Visibility = ViewStates.Visible;
                        imgPeople2.Visibility = ViewStates.Visible;
                        imgPeople3.Visibility = ViewStates.Visible;
                        txtPeopleCount.Visibility = ViewStates.Visible;
                        Utils.SetRemoteImage(imgPeople1, Item.EventsMembers[0].ImageUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.ic_profile));
                        Utils.SetRemoteImage(imgPeople2, Item.EventsMembers[1].ImageUrl, true, false, ContextCompat.GetDrawable(_context, Resource.Drawable.ic_profile));
                    }
                }
                else
                {
                    rltPeople.Visibility = ViewStates.Gone;
                    txtPeopleCount.Visibility = ViewStates.Gone;
                }

                // A non-empty FileUrl selects the remote image path, which resizes the view to 120
                // by 105 dp and requests ImageUrl through a resize URL built for those sizes;
                // otherwise the bundled img_event placeholder is shown.
                if (!string.IsNullOrEmpty(Item.FileUrl))
                {
                    RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)imgEvents.LayoutParameters;
                    // Sizes are converted to pixels first, so the resize URL asks for the same
                    // pixel size the view will draw.
                    layoutParams.Height = Utils.DpToPixels(105);
                    layoutParams.Width = Utils.DpToPixels(120);
                    imgEvents.LayoutParameters = layoutParams;
                    Utils.SetRemoteImage(imgEvents, Utility.GetResizeImageURL(Item.ImageUrl, layoutParams.Width, layoutParams.Height), false, false, ContextCompat.GetDrawable(_context, Resource.Drawable.img_event), 0, Utils.DpToPixels(10), 3);
                }
                else
                {
                    imgEvents.SetImageResource(Resource.Drawable.img_event);
                }

                // Shows the video badge only when the event has a VideoUrl.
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
        #endregion
    }

    /// <summary>
    /// Row holder that contains only a circular progress indicator.
    /// </summary>
    public class EventsListLoadViewHolder : RecyclerView.ViewHolder
    {
        #region "Controls"
        private Android.App.Activity _context;
        public LinearLayout lnrLoader { get; set; }
        public ProgressBar progressBarCircular { get; set; }
        #endregion

        #region "Constructor"
        public EventsListLoadViewHolder(View view, Android.App.Activity context) : base(view)
        {
            try
            {
                _context = context;
                lnrLoader = view.FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                progressBarCircular = view.FindViewById<ProgressBar>(Resource.Id.progressBarCircular);
                // Tints the indeterminate spinner with the top navigation color, the same color as
                // the category chip text.
                progressBarCircular.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
            }

            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
