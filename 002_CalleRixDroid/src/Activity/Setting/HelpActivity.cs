/*
 * Shows a static help page. OnCreate loads the layout, sets the localized toolbar title, applies
 * fonts, and fills the title and description from Android string resources. OnResume attaches the
 * back image's click handler and OnPause removes it, so exactly one handler is attached while the
 * screen is visible. The back image, the hardware back key and the toolbar home item all end in
 * OnBackPressed, which finishes the activity and plays the exit animation.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.LocalizeStrings;
using CalleRix.Utilities;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Activity.Setting
{
    /// <summary>
    /// Portrait-only, like the other settings screens.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HelpActivity : BaseActivity
    {
        /// <summary>
        /// Read in OnResume and OnPause. It stays null if OnCreate fails before finding it, and
        /// those calls then only log the error.
        /// </summary>
        ImageView imgHelpBack = null;

        TextView txtTitleHelp = null;
        TextView txtDescriptionHelp = null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.help);

                imgHelpBack = FindViewById<ImageView>(Resource.Id.imgHelpBack);

                TextView txtToolbarTitle = FindViewById<TextView>(Resource.Id.txtToolbarTitle);
                RelativeLayout rlMain = FindViewById<RelativeLayout>(Resource.Id.rlMain);
                txtTitleHelp = FindViewById<TextView>(Resource.Id.txtTitleHelp);
                txtDescriptionHelp = FindViewById<TextView>(Resource.Id.txtDescriptionHelp);

                txtToolbarTitle.Text = LocalizationResources.Global_Help;
                txtToolbarTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);

                txtTitleHelp.SetTypeface(FontFactory.GetGothaProMedium(this), TypefaceStyle.Normal);
                txtDescriptionHelp.SetTypeface(FontFactory.GetGothaProRegular(this), TypefaceStyle.Normal);

                // Unlike the toolbar title, which comes from LocalizationResources, the help text
                // comes from the Android string resources in Resource.String.
                txtTitleHelp.Text = Resources.GetString(Resource.String.help_title);
                txtDescriptionHelp.Text = Resources.GetString(Resource.String.help_desc);

                // Same rounded white background call that the other settings screens use for their
                // main container.
                rlMain.Background = DrawableUtils.CustomDrawable(Android.Graphics.Color.White, 30, 30, 0, 0, 0, 0);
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

                //attach event
                imgHelpBack.Click += ImgHelpBack_Click;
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

                //remove event
                imgHelpBack.Click -= ImgHelpBack_Click;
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

                // Finish is called explicitly before the exit animation is requested, so the
                // screen closes with that transition.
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
                int itemId = item.ItemId;
                // The toolbar home/up item closes the screen by the same path as the back key.
                if (itemId == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }

                return base.OnOptionsItemSelected(item);

            }
            catch (Exception ex)
            {
                ex.LogException();
                // After logging, the base class result is returned.
                return base.OnOptionsItemSelected(item);
            }
        }
        #region "Explicit Event"
        /// <summary>
        /// The back image routes through OnBackPressed, so the close animation runs the same way as
        /// for the hardware key.
        /// </summary>
        private void ImgHelpBack_Click(object sender, EventArgs e)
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
        #endregion
    }
}
