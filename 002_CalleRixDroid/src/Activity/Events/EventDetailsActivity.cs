/*
 * Shows one event's details. OnCreate finds and styles the views and creates an
 * EventDetailViewModel whose RefId comes from the "EventsId" intent extra. Every OnResume attaches
 * the back and join handlers and calls BindData. BindData reads the model's Item and fills an
 * image/video pager, the name, category, venue, date, up to two member avatars, an HTML
 * description and the join button label. The join button calls Join or RemoveJoin on the same
 * model, depending on the event's IsJoin flag, and on success shows a toast and calls BindData
 * again. Each method catches its exceptions and passes them to LogException instead of letting
 * them escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CalleRix.Droid.Adapter.Events;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.ViewModels;
using Newtonsoft.Json;

namespace CalleRix.Droid.Activity.Events
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EventDetailsActivity : BaseActivity
    {
        LinearLayout lnrLoader, lnrEventPeople;
        RelativeLayout rltMain;
        ImageView imgEventBack, imgEventDetails, imgPeople1, imgPeople2, imgPeople3;
        TextView txtEventName, txtEventCategory, txtEventDateValue, txtEventVenueValue, txtEventPeopleTitle, txtPeopleCount, txtEventDescriptionValue;
        Button btnJoinEvent;
        CirclePageIndicator eventPageIndicator;
        ViewPager viewPagerEventDetails;
        BannerEventDetailsFragmentAdapter eventSlider;
        /// <summary>
        /// Image URLs followed by video URLs, handed to the pager adapter. BindData clears it
        /// before refilling, so repeated binds do not accumulate entries.
        /// </summary>
        List<string> attachmentList = new List<string>();
        /// <summary>
        /// Shared by BindData, which reads Item, and by the join click handler, which calls Join or
        /// RemoveJoin. It is created in OnCreate, so both depend on OnCreate having completed.
        /// </summary>
        EventDetailViewModel _eventDetailModel;
        /// <summary>
        /// Copy of the model's Item taken at the start of each BindData. The join handler reads
        /// IsJoin from it to decide which action to call.
        /// </summary>
        EventsModel Events;
        WebView wvEventDescription;

        /// <summary>
        /// Only locates, labels, sets fonts on and colours the views, and prepares the view model.
        /// Data binding is left to OnResume so that it also runs again whenever the activity
        /// returns to the foreground.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.eventDetails);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                ProgressBar progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
                progressBar.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);

                rltMain = FindViewById<RelativeLayout>(Resource.Id.rltMain);
                RelativeLayout rltMainTop = FindViewById<RelativeLayout>(Resource.Id.rltMainTop);
                imgEventBack = FindViewById<ImageView>(Resource.Id.imgEventBack);
                imgEventDetails = FindViewById<ImageView>(Resource.Id.imgEventDetails);
                viewPagerEventDetails = FindViewById<ViewPager>(Resource.Id.viewPagerEventDetails);
                eventPageIndicator = FindViewById<CirclePageIndicator>(Resource.Id.eventPageIndicator);

                LinearLayout lnrEventMain = FindViewById<LinearLayout>(Resource.Id.lnrEventMain);
                txtEventName = FindViewById<TextView>(Resource.Id.txtEventName);
                txtEventCategory = FindViewById<TextView>(Resource.Id.txtEventCategory);
                txtEventVenueValue = FindViewById<TextView>(Resource.Id.txtEventVenueValue);
                ImageView imgEventVenue = FindViewById<ImageView>(Resource.Id.imgEventVenue);
                txtEventDateValue = FindViewById<TextView>(Resource.Id.txtEventDateValue);
                txtEventPeopleTitle = FindViewById<TextView>(Resource.Id.txtEventPeopleTitle);
                lnrEventPeople = FindViewById<LinearLayout>(Resource.Id.lnrEventPeople);
                imgPeople1 = FindViewById<ImageView>(Resource.Id.imgPeople1);
                imgPeople2 = FindViewById<ImageView>(Resource.Id.imgPeople2);
                imgPeople3 = FindViewById<ImageView>(Resource.Id.imgPeople3);
                txtPeopleCount = FindViewById<TextView>(Resource.Id.txtPeopleCount);
                TextView txtEventDescription = FindViewById<TextView>(Resource.Id.txtEventDescription);
                txtEventDescriptionValue = FindViewById<TextView>(Resource.Id.txtEventDescriptionValue);
                wvEventDescription = FindViewById<WebView>(Resource.Id.wvEventDescription);
                btnJoinEvent = FindViewById<Button>(Resource.Id.btnJoinEvent);

                txtEventPeopleTitle.Text = LocalizationResources.Global_People;
                txtEventDescription.Text = LocalizationResources.Global_Description;
                btnJoinEvent.Text = LocalizationResources.EventDetails_Join;

                txtEventName.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtEventCategory.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtEventDateValue.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtEventVenueValue.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtEventPeopleTitle.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtPeopleCount.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                txtEventDescription.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtEventDescriptionValue.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);
                btnJoinEvent.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);

                lnrEventMain.Background = DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);
                txtEventCategory.Background = DrawableUtils.CustomDrawable(Utils.SetBackgroundColorAlpha(40), 2);
                txtEventCategory.SetTextColor(Utils.TopNavBackgroundColor);
                btnJoinEvent.Background = DrawableUtils.CustomDrawable(Utils.TopNavBackgroundColor, 4);

                _eventDetailModel = new EventDetailViewModel();
                // A missing "EventsId" extra gives 0 as the RefId.
                _eventDetailModel.RefId = Intent.GetIntExtra("EventsId", 0);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Handlers are attached here and detached in OnPause, so each resume adds exactly one
        /// subscription. Without the removal in OnPause, every resume would add another one and a
        /// single tap would run the handler several times.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                imgEventBack.Click += ImgEventBack_Click;
                btnJoinEvent.Click += BtnJoinEvent_Click;
                // Rebinding on every resume refreshes the screen from the model's current Item.
                BindData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                imgEventBack.Click -= ImgEventBack_Click;
                btnJoinEvent.Click -= BtnJoinEvent_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Finishes the activity and then calls Utils.ExitAnim. The toolbar Home item and the back
        /// image both come here, so all three exits behave the same way.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // The action bar's Home/up item is sent to OnBackPressed. Any other item goes to
                // the base implementation, whose result is also returned after an exception.
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        {
                            OnBackPressed();
                            return true;
                        }
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }
        private void ImgEventBack_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Rebuilds the whole screen from the model's Item. It runs on each resume and after a
        /// successful join or removal, so each step must be safe to repeat.
        /// </summary>
        public void BindData()
        {
            try
            {
                Events = _eventDetailModel.Item;

                rltMain.Visibility = ViewStates.Visible;

                // A new adapter is created on every call, so a rebind replaces the earlier pager
                // content instead of updating it.
                eventSlider = new BannerEventDetailsFragmentAdapter(SupportFragmentManager);
                viewPagerEventDetails.Adapter = eventSlider;
                viewPagerEventDetails.SetCurrentItem(0, true);

                eventPageIndicator.SetViewPager(viewPagerEventDetails);
                // Radius and spacing are given in dp and multiplied by the display density to get
                // pixels. For example, at density 2.0 the dot radius is 8 px and the extra spacing
                // is 4 px.
                float density = Resources.DisplayMetrics.Density;
                eventPageIndicator.SetRadius(4 * density);
                eventPageIndicator.SetPageColor(Color.ParseColor("#828282"));
                eventPageIndicator.SetFillColor(Color.ParseColor("#f98418"));
                eventPageIndicator.SetStrokeColor(Color.Transparent);
                eventPageIndicator.SetStrokeWidth(0.0f);
                eventPageIndicator.SetCentered(true);
                eventPageIndicator.SetExtraSpacing(2 * density);

                // Clearing first stops a rebind from appending the same URLs a second time.
                attachmentList.Clear();
                if (Events.EventsFiles != null)
                {
                    var eventFiles = Events.EventsFiles.ToList();
                    if (eventFiles != null && eventFiles.Count > 0)
                    {
                        for (int i = 0; i < eventFiles.Count; i++)
                        {
                            var media_item = eventFiles[i];
                            attachmentList.Add(media_item.ImageUrl);

                        }
                    }
                }
                // VideoUrl holds comma-separated URLs. Each piece produced by Split(',') is
                // appended as it is, after all file images, so "a,b" adds the two entries "a" and
                // "b".
                var videoUrls = Events.VideoUrl;
                if (!string.IsNullOrEmpty(videoUrls))
                {
                    videoUrls = Events.VideoUrl;
                    List<string> videoUrlList = videoUrls.Split(',').ToList();
                    if (videoUrlList != null && videoUrlList.Count > 0)
                    {
                        for (int i = 0; i < videoUrlList.Count; i++)
                        {
                            attachmentList.Add(videoUrlList[i]);
                        }

                    }
                }

                // With at least one attachment, the pager and its indicator replace the static
                // image. With none, the static image is shown and the pager and indicator are
                // hidden.
                if (attachmentList.Count > 0)
                {
                    imgEventDetails.Visibility = ViewStates.Gone;
                    viewPagerEventDetails.Visibility = ViewStates.Visible;
                    eventPageIndicator.Visibility = ViewStates.Visible;
                    eventSlider.SetProductItems(attachmentList);
                }
                else
                {
                    imgEventDetails.Visibility = ViewStates.Visible;
                    viewPagerEventDetails.Visibility = ViewStates.Gone;
                    eventPageIndicator.Visibility = ViewStates.Gone;
                }

                txtEventName.Text = Events.LocaleTitle;
                txtEventCategory.Text = Events.LocaleCategoryName;
                txtEventVenueValue.Text = Events.LocaleAddress;
                // The venue line is hidden when the address is null or empty.
                txtEventVenueValue.Visibility = !string.IsNullOrEmpty(Events.LocaleAddress) ? ViewStates.Visible : ViewStates.Gone;
                txtEventDateValue.Text = Events.Date.ToString(Utility.DateFormat);

                // The members section is hidden when the list is empty. Otherwise only the first
                // two members' images are loaded, into imgPeople1 and imgPeople2.
                if (Events.EventsMembers.Count > 0)
                {
                    txtEventPeopleTitle.Visibility = ViewStates.Visible;
                    lnrEventPeople.Visibility = ViewStates.Visible;
                    // The count text receives Count - 2, or an empty string when that is zero. For
                    // example, 5 members give "3" and 2 members give an empty argument.
                    txtPeopleCount.Text = string.Format(LocalizationResources.Global_PeopleUpcoming, (Events.EventsMembers.Count - 2) == 0 ? string.Empty : (Events.EventsMembers.Count - 2).ToString());
                    if ((Events.EventsMembers.Count - 2) == 0)
                    {
                        imgPeople3.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        imgPeople3.Visibility = ViewStates.Visible;
                    }
                    // Counts of 1 and 2 hide the count text. Above 2, the third image slot and the
                    // count text are shown.
                    if (Events.EventsMembers.Count == 1)
                    {
                        imgPeople1.Visibility = ViewStates.Visible;
                        imgPeople3.Visibility = ViewStates.Gone;
                        imgPeople2.Visibility = ViewStates.Gone;
                        txtPeopleCount.Visibility = ViewStates.Gone;
                        Utils.SetRemoteImage(imgPeople1, Events.EventsMembers[0].ImageUrl, true, false, ContextCompat.GetDrawable(this, Resource.Drawable.Artist_Dummy_Image), 0, 0, 3, 0);
                    }
                    else if (Events.EventsMembers.Count == 2)
                    {
                        imgPeople1.Visibility = ViewStates.Visible;
                        imgPeople2.Visibility = ViewStates.Visible;
                        imgPeople3.Visibility = ViewStates.Gone;
                        txtPeopleCount.Visibility = ViewStates.Gone;
                        Utils.SetRemoteImage(imgPeople1, Events.EventsMembers[0].ImageUrl, true, false, ContextCompat.GetDrawable(this, Resource.Drawable.Artist_Dummy_Image), 0, 0, 3, 0);
                        Utils.SetRemoteImage(imgPeople2, Events.EventsMembers[1].ImageUrl, true, false, ContextCompat.GetDrawable(this, Resource.Drawable.Artist_Dummy_Image), 0, 0, 3, 0);
                    }
                    else if (Events.EventsMembers.Count > 2)
                    {
                        imgPeople1.Visibility = ViewStates.Visible;
                        imgPeople2.Visibility = ViewStates.Visible;
                        imgPeople3.Visibility = ViewStates.Visible;
                        txtPeopleCount.Visibility = ViewStates.Visible;
                        Utils.SetRemoteImage(imgPeople1, Events.EventsMembers[0].ImageUrl, true, false, ContextCompat.GetDrawable(this, Resource.Drawable.Artist_Dummy_Image), 0, 0, 3, 0);
                        Utils.SetRemoteImage(imgPeople2, Events.EventsMembers[1].ImageUrl, true, false, ContextCompat.GetDrawable(this, Resource.Drawable.Artist_Dummy_Image), 0, 0, 3, 0);
                    }
                }
                else
                {
                    txtEventPeopleTitle.Visibility = ViewStates.Gone;
                    lnrEventPeople.Visibility = ViewStates.Gone;
                }

                // The description is HTML loaded from a string with an empty base URL. Setting a
                // plain WebViewClient makes link navigation load inside this WebView instead of
                // being handed to another app.
                wvEventDescription.Settings.JavaScriptEnabled = true;
                wvEventDescription.SetWebViewClient(new WebViewClient());
                wvEventDescription.LoadDataWithBaseURL(string.Empty, Events.LocaleDescription, "text/html", "UTF-8", null);

                // The label follows the current IsJoin state, so it flips after a successful join
                // or removal once BindData runs again.
                if (Events.IsJoin)
                    btnJoinEvent.Text = LocalizationResources.EventDetails_RemoveJoin;
                else
                    btnJoinEvent.Text = LocalizationResources.EventDetails_Join;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// An async void event handler. It awaits the model call and shows a toast and rebinds only
        /// when the call returns true, so a false result leaves the screen unchanged. Exceptions
        /// from the awaited call are caught by the surrounding try and logged.
        /// </summary>
        private async void BtnJoinEvent_Click(object sender, EventArgs e)
        {
            try
            {
                // The choice uses the IsJoin value of the snapshot taken in the last BindData.
                if (Events.IsJoin)
                {
                    if (await _eventDetailModel.RemoveJoin())
                    {
                        Toast.MakeText(this, LocalizationResources.EventDetails_RemoveJoinSuccess, ToastLength.Short).Show();
                        BindData();
                    }
                }
                else
                {
                    if (await _eventDetailModel.Join())
                    {
                        Toast.MakeText(this, LocalizationResources.EventDetails_JoinSuccess, ToastLength.Short).Show();
                        BindData();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


    }
}
