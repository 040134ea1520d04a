/*
 * Supplies one order's details and its product content lines from local storage, and refreshes
 * each from the order service on request. It also fetches an invoice print result. GetOrderDetails
 * picks the stored order whose OrderInfoId equals RefId, so RefId must be set before Items is
 * read. LoadAPIAsync and LoadProductContentAPIAsync each fetch, then reload only their matching
 * local data on success. Print returns the service's result string, or an empty string when
 * offline, on a null response or on an exception.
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
    public class OrderDetailViewModel : BaseViewModel
    {
        public OrderModel _items { get; set; }

        public OrderModel Items
        {
            get
            {
                // Runs the lookup on every read. With no matching order, FirstOrDefault makes
                // Items null.
                GetOrderDetails();
                return this._items;
            }

            set
            {
                _items = value;
            }
        }

        public List<OrderInfoModel> _orderProductContentItem { get; set; }

        public List<OrderInfoModel> OrderProductContentItem
        {
            get
            {
                // Re-reads the whole content table on every access to OrderProductContentItem.
                GetProductOrderInfo();
                return _orderProductContentItem;
            }

            set
            {
                _orderProductContentItem = value;
            }
        }

        public void GetOrderDetails()
        {
            try
            {
                _items = DataManager<OrderModel>.Instance.GetAll().Where(x => x.OrderInfoId.Equals(RefId)).FirstOrDefault();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetProductOrderInfo()
        {
            try
            {
                // Takes every stored OrderInfoModel, with no filter by OrderInfoId. The id passed
                // to LoadProductContentAPIAsync only reaches the service.
                _orderProductContentItem = DataManager<OrderInfoModel>.Instance.GetAll().ToList();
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

                var response = await objService.GetData(apiGetType);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        // Only the order details are reloaded here; the product content list is
                        // refreshed by LoadProductContentAPIAsync.
                        GetOrderDetails();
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

        public async Task LoadProductContentAPIAsync(int OrderInfoId)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;

                OrderService objService = new OrderService();

                // Always requests APIGetType.FirstTime, whatever loads came before.
                var response = await objService.GetProductContentData(APIGetType.FirstTime, OrderInfoId);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        GetProductOrderInfo();
                    }
                    else
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }

        public async Task<string> Print(int invoiceId)
        {
            // The completion source holds the single string this method returns. Every exit awaits
            // its task after a result has been set.
            TaskCompletionSource<string> tcs = new TaskCompletionSource<string>();

            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                {
                    tcs.SetResult(string.Empty);
                    return await tcs.Task;
                }

                LoadingIndicator.Show();
                // OrderService is disposed when the block exits, including when PrintInvoice
                // throws.
                using (OrderService objService = new OrderService())
                {
                    var response = await objService.PrintInvoice(invoiceId);
                    // Dismissed before the null check, so the indicator closes before any alert
                    // appears.
                    LoadingIndicator.Dismiss();
                    if (response != null)
                        tcs.SetResult(response.Result);
                    else
                        NotifierHelper.ShowAlert(LocalizeStrings.LocalizationResources.SomethingWentWrong, LocalizeStrings.LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
            // Supplies the empty string when no result was set, as after a null response or an
            // exception. If response.Result was already set, this call changes nothing and that
            // value is returned.
            tcs.TrySetResult(string.Empty);
            return await tcs.Task;
        }
    }
}
