/*
 * Shows modal Android dialogs from any Context. Both are built with SetCancelable(false), so
 * tapping outside or pressing back does not close them and the user must press a button.
 */
using System;
using Android.App;
using Android.Content;

namespace CalleRix.Droid.DependencyInjection
{
    public static class AlertExtensions
    {
        public static void ShowAlert(this Context context, string message, string okText, string cancelText = null, Action okCallback = null)
        {
            var builder = new AlertDialog.Builder(context);
            builder.SetMessage(message);
            builder.SetCancelable(false);
            // The OK button runs okCallback if one was given; the dialog closes itself after the
            // click.
            builder.SetPositiveButton(okText, (sender, e) => okCallback?.Invoke());
            // A cancel button appears only when cancelText is not empty, and it only closes the
            // dialog.
            if (!string.IsNullOrEmpty(cancelText))
            {
                builder.SetNegativeButton(cancelText, (sender, e) => { });
            }
            builder.Show();
        }

        public static void ShowAlertWithTwoButton(this Context context, string message, string okText, string cancelText, Action<bool> callback, string title = null)
        {
            var builder = new AlertDialog.Builder(context);
            if (!string.IsNullOrEmpty(title))
            {
                builder.SetTitle(title);
            }
            builder.SetMessage(message);
            builder.SetCancelable(false);
            // The callback gets true for the positive button and false for the negative one, so
            // one handler covers both choices.
            builder.SetPositiveButton(okText, (sender, e) => callback?.Invoke(true));
            builder.SetNegativeButton(cancelText, (sender, e) => callback?.Invoke(false));
            builder.Show();
        }
    }
}
