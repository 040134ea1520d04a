/*
 * Acts as the launcher and splash screen, answers matching http links, and reads push-notification
 * extras from its starting intent. OnResume collects the link Uri and any notification data into
 * fields, then starts SimulateStartup on a background task. After a two-second pause that method
 * picks one next screen from those fields and the saved Settings flags. The fields carry the state
 * between the two methods, so they must be filled before the task starts.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.ViewModels;
using Newtonsoft.Json;

namespace CalleRix.Droid
{
    /// <summary>
    /// NoHistory keeps the splash out of the back stack. The intent filter makes matching http
    /// links open this activity with the link as Intent.Data.
    /// </summary>
    [Activity(Theme = "@style/SplashTheme", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true, AllowTaskReparenting = true, LaunchMode = LaunchMode.SingleInstance)]
    [IntentFilter(new[] { Intent.ActionView },
              Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
              DataScheme = "http",
              DataHost = "admin.farmportal.example",
              DataPathPrefix = "/Base/Index1")]
    public class SplashActivity : BaseActivity
    {
        Android.Net.Uri data;
        PushNotification objPushNotification;
        NotificationViewModel notificationViewModel;
        string refId;

        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            try
            {
                base.OnCreate(savedInstanceState, persistentState);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        // Intent is not replaced here, so OnResume keeps reading the extras and Data of the intent
        // that first started this instance.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            if (intent != null)
            {
                if (objPushNotification?.ItemType == null)
                {
                    Android.Net.Uri deep = intent.Data;
                }
            }
        }
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                Intent _Intent = Intent;

                string title = Intent.GetStringExtra("title");
                string Type = Intent.GetStringExtra("Type");
                refId = Intent.GetStringExtra("RefId");

                // A notification is built only when a Type extra is present. Otherwise
                // objPushNotification keeps whatever an earlier resume of this instance stored.
                if (!string.IsNullOrEmpty(Type))
                {
                    objPushNotification = new PushNotification()
                    {
                        Alert = title,
                        ItemType = Type,
                        RefId = refId
                    };

                    notificationViewModel = new NotificationViewModel();
                    if (!string.IsNullOrEmpty(refId))
                    {
                        notificationViewModel.UpdateLoadAPIAsync(refId);
                    }
                }

                if (_Intent != null)
                {
                    data = _Intent.Data;
                }

                // SimulateStartup is async void, so this task completes at its first await, and
                // the remaining steps run later as a thread-pool continuation.
                Task startup = new Task(() =>
                {
                    SimulateStartup();
                });

                startup.Start();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void SimulateStartup()
        {
            try
            {
                await Task.Delay(2000);

                // The routing order is the link Uri first, then the notification, then the login
                // state, then the language choice, and only the first matching branch runs.
                if (data != null)
                {
                    // Takes everything after the last '=' as the chain code, so a link ending in
                    // '?code=AB12' gives 'AB12'. With no '=', LastIndexOf returns -1, so the whole
                    // Uri string is used.
                    string urlId = data.ToString().Substring(data.ToString().LastIndexOf("=") + 1);

                    Intent _register = new Intent(this, typeof(Activity.LoginSignUp.RegisterActivity));
                    _register.PutExtra("ChainCode", urlId);
                    _register.AddFlags(ActivityFlags.ClearTop);
                    StartActivity(_register);
                    Helper.Utils.EnterAnim(this);
                }
                else
                {
                    if (objPushNotification != null && objPushNotification.ItemType != null)
                    {
                        Intent _Intent = new Intent(this, typeof(MainActivity));
                        _Intent.AddFlags(ActivityFlags.ClearTop);
                        _Intent.PutExtra("IsNotification", true);
                        // The notification travels to MainActivity as JSON text. FinishAffinity
                        // then finishes this activity together with any below it in the same task
                        // that share its affinity.
                        _Intent.PutExtra("Notification", JsonConvert.SerializeObject(objPushNotification));
                        StartActivity(_Intent);
                        FinishAffinity();
                        Helper.Utils.EnterAnim(this);
                    }
                    else
                    {
                        if (Settings.IsLogin)
                        {
                            Intent _Intent = new Intent(this, typeof(MainActivity));
                            StartActivity(_Intent);
                            FinishAffinity();
                            Helper.Utils.EnterAnim(this);
                        }
                        else
                        {
                            // Without a stored language choice the user is sent to pick one first;
                            // otherwise the user goes straight to registration, without a chain
                            // code.
                            if (!Settings.IsLanguage)
                            {
                                Intent _Intent = new Intent(this, typeof(Activity.LoginSignUp.LanguageActivity));
                                _Intent.AddFlags(ActivityFlags.ClearTop);
                                StartActivity(_Intent);
                                Helper.Utils.EnterAnim(this);
                            }
                            else
                            {
                                Intent _register = new Intent(this, typeof(Activity.LoginSignUp.RegisterActivity));
                                _register.AddFlags(ActivityFlags.ClearTop);
                                StartActivity(_register);
                                Helper.Utils.EnterAnim(this);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
