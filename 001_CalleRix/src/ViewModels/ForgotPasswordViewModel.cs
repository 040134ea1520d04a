/*
 * Runs the forgot-password request. The phone number is checked locally first, then the request is
 * sent through AccountService while a loading indicator is shown, and the outcome is reported in
 * an alert. On success the server's Result text is shown, and the same text is passed to the
 * caller's action from the alert's callback.
 */
using System;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities.Extensions;

namespace CalleRix.ViewModels
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        public async Task ForgotPasswordAsync(ForgotPasswordRequestModel request, Action<string> action,string password = "",bool IsForgotPassword = false)
        {
          
            try
            {
                // An empty number and an invalid number each stop with their own alert, before the
                // connectivity check runs.
                if (request.PhoneNumber.IsEmpty())
                {
                    // Removes any "•" characters from the localized prompt before showing it.
                    NotifierHelper.ShowAlert(LocalizationResources.Global_EnterPhoneNo.Replace("•", ""), LocalizationResources.Ok);
                    return;
                }

                else if (!request.PhoneNumber.PhoneNumberIsValid())
                {
                    NotifierHelper.ShowAlert(LocalizationResources.Global_InvalidPhoneNumber, LocalizationResources.Ok);
                    return;
                }
          

                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                AccountService service = new AccountService();
                LoadingIndicator.Show();

                // Show runs right before the request and Dismiss right after, so the indicator
                // covers only the network call.
                var result = await service.ForgotPassword(request);
               
                LoadingIndicator.Dismiss();
                if (result != null)
                {
                    if(!result.Status.Equals(StatusType.Success))
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                    }
                   
                    else
                        NotifierHelper.ShowAlert(result.Result, LocalizationResources.Ok, string.Empty, () =>
                        {
                        action.Invoke(result.Result);
                            });

                }

                else
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
            }
            catch (Exception e)
            {
                // Closes the indicator when the request throws after Show.
                LoadingIndicator.Dismiss();
                e.LogException();
            }
        }
    }
}
