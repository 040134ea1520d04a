/*
 * Finds the stored market product whose MarketProductId equals RefId and caches it in _item the
 * first time Item is read. Later reads return the cached product even if RefId changes, until
 * _item is set back to null.
 */
using System.Linq;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities;

namespace CalleRix.ViewModels
{
    public class MarketProductDetailViewModel : BaseViewModel
    {
        public MarketProduct _item { get; set; }
        public MarketProduct Item
        {
            get
            {
                if (_item == null)
                {
                    GetMarketDetails();
                }

                return _item;
            }
            set
            {
                _item = value;
            }
        }
        
        public void GetMarketDetails()
        {
            _item =
                DataManager<MarketProduct>.Instance.GetAll().FirstOrDefault(x => x.MarketProductId == RefId);
            
        }

      
    }
}
