/*
 * Provides a dealer's order list and sends order actions to the server. Items is read again from
 * the local DataManager store on every access, with the newest orders first. LoadAPIAsync asks
 * OrderService for the dealer order list and, on Success, reads that store again. The four action
 * methods all follow one pattern: check the network, show the loading indicator, await one
 * OrderService call and dismiss the indicator. Each then either shows an alert or calls back with
 * true. None of the action methods refresh Items themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;

namespace CalleRix.ViewModels
{
    public class OrderStatusViewModel : BaseViewModel
    {
        /// <summary>
        /// Public backing list for Items. Anything assigned here or through the Items setter is
        /// replaced on the next read of Items, because the getter reloads it.
        /// </summary>
        public List<DealerOrderModel> _items { get; set; }
        public List<DealerOrderModel> Items
        {
            // The getter reloads before every return, so each binding read queries and sorts
            // again. If the load fails, the previous list is returned, and that list may be null.
            get { GetOrderStatus(); return _items; }
            set { _items = value; }
        }

        public void GetOrderStatus()
        {
            try
            {
                // Sorting by CreatedDate descending puts an order created later ahead of one
                // created earlier.
                _items = DataManager<DealerOrderModel>.Instance.GetAll().OrderByDescending(x=>x.CreatedDate).ToList();
            }
            catch (Exception ex)
            {
                // Errors are only logged, and _items keeps its previous value.
                ex.LogException();
            }
        }

        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                // With no network the method returns at once and leaves _items unchanged.
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return;
                var responseModel = await new OrderService().GetDealerOrderListData(apiGetType);
                // A null response shows the localized generic error. A Success status reloads the
                // list from the local store instead of reading the response body. Any other status
                // shows the server's ErrorMessage.
                if (responseModel is null)
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                else if (responseModel.Status.Equals(StatusType.Success))
                    GetOrderStatus();
                else
                    NotifierHelper.ShowAlert(responseModel.ErrorMessage, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }

        /// <summary>
        /// All four arguments go to the service unchanged. The callback is invoked only with true
        /// and only after a Success status, so on any failure the caller gets only the alert.
        /// </summary>
        public async Task DealerStatusUpdate(int OrderInfoId, int VerifyCode, int MainOrderInfoId,string CODComment, Action<bool> callback)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return;
                var service = new OrderService();
                // The indicator is shown only after the network check passes, so the early return
                // never leaves an indicator open.
                LoadingIndicator.Show();
                var result = await service.DealerStatusUpdate(OrderInfoId, VerifyCode, MainOrderInfoId, CODComment);
                LoadingIndicator.Dismiss();
                if (result is null)
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                else if (result.Status.Equals(StatusType.Success))
                    callback.Invoke(true);
                else
                    NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                // If the service call throws, this is the only dismissal, so without it the
                // indicator would stay on screen.
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }

        /// <summary>
        /// This follows the same flow as DealerStatusUpdate but sends just the order id:
        /// callback(true) on Success, an alert otherwise.
        /// </summary>
        public async Task ResendOrderVerificationCode(int OrderInfoId, Action<bool> callback)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return;
                var service = new OrderService();
                LoadingIndicator.Show();
                var result = await service.ResendOrderVerificationCode(OrderInfoId);
                LoadingIndicator.Dismiss();
                if (result is null)
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                else if (result.Status.Equals(StatusType.Success))
                    callback.Invoke(true);
                else
                    NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }

        public async Task UserOrderReceivedConfirmation(int OrderInfoId, Action<bool> callback)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return;
                var service = new OrderService();
                LoadingIndicator.Show();
                var result = await service.UserOrderReceivedConfirmation(OrderInfoId);
                LoadingIndicator.Dismiss();
                if (result is null)
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                else if (result.Status.Equals(StatusType.Success))
                    callback.Invoke(true);
                else
                    NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }

        /// <summary>
        /// This is the same flow again; the service method it calls is ReadyToDispatchOrder.
        /// </summary>
        public async Task ReadyToDispatch(int OrderInfoId, Action<bool> callback)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true)) return;
                var service = new OrderService();
                LoadingIndicator.Show();
                var result = await service.ReadyToDispatchOrder(OrderInfoId);
                LoadingIndicator.Dismiss();
                if (result is null)
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                else if (result.Status.Equals(StatusType.Success))
                    callback.Invoke(true);
                else
                    NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }
    }
}
