/*
 * Shows a page whose id and title arrive through the launching Intent, rendering its HTML content
 * in a WebView under a styled header. OnCreate passes the "Id" extra to the view model as RefId
 * and shows the title. OnResume wires the back arrow and calls BindData, which loads the view
 * model's details item. The back arrow, the toolbar Home item and the back key all end in
 * OnBackPressed, and each lifecycle method logs its own exceptions.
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
using CalleRix.Models;
using CalleRix.ViewModels;
using CalleRix.Utilities;
namespace CalleRix.Droid.Activity.Setting
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AboutUsActivity : BaseActivity
    {
        private ImageView imgAboutUsBack;
        private WebView wvAboutUs;

        private PageSettingViewModel pageSettingViewModel;
        private PageSettingModel Item;
        private string Title;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.aboutus);

                imgAboutUsBack = FindViewById<ImageView>(Resource.Id.imgAboutUsBack);
                TextView tvAboutUs = FindViewById<TextView>(Resource.Id.tvAboutUs);
                RelativeLayout rvHeader = FindViewById<RelativeLayout>(Resource.Id.rvHeader);
                wvAboutUs = FindViewById<WebView>(Resource.Id.wvAboutUs);

                tvAboutUs.SetTypeface(FontFactory.GetGothaProBold(this), TypefaceStyle.Normal);

                rvHeader.Background = DrawableUtils.CustomDrawable(Color.White,30,30,0,0,0,0);

                pageSettingViewModel = new PageSettingViewModel();
                // A missing "Id" extra yields 0.
                pageSettingViewModel.RefId = Intent.GetIntExtra("Id", 0);
                // Null when the launching Intent carries no "Title" extra.
                Title = Intent.GetStringExtra("Title");
                tvAboutUs.Text = Title;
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
                // Subscribed here and removed in OnPause, so each resume adds exactly one handler;
                // without the removal, one click would run OnBackPressed once per earlier resume.
                imgAboutUsBack.Click += ImgAboutUsBack_Click;
                // Runs on every resume, so the content is reloaded whenever the activity returns
                // to the foreground.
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
                imgAboutUsBack.Click -= ImgAboutUsBack_Click;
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
                // The action bar's up button is treated exactly like a back press.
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

        private void ImgAboutUsBack_Click(object sender, EventArgs e)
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
                // If this item is null, the next lines throw, the catch logs it, and the WebView
                // stays blank.
                Item = pageSettingViewModel.PageSettingsDetailsItems;
                wvAboutUs.Settings.JavaScriptEnabled = true;
                // A plain WebViewClient keeps followed links inside this WebView rather than
                // opening a browser.
                wvAboutUs.SetWebViewClient(new WebViewClient());
                // The HTML is loaded from a string with an empty base URL, UTF-8 encoding and no
                // history URL.
                wvAboutUs.LoadDataWithBaseURL(string.Empty, Item.LocalePageContent, "text/html", "UTF-8", null);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
