/*
 * Renders one news item as a banner card and opens the news detail screen when the card is tapped.
 * NewInstance serializes a NewsModel into the fragment arguments, and OnViewCreated deserializes
 * it. It then either fills the card with a screen-sized cover image, a video badge, the title and
 * the date, or shows the no-news layout when no model arrived. The click handler is bound to the
 * ripple layout in OnResume and removed in OnPause.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity.News;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.Models;
using Newtonsoft.Json;

namespace CalleRix.Droid.Fragments.News
{
    public class BannerNewsFragment : BaseFragment
    {
        #region Objects
        /// <summary>
        /// Deserialized from the "newsImages" argument; stays null when the argument is absent,
        /// which selects the no-news layout.
        /// </summary>
        NewsModel newsItem;
        LinearLayout lnrNewsMain;
        ImageView cover_art, imgVideo;
        Com.Balysv.Materialripple.MaterialRippleLayout materialRippleLayout;
        #endregion

        #region Fragment Contructors
        public static BannerNewsFragment NewInstance(NewsModel newsImages)
        {
            var frag1 = new BannerNewsFragment();
            var args = new Bundle();
            // The model is passed as JSON because the Bundle only stores simple values.
            args.PutString("newsImages", JsonConvert.SerializeObject(newsImages));
            frag1.Arguments = args;
            return frag1;
        }
        #endregion

        /// <summary>Inflate Layouts</summary>
        /// <param name="inflater">Inflater</param>
        /// <param name="container">Layout Resource Id</param>
        /// <param name="savedInstanceState">Bundle</param>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.home_banner_news_list_item, container, false);
            return view;
        }

        /// <summary>Binding Views</summary>
        /// <param name="view">View</param>
        /// <param name="savedInstanceState">Bundle</param>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                //Getting Instance of Objects
                lnrNewsMain = view.FindViewById<LinearLayout>(Resource.Id.lnr_banner_mainNews);
                materialRippleLayout = view.FindViewById<Com.Balysv.Materialripple.MaterialRippleLayout>(Resource.Id.materialRippleLayout);

                CardView mainNews = view.FindViewById<CardView>(Resource.Id.mainNews);

                cover_art = View.FindViewById<ImageView>(Resource.Id.cover_art);
                imgVideo = View.FindViewById<ImageView>(Resource.Id.imgVideo);
                RelativeLayout rltNews = view.FindViewById<RelativeLayout>(Resource.Id.rltNews);
                RelativeLayout rltNoNews = view.FindViewById<RelativeLayout>(Resource.Id.rltNoNews);
                TextView txtTitle = view.FindViewById<TextView>(Resource.Id.textViewArtist);
                TextView txtDate = view.FindViewById<TextView>(Resource.Id.textViewTitle);
                txtTitle.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);
                txtDate.SetTypeface(FontFactory.GetGothaProRegular(Activity), TypefaceStyle.Normal);

                // Hidden by default, so the badge shows only when a model with a non-empty
                // VideoUrl is bound below.
                imgVideo.Visibility = ViewStates.Gone;

                if (Arguments != null && Arguments.ContainsKey("newsImages"))
                {
                    newsItem = JsonConvert.DeserializeObject<NewsModel>(Arguments.GetString("newsImages"));
                }

                if (newsItem != null)
                {
                    rltNews.Visibility = ViewStates.Visible;
                    rltNoNews.Visibility = ViewStates.Gone;

                    if (!string.IsNullOrEmpty(newsItem.FileUrl))
                    {
                        // Sizes the cover image to the reported system width and height before
                        // requesting it. The same dimensions then go into the resize URL, so the
                        // server returns an image matched to the view.
                        RelativeLayout.LayoutParams rel_btn = (RelativeLayout.LayoutParams)cover_art.LayoutParameters;
                        rel_btn.Height = Utils.GetSystemHeight(Activity);
                        rel_btn.Width = Utils.GetSystemWidth(Activity);
                        cover_art.LayoutParameters = rel_btn;

                        // Gets a URL for ImageUrl resized to the view's width and height, which
                        // are set just above.
                        string imageUrl = Utility.GetResizeImageURL(newsItem.ImageUrl, rel_btn.Width, rel_btn.Height);
                        Utils.SetRemoteImage(cover_art, imageUrl, false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.default_imge),
                                             0, 0, 3, 0, null);
                    }
                    else
                    {
                        // Falls back to the bundled placeholder when FileUrl is empty, without any
                        // network request.
                        cover_art.SetImageResource(Resource.Drawable.default_imge);
                    }

                    if (!string.IsNullOrEmpty(newsItem.VideoUrl))
                    {
                        imgVideo.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        imgVideo.Visibility = ViewStates.Gone;
                    }

                    txtTitle.Text = newsItem.LocaleTitle;
                    // Formats the date with the shared Utility.DateFormat so banners match the
                    // date style used elsewhere.
                    txtDate.Text = newsItem.Date.ToString(Utility.DateFormat);
                }
                else
                {
                    rltNews.Visibility = ViewStates.Gone;
                    rltNoNews.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>process to perform once the fragment visible on screen</summary>
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // The ripple layout, not the inner image, receives the tap, so the ripple effect
                // plays on click; the handler is added here and removed in OnPause to avoid
                // duplicates.
                materialRippleLayout.Click += LnrNewsMain_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>Methods called when Fragment goes in Background</summary>
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                materialRippleLayout.Click -= LnrNewsMain_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Event Methods
        private void LnrNewsMain_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the NewsId is passed; the detail activity is given nothing else about the
                // item.
                Intent intent = new Intent(Activity, typeof(NewsDetailsActivity));
                intent.PutExtra("NewsId", newsItem.NewsId);
                // ClearTop makes Android reuse an existing NewsDetailsActivity in the back stack
                // rather than stack another copy on top of it.
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
                Utils.EnterAnim(Activity);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
