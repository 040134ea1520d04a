/*
 * Shows one market banner image and opens it full screen when tapped. NewInstance packs the image
 * URL and the full attachment list into the fragment's Arguments, with the list serialised to JSON
 * by Newtonsoft. OnViewCreated reads both back and loads the URL into the image view, or shows the
 * placeholder when there is no URL. The tap handler is attached in OnResume and removed in
 * OnPause, so taps are handled only while the fragment is resumed.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity;
using CalleRix.Droid.Helper;
using Newtonsoft.Json;

namespace CalleRix.Droid.Fragments.MarketPrice
{
    public class BannerMarketDetailsFragment : BaseFragment
    {
        #region Objects
        ImageView imgBannerMarket;
        #endregion

        #region Data Members
        private List<string> _attachmentFiles;
        private string _attachmentUrl;
        #endregion

        #region Fragment Contructors
        public static BannerMarketDetailsFragment NewInstance(string attachmentUrl, List<string> attachmentFiles)
        {
            var fragment = new BannerMarketDetailsFragment();
            var args = new Bundle();
            args.PutString("attachmentUrl", attachmentUrl);
            args.PutString("attachmentFiles", JsonConvert.SerializeObject(attachmentFiles));
            fragment.Arguments = args;
            return fragment;
        }
        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_market_details_banner, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                imgBannerMarket = view.FindViewById<ImageView>(Resource.Id.imgBannerMarket);

                // Both values are read only when both keys exist. Otherwise they stay null and the
                // placeholder branch below runs.
                if (Arguments != null && Arguments.ContainsKey("attachmentFiles") && Arguments.ContainsKey("attachmentUrl"))
                {
                    _attachmentFiles = JsonConvert.DeserializeObject<List<string>>(Arguments.GetString("attachmentFiles"));
                    _attachmentUrl = Arguments.GetString("attachmentUrl");
                }

                if (!string.IsNullOrEmpty(_attachmentUrl))
                {
                    Utils.SetRemoteImage(imgBannerMarket, _attachmentUrl, false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.ic_placeholder_banner), 0, 0);
                }
                else
                {
                    imgBannerMarket.SetImageResource(Resource.Drawable.ic_placeholder_banner);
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
                imgBannerMarket.Click += ImgBannerMarket_Click;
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
                imgBannerMarket.Click -= ImgBannerMarket_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Event Methods
        private void ImgBannerMarket_Click(object sender, EventArgs e)
        {
            try
            {
                // With no URL there is nothing to open, so the tap does nothing.
                if (string.IsNullOrEmpty(_attachmentUrl))
                {
                    return;
                }
                // With more than one attachment, the pager activity gets the whole list as JSON
                // and the index of the shown URL. IndexOf returns -1 for a URL not in the list,
                // which Math.Max turns into 0. For example, files [a, b, c] with URL b open at
                // position 1.
                if (_attachmentFiles.Count > 1)
                {
                    Intent intent = new Intent(Activity, typeof(ImageScalePagerActivity));
                    intent.PutExtra("photo", JsonConvert.SerializeObject(_attachmentFiles));
                    intent.PutExtra("position", Math.Max(0, _attachmentFiles.IndexOf(_attachmentUrl)));
                    StartActivity(intent);
                    Utils.EnterBottomAnim(Activity);
                }
                else
                {
                    // A single attachment opens directly full screen, without the pager.
                    Utils.ToFullScreen(Activity, _attachmentUrl);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
