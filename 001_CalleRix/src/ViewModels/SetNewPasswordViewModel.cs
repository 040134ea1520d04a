/*
 * Validates a new-password form, sends it through AccountService.SetPassword and reports the
 * outcome with alerts. On success it returns the server's string result, but only after the user
 * dismisses the confirmation alert. A validation failure, a missing network, a server failure or
 * an exception all return an empty string.
 */
using System;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models.RequestModel;
using CalleRix.Services;
using CalleRix.Utilities.Extensions;

namespace CalleRix.ViewModels
{
    public class SetNewPasswordViewModel : BaseViewModel
    {
        public SetNewPasswordViewModel()
        {
        }

        public async Task<string> SetPasswordAsync(SetPasswordRequestModel setPasswordRequest)
        {
            // Lets the success path wait for the alert's button callback before completing, while
            // failure paths complete it immediately with an empty string.
            var tcs = new TaskCompletionSource<string>();
            try
            {
                // No network returns at once, without a validation alert from this method.
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                {
                    return string.Empty;
                }

                if (setPasswordRequest.NewPassword.IsEmpty())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterNewPassword, LocalizationResources.Ok);
                    return string.Empty;
                }

                if (setPasswordRequest.ConfirmPassword.IsEmpty())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterConfirmPassword, LocalizationResources.Ok);
                    return string.Empty;
                }

                // The comparison ignores case, so "Secret1" and "secret1" count as matching.
                if (!setPasswordRequest.ConfirmPassword.EqualsIgnoreCase(setPasswordRequest.NewPassword))
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_SetNewPasswordDoesNotMatch, LocalizationResources.Ok);
                    return string.Empty;
                }

                var accountService = new AccountService();
                // The loader covers only the service call. The catch also dismisses it, so an
                // exception during the call doesn't leave it on screen.
                LoadingIndicator.Show();

                var result = await accountService.SetPassword(setPasswordRequest);

                LoadingIndicator.Dismiss();

                if (result != null)
                {
                    // The task completes only when the user taps OK, and the await at the end of
                    // the method waits for that tap.
                    if (result.Status == StatusType.Success)
                        NotifierHelper.ShowAlert(LocalizationResources.PasswordChanged, LocalizationResources.Ok, "", new Action(() => { tcs.SetResult(result.Result); }));
                    else
                    {
                        NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                        tcs.TrySetResult(string.Empty);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                    tcs.TrySetResult(string.Empty);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
                tcs.TrySetResult(string.Empty);
            }

            return await tcs.Task;
        }
    }
}
