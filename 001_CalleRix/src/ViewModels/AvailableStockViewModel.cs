/*
 * Loads dealer product stock and composite product stock possibilities from the local DataManager
 * store, and refreshes them from DealerService when the network is up. Items reloads from the
 * store on every read, while ComposityItems loads once and is then cached until
 * GetCompositeProductStockPossibilityData runs again. FilterData builds FilterItems from Items by
 * product name. The two Load methods fetch through the service and, on success, re-read the store
 * rather than using the response, leaving FilterItems as it was until FilterData is called again.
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
    public class AvailableStockViewModel : BaseViewModel
    {
        public List<DealerProductModel> _items { get; set; }
        public List<DealerProductModel> Items
        {
            get
            {
                GetAvailableStockData();
                return _items;
            }
            set
            {
                _items = value;
            }
        }
        public List<CompositeProductStockPossibilityModel> _composityItems { get; set; }
        public List<CompositeProductStockPossibilityModel> ComposityItems
        {
            get
            {
                // Only a null backing list triggers a load, so an empty list from an earlier load
                // stays cached; a failed load leaves it null, and the next read tries again.
                if (_composityItems == null)
                {
                    GetCompositeProductStockPossibilityData();
                }
                return _composityItems;
            }
            set
            {
                _composityItems = value;
            }
        }
        public List<DealerProductModel> FilterItems { get; set; }
        /// <summary>
        /// Starts FilterItems as an empty list, so it is not null before the first FilterData call.
        /// </summary>
        public AvailableStockViewModel()
        {
            FilterItems = new List<DealerProductModel>();
        }

        public void FilterData(string searchText = "")
        {
            try
            {
                // Reading Items reloads the store, and with an empty search FilterItems is that
                // loaded list itself. A null ProductName throws inside the predicate, which the
                // catch logs, leaving FilterItems as the unfiltered list.
                FilterItems = Items;
                if (!searchText.IsEmpty())
                {
                    FilterItems = FilterItems
                        .Where(x => (x.ProductName).ToLower().Contains(searchText.ToLower()))
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetAvailableStockData()
        {
            try
            {
                _items = DataManager<DealerProductModel>.Instance.GetAll().ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetCompositeProductStockPossibilityData()
        {
            try
            {
                _composityItems = DataManager<CompositeProductStockPossibilityModel>.Instance.GetAll().ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task LoadAPIAsync(APIGetType getType)
        {
            try
            {
                // Offline calls return quietly, with no alert and no reload.
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }

                var dealerService = new DealerService();
                var result = await dealerService.GetDealerProduct(getType);
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // Success re-reads the store; a failed status shows the service's error
                        // message, and a null result shows a generic one.
                        GetAvailableStockData();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                    }
                }
                else
                {
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
                }
            }
            catch (Exception ex)
            {
                // Only the catch dismisses LoadingIndicator; the other paths in this method never
                // show or hide it.
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }

        public async Task LoadCompositeAPIAsync(APIGetType getType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                {
                    return;
                }

                var dealerService = new DealerService();
                var result = await dealerService.GetCompositeProductStockPossibility(getType);
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        GetCompositeProductStockPossibilityData();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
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
