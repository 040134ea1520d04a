/*
 * Lists imported products from the local ImportListModel store and narrows them by text and
 * status. Items reloads the store on every read. FilterData starts from that fresh list, keeps
 * products whose name contains the search text, then keeps those whose Status matches any entry in
 * CategoryFilterItems. LoadAPIAsync fetches import products from DealerService and reloads the
 * store on success.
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
    public class ImportListViewModel : BaseViewModel
    {
        public List<ImportListModel> _items { get; set; }

        public List<ImportListModel> Items
        {
            get
            {
                GetImportListData();
                return _items;
            }

            set
            {
                _items = value;
            }
        }

        public List<ImportListModel> FilterItems { get; set; }

        /// <summary>
        /// An empty list turns status filtering off in FilterData.
        /// </summary>
        public List<ImportListModel> CategoryFilterItems { get; set; }

        public ImportListViewModel()
        {
            FilterItems = new List<ImportListModel>();
            CategoryFilterItems = new List<ImportListModel>();
        }

        public void FilterData(string searchText = "")
        {
            try
            {
                // Each call restarts from the full stored list, so filters never stack across
                // calls.
                FilterItems = Items;
                if (!searchText.IsEmpty())
                {
                    // A case-insensitive substring match, made by lower-casing both sides; e.g.
                    // "rice" matches "Basmati Rice".
                    FilterItems = FilterItems.Where(x => x.ProductName.ToLower().Contains(searchText.ToLower())).ToList();
                }
               
                if (CategoryFilterItems.Count>0)
                {
                    // Keeps an item when any selected filter has the same Status; e.g. filters
                    // "Dispatch" and "Reject" keep items with either status and drop "Request
                    // Initiated".
                    FilterItems = FilterItems.Where(p => CategoryFilterItems.Any(p2 => p2.Status == p.Status)).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetImportListData()
        {
            // No try/catch here; when reached from FilterData through Items, a store error is
            // caught and logged there.
            _items = DataManager<ImportListModel>.Instance.GetAll().ToList();
        }

        public async Task LoadAPIAsync(APIGetType getType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable())
                    return;

                DealerService service = new DealerService();
                var result = await service.GetImportListProduct(getType);

                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        GetImportListData();                        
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
