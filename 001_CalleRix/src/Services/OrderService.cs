/*
 * Wraps the order endpoints for buyer and dealer screens: list fetches, order creation, dealer
 * status changes, cancellation, returns, invoices, verification codes and dealer availability.
 * Every method builds a query or path string, hands it to the GetAsync, PutAsync, PostAsync or
 * SaveOrUpdateAsync helper, and turns any thrown exception into a ServiceResult with Status Failed
 * and the exception message. List fetches convert their payload through the ToDB* extension
 * methods. After a successful change, some calls re-run a list fetch: the dealer list with
 * PullToRefresh, or the user product list with FirstTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Model;
using CalleRix.Model.ResponseModel;
using CalleRix.Models;
using CalleRix.Models.RequestModel;
using CalleRix.Models.ResponseModel;
using CalleRix.Utilities.Extensions;

namespace CalleRix.Services
{
    public class OrderService : BaseService<OrderModel>
    {
        /// <summary>
        /// Service name handed to the base class; the list calls pass only a suffix beginning with
        /// "/" or "?", while the update calls pass a path that names the Order segment itself.
        /// </summary>
        public override string ServiceName => "Order";

        /// <summary>
        /// Fetches the caller's orders, always from offset 0 with a page of 100, whatever
        /// aPIGetType is. If GetAsync returns null or a non-Success status, response stays null and
        /// the method returns null rather than a Failed result.
        /// </summary>
        public async Task<ServiceResult<List<OrderModel>>> GetData(APIGetType aPIGetType)
        {
            ServiceResult<List<OrderModel>> response = null;
            try
            {
                int offset = 0, limit = 100;

                var additionalParam = string.Format("/UserOrderList?offset={0}&limit={1}", offset, limit);

                var result = await this.GetAsync<OrderResponce>(aPIGetType, additionalParam);
                if (result != null && result.Status == StatusType.Success)
                {
                    // Success copies only the converted list; the ErrorMessage on the helper's
                    // result is not carried over.
                    response = new ServiceResult<List<OrderModel>>
                    {
                        Status = StatusType.Success,
                        Result = result.Result.ToDBOrder()
                    };
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<OrderModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        /// <summary>
        /// Same pattern as GetData, but against UserProductOrderList with results converted by
        /// ToDBOrderList; offset 0 and limit 100 are fixed. Success also refreshes this list after
        /// a received confirmation or a cancellation.
        /// </summary>
        public async Task<ServiceResult<List<OrderListModel>>> GetUserProductOrderListData(APIGetType aPIGetType)
        {
            ServiceResult<List<OrderListModel>> response = null;
            try
            {
                int offset = 0, limit = 100;

                var additionalParam = string.Format("/UserProductOrderList?offset={0}&limit={1}", offset, limit);

                var result = await this.GetAsync<OrderListResponce>(aPIGetType, additionalParam);
                if (result != null && result.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<OrderListModel>>
                    {
                        Status = StatusType.Success,
                        Result = result.Result.ToDBOrderList()
                    };
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<OrderListModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        /// <summary>
        /// Fetches the dealer's orders 30 at a time. Only on FirstTime does locally stored data
        /// change the offset; any other aPIGetType always asks for offset 0.
        /// </summary>
        public async Task<ServiceResult<List<DealerOrderModel>>> GetDealerOrderListData(APIGetType aPIGetType)
        {
            ServiceResult<List<DealerOrderModel>> response = null;
            try
            {
                int offset = 0, limit = 30;
                var additionalParam = string.Format("/DealerOrderList?offset={0}&limit={1}", offset, limit);

                // On FirstTime with stored rows, the offset becomes the number of stored
                // DealerOrderModel rows, so the request continues after them. For example, 45
                // stored rows give "/DealerOrderList?offset=45&limit=30".
                if (aPIGetType == APIGetType.FirstTime)
                {
                    List<DealerOrderModel> localData = DataManager<DealerOrderModel>.Instance.GetAll().ToList();
                    if (localData != null && localData.Count > 0)
                    {
                        // Calls GetAll again for the count; it yields the same number as
                        // localData.Count only if the store does not change between the two calls.
                        offset = DataManager<DealerOrderModel>.Instance.GetAll().ToList().Count;
                        additionalParam = string.Format("/DealerOrderList?offset={0}&limit={1}", offset, limit);
                    }
                }

                // Null result or non-Success status leaves response null, as in the other list
                // fetches.
                var result = await this.GetAsync<DealerOrderResponce>(aPIGetType, additionalParam);
                if (result != null && result.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<DealerOrderModel>>
                    {
                        Status = StatusType.Success,
                        Result = result.Result.ToDBDealerOrder()
                    };
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<DealerOrderModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        /// <summary>
        /// Posts a new order through SaveOrUpdateAsync and returns that helper's result unchanged,
        /// so a failed save reaches the caller in whatever form the helper builds it.
        /// </summary>
        public async Task<ServiceResult<OrderNumberModel>> CreateOrder(CreateOrderRequestModel request, bool isCod = false)
        {
            ServiceResult<OrderNumberModel> objUserModel = null;
            try
            {
                // The bool is formatted with .NET's bool.ToString, so the suffix reads
                // "/Order?IsCOD=False" or "/Order?IsCOD=True".
                objUserModel = await this.SaveOrUpdateAsync<OrderNumberModel>(request.Serialize(), string.Format("/Order?IsCOD={0}", isCod));

            }
            catch (Exception ex)
            {
                objUserModel = new ServiceResult<OrderNumberModel>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return objUserModel;
        }

        /// <summary>
        /// Sends the dealer's verification code for an order through PUT with an empty body. It
        /// refreshes the dealer order list only when the call succeeds and Result is true.
        /// </summary>
        public async Task<ServiceResult<bool>> DealerStatusUpdate(int OrderInfoId, int VerifyCode, int MainOrderInfoId, string CODComment)
        {
            ServiceResult<bool> objUserModel;
            try
            {
                string additionalParam = string.Empty;
                // The comment is URI-escaped and added only when non-empty; a null or empty
                // comment leaves out the CODComment key entirely. For example, OrderInfoId 12,
                // code 4321 and MainOrderInfoId 5 with no comment give
                // "Order/DealerStatusUpdate?OrderInfoId=12&VerificationCode=4321&MainOrderInfoId=5".
                if (!string.IsNullOrEmpty(CODComment))
                    additionalParam = string.Format("Order/DealerStatusUpdate?OrderInfoId={0}&VerificationCode={1}&MainOrderInfoId={2}&CODComment={3}", OrderInfoId, VerifyCode, MainOrderInfoId, Uri.EscapeDataString(CODComment));
                else
                    additionalParam = string.Format("Order/DealerStatusUpdate?OrderInfoId={0}&VerificationCode={1}&MainOrderInfoId={2}", OrderInfoId, VerifyCode, MainOrderInfoId);

                objUserModel = await this.PutAsync<ServiceResult<bool>>(additionalParam, string.Empty);
                // A Success status with Result false means the server rejected the update, so no
                // refresh runs then.
                if (objUserModel != null && objUserModel.Status == StatusType.Success && objUserModel.Result)
                {
                    await GetDealerOrderListData(APIGetType.PullToRefresh);
                }
            }
            catch (Exception ex)
            {
                objUserModel = new ServiceResult<bool>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return objUserModel;
        }

        /// <summary>
        /// Fetches the dealer's cash-on-delivery orders 30 at a time, always from offset 0. Only on
        /// FirstTime with stored rows does an earlierThan filter replace paging by position.
        /// </summary>
        public async Task<ServiceResult<List<DealerCodOrderList>>> GetDealerCodOrderListData(APIGetType aPIGetType)
        {
            ServiceResult<List<DealerCodOrderList>> response = null;
            try
            {
                int offset = 0, limit = 30;
                var additionalParam = string.Format("/DealerCodOrderList?offset={0}&limit={1}", offset, limit);

                if (aPIGetType == APIGetType.FirstTime)
                {
                    List<DealerCodOrderList> localData = DataManager<DealerCodOrderList>.Instance.GetAll().ToList();
                    if (localData != null && localData.Count > 0)
                    {
                        // The earliest UpdatedDate among stored rows, formatted by
                        // ToLocalDateStringFormat, becomes earlierThan; the offset stays 0 because
                        // the date filter, not a row count, skips what is already stored.
                        var earlierThan = (localData.Min(x => x.UpdatedDate)).ToLocalDateStringFormat();
                        additionalParam = string.Format("/DealerCodOrderList?offset={0}&limit={1}&earlierThan={2}", 0, limit, earlierThan);
                    }
                }

                var result = await this.GetAsync<DealerCodOrderResponse>(aPIGetType, additionalParam);
                if (result != null && result.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<DealerCodOrderList>>
                    {
                        Status = StatusType.Success,
                        Result = result.Result.ToDBDealerCodOrder()
                    };
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<DealerCodOrderList>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        /// <summary>
        /// Confirms receipt of an order through PUT. Only on Success with Result true does it then
        /// refresh the user product order list with FirstTime.
        /// </summary>
        public async Task<ServiceResult<bool>> OrderReceivedConfirmationUpdate(int OrderInfoId)
        {
            ServiceResult<bool> orderReceivedConfirmation;
            try
            {
                string additionalParam = string.Format("Order/UserOrderReceivedConfirmation?OrderInfoId={0}", OrderInfoId);

                orderReceivedConfirmation = await this.PutAsync<ServiceResult<bool>>(additionalParam, string.Empty);
                if (orderReceivedConfirmation != null && orderReceivedConfirmation.Status == StatusType.Success && orderReceivedConfirmation.Result)
                {
                    await GetUserProductOrderListData(APIGetType.FirstTime);
                }
            }
            catch (Exception ex)
            {
                orderReceivedConfirmation = new ServiceResult<bool>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return orderReceivedConfirmation;
        }

        /// <summary>
        /// Cancels an order through POST with an empty body and refreshes the user product order
        /// list on Success. Unlike the bool calls, no Result check applies, because Result is a
        /// string.
        /// </summary>
        public async Task<ServiceResult<string>> UserOrderCancel(int OrderInfoId, string reasonToCancel, bool canDeductCharge)
        {
            ServiceResult<string> objOrderCancel;
            try
            {
                // A null reason becomes an empty string before escaping, because
                // Uri.EscapeDataString throws on null; canDeductCharge is written as "True" or
                // "False".
                string additionalParam = string.Format("Order/CancelOrder?OrderInfoId={0}&ReasonToCancel={1}&CanDeductCharge={2}", OrderInfoId, Uri.EscapeDataString(reasonToCancel ?? string.Empty), canDeductCharge);

                objOrderCancel = await this.PostAsync<ServiceResult<string>>(additionalParam, string.Empty);
                if (objOrderCancel != null && objOrderCancel.Status == StatusType.Success)
                {
                    await GetUserProductOrderListData(APIGetType.FirstTime);
                }
            }
            catch (Exception ex)
            {
                objOrderCancel = new ServiceResult<string>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return objOrderCancel;
        }

        /// <summary>
        /// Requests an invoice as a string result. The invoiceID argument is sent as the OrderId
        /// query value.
        /// </summary>
        public async Task<ServiceResult<string>> PrintInvoice(int invoiceID)
        {
            ServiceResult<string> invoiceResult;
            try
            {
                string additionalParam = string.Format("Order/GetInvoice?OrderId={0}", invoiceID);
                invoiceResult = await this.GetAsync<ServiceResult<string>>(additionalParam);
            }
            catch (Exception ex)
            {
                invoiceResult = new ServiceResult<string>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return invoiceResult;
        }

        /// <summary>
        /// Asks the server to resend an order's verification code and returns its int result
        /// unchanged.
        /// </summary>
        public async Task<ServiceResult<int>> ResendOrderVerificationCode(int OrderId)
        {
            ServiceResult<int> resendResult;
            try
            {
                string additionalParam = string.Format("Order/ResendOrderVerificationCode?OrderId={0}", OrderId);
                resendResult = await this.GetAsync<ServiceResult<int>>(additionalParam);
            }
            catch (Exception ex)
            {
                resendResult = new ServiceResult<int>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return resendResult;
        }

        /// <summary>
        /// Same PUT endpoint and query as OrderReceivedConfirmationUpdate, but it runs no list
        /// refresh afterwards, so the caller gets the server result alone.
        /// </summary>
        public async Task<ServiceResult<bool>> UserOrderReceivedConfirmation(int OrderInfoId)
        {
            ServiceResult<bool> completedResponse;
            try
            {
                string additionalParam = string.Format("Order/UserOrderReceivedConfirmation?OrderInfoId={0}", OrderInfoId);
                completedResponse = await this.PutAsync<ServiceResult<bool>>(additionalParam, string.Empty);
                if (completedResponse != null && completedResponse.Status == StatusType.Success)
                {
                    var resultResponse = completedResponse.Result;
                }
            }
            catch (Exception ex)
            {
                completedResponse = new ServiceResult<bool>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return completedResponse;
        }

        /// <summary>
        /// Marks an order ready to dispatch through POST with an empty body. Only on Success with
        /// Result true does it refresh the dealer order list with PullToRefresh.
        /// </summary>
        public async Task<ServiceResult<bool>> ReadyToDispatchOrder(int OrderInfoId)
        {
            ServiceResult<bool> objReadyToDispatch;
            try
            {
                string additionalParam = string.Format("Order/ReadyToDispatch?OrderInfoId={0}", OrderInfoId);
                objReadyToDispatch = await this.PostAsync<ServiceResult<bool>>(additionalParam, string.Empty);
                if (objReadyToDispatch != null && objReadyToDispatch.Status == StatusType.Success && objReadyToDispatch.Result)
                {
                    await GetDealerOrderListData(APIGetType.PullToRefresh);
                }
            }
            catch (Exception ex)
            {
                objReadyToDispatch = new ServiceResult<bool>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return objReadyToDispatch;
        }

        /// <summary>
        /// Checks through GET whether a dealer serves the given village, and returns the server's
        /// bool result unchanged.
        /// </summary>
        public async Task<ServiceResult<bool>> DealerAvailable(int villageId)
        {
            ServiceResult<bool> objDealerAvailableResult;
            try
            {
                var additionalParam = string.Format("Order/IsDealerAvailable?villageId={0}", villageId);
                objDealerAvailableResult = await this.GetAsync<ServiceResult<bool>>(additionalParam);
            }
            catch (Exception ex)
            {
                objDealerAvailableResult = new ServiceResult<bool>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }

            return objDealerAvailableResult;
        }

        /// <summary>
        /// Sends the return requests as one serialized list in the POST body to
        /// "Order/ReturnOrder", and returns the server's result unchanged.
        /// </summary>
        public async Task<ServiceResult<bool>> ReturnOrder(List<ReturnOrderModel> returnorderModel)
        {
            ServiceResult<bool> objReturnResultntResult;
            try
            {

                var result = returnorderModel.Serialize();
                var additionalParam = string.Format("Order/ReturnOrder"); ;
                objReturnResultntResult = await this.PostAsync<ServiceResult<bool>>(additionalParam, result);
                if (objReturnResultntResult != null && objReturnResultntResult.Status == StatusType.Success)
                {
                    var resultResponse = objReturnResultntResult.Result;
                }
            }
            catch (Exception ex)
            {
                objReturnResultntResult = new ServiceResult<bool>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return objReturnResultntResult;
        }

        /// <summary>
        /// Fetches the details of one order converted through ToDBOrderInfo. The default
        /// OrderInfoId of 0 is still sent, as "/OrderInfo?OrderInfoId=0".
        /// </summary>
        public async Task<ServiceResult<List<OrderInfoModel>>> GetProductContentData(APIGetType aPIGetType, int OrderInfoId = 0)
        {
            ServiceResult<List<OrderInfoModel>> response = null;
            try
            {
                var additionalParam = string.Format("/OrderInfo?OrderInfoId={0}", OrderInfoId);

                var result = await this.GetAsync<OrderInfoResponce>(aPIGetType, additionalParam);
                if (result != null && result.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<OrderInfoModel>>
                    {
                        Status = StatusType.Success,
                        Result = result.Result.ToDBOrderInfo()
                    };
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<OrderInfoModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }

        /// <summary>
        /// Fetches return details for one order line, always offset 0 and limit 30. The payload
        /// type is OrderReturnInfoModel itself, so result.Result is returned without any ToDB
        /// conversion.
        /// </summary>
        public async Task<ServiceResult<List<OrderReturnInfoModel>>> GetOrderReturnInfo(APIGetType aPIGetType, int orderInfoId, int orderLineId)
        {
            ServiceResult<List<OrderReturnInfoModel>> response = null;
            try
            {
                int offset = 0, limit = 30;
                var additionalParam = string.Format("/OrderReturnInfo?offset={0}&limit={1}&OrderInfoId={2}&OrderLineId={3}", offset, limit, orderInfoId, orderLineId);

                var result = await this.GetAsync<OrderReturnInfoModel>(aPIGetType, additionalParam);
                if (result != null && result.Status == StatusType.Success)
                {
                    response = new ServiceResult<List<OrderReturnInfoModel>>
                    {
                        Status = StatusType.Success,
                        Result = result.Result
                    };
                }
            }
            catch (Exception ex)
            {
                response = new ServiceResult<List<OrderReturnInfoModel>>
                {
                    Status = StatusType.Failed,
                    ErrorMessage = ex?.Message
                };
            }
            return response;
        }


    }
}
