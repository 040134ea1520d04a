/*
 * Validates a change-password request, sends it through AccountService and returns the result
 * string once the user has seen the outcome. Each failed check shows a localized alert and yields
 * an empty string. A missing network, a failed or null response and any exception also yield an
 * empty string. On success the method does not finish until the user dismisses the confirmation
 * alert, because its result comes from a TaskCompletionSource that the alert's callback completes.
 */
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models.RequestModel;
using CalleRix.Services;
using System;
using System.Threading.Tasks;

namespace CalleRix.ViewModels
{
    public class ChangePasswordViewModel:BaseViewModel
    {
        public ChangePasswordViewModel()
        {

        }

        public async Task<string> ChangePasswordAsync(ChangePasswordRequestModel changePasswordRequest)
        {
            // Lets the final await wait for the success alert to be dismissed instead of returning
            // as soon as the service replies.
            var tcs = new TaskCompletionSource<string>();
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(showMessage: true))
                {
                    tcs.SetResult(string.Empty);
                    return string.Empty;
                }

                if (changePasswordRequest.OldPassword.IsEmpty())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterOldPassword, LocalizationResources.Ok);
                    return string.Empty;
                }

                if (changePasswordRequest.NewPassword.IsEmpty())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterNewPassword, LocalizationResources.Ok);
                    return string.Empty;
                }

                if (changePasswordRequest.ConfirmPassword.IsEmpty())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterConfirmPassword, LocalizationResources.Ok);
                    return string.Empty;
                }

                // Uses ordinal, case-sensitive string equality, so "Abc" and "abc" count as a
                // mismatch.
                if (!changePasswordRequest.ConfirmPassword.Equals(changePasswordRequest.NewPassword))
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_SetNewPasswordDoesNotMatch, LocalizationResources.Ok);
                    return string.Empty;
                }

                var accountService = new AccountService();

                LoadingIndicator.Show();
                var data = await accountService.ChangePassword(changePasswordRequest);
                LoadingIndicator.Dismiss();
                // A null response and a non-success status both end with an empty string, after a
                // generic or server-supplied message.
                if (data != null)
                {
                    if (data.Status.Equals(StatusType.Success))
                    {
                        NotifierHelper.ShowAlert(LocalizationResources.PasswordChanged, LocalizationResources.Ok, string.Empty,
                            () =>
                            {
                                // Runs only when the alert is dismissed; until then the await at
                                // the end stays pending.
                                tcs.SetResult(data.Result);
                            });
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(data.ErrorMessage, LocalizationResources.Ok);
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
                // Dismissed here too, because an exception from the service call skips the Dismiss
                // that follows the await.
                LoadingIndicator.Dismiss();
                ex.LogException();
                tcs.TrySetResult(string.Empty);
            }

            return await tcs.Task;
        }
    }
}
