/*
 * Shows a language picker made of three image buttons and, while it opens, tries to read the
 * device location. Each image click goes through ChangeLanguage, which stores the language name,
 * applies it through Utils, opens RegisterActivity and sets Settings.IsLanguage; the click handler
 * then stores a numeric language id. Location is fetched straight away when fine location is
 * already granted; otherwise both location permissions are requested and
 * OnRequestPermissionsResult repeats the fetch. A successful fetch writes Settings.Latitude and
 * Settings.Longitude, and a null location or a denial shows an alert whose second button opens the
 * system location settings.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V7;
using System;
using FlexboxLayoutXamarinBindingAndroid;
using FlexboxLayoutManager = Android.Support.V7.Widget.FlexboxLayoutManager;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;
using Android.Support.V7.Widget;
using CalleRix.Droid.Helper;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Helpers;
using Android;
using Android.Support.V4.Widget;
using Android.Graphics;
using CalleRix.Droid.Adapter.Product;
using CalleRix.ViewModels;
using Exception = System.Exception;
using Android.Graphics.Drawables;
using Fragment = Android.Support.V4.App.Fragment;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Xamarin.Essentials;

namespace CalleRix.Droid.Activity.LoginSignUp
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class LanguageActivity : BaseActivity
    {
        private ImageView imgEnglish, imgHindi, imgGujarati;
        /// <summary>
        /// Request code passed to RequestPermissions and matched in OnRequestPermissionsResult, so
        /// results for other requests are ignored.
        /// </summary>
        const int RequestLocationId = 1000;
        /// <summary>
        /// Last location returned by LocationHelper; its coordinates are copied into Settings only
        /// when it is not null.
        /// </summary>
        Location location;
        /// <summary>
        /// Coarse and fine location are requested together in this order, so grantResults[0] in
        /// OnRequestPermissionsResult is the coarse-location result.
        /// </summary>
        readonly string[] PermissionsStorage =
        {
            Manifest.Permission.AccessCoarseLocation,
            Manifest.Permission.AccessFineLocation
        };
        #region [Override method]
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.Language);

                TextView txtChooseLanguage = FindViewById<TextView>(Resource.Id.txtChooseLanguage);               
                imgEnglish = FindViewById<ImageView>(Resource.Id.imgEnglish);
                imgHindi = FindViewById<ImageView>(Resource.Id.imgHindi);
                imgGujarati= FindViewById<ImageView>(Resource.Id.imgGujarati);

                // PermissionDialog is async void, so OnCreate returns before the location arrives;
                // its exceptions are caught and logged inside it.
                PermissionDialog();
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
                // Handlers are attached here and removed in OnPause, so each image has exactly one
                // subscription while visible; without the removal, every resume would add another
                // handler and one tap would run ChangeLanguage several times.
                imgEnglish.Click += ImgEnglish_Click;
                imgHindi.Click += ImgHindi_Click;
                imgGujarati.Click += ImgGujarati_Click;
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
                imgEnglish.Click -= ImgEnglish_Click;
                imgHindi.Click -= ImgHindi_Click;
                imgGujarati.Click -= ImgGujarati_Click;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region [Events]
        private void ImgEnglish_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeLanguage("english");
                // The numeric id is written after ChangeLanguage returns, so it still holds the
                // previous value while ChangeLanguage runs, including inside
                // Utils.ChangeLannguageLocal.
                Settings.SelectedLangaugeId = 4;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private void ImgHindi_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeLanguage("hindi");
                Settings.SelectedLangaugeId = 2;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        private void ImgGujarati_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeLanguage("gujarati");
                Settings.SelectedLangaugeId = 1;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Method
        public void ChangeLanguage(string CurrentSelectLanguage)
        {
            try
            {
                // The name must be stored before Utils.ChangeLannguageLocal runs, because that
                // call reads the new selection from Settings rather than from a parameter.
                Settings.SelectedLanguage = CurrentSelectLanguage;
                Utils.ChangeLannguageLocal();
                var intent = new Intent(this, typeof(RegisterActivity));
                // ClearTop reuses an existing RegisterActivity in the task and removes any
                // activities above it instead of stacking a second copy.
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
                Utils.EnterAnim(this);
                // Set last, so an exception thrown by any earlier step leaves the flag unchanged.
                Settings.IsLanguage = true;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Override method
        public override void OnBackPressed()
        {
            try
            {

                base.OnBackPressed();
                // Finish follows the base call, then the exit transition is applied to this
                // activity.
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
                var id = item.ItemId;
                // The toolbar home arrow follows the same path as the hardware back button.
                if (id == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }

                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                ex.LogException();
                // After an exception is logged, the base result is still returned so the framework
                // gets an answer.
                return base.OnOptionsItemSelected(item);
            }
        }
        #endregion


        private async void PermissionDialog()
        {
            try
            {
                // Only fine location is checked here, although both permissions are requested when
                // it is missing.
                if (CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
                {
                    location = await LocationHelper.GetLocation();

                    if (location == null)
                    {
                        var permissionName = $"{Permission.Location} Permission";
                        var messageText = $"To use the plugin the {Permission.Location} permission is required.";
                        var settingText = "Settings";

                        // The alert offers Ok and a Settings button that calls openSetting; the
                        // return keeps the coordinates already in Settings.
                        this.ShowAlert(messageText, LocalizeStrings.LocalizationResources.Ok, settingText, openSetting);
                        return;
                    }

                    Settings.Latitude = location.Latitude;
                    Settings.Longitude = location.Longitude;
                }
                else
                {
                    // The outcome arrives asynchronously in OnRequestPermissionsResult under
                    // RequestLocationId.
                    RequestPermissions(PermissionsStorage, RequestLocationId);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void openSetting()
        {
            try
            {
                var intent = new Intent(
             Android.Provider.Settings.ActionLocationSourceSettings);
                // The activity is started from the application context, not from this activity,
                // and Android requires NewTask for that.
                intent.SetFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

                if (requestCode == RequestLocationId)
                {
                    // The decision rests on the first entry only, which is the coarse-location
                    // result because of the order in PermissionsStorage.
                    if (grantResults[0] == Android.Content.PM.Permission.Granted)
                    {
                        location = await LocationHelper.GetLocation();

                        if (location == null)
                        {
                            var permissionName = $"{Permission.Location} Permission";
                            var messageText = $"To use the plugin the {Permission.Location} permission is required.";
                            var settingText = "Settings";

                            this.ShowAlert(messageText, LocalizeStrings.LocalizationResources.Ok, settingText, openSetting);
                            return;
                        }

                        Settings.Latitude = location.Latitude;
                        Settings.Longitude = location.Longitude;
                    }
                    else
                    {
                        var messageText = $"To use the plugin the {Permission.Location} permission is required.";
                        this.ShowAlert(messageText, LocalizeStrings.LocalizationResources.Ok, "Settings", openSetting);
                    }
                }
            }
            catch (Exception ex)
            {
                // The loading indicator is dismissed before logging, so a failure does not leave
                // it on screen.
                LoadingIndicator.Instance.Dismiss();
                ex.LogException();
            }
        }

    }
}
