/*
 * Shows one blog attachment as a banner: the image at its URL, a YouTube thumbnail with the video
 * marker shown for a video link, or a default picture when there is no URL. NewInstance puts the
 * URL and the full attachment list into the fragment's arguments as strings, and OnViewCreated
 * reads them back and keeps only the image files for the gallery. Tapping the banner opens a video
 * link in another app, a gallery pager when there are several images, or the single image in full
 * screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Activity;
using CalleRix.Droid.Helper;
using Newtonsoft.Json;

namespace CalleRix.Droid.Fragments.Blog
{
    public class BannerBlogFragment : BaseFragment
    {
        #region Objects
        ImageView imgBannerBlog, imgVideo;
        #endregion

        #region Data Members
        private List<string> _attachmentFiles;
        private string _attachmentUrl;
        /// <summary>
        /// Image-only subset of the attachments, rebuilt each time the view is created and handed
        /// to the pager.
        /// </summary>
        List<string> _lstImagePath = new List<string>();
        #endregion

        #region Fragment Contructors
        public static BannerBlogFragment NewInstance(string attachmentUrl, List<string> attachmentFiles)
        {
            var frag1 = new BannerBlogFragment();
            var args = new Bundle();
            args.PutString("attachmentUrl", attachmentUrl);
            // Arguments survive the fragment being recreated, so the list is stored there as JSON
            // text rather than only in a field.
            args.PutString("attachmentFiles", JsonConvert.SerializeObject(attachmentFiles));
            frag1.Arguments = args;
            return frag1;
        }
        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_blog_detail_banner, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                imgBannerBlog = view.FindViewById<ImageView>(Resource.Id.imgBannerBlog);
                imgVideo = view.FindViewById<ImageView>(Resource.Id.imgVideo);
                // Hidden by default; only the video branch shows it.
                imgVideo.Visibility = ViewStates.Gone;

                // Both keys must be present; otherwise the fields keep their values, and an empty
                // URL shows the default image.
                if (Arguments != null && Arguments.ContainsKey("attachmentFiles") && Arguments.ContainsKey("attachmentUrl"))
                {
                    _attachmentFiles = JsonConvert.DeserializeObject<List<string>>(Arguments.GetString("attachmentFiles"));
                    _attachmentUrl = Arguments.GetString("attachmentUrl");
                }

                if (string.IsNullOrEmpty(_attachmentUrl))
                {
                    imgBannerBlog.SetImageResource(Resource.Drawable.default_imge);
                }
                else if (IsImage(_attachmentUrl))
                {
                    Utils.SetRemoteImage(imgBannerBlog, _attachmentUrl, false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.default_imge), 0, 0, 3, 0, null);
                }
                else
                {
                    //video: show its youtube thumbnail
                    string _url = _attachmentUrl.Substring(_attachmentUrl.LastIndexOf("=") + 1);
                    // The video id is the text after the last =, with spaces removed, so a link
                    // ending in v=abc123 gives abc123 and its hqdefault thumbnail; with no = at
                    // all, LastIndexOf gives -1 and the whole URL is used.
                    string _youTubeUrlImage = "https://img.youtube.com/vi/" + _url.Replace(" ", "") + "/hqdefault.jpg";
                    Utils.SetRemoteImage(imgBannerBlog, _youTubeUrlImage, false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.default_imge), 0, 0, 3, 0, null);
                    imgVideo.Visibility = ViewStates.Visible;
                }

                // Cleared first because the view can be created again while this fragment, and its
                // list, live on.
                _lstImagePath.Clear();
                // A missing attachment list is treated as empty.
                foreach (string attachmentFile in _attachmentFiles ?? new List<string>())
                {
                    if (IsImage(attachmentFile))
                    {
                        _lstImagePath.Add(attachmentFile);
                    }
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
                // Attached on resume and removed in OnPause, so only one handler exists while the
                // fragment is visible.
                imgBannerBlog.Click += ImgBannerBlog_Click;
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
                imgBannerBlog.Click -= ImgBannerBlog_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        #region Event Methods
        private void ImgBannerBlog_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a URL there is nothing to open.
                if (string.IsNullOrEmpty(_attachmentUrl))
                {
                    return;
                }
                if (!IsImage(_attachmentUrl))
                {
                    // Anything that is not an image file goes to ACTION_VIEW, so the system picks
                    // an app able to open the link.
                    Intent i = new Intent(Intent.ActionView, Android.Net.Uri.Parse(_attachmentUrl));
                    StartActivity(i);
                    Utils.EnterAnim(Activity);
                }
                else if (_lstImagePath.Count > 1)
                {
                    // The pager opens at the banner's index among the images: for a.jpg and b.jpg
                    // with b.jpg as banner it starts at 1, and when the banner is not in the list
                    // IndexOf gives -1, which Max turns into 0.
                    Intent intent = new Intent(Activity, typeof(ImageScalePagerActivity));
                    intent.PutExtra("photo", JsonConvert.SerializeObject(_lstImagePath));
                    intent.PutExtra("position", Math.Max(0, _lstImagePath.IndexOf(_attachmentUrl)));
                    StartActivity(intent);
                    Utils.EnterBottomAnim(Activity);
                }
                else
                {
                    // With zero or one image, only the banner image is shown full screen.
                    Utils.ToFullScreen(Activity, _attachmentUrl);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        private static bool IsImage(string fileUrl)
        {
            // Only .png, .jpg, .jpeg and .heic count, compared in lower case, so IMG.JPG
            // qualifies.
            string fileExtension = Path.GetExtension(fileUrl).ToLower();
            return fileExtension == ".png" || fileExtension == ".jpg" || fileExtension == ".jpeg" || fileExtension == ".heic";
        }
    }
}
