/*
 * Shows a terms and conditions page in a WebView. OnCreate sets the title, font and background and
 * gives a PageSettingViewModel the RefId from the "TermsConditionsId" extra. OnResume wires the
 * back image and calls BindData, which loads the page content exposed through Item into the
 * WebView as HTML; OnPause removes the back handler.
 */
using System;
using Android.App;
using Android.OS;
using Android.Graphics;
using Android.Webkit;
using Android.Widget;
using Android.Views;
using CalleRix.LocalizeStrings;
using CalleRix.Droid.Helper;
using CalleRix.ViewModels;
using CalleRix.Models;
using Java.Net;

namespace CalleRix.Droid.Activity.LoginSignUp
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TermsConditionsActivity : BaseActivity
    {
        ImageView imgTermsConditionsBack;
        WebView wvTermsConditions;
        PageSettingViewModel pageSettingViewModel;

        /// <summary>
        /// Reads straight through to the view model on each access; if that item is null, BindData
        /// throws and the failure is logged, leaving the WebView blank.
        /// </summary>
        PageSettingModel Item
        {
            get { return pageSettingViewModel.PageSettingsDetailsItems; }
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.To_Show_Terms_And_Condition);

                imgTermsConditionsBack = FindViewById<ImageView>(Resource.Id.back_arro);

                TextView txtTitle = FindViewById<TextView>(Resource.Id.text_Privacy_polic);
                var llOuter = FindViewById<RelativeLayout>(Resource.Id.layoutTermsAndCondition);

                wvTermsConditions = FindViewById<WebView>(Resource.Id.webViewTermsAndCondition);

                txtTitle.Text = LocalizationResources.Register_LabelTermandCondition;

                txtTitle.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);

                llOuter.Background = DrawableUtils.CustomDrawable(Color.White, 30, 30, 0, 0, 0, 0);

                pageSettingViewModel = new PageSettingViewModel();

                // Falls back to 0 when the launching intent has no "TermsConditionsId" extra.
                pageSettingViewModel.RefId = Intent.GetIntExtra("TermsConditionsId", 0);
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
                imgTermsConditionsBack.Click += ImgTermsConditionsBack_Click;
                // Runs on every resume, so the WebView reloads the content each time the screen
                // comes back to the front.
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
                imgTermsConditionsBack.Click -= ImgTermsConditionsBack_Click;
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
                // The base back handling runs first, and the exit animation is applied after
                // Finish.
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
                int i = item.ItemId;
                if (i == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                else
                    return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                return base.OnOptionsItemSelected(item);
            }
        }

        #region ClickEvents
        private void ImgTermsConditionsBack_Click(object sender, EventArgs e)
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

        public void BindData()
        {
            try
            {
                // Scripts in the page content can run.
                wvTermsConditions.Settings.JavaScriptEnabled = true;
                // With the wide viewport, the page is zoomed out to fit the screen width.
                wvTermsConditions.Settings.LoadWithOverviewMode = true;
                wvTermsConditions.Settings.UseWideViewPort = true;
                wvTermsConditions.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.TextAutosizing);
                // LoadData expects percent-encoded data, and URLEncoder writes spaces as "+",
                // which would show as literal plus signs, so they become "%20": "a b" turns into
                // "a+b" and then "a%20b". A real "+" is already encoded as "%2B", so this
                // replacement leaves it untouched.
                wvTermsConditions.LoadData(URLEncoder.Encode(Item.LocalePageContent.Replace("\r", ""), "UTF-8").Replace("+", "%20"), "text/html", "UTF-8");
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
