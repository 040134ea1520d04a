/*
 * Shows the locally stored notification list and refreshes it from the notification service. Items
 * re-reads every stored NotificationListModel on each access, and LoadAPIAsync repopulates _items
 * after a successful fetch. UpdateLoadAPIAsync sends a status update for one notification by
 * reference id and reports success as a bool. It does not reload the list.
 */
using CalleRix.Helpers;
using CalleRix.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleRix.ViewModels
{
    public class NotificationViewModel : BaseViewModel
    {
        public List<NotificationListModel> _items { get; set; }

        public List<NotificationListModel> Items
        {
            get
            {
                GetNotificationListData();
                return this._items;
            }

            set
            {
                _items = value;
            }
        }

        public void GetNotificationListData()
        {
            try
            {
                // Takes all stored records in store order, with no filtering or sorting. An
                // exception leaves _items unchanged.
                _items = DataManager<NotificationListModel>.Instance.GetAll().ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// IsRead is passed straight through to the service's GetData; it does not filter the local
        /// list.
        /// </summary>
        public async Task LoadAPIAsync(APIGetType aPIGetType, bool IsRead = false)
        {
            try
            {
                // Offline calls return at once without touching the list.
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;

                Services.NotificationService objService = new Services.NotificationService();

                var response = await objService.GetData(aPIGetType, IsRead);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        GetNotificationListData();
                    }
                    else
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                }
                else
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }

        /// <summary>
        /// Returns true only when the service reports Success. No network, a failed status, a null
        /// response or an exception all yield false, and this method shows an alert for the
        /// failed-status and null-response cases.
        /// </summary>
        public async Task<bool> UpdateLoadAPIAsync(string RefId)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return false;
                Services.NotificationService objService = new Services.NotificationService();

                var response = await objService.UpdateNotificationStatus(RefId);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        return true;
                    }
                    else
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                }
                else
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                // The exception is logged and the method falls through to return false rather than
                // rethrowing.
                LoadingIndicator.Dismiss();
                ex.LogException();
            }

            return false;
        }
    }
}
