/*
 * Shows market products from the local store, filtered by search text, taluka and category. The
 * constructor picks a default taluka when Settings.Latitude is zero. FilterData applies the
 * filters one after another over Items sorted newest first by MarketDate. LoadAsync fetches data
 * through the market product service and, on success, reloads Items from the local store. Callers
 * change FilterTalukaId or _FilterCategoryItems and then call FilterData again to refresh
 * FilterItems.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities;

namespace CalleRix.ViewModels
{
    public class MarketProductViewModel : BaseViewModel
    {
        /// <summary>
        /// Zero turns the taluka filter off in FilterData; any other value keeps only products with
        /// this TalukaId.
        /// </summary>
        public int FilterTalukaId { get; set; } = 0;
        private TalukaModel talukaItem;
        
        public System.Collections.Generic.List<MarketProduct> _FilterItems { get; set; }
        /// <summary>
        /// The CategoryId values of these products form the category filter; an empty list lets
        /// every category pass.
        /// </summary>
        public System.Collections.Generic.List<MarketProduct> _FilterCategoryItems { get; set; }
        public System.Collections.Generic.List<MarketProduct> _items { get; set; }
        public System.Collections.Generic.List<MarketProduct> Items
        {
            get
            {
                if (_items == null)
                    GetMarketData();
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public MarketProductViewModel()
        {
            try
            {
                FilterItems = new System.Collections.Generic.List<MarketProduct>();
                _FilterCategoryItems = new System.Collections.Generic.List<MarketProduct>();
                // FilterTalukaId is always 0 at this point, because its initializer runs before
                // the constructor body, so only the Latitude test decides here.
                if (FilterTalukaId == 0 && Settings.Latitude == 0)
                {
                    // A user TalukaId of zero falls back to the taluka whose localized name equals
                    // the fixed default name; otherwise the user's own taluka is looked up.
                    if (Settings.User.TalukaId == 0)
                    {
                        talukaItem = DataManager<TalukaModel>.Instance.GetAll().Where(x => x.Name.ToPreferredLanguage().Equals("Ahmedabad")).FirstOrDefault();
                    }
                    else
                    {
                        talukaItem = DataManager<TalukaModel>.Instance.GetAll().Where(x => x.TalukaId.Equals(Settings.User.TalukaId)).FirstOrDefault();
                    }

                    // If no taluka matches, FilterTalukaId stays 0 and FilterData shows products
                    // from every taluka.
                    if (talukaItem != null)
                    FilterTalukaId = talukaItem.TalukaId;
                }


            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
            
        }
        public System.Collections.Generic.List<MarketProduct> FilterItems { get; set; }

        public void FilterData(string searchText = "")
        {
            try
            {
                // Each call starts again from the full Items list, so filters never build up
                // across calls. Each later step narrows the result of the one before and keeps the
                // newest-first order.
                FilterItems = Items.OrderByDescending(x => x.MarketDate).ToList();
                if (!string.IsNullOrEmpty(searchText))
                {
                    FilterItems = FilterItems
                        .Where(x => x.Name.ToLower().Contains(searchText.ToLower())).OrderByDescending(x => x.MarketDate)
                        .ToList();
                }

                if (FilterTalukaId != 0)
                {
                    FilterItems = FilterItems
                        .Where(x => x.TalukaId.Equals(FilterTalukaId)).OrderByDescending(x => x.MarketDate)
                        .ToList();
                }

                // For example, with categories 2 and 5 in _FilterCategoryItems, a category 3
                // product is dropped and a category 5 product is kept.
                if (_FilterCategoryItems.Count > 0)
                {
                    FilterItems = FilterItems
                        .Where(p => _FilterCategoryItems.Any(p2 => p2.CategoryId == p.CategoryId)).OrderByDescending(x => x.MarketDate)
                        .ToList();
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        private void GetMarketData()
        {
           
            try
            {

                // If reading fails, _items keeps its previous value; if that was null, the next
                // read of Items tries again.
                _items = DataManager<MarketProduct>.Instance.GetAll().ToList();

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

      

        public async Task LoadAsync(APIGetType apiGetType, bool IsTaluka =false,int talukaId=0)
        {
            try
            {
                if (!ConnectivityHelper.IsNetworkAvailable(true))
                    return;
                var marketProductService = new MarketProductService();
                var result = await marketProductService.GetData(apiGetType, IsTaluka, talukaId);
                if (result != null)
                {
                    if (result.Status.Equals(StatusType.Success))
                    {
                        // The count of returned items is stored in LoadMorePreviousCnt. The
                        // displayed list is then re-read from the local store rather than taken
                        // from result.Result directly.
                        LoadMorePreviousCnt = result.Result.Count;
                        GetMarketData();
                    }
                    else
                    {
                        NotifierHelper.ShowAlert(result.ErrorMessage, LocalizationResources.Ok, "", null);
                    }
                    return;
                }
                NotifierHelper.ShowAlert(LocalizationResources.SomethingWentWrong, LocalizationResources.Ok, "", null);

            }
            catch (System.Exception ex)
            {
                LoadingIndicator.Dismiss();
                ex.LogException();
            }
        }
    }
}
