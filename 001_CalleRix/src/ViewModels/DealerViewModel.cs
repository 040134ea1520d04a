/*
 * Backs the dealer list screen. Items reads every dealer from the shared DataManager store on
 * first access and keeps that list until GetDealerData runs again or the setter replaces it.
 * LoadAPIAsync fetches dealers through DealerService for the given APIGetType, records the
 * response size in LoadMorePreviousCnt and reloads the list from the store. StockRequest submits a
 * stock update behind a loading indicator and reports success through its callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;
using CalleRix.LocalizeStrings;
using CalleRix.Services;

namespace CalleRix.ViewModels
{
    public class DealerViewModel : BaseViewModel
    {
        public List<DealerModel> _items { get; set; }

        public List<DealerModel> Items
        {
            get
            {
                if (_items == null)
                {
                    GetDealerData();
                }
                return _items;
            }
            set { _items = value; }
        }

        /// <summary>
        /// Get Dealer data
        /// </summary>
        public void GetDealerData()
        {
            // Exceptions from the store are not caught here. Through LoadAPIAsync they reach its
            // catch block and are logged; through Items they reach the caller.
            _items = DataManager<DealerModel>.Instance.GetAll().ToList();
        }

        /// <summary>
        ///  Load Content from API
        /// </summary>
        public async Task LoadAPIAsync(APIGetType apiGetType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                DealerService svc = new DealerService();
                var dealerServiceResult =
                    await svc.GetData(aPIGetType: apiGetType);

                if (dealerServiceResult != null)
                {
                    if (dealerServiceResult.Status.Equals(StatusType.Success))
                    {
                        // Stores the size of this response alone, not the total now in the store;
                        // for example, 20 when a page of 20 dealers arrives.
                        LoadMorePreviousCnt = dealerServiceResult.Result.Count;
                        GetDealerData();
                    }
                    else
                        NotifierHelper.ShowAlert(dealerServiceResult.ErrorMessage);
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
        }

        /// <summary>
        /// callback is invoked only with true, on success. When offline, on an error status, on a
        /// null result or on an exception it is not called, so a caller cannot wait on it to learn
        /// of a failure.
        /// </summary>
        public async Task StockRequest(int dealerStockImportId, int stockAdded, int productId, string status, string comment, Action<bool> callback)
        {
            try
            {

                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                DealerService svc = new DealerService();
                LoadingIndicator.Show();
                var dealerServiceResult =
                  await svc.DealerStock(dealerStockImportId, stockAdded, productId, status, comment);
                LoadingIndicator.Dismiss();

                if (dealerServiceResult != null)
                {
                    if (dealerServiceResult.Status.Equals(StatusType.Success))
                    {
                        callback(true);
                    }
                    else
                        NotifierHelper.ShowAlert(dealerServiceResult.ErrorMessage);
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
        }
    }
}
