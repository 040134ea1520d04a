/*
 * Shows one product banner, which is either an image or a video link, and opens it when tapped.
 * NewInstance stores the URL and the attachment list in Arguments, with the list as JSON.
 * OnViewCreated restores them and uses IsImage, which checks the file extension, to decide whether
 * the URL is an image. Any other non-empty URL gets a YouTube thumbnail with the video icon on
 * top. The fragment also keeps only the image entries of the attachments, so the image pager never
 * receives video links; taps are handled only between OnResume and OnPause.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity;
using CalleRix.Droid.Helper;
using Newtonsoft.Json;

namespace CalleRix.Droid.Fragments.Product
{
    public class BannerProductFragment : BaseFragment
    {
        #region Objects
        ImageView imgBannerProduct, imgVideo;
        #endregion

        #region Data Members
        private List<string> _attachmentFiles;
        private string _attachmentUrl;
        /// <summary>
        /// Image-only subset of _attachmentFiles, filled in OnViewCreated. It starts empty so that
        /// Count is valid before then.
        /// </summary>
        List<string> _lstImagePath = new List<string>();
        #endregion

        #region Fragment Contructors
        public static BannerProductFragment NewInstance(string attachmentUrl, List<string> attachmentFiles)
        {
            var fragment = new BannerProductFragment();
            var args = new Bundle();
            args.PutString("attachmentUrl", attachmentUrl);
            args.PutString("attachmentFiles", JsonConvert.SerializeObject(attachmentFiles));
            fragment.Arguments = args;
            return fragment;
        }
        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_product_banner, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                imgBannerProduct = view.FindViewById<ImageView>(Resource.Id.imgBannerProduct);
                imgVideo = view.FindViewById<ImageView>(Resource.Id.imgVideo);

                if (Arguments != null && Arguments.ContainsKey("attachmentFiles") && Arguments.ContainsKey("attachmentUrl"))
                {
                    _attachmentFiles = JsonConvert.DeserializeObject<List<string>>(Arguments.GetString("attachmentFiles"));
                    _attachmentUrl = Arguments.GetString("attachmentUrl");
                }

                if (IsImage(_attachmentUrl))
                {
                    imgVideo.Visibility = ViewStates.Gone;
                    Utils.SetRemoteImage(imgBannerProduct, _attachmentUrl, false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.ic_placeholder_banner), 0, 0);
                }
                else if (!string.IsNullOrEmpty(_attachmentUrl))
                {
                    // The video ID is everything after the last '=', with spaces removed; for
                    // example, a URL ending in ?v=abc123 gives abc123. A URL without '=' gives the
                    // whole URL, since LastIndexOf returns -1 and the substring then starts at 0.
                    string youTubeId = _attachmentUrl.Substring(_attachmentUrl.LastIndexOf("=") + 1).Replace(" ", "");
                    Utils.SetRemoteImage(imgBannerProduct, "https://img.youtube.com/vi/" + youTubeId + "/hqdefault.jpg", false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.ic_placeholder_banner), 0, 0);
                    imgVideo.Visibility = ViewStates.Visible;
                }
                else
                {
                    // An empty or missing URL shows the placeholder and no video icon.
                    imgVideo.Visibility = ViewStates.Gone;
                    imgBannerProduct.SetImageResource(Resource.Drawable.ic_placeholder_banner);
                }

                _lstImagePath = _attachmentFiles.Where(IsImage).ToList();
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
                imgBannerProduct.Click += ImgBannerProduct_Click;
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
                imgBannerProduct.Click -= ImgBannerProduct_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Event Methods
        private void ImgBannerProduct_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsImage(_attachmentUrl))
                {
                    // The pager position is looked up in the filtered image list, so it counts
                    // images only. For [a.jpg, video link, b.jpg] with URL b.jpg, the position is
                    // 1, not 2; a missing URL gives -1, which becomes 0.
                    if (_lstImagePath.Count > 1)
                    {
                        Intent intent = new Intent(Activity, typeof(ImageScalePagerActivity));
                        intent.PutExtra("photo", JsonConvert.SerializeObject(_lstImagePath));
                        intent.PutExtra("position", Math.Max(0, _lstImagePath.IndexOf(_attachmentUrl)));
                        StartActivity(intent);
                        Utils.EnterBottomAnim(Activity);
                    }
                    else
                    {
                        Utils.ToFullScreen(Activity, _attachmentUrl);
                    }
                }
                else if (!string.IsNullOrEmpty(_attachmentUrl))
                {
                    // A video URL is handed to whatever app handles ACTION_VIEW for it.
                    StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(_attachmentUrl)));
                    Utils.EnterAnim(Activity);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        /// <summary>
        /// Decides by extension only, case-insensitively: photo.JPG counts as an image, while a.gif
        /// and a link with no extension do not. Null is treated as an empty string and returns
        /// false.
        /// </summary>
        static bool IsImage(string path)
        {
            string extension = Path.GetExtension(path ?? string.Empty).ToLower();
            return extension == ".png" || extension == ".jpg" || extension == ".jpeg" || extension == ".heic";
        }
    }
}
