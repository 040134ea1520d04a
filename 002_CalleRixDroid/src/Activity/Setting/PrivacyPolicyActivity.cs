/*
 * Displays a page-settings item's HTML in a WebView. OnCreate reads the "PrivacyPolicyId" intent
 * extra into the view model's RefId, which is 0 when the extra is missing. BindData runs on every
 * resume and loads the item's LocalePageContent into the WebView after URL-encoding it. The back
 * image, the back key and the toolbar home item all close the screen through OnBackPressed.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Utilities;
using CalleRix.ViewModels;

namespace CalleRix.Droid.Activity.Setting
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PrivacyPolicyActivity : BaseActivity
    {
        ImageView imgPrivacyPolicyBack = null;

        WebView wvPrivacyPolicy = null;

        /// <summary>
        /// Created in OnCreate; Item reads through it, so Item throws if this is still null.
        /// </summary>
        PageSettingViewModel pageSettingViewModel = null;

        /// <summary>
        /// Evaluated on each access, so it always reflects whatever item the view model holds at
        /// that moment. No call in this class loads that item.
        /// </summary>
        PageSettingModel Item => pageSettingViewModel.PageSettingsDetailsItems;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.privacy_policy);

                imgPrivacyPolicyBack = FindViewById<ImageView>(Resource.Id.imgPrivacyPolicyBack);

                TextView txtToolbarTitle = FindViewById<TextView>(Resource.Id.txtToolbarTitle);
                RelativeLayout rlMain = FindViewById<RelativeLayout>(Resource.Id.rlMain);
                wvPrivacyPolicy = FindViewById<WebView>(Resource.Id.wvPrivacyPolicy);

                txtToolbarTitle.Text = LocalizationResources.Global_PrivacyPolicy;
                txtToolbarTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);

                rlMain.Background = DrawableUtils.CustomDrawable(Android.Graphics.Color.White, 30, 30, 0, 0, 0, 0);

                pageSettingViewModel = new PageSettingViewModel();
                // GetIntExtra returns the default 0 when the launching intent has no
                // "PrivacyPolicyId" extra.
                pageSettingViewModel.RefId = Intent.GetIntExtra("PrivacyPolicyId", 0);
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
                imgPrivacyPolicyBack.Click += ImgPrivacyPolicyBack_Click;

                // Runs on every resume, so the WebView reloads its content each time the screen
                // comes back to the foreground.
                BindData();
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
                imgPrivacyPolicyBack.Click -= ImgPrivacyPolicyBack_Click;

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
                return base.OnOptionsItemSelected(item);
            }
        }
        #region "Explicit Event"
        private void ImgPrivacyPolicyBack_Click(object sender, EventArgs e)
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

        #region "Data Binding"
        public void BindData()
        {
            try
            {
                // JavaScript is allowed in the loaded HTML.
                wvPrivacyPolicy.Settings.JavaScriptEnabled = true;


                // Overview mode together with a wide viewport zooms the page out to fit the screen
                // width. TextAutosizing enlarges small text for readability.
                wvPrivacyPolicy.Settings.LoadWithOverviewMode = true;
                wvPrivacyPolicy.Settings.UseWideViewPort = true;
                wvPrivacyPolicy.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.TextAutosizing);
                // URLEncoder turns spaces into '+' and encodes a literal '+' as %2B. Replacing the
                // remaining '+' with %20 makes spaces render as spaces; for example, "a b" becomes
                // "a+b" and then "a%20b". A null content makes Encode throw, and the error is only
                // logged.
                wvPrivacyPolicy.LoadData(Java.Net.URLEncoder.Encode(Item.LocalePageContent, "UTF-8").Replace("/", "").Replace("+", "%20"), "text/html", "UTF-8");
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }        
        #endregion
    }
}
