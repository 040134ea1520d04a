/*
 * Drives the OTP screens. Verification goes through AccountService.VerifyOTP, which also logs in
 * when a password is supplied, and its boolean result is reported through a callback. Sending a
 * code returns true only on a Success status. Both methods check connectivity first, show a
 * loading indicator around the request and log exceptions instead of throwing.
 */
using System.Threading.Tasks;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Helpers;
using System;
using CalleRix.Utilities.Extensions;
using CalleRix.LocalizeStrings;

namespace CalleRix.ViewModels
{
    public class VerifyOTPViewModel : BaseViewModel
    {
        /// <summary>
        /// The callback receives result.Result even when the status is not Success, after the
        /// server's error alert has been shown. It is not invoked when the device is offline, when
        /// the result is null, or when an exception occurs, so callers must not rely on it always
        /// running. The empty default password skips the automatic login.
        /// </summary>
        public async Task VerifyOTPAsync(OTPVefiyRequestModel request, System.Action<bool> action, string password = "", bool IsForgotPassword = false)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                {
                    return;
                }
                var accountService = new AccountService();
                LoadingIndicator.Show();
                var result = await accountService.VerifyOTP(request, password);
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    // Only non-Success replies show the server's ErrorMessage.
                    if (!result.Status.Equals(StatusType.Success))
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                    }
                    action.Invoke(result.Result);
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }


        /// <summary>
        /// Returns false when the device is offline, on a non-Success status (after alerting the
        /// server's message), on a null result and on an exception. Only a Success status returns
        /// true.
        /// </summary>
        public async Task<bool> SendOTPAsync(string mobilenumber)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                {
                    return false;
                }
                var accountService = new AccountService();
                LoadingIndicator.Show();
                var result = await accountService.SendOTP(mobilenumber);
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        return true;
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                // Dismissed here as well, because an exception skips the dismissal after the
                // request.
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            return false;
        }
    }
}
