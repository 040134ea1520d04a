/*
 * Implements the busy indicator as one ProgressDialog shown over whichever activity
 * Plugin.CurrentActivity reports as current. The shared instance keeps that dialog in a field
 * between Show and Dismiss, so it is the same dialog that Dismiss closes.
 */
using Android.App;
using CalleRix.Utilities.Interfaces;
using Plugin.CurrentActivity;

namespace CalleRix.Droid.DependencyInjection
{
    /// <summary>
    /// The busy indicator of the app: a progress dialog on the current activity.
    /// </summary>
    public class LoadingIndicator : ILoadingIndicator
    {
        ProgressDialog progressDialog;

        public static LoadingIndicator Instance { get; } = new LoadingIndicator();

        public void Show()
        {
            try
            {
                // A new dialog is made only when none is showing, so repeated Show calls still
                // leave one dialog on screen.
                if (progressDialog == null || !progressDialog.IsShowing)
                {
                    progressDialog = ProgressDialog.Show(CrossCurrentActivity.Current.Activity, string.Empty, string.Empty);
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        public void Dismiss()
        {
            try
            {
                progressDialog?.Dismiss();
                // Clearing the field lets the next Show build its dialog on the activity that is
                // current then.
                progressDialog = null;
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
