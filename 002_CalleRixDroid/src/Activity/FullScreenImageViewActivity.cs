/*
 * Shows a single remote image full screen, with a close button. The image location comes from the
 * "photo" string extra of the starting intent. Utils.SetRemoteImage loads it into a
 * TouchImageView, with a placeholder drawable. The close click is attached in OnResume and
 * detached in OnPause. The close button, the toolbar home item and the back button all end in
 * OnBackPressed, which finishes the activity with the bottom exit animation.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;

namespace CalleRix.Droid.Activity
{
    [Android.App.ActivityAttribute(ScreenOrientation = ScreenOrientation.Portrait)]
    public class FullScreenImageViewActivity : BaseActivity
    {
        ImageView imgClose;
        string strPhoto;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Requested before base.OnCreate and SetContentView, because Android accepts
                // window features only before the content view is installed.
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.layout_full_screen_photo);

                TouchImageView imgFullScreen = FindViewById<TouchImageView>(Resource.Id.imgFullScreen);
                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);

                // Kept in a field, although only this OnCreate call uses it to load the image.
                strPhoto = Intent.GetStringExtra("photo");
                // The drawable from Resource.Drawable.placeholder is passed to SetRemoteImage as
                // its placeholder.
                Utils.SetRemoteImage(imgFullScreen, strPhoto, false, false, ContextCompat.GetDrawable(this, Resource.Drawable.placeholder));


            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Attached on resume and detached on pause, so repeated resumes do not stack click
                // handlers.
                imgClose.Click += ImgClose_Click;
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
                imgClose.Click -= ImgClose_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();

                Finish();
                // Uses ExitBottomAnim for the closing transition, where the other screens use
                // ExitAnim.
                Utils.ExitBottomAnim(this);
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
                int amId = item.ItemId;
                if (amId == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                else
                {
                    return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        private void ImgClose_Click(object sender, EventArgs e)
        {
            try
            {
                // The close button reuses the back path, so it gets the same finish and animation.
                OnBackPressed();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
