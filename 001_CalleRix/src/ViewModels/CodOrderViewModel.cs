/*
 * Exposes dealer cash-on-delivery orders from the local DataManager store, newest order date
 * first, and refreshes them through OrderService. Reading Items re-queries the store each time.
 * LoadAPIAsync records the fetched page size in LoadMorePreviousCnt, then rebuilds the list from
 * the store rather than from the response.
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
    public class CodOrderViewModel:BaseViewModel
    {
        public List<DealerCodOrderList> _items { get; set; }
        public List<DealerCodOrderList> Items
        {
            get
            {
                // Each read re-runs the query, so a list assigned through the setter is replaced
                // on the next get.
                GetOrderStatus();
                return _items;
            }
            set { _items = value; }
        }

        public void GetOrderStatus()
        {
            try
            {
                _items = DataManager<DealerCodOrderList>.Instance.GetAll().OrderByDescending(x=> x.OrderDate).ToList();
            }
            catch (Exception ex)
            {
                // On failure _items keeps its previous value, which is null if no query has
                // succeeded yet.
                ex.LogException();
            }
        }

        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(showMessage: true))
                    return;

                var orderService = new OrderService();

                var data = await orderService.GetDealerCodOrderListData(apiGetType);
                if (data != null)
                {
                    if (data.Status.Equals(StatusType.Success))
                    {
                        // This is the count of this response's results, not of the whole stored
                        // list.
                        LoadMorePreviousCnt = data.Result.Count;
                        GetOrderStatus();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(data.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }
    }
}
