/*
 * Holds the product catalogue and narrows it into a filtered, price-sorted list. Product data
 * always comes from the local DataManager store, never directly from the service response.
 * LoadAPIAsync asks ProductService to fetch data and then reloads the composite products from that
 * store. FilterData then reads Items, which reloads the store again, and applies the search text,
 * category and price filters in turn, writing the result to FilterItems. It also marks the product
 * whose Id equals SelectProductId as selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;

namespace CalleRix.ViewModels
{
    public class ProductViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing list for Items, overwritten by every GetProductData call.
        /// </summary>
        public List<ProductModel> _items { get; set; }
        public int SelectProductId { get; set; }
        public List<ProductModel> Items
        {
            // Every read reloads from the local store, so callers always see current data but pay
            // for a query on each access.
            get
            {
                GetProductData();
                return _items;
            }
            set
            {
                _items = value;
            }
        }
        public List<ProductModel> FilterItems { get; set; }
        public List<ProductModel> CategoryFilterItems { get; set; }
        public double MinPrice { get; set; }
        public double MaxPrice { get; set; }

        public ProductViewModel()
        {
            FilterItems = new List<ProductModel>();
            CategoryFilterItems = new List<ProductModel>();
        }

        /// <summary>
        /// Each stage re-filters the previous result and re-sorts ascending by ActualPrice. Any
        /// failure is logged and leaves FilterItems as it was when the failing stage began.
        /// </summary>
        public void FilterData(string searchText = "")
        {
            try
            {
                FilterItems = Items.OrderBy(x => x.ActualPrice).ToList();
                if (!searchText.IsEmpty())
                {
                    FilterItems = FilterItems.Where(x => x.Name.ToLower().Contains(searchText.ToLower())).OrderBy(x => x.ActualPrice).ToList();
                }
                // An empty CategoryFilterItems means no category filter; otherwise a product
                // passes when its CategoryId matches any entry's.
                if (CategoryFilterItems.Count > 0)
                {
                    FilterItems = FilterItems
                        .Where(p => CategoryFilterItems.Any(p2 => p2.CategoryId == p.CategoryId)).OrderBy(x => x.ActualPrice)
                        .ToList();
                }
                // A MaxPrice of zero disables the price range. With MinPrice 100 and MaxPrice 500,
                // an item with Price 500 is kept and one with Price 501 is dropped. Price, not
                // ActualPrice, is what gets compared.
                if (MaxPrice != 0)
                {
                    FilterItems = FilterItems.Where(x => Convert.ToDouble(x.Price) >= MinPrice && Convert.ToDouble(x.Price) <= MaxPrice).OrderBy(x => x.ActualPrice).ToList();
                }
                if (SelectProductId != 0)
                {
                    int index = FilterItems.FindIndex(x => x.Id == SelectProductId);
                    if (index != -1)
                    {
                        // The predicate assigns false to every item's IsSelected; the list FindAll
                        // returns is discarded, so only the side effect matters.
                        FilterItems.FindAll(x => x.IsSelected = false);
                        FilterItems[index].IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetProductData()
        {
            try
            {
                // Keeps only products whose IsComposite flag is set.
                _items = DataManager<ProductModel>.Instance.GetAll().Where(x => x.IsComposite).OrderByDescending(x => x.IsComposite).ToList();
            }
            catch(Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Without a network the call returns silently. On success it stores the result count in
        /// LoadMorePreviousCnt and then refreshes _items from the local store.
        /// </summary>
        public async Task LoadAPIAsync(APIGetType getType)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable()) return;
                var service = new Services.ProductService();
                var response = await service.GetData(getType);
                if (response != null)
                {
                    if (response.Status.Equals(StatusType.Success))
                    {
                        LoadMorePreviousCnt = response.Result.Count;
                        GetProductData();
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
            catch (Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }
    }
}
