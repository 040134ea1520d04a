/*
 * Lists dealer products for an export stock screen, loaded from the local DealerProductModel
 * store. Items reloads the store on every read, and FilterData copies that fresh list into
 * FilterItems for binding. LoadAPIAsync fetches products from DealerService for the given
 * APIGetType and reloads the local list only when the call reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities.Extensions;

namespace CalleRix.ViewModels
{
    public class ExportStockViewModel : BaseViewModel
    {
        public List<DealerProductModel> _items { get; set; }

        public List<DealerProductModel> Items
        {
            get
            {
                GetExportStockData();
                return _items;
            }

            set
            {
                _items = value;
            }
        }

        /// <summary>
        /// Set to an empty list in the constructor so a bound view has a list before FilterData
        /// first runs.
        /// </summary>
        public List<DealerProductModel> FilterItems { get; set; }

        public ExportStockViewModel()
        {
            FilterItems = new List<DealerProductModel>();
        }

        public void FilterData(string searchText = "")
        {
            try
            {
                // Reading Items triggers a store reload, so FilterItems and _items end up
                // referencing the same freshly loaded list instance.
                FilterItems = Items;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetExportStockData()
        {
            // This loader has no try/catch of its own, so a store failure propagates to the
            // caller; when reached through FilterData it is caught and logged there.
            _items = DataManager<DealerProductModel>.Instance.GetAll().ToList();
        }

        public async Task LoadAPIAsync(APIGetType getType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                DealerService service = new DealerService();
                var result = await service.GetDealerProduct(getType);

                if (result != null)
                {
                    // A failed status shows the server's ErrorMessage, while a null result shows
                    // the generic localized message instead.
                    if (result.Status.Equals(StatusType.Success))
                    {
                        GetExportStockData();
                    }
                    else
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok);
                }
                else
                    NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok);
            }
            catch (Exception e)
            {
                LoadingIndicator.Dismiss();
                e.LogException();
            }
        }

    }
}
