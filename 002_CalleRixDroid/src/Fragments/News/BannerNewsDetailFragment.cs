/*
 * Shows the full banner for one news attachment and opens a larger view when it is tapped.
 * NewInstance stores the attachment URL and a JSON-serialized list of every attachment path in the
 * fragment arguments. OnViewCreated reads them back, loads either the image itself or a YouTube
 * thumbnail with a video badge, and keeps only the image paths in _lstImagePath. OnResume and
 * OnPause add and remove the tap handler. The handler then chooses between a swipeable image
 * pager, a single full-screen image or an external viewer.
 */
using Android.Content;
using Java.IO;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using CalleRix.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using CalleRix.Droid.Activity;
using CalleRix.Droid.Helper;

namespace CalleRix.Droid.Fragments.News
{
    public class BannerNewsDetailFragment : BaseFragment
    {
        #region Objects
        ImageView imgBannerNews, imgVideo;
        #endregion

        #region Data Members
        /// <summary>
        /// All attachment paths for the news item, deserialized from the "attachmentFiles"
        /// argument; the image subset is derived from it.
        /// </summary>
        private List<string> _attachmentFiles;
        private string _attachmentUrl;
        /// <summary>
        /// Image-only subset of _attachmentFiles, rebuilt on each OnViewCreated and passed to the
        /// pager when the banner is tapped.
        /// </summary>
        List<string> _lstImagePath = new List<string>();
        #endregion

        #region Fragment Contructors
        public static BannerNewsDetailFragment NewInstance(string attachmentUrl, List<string> attachmentFiles)
        {
            var frag1 = new BannerNewsDetailFragment();
            var args = new Bundle();
            args.PutString("attachmentUrl", attachmentUrl);
            // A Bundle cannot hold a List<string> directly here, so the list travels as a JSON
            // string and is deserialized in OnViewCreated.
            args.PutString("attachmentFiles", JsonConvert.SerializeObject(attachmentFiles));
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
            var view = inflater.Inflate(Resource.Layout.fragment_news_detail_banner, container, false);
            return view;
        }

        /// <summary>Binding Views</summary>
        /// <param name="view">View</param>
        /// <param name="savedInstanceState">Bundle</param>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);

                //Getting Instance of Objects
                imgBannerNews = view.FindViewById<ImageView>(Resource.Id.imgBannerNews);
                imgVideo = view.FindViewById<ImageView>(Resource.Id.imgVideo);

                //Getting Arguments Data
                if (Arguments != null && Arguments.ContainsKey("attachmentFiles") && Arguments.ContainsKey("attachmentUrl"))
                {
                    _attachmentFiles = JsonConvert.DeserializeObject<List<string>>(Arguments.GetString("attachmentFiles"));
                    _attachmentUrl = Arguments.GetString("attachmentUrl");
                }

                // The extension test below is an exact, case-sensitive match against all-lowercase
                // and all-uppercase forms, so a mixed-case name such as ".Png" is treated as a
                // video link.
                Java.IO.File _file = new Java.IO.File(_attachmentUrl);
                string _fileExtension = Path.GetExtension(_file.Path);
                if (_fileExtension.Equals(".png") || _fileExtension.Equals(".jpg") || _fileExtension.Equals(".jpeg")
                    || _fileExtension.Equals(".heic") || _fileExtension.Equals(".PNG") || _fileExtension.Equals(".JPG")
                    || _fileExtension.Equals(".JPEG") || _fileExtension.Equals(".HEIC"))
                {
                    if (!string.IsNullOrEmpty(_attachmentUrl))
                    {
                        Utils.SetRemoteImage(imgBannerNews, _attachmentUrl, false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.default_imge),
                        0, 0, 3, 0, null);
                    }
                    else
                    {
                        imgBannerNews.SetImageResource(Resource.Drawable.default_imge);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(_attachmentUrl))
                    {
                        string _youTubeUrl = _attachmentUrl;
                        // Takes the text after the last "=" as the video id, so "…watch?v=abc123"
                        // gives "abc123". If there is no "=", LastIndexOf returns -1 and the whole
                        // URL is used.
                        string _url = _youTubeUrl.Substring(_youTubeUrl.LastIndexOf("=") + 1);
                        // Builds the standard YouTube thumbnail address from the id, with spaces
                        // removed.
                        string _youTubeUrlImage = string.Format("https://img.youtube.com/vi/" + _url.Replace(" ", "")
                                                    + "/hqdefault.jpg");

                        Utils.SetRemoteImage(imgBannerNews, _youTubeUrlImage, false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.default_imge),
                        0, 0, 3, 0, null);
                        // The play badge over the thumbnail marks the banner as a video; it stays
                        // hidden when there is no URL.
                        imgVideo.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        imgVideo.Visibility = ViewStates.Gone;
                    }
                }


                // Cleared first so that a recreated view does not append the images a second time.
                _lstImagePath.Clear();
                for (int i = 0; i < _attachmentFiles.Count; i++)
                {
                    // Uses the same extension rule as the banner, so the pager list holds only
                    // files with one of the eight listed image extensions.
                    Java.IO.File file = new Java.IO.File(_attachmentFiles[i]);
                    string fileExtension = Path.GetExtension(file.Path);
                    if (fileExtension.Equals(".png") || fileExtension.Equals(".jpg") || fileExtension.Equals(".jpeg")
                        || fileExtension.Equals(".heic") || fileExtension.Equals(".PNG") || fileExtension.Equals(".JPG")
                        || fileExtension.Equals(".JPEG") || fileExtension.Equals(".HEIC"))
                    {
                        _lstImagePath.Add(_attachmentFiles[i]);
                    }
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
                // Attached on resume and detached on pause, so resuming the fragment several times
                // never stacks duplicate handlers.
                imgBannerNews.Click += ImgBannerBlog_Click;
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
                imgBannerNews.Click -= ImgBannerBlog_Click;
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
                Java.IO.File _file = new Java.IO.File(_attachmentUrl);
                string _fileExtension = Path.GetExtension(_file.Path);
                if (_fileExtension.Equals(".png") || _fileExtension.Equals(".jpg") || _fileExtension.Equals(".jpeg")
                    || _fileExtension.Equals(".heic") || _fileExtension.Equals(".PNG") || _fileExtension.Equals(".JPG")
                    || _fileExtension.Equals(".JPEG") || _fileExtension.Equals(".HEIC"))
                {
                    // With more than one image, the pager is opened on the full list. A single
                    // image goes straight to full-screen instead.
                    if (_lstImagePath.Count > 1)
                    {
                        // Finds where the tapped banner sits in the list; if it is not found (-1),
                        // no "position" extra is sent and the pager uses its own default.
                        int index = _lstImagePath.FindIndex(x => x.Equals(_attachmentUrl));
                        Intent intent = new Intent(Activity, typeof(ImageScalePagerActivity));
                        intent.PutExtra("photo", JsonConvert.SerializeObject(_lstImagePath));
                        if (index != -1)
                        {
                            intent.PutExtra("position", index);
                        }
                        StartActivity(intent);
                        Utils.EnterBottomAnim(Activity);
                    }
                    else
                    {
                        Utils.ToFullScreen(Activity, _attachmentUrl);
                    }
                }
                else
                {
                    // Non-image URLs, such as YouTube links, are handed to the system with
                    // ACTION_VIEW so that any app able to open the URI can handle it.
                    Intent i = new Intent(Intent.ActionView, Android.Net.Uri.Parse(_attachmentUrl));
                    StartActivity(i);
                    Utils.EnterAnim(Activity);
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
