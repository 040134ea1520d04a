/*
 * Checks a mobile number and password, then logs in through the account service and reports the
 * outcome to the caller through a callback. The callback runs only on a success status. Empty
 * fields, a bad number, an error status and a null response each show an alert and return without
 * calling it. An exception is logged instead, and the loading indicator is dismissed.
 */
using System;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Services;
using CalleRix.Utilities;
using CalleRix.Utilities.Extensions;

namespace CalleRix.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        public async Task GetLoginAsync(string mobilenumber, string password, Action<bool, bool> callback)
        {
            try
            {
                // Emptiness is checked before format, so a blank number gets the general
                // validation message and not the invalid-number one.
                if (StringExtension.IsEmpty(mobilenumber) || StringExtension.IsEmpty(password))
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_LoginValidationMsg, LocalizationResources.Ok, "", null);
                    return;
                }

                if (!ValidationExtension.PhoneNumberIsValid(mobilenumber))
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_InvalidPhoneNumber, LocalizationResources.Ok, "", null);
                    return;
                }

                // If the network check fails, the method returns before the loading indicator is
                // shown or the service is called.
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;

                var accountService = new AccountService();
                LoadingIndicator.Show();
                var result = await accountService.PrimaryLogin(mobilenumber, password);
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // The first argument is always true here; the second passes on the
                        // service's Result value.
                        callback.Invoke(true, result.Result);
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok, "", null);
                    }
                    return;
                }
                // A null result means there is no response object at all, so only the generic
                // message can be shown.
                NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok, "", null);
            }
            catch (Exception e)
            {
                // This Dismiss is needed because an exception thrown by PrimaryLogin skips the
                // Dismiss after the await.
                LoadingIndicator.Dismiss();
                e.LogException();
            }
        }
    }
}
