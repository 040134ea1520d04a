/*
 * Shows one event as a banner card: a static factory stores the event as JSON in the fragment
 * arguments, and OnViewCreated reads it back to fill the image, video badge, title, taluka name,
 * date and category. The click handler is attached in OnResume and removed in OnPause, so it is
 * only live while the fragment is in the foreground. A tap opens the event details screen using
 * the event id taken from the stored model.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using CalleRix.Models;
using Newtonsoft.Json;
using Android.Support.V4.App;
using CalleRix.Droid.Helper;
using Android.Content;
using CalleRix.Droid.Activity.Events;
using CalleRix.Helpers;
using Com.Balysv.Materialripple;
using Android.Support.V4.Content;
using Plugin.CurrentActivity;

namespace CalleRix.Droid.Fragments.Events
{
    public class BannerEventsFragment : BaseFragment
    {
        /// <summary>
        /// Filled in OnViewCreated from the arguments; stays null when the arguments lack the key,
        /// and the click handler then reads EventId from null and the exception is only logged.
        /// </summary>
        EventsModel eventsItem;

        LinearLayout lnrMain;

        MaterialRippleLayout materialRippleLayout;

        /// <summary>
        /// Use this rather than the constructor, because OnViewCreated finds the event only through
        /// the arguments bundle.
        /// </summary>
        public static BannerEventsFragment NewInstance(EventsModel eventsModel)
        {
            var fragment = new BannerEventsFragment();
            var bundle = new Bundle();
            // The model goes in as a JSON string because a Bundle holds strings but not arbitrary
            // objects; the same "eventsImages" key is read back in OnViewCreated.
            bundle.PutString("eventsImages", JsonConvert.SerializeObject(eventsModel));
            fragment.Arguments = bundle;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            inflater.Inflate(Resource.Layout.BannerEventsFragment, container, false);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                lnrMain = view.FindViewById<LinearLayout>(Resource.Id.lnrMain);
                materialRippleLayout = view.FindViewById<MaterialRippleLayout>(Resource.Id.materialRippleLayout);

                ImageView imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
                ImageView imgVideo = view.FindViewById<ImageView>(Resource.Id.imgVideo);
                RelativeLayout relCategoryView = view.FindViewById<RelativeLayout>(Resource.Id.relCategoryView);
                RelativeLayout relMainView = view.FindViewById<RelativeLayout>(Resource.Id.relMainView);
                TextView txtTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                TextView txtKrushiSahayakName = view.FindViewById<TextView>(Resource.Id.txtKrushiSahayakName);
                TextView txtDate = view.FindViewById<TextView>(Resource.Id.txtDate);
                TextView txtCategoryName = view.FindViewById<TextView>(Resource.Id.txtCategoryName);

                txtTitle.SetTypeface(FontFactory.GetGothaProMedium(Activity), TypefaceStyle.Normal);
                txtKrushiSahayakName.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtDate.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtCategoryName.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                // Category label gets a tinted rounded background (alpha 40, radius 2) and the
                // top-nav colour for its text.
                txtCategoryName.Background = DrawableUtils.CustomDrawable(Utils.SetBackgroundColorAlpha(40), 2);
                txtCategoryName.SetTextColor(Utils.TopNavBackgroundColor);

                // Deserialising here rather than in NewInstance means the event is rebuilt
                // whenever the view is recreated, as long as the arguments survive.
                if (Arguments != null && Arguments.ContainsKey("eventsImages"))
                {
                    eventsItem = JsonConvert.DeserializeObject<EventsModel>(Arguments.GetString("eventsImages"));
                }

                if (eventsItem != null)
                {
                    // With a non-empty FileUrl the image is stretched to the full screen width and
                    // height, and the remote request asks for an image resized to those same pixel
                    // sizes.
                    if (!string.IsNullOrEmpty(eventsItem.FileUrl))
                    {
                        RelativeLayout.LayoutParams parameters = (RelativeLayout.LayoutParams)imgIcon.LayoutParameters;
                        parameters.Height = Utils.GetSystemHeight(Activity);
                        parameters.Width = Utils.GetSystemWidth(Activity);
                        imgIcon.LayoutParameters = parameters;
                        // The banner drawable is passed as the placeholder, the same image used
                        // below when there is nothing to load.
                        Utils.SetRemoteImage(imgIcon, Utility.GetResizeImageURL(eventsItem.ImageUrl, parameters.Width, parameters.Height),
                                             false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.banner));
                    }
                    else
                    {
                        imgIcon.SetImageResource(Resource.Drawable.banner);
                    }

                    // The video icon is only an indicator: it is shown when VideoUrl is non-empty
                    // and removed from layout otherwise.
                    if (!string.IsNullOrEmpty(eventsItem.VideoUrl))
                    {
                        imgVideo.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        imgVideo.Visibility = ViewStates.Gone;
                    }

                    txtTitle.Text = eventsItem.LocaleTitle;
                    txtKrushiSahayakName.Text = eventsItem.LocaleTalukaName;
                    // Produces a bullet, a space and the formatted date, e.g. "• " followed by the
                    // date in Utility.DateFormat.
                    txtDate.Text = string.Format("{0} {1}", "•", eventsItem.Date.ToString(Utility.DateFormat));
                    txtCategoryName.Text = eventsItem.LocaleCategoryName;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();

                // Subscribing here and unsubscribing in OnPause keeps exactly one handler
                // attached; adding it on every resume without the removal would open the details
                // screen once per earlier resume.
                materialRippleLayout.Click += LnrMain_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();

                materialRippleLayout.Click -= LnrMain_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void LnrMain_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(Activity, typeof(EventDetailsActivity));
                // The details screen receives only the id, not the serialised model.
                intent.PutExtra("EventsId", eventsItem.EventId);
                // ClearTop makes an existing EventDetailsActivity in the task come to the front,
                // with the activities above it removed, instead of stacking another copy.
                intent.AddFlags(ActivityFlags.ClearTop);
                Activity.StartActivity(intent);

                Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
