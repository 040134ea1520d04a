/*
 * Shows one news item as a dashboard card, with a banner image and its localized title, and opens
 * that item's details screen when tapped. NewInstance serializes the item to JSON under the
 * "NewsEvent" argument key. OnViewCreated deserializes it into newsItem, which the click handler
 * reads for NewsId. The click subscription exists only between OnResume and OnPause. Failures in
 * any lifecycle step are logged and swallowed, so a bad item leaves a partly filled card.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.News;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Newtonsoft.Json;

namespace CalleRix.Droid.Fragments.Dashboard
{
    public class DashboardLatestNewsFragment : BaseFragment
    {

        ImageView imgProduct;
        NewsModel newsItem;
        Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout;
        public static DashboardLatestNewsFragment NewInstance(NewsModel newsitem)
        {
            DashboardLatestNewsFragment f = new DashboardLatestNewsFragment();
            Bundle b = new Bundle();
            // A JSON string in Arguments survives fragment recreation, which the newsItem field
            // alone would not.
            b.PutString("NewsEvent", JsonConvert.SerializeObject(newsitem));
            f.Arguments = b;
            return f;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // This uses the same card layout as the event card, and the title view is switched to
            // visible below.
            View view = inflater.Inflate(Resource.Layout.layout_popular_products, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.imageView_details);
                imgProduct = view.FindViewById<ImageView>(Resource.Id.imgProduct);
                TextView textViewProductName = view.FindViewById<TextView>(Resource.Id.textViewProductName);
                textViewProductName.Visibility = ViewStates.Visible;

                // A missing bundle or key leaves newsItem null, so reading FileUrl throws. The
                // catch block logs it and the card shows neither image nor title.
                if (base.Arguments != null && base.Arguments.ContainsKey("NewsEvent"))
                {
                    newsItem = JsonConvert.DeserializeObject<NewsModel>(base.Arguments.GetString("NewsEvent"));
                }
                if (!string.IsNullOrEmpty(newsItem.FileUrl))
                {
                    // The image's parent must be a RelativeLayout or this cast throws. Its size is
                    // set to the screen width by 150 dp in pixels, and the same width and height
                    // are passed to GetResizeImageURL so the requested image matches the view.
                    RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)imgProduct.LayoutParameters;
                    layoutParams.Height = Utils.DpToPixels(150);
                    layoutParams.Width = Utils.GetSystemWidth(base.Activity);
                    imgProduct.LayoutParameters = layoutParams;
                    Utils.SetRemoteImage(imgProduct, Utility.GetResizeImageURL(newsItem.ImageUrl, layoutParams.Width, layoutParams.Height), false, false, ContextCompat.GetDrawable(base.Activity, Resource.Drawable.placeholder_news));
                }
                else
                {
                    imgProduct.SetImageResource(Resource.Drawable.placeholder_news);
                }
                textViewProductName.SetTypeface(FontFactory.GetGothaProMedium(base.Activity), TypefaceStyle.Normal);
                textViewProductName.Text = newsItem.LocaleTitle;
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
                // Subscribing here and unsubscribing in OnPause keeps exactly one handler while
                // resumed; adding it without the removal would stack handlers on every resume. If
                // the view lookup failed, materialRippleLayout is null and the error is logged.
                materialRippleLayout.Click += MaterialRippleLayout_Click;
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
                materialRippleLayout.Click -= MaterialRippleLayout_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void MaterialRippleLayout_Click(object sender, EventArgs e)
        {
            try
            {
                Intent i = new Intent(base.Activity, typeof(NewsDetailsActivity));
                i.PutExtra("NewsId", this.newsItem.NewsId);
                // ClearTop returns to a NewsDetailsActivity already in the task, closing the
                // activities above it, instead of opening another copy.
                i.AddFlags(ActivityFlags.ClearTop);
                base.Activity.StartActivity(i);
                Utils.EnterAnim(base.Activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
