/*
 * Holds one event, looked up by RefId in the shared DataManager store, and lets the user join or
 * leave it through EventService. Item re-reads the store on every get. Join and RemoveJoin both
 * reload it after a successful call so the record reflects the change. Each action returns true
 * only on a success status. Offline it returns false without any alert; on an error status, a null
 * response or an exception it alerts or logs and returns false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.LocalizeStrings;
using CalleRix.Services;

namespace CalleRix.ViewModels
{
    public class EventDetailViewModel : BaseViewModel
    {
        public EventsModel _item { get; set; }

        public EventsModel Item
        {
            get
            {
                // No caching: each get runs a fresh store query, and a missing event yields null.
                GetEventDetails();
                return _item;
            }
            set { _item = value; }
        }

        public void GetEventDetails()
        {
            _item = DataManager<EventsModel>.Instance.GetAll().FirstOrDefault(x => x.EventId == RefId);
        }

        public async Task<bool> Join()
        {

            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return false;

                EventService svc = new EventService();
                LoadingIndicator.Show();
                var eventResponseModel = await svc.EventJoin(EventId: RefId);
                // Dismissed before the response is checked; the catch block dismisses it instead
                // when the await throws.
                LoadingIndicator.Dismiss();
                if (eventResponseModel != null)
                {
                    if (eventResponseModel.Status.Equals(StatusType.Success))
                    {
                        GetEventDetails();
                        return true;
                    }
                    else
                        NotifierHelper.ShowAlert(eventResponseModel.ErrorMessage);
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            // Reached after an alert or a caught exception, so the caller sees false on those
            // paths.
            return false;
        }


        public async Task<bool> RemoveJoin()
        {

            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return false;

                EventService svc = new EventService();
                LoadingIndicator.Show();
                // Same flow as Join, but calls RemoveJoin on the service.
                var eventResponseModel = await svc.RemoveJoin(EventId: RefId);
                LoadingIndicator.Dismiss();
                if (eventResponseModel != null)
                {
                    if (eventResponseModel.Status.Equals(StatusType.Success))
                    {
                        GetEventDetails();
                        return true;
                    }
                    else
                        NotifierHelper.ShowAlert(eventResponseModel.ErrorMessage);
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            return false;
        }
    }
}
