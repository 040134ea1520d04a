/*
 * Registers the application object with ServiceLocator when the app starts, as the handler of
 * session expiry, alerts and connectivity checks, and registers a shared loading indicator
 * alongside it. Shared code then reaches these through their interfaces. SessionExpire and
 * ShowAlert both act on the activity that CrossCurrentActivity reports as current, and both run
 * their work on that activity's UI thread.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using CalleRix.Droid.DependencyInjection;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Utilities;
using CalleRix.Utilities.Interfaces;
using Plugin.CurrentActivity;
using Xamarin.Essentials;

namespace CalleRix.Droid
{
    /// <summary>
    /// The app's start: registers the platform side of the core (session expiry, alerts, busy indicator, connectivity).
    /// </summary>
    [Application]
    public class MainApplication : Application, IServiceSessionExpire, INotifier, IConnectivity
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// True only when Xamarin.Essentials reports full internet access; local-only, constrained
        /// or unknown access counts as not connected.
        /// </summary>
        public bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;

        public override void OnCreate()
        {
            base.OnCreate();
            ServiceLocator.Instance.Register<IServiceSessionExpire>(this);
            ServiceLocator.Instance.Register<INotifier>(this);
            ServiceLocator.Instance.Register<IConnectivity>(this);
            ServiceLocator.Instance.Register<ILoadingIndicator>(DependencyInjection.LoadingIndicator.Instance);
        }

        public void SessionExpire()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            activity.RunOnUiThread(() =>
            {
                try
                {
                    Utility.ClearAllData();
                    var intent = new Intent(activity, typeof(Activity.LoginSignUp.LoginActivity));
                    // ClearTask together with NewTask empties the back stack, so Back cannot
                    // return to a screen from the expired session.
                    intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    activity.StartActivity(intent);
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        public void ShowAlert(string message, string okText, string cancelText, Action okCallback)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            // A null or empty OK label falls back to the localized Ok text; the cancel label is
            // passed on as given.
            activity.RunOnUiThread(() => activity.ShowAlert(message, string.IsNullOrEmpty(okText) ? LocalizationResources.Ok : okText, cancelText, okCallback));
        }
    }
}
