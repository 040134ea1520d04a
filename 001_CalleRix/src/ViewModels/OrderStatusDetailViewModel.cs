/*
 * Reads one order, the one whose MainOrderInfoId equals RefId, plus its product content lines,
 * both from local storage. LoadAPIAsync fetches content for a given order id and reloads the lines
 * on success. DealerStatusUpdate and ReadyToDispatch post status changes through the order
 * service, with a loading indicator shown during the call. Of these two, only ReadyToDispatch
 * reports success, through its callback.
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
    public class OrderStatusDetailViewModel : BaseViewModel
    {
        public DealerOrderModel _order { get; set; }

        public DealerOrderModel Order
        {
            get
            {
                // Queries on each read. RefId must hold the main order id first, otherwise no
                // record matches and Order is null.
                GetOrderDetail();
                return this._order;
            }

            set
            {
                _order = value;
            }
        }

        public List<OrderInfoModel> _orderProductContentItem { get; set; }

        public List<OrderInfoModel> OrderProductContentItem
        {
            get
            {
                GetProductOrderInfo();
                return _orderProductContentItem;
            }

            set
            {
                _orderProductContentItem = value;
            }
        }

        /// <summary>
        /// Private, so reading Order is the only way this lookup runs.
        /// </summary>
        private void GetOrderDetail()
        {
            try
            {
                _order = DataManager<DealerOrderModel>.Instance.GetAll().Where(x => x.MainOrderInfoId == RefId).FirstOrDefault();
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
                // Returns every stored OrderInfoModel; nothing narrows it to the order fetched by
                // LoadAPIAsync.
                _orderProductContentItem = DataManager<OrderInfoModel>.Instance.GetAll().ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task LoadAPIAsync(int OrderInfoId)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;

                OrderService objService = new OrderService();

                // Uses APIGetType.FirstTime on every call, with the caller's OrderInfoId rather
                // than RefId.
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

        public async Task DealerStatusUpdate()
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;

                OrderService objService = new OrderService();

                LoadingIndicator.Show();

                // Sends RefId along with the fixed arguments 0, 0 and an empty string.
                var response = await objService.DealerStatusUpdate(RefId, 0, 0, string.Empty);
                LoadingIndicator.Dismiss();

                if (response != null)
                {
                    // On Success nothing further happens here: no alert, no callback and no local
                    // reload. Only a non-Success status shows ErrorMessage.
                    if (!response.Status.Equals(StatusType.Success))
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizeStrings.LocalizationResources.Ok);
                    }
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

        public async Task ReadyToDispatch(int OrderInfoId, Action<bool> callback)
        {
            try
            {
                // Offline, the method returns before the indicator appears, and callback is not
                // called.
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;

                OrderService objService = new OrderService();

                LoadingIndicator.Show();

                var response = await objService.ReadyToDispatchOrder(OrderInfoId);
                LoadingIndicator.Dismiss();

                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        // callback is only ever called with true; failures surface as alerts
                        // instead of a false callback.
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
                // The exception is logged and swallowed, so the awaiting caller gets neither a
                // callback nor an error.
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }
    }
}
