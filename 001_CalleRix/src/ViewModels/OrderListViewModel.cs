/*
 * Lists the user's product orders from local storage and drives order actions through the order
 * service. Items re-reads the store on every access, newest OrderLineId first, and LoadAPIAsync
 * refreshes that list after a successful fetch. OrderReceivedConfirmation and OrderCancel show a
 * loading indicator around their service call and report success only through the supplied
 * callback. On failure they show an alert and do not invoke the callback.
 */
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalleRix.ViewModels
{
    public class OrderListViewModel : BaseViewModel
    {
        public List<OrderListModel> _items { get; set; }

        public List<OrderListModel> Items
        {
            get
            {
                GetOrder();
                return this._items;
            }

            set
            {
                _items = value;
            }
        }

        public void GetOrder()
        {
            try
            {
                // Sorted by OrderLineId descending, so a record with id 12 comes before one with
                // id 7.
                _items = DataManager<OrderListModel>.Instance.GetAll().OrderByDescending(x => x.OrderLineId).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;

                OrderService objService = new OrderService();

                var response = await objService.GetUserProductOrderListData(apiGetType);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        // Stores how many results this response returned, before the local list is
                        // rebuilt from the store.
                        LoadMorePreviousCnt = response.Result.Count;
                        GetOrder();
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

        public async Task OrderReceivedConfirmation(int OrderInfoId, Action<bool> callback)
        {
            try
            {
                // Offline, the method returns before showing the indicator, and callback is never
                // called.
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;

                OrderService objService = new OrderService();

                LoadingIndicator.Show();

                var response = await objService.OrderReceivedConfirmationUpdate(OrderInfoId);
                // Dismissed right after the call, so no indicator stays up during the alert or the
                // callback.
                LoadingIndicator.Dismiss();

                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        // callback is only ever called with true; failures surface as alerts
                        // instead.
                        callback(true);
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
        /// On Success, response.Result is passed to callback. A Failed status shows response.Result
        /// as the alert text, and any other status shows ErrorMessage instead. reasonToCancel and
        /// canDeductCharge go to the service unchanged.
        /// </summary>
        public async Task OrderCancel(int OrderInfoId, string reasonToCancel, bool canDeductCharge, Action<string> callback)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;

                OrderService objService = new OrderService();

                LoadingIndicator.Show();

                var response = await objService.UserOrderCancel(OrderInfoId, reasonToCancel, canDeductCharge);
                LoadingIndicator.Dismiss();

                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        callback(response.Result);
                    }
                    else if (response.Status.Equals(StatusType.Failed))
                        NotifierHelper.ShowAlert(response.Result, LocalizeStrings.LocalizationResources.Ok);
                    else
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                }
                else
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                // A thrown exception ends with the indicator dismissed and the error logged. The
                // task itself completes normally, so awaiting callers see no exception.
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }
    }
}
