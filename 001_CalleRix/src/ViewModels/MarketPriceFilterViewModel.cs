/*
 * Builds a list with one representative market product per category from the locally stored
 * products. The list is loaded the first time Items is read.
 */
using System.Linq;
using CalleRix.Helpers;
using CalleRix.Models;

namespace CalleRix.ViewModels
{
    public class MarketPriceFilterViewModel : BaseViewModel
    {
      

        public System.Collections.Generic.List<MarketProduct> _items { get; set; }
        public System.Collections.Generic.List<MarketProduct> Items
        {
            get
            {
                if (_items == null)
                    GetMarketPriceFilterCategory();
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public void GetMarketPriceFilterCategory()
        {
           
            try
            {

                // GroupBy keeps the first product seen for each CategoryId. On failure _items
                // stays null, so the next read of Items tries again.
                _items = DataManager<MarketProduct>.Instance.GetAll().GroupBy(x => x.CategoryId,
                        (key, group) => group.First())
                    .ToList();

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

     
    }
}
