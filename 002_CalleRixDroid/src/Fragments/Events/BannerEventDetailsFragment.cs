/*
 * Shows one event banner attachment. The fragment receives an attachment URL and a list of
 * attachment files through its arguments bundle. In OnViewCreated it loads the image itself, or,
 * for any other non-empty URL, a YouTube thumbnail with the video overlay shown. It also collects
 * the image entries of the file list into _lstImagePath so a tap on the banner can page through
 * them. The tap handler is attached in OnResume, removed in OnPause, and reads the state that
 * OnViewCreated filled in.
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

namespace CalleRix.Droid.Fragments.Events
{
    public class BannerEventDetailsFragment : BaseFragment
    {
        #region Variables Declaration

        private ImageView imgBannerEventDetails;
        private ImageView imgVideo;
        /// <summary>
        /// Holds the paths from _attachmentFiles whose extension passes the image check. The click
        /// handler uses its count to choose between the pager activity and a single full-screen
        /// view.
        /// </summary>
        private List<string> _lstImagePath = new List<string>();
        private List<string> _attachmentFiles;
        private string _attachmentUrl;

        #endregion

        #region Public Methods

        /// <summary>
        /// The file list is stored as a JSON string because Bundle has no direct slot for a
        /// List&lt;string&gt;. OnViewCreated deserializes it back under the same key.
        /// </summary>
        public static BannerEventDetailsFragment NewInstance(string attachmentUrl, List<string>attachmentFiles)
        {
            BannerEventDetailsFragment fragment = new BannerEventDetailsFragment();
            Bundle bundle = new Bundle();
            bundle.PutString("attachmentUrl", attachmentUrl);
            bundle.PutString("attachmentFiles", JsonConvert.SerializeObject(attachmentFiles));
            fragment.Arguments = bundle;
            return fragment;
        }

        #endregion

        #region Override Methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.BannerEventDetails, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            try
            {
                base.OnViewCreated(view, savedInstanceState);
                imgBannerEventDetails = view.FindViewById<ImageView>(Resource.Id.imgBannerEventDetails);
                imgVideo = view.FindViewById<ImageView>(Resource.Id.imgVideo);

                // Both keys must be present; otherwise the two fields keep whatever values they
                // already had.
                if (Arguments != null && Arguments.ContainsKey("attachmentFiles")&& Arguments.ContainsKey("attachmentUrl"))
                {
                    _attachmentFiles= JsonConvert.DeserializeObject<List<string>>(Arguments.GetString("attachmentFiles"));
                    _attachmentUrl= Arguments.GetString("attachmentUrl");                                    
                }

                Java.IO.File file = new Java.IO.File(_attachmentUrl);
                string ext = Path.GetExtension(file.Path);
                // Matching is exact and case-sensitive, so only all-lowercase or all-uppercase
                // forms pass: ".jpg" and ".JPG" are images, while ".Jpg" falls through to the
                // video branch.
                if (ext.Equals(".png") || ext.Equals(".jpg") || ext.Equals(".jpeg") || ext.Equals(".heic") || ext.Equals(".PNG") || ext.Equals(".JPG") || ext.Equals(".JPEG") || ext.Equals(".HEIC"))
                {
                    if (!string.IsNullOrEmpty(_attachmentUrl))
                    {                        
                        Utils.SetRemoteImage(imgBannerEventDetails, _attachmentUrl, false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.ic_placeholder_banner), 0, 0);
                    }
                    else
                    {
                        imgBannerEventDetails.SetImageResource(Resource.Drawable.ic_placeholder_banner);
                    }
                }
                else if (!string.IsNullOrEmpty(_attachmentUrl))
                {
                    string url = _attachmentUrl;
                    // The id is the text after the last '='. A URL ending in "?v=ab cd" gives "ab
                    // cd", which becomes "abcd" once spaces are stripped. With no '=' at all,
                    // LastIndexOf returns -1, so Substring(0) keeps the whole URL.
                    string yid = url.Substring(url.LastIndexOf("=") + 1);
                    string img_url = string.Format("https://img.youtube.com/vi/" + yid.Replace(" ", "") + "/hqdefault.jpg");
                    Utils.SetRemoteImage(imgBannerEventDetails, img_url, false, false, ContextCompat.GetDrawable(Activity, Resource.Drawable.ic_placeholder_banner), 0, 0);
                    // The image branch never touches imgVideo, so for images it keeps the
                    // visibility set by the layout; here it is shown because the banner is a video
                    // thumbnail.
                    imgVideo.Visibility = ViewStates.Visible;
                }
                else
                {
                    imgVideo.Visibility = ViewStates.Gone;
                }

                // Cleared first so that creating the view again does not append the same paths
                // twice.
                _lstImagePath.Clear();
                for (int i = 0; i < _attachmentFiles.Count; i++)
                {
                    Java.IO.File file1 = new Java.IO.File(_attachmentFiles[i]);
                    string ext1 = Path.GetExtension(file1.Path);
                    if (ext1.Equals(".png") || ext1.Equals(".jpg") || ext1.Equals(".jpeg") || ext1.Equals(".heic") || ext1.Equals(".PNG") || ext1.Equals(".JPG") || ext1.Equals(".JPEG") || ext1.Equals(".HEIC"))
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

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Subscribed here and removed in OnPause, so the handler is attached once for each
                // time the fragment is resumed.
                imgBannerEventDetails.Click += ImgBannerEventDetails_Click;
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
                imgBannerEventDetails.Click -= ImgBannerEventDetails_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Events Methods

        private void ImgBannerEventDetails_Click(object sender, EventArgs e)
        {
            try
            {
                Java.IO.File file = new Java.IO.File(_attachmentUrl);
                string ext = Path.GetExtension(file.Path);
                if (ext.Equals(".png") || ext.Equals(".jpg") || ext.Equals(".jpeg") || ext.Equals(".heic") || ext.Equals(".PNG") || ext.Equals(".JPG") || ext.Equals(".JPEG") || ext.Equals(".HEIC"))
                {
                    // With two or more images, the pager activity receives the whole list as JSON.
                    // With one or none, only the banner URL is shown full screen.
                    if(_lstImagePath.Count>1)
                    {
                        int pos = _lstImagePath.FindIndex(x => x.Equals(_attachmentUrl));
                        Intent intent = new Intent(Activity, typeof(ImageScalePagerActivity));
                        intent.PutExtra("photo", JsonConvert.SerializeObject(_lstImagePath));
                        // If the banner URL is not in the image list, FindIndex returns -1 and no
                        // position extra is sent, so the pager starts from its own default.
                        if (pos != -1)
                        {
                            intent.PutExtra("position", pos);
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
                    // Non-image URLs, such as a video link, are handed to whichever app handles
                    // ACTION_VIEW for that URI.
                    Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(_attachmentUrl));
                    StartActivity(intent);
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
