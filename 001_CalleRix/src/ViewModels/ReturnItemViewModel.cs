/*
 * Supplies the return records of one order. Items re-reads the local DataManager store on every
 * access and keeps only the entries whose OrderInfoId equals the inherited RefId. LoadAPIAsync
 * asks the order service for return info by order and line id, then on success rebuilds the list
 * through the same store query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Services;
using CalleRix.Utilities.Extensions;
using CalleRix.Models;
using CalleRix.LocalizeStrings;
using CalleRix.Helpers;

namespace CalleRix.ViewModels
{

    public class ReturnItemViewModel : BaseViewModel
    {

        #region Properties
        #region Return Item
        public List<OrderReturnInfoModel> _items { get; set; }
        public List<OrderReturnInfoModel> Items
        {
            get
            {
                // There is no cache check, so each read runs the query again and reflects the
                // current RefId and store contents.
                GetReturnItem();
                return _items;
            }
            set
            {
                _items = value;
            }
        }
        #endregion
        #endregion
        #region Methods
        public void GetReturnItem()
        {
            try
            {
                // Filters by RefId rather than by an argument; on an exception _items keeps its
                // previous value.
                _items = DataManager<Models.OrderReturnInfoModel>.Instance.GetAll().Where(x=>x.OrderInfoId==RefId).ToList();
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        #endregion

        #region ApiMethods
        #region LoadAPIAsync
        public async Task LoadAPIAsync(int orderInfoId,int orderLineId)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                {
                    return;
                }

                var orderService = new OrderService();
                // The results are read back through GetReturnItem, filtered by RefId rather than
                // by orderInfoId.
                var response = await orderService.GetOrderReturnInfo(APIGetType.FirstTime,orderInfoId,orderLineId);

                if (response != null)
                {

                    if (response.Status.Equals(StatusType.Success))
                    {
                        GetReturnItem();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(response.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception exception)
            {
                LoadingIndicator.Dismiss();
                exception.LogException();
            }

        }
        #endregion
        #endregion
    }
}
