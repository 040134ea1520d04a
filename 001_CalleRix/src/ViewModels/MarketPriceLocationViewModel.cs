/*
 * Loads stored cities sorted by name the first time LocationItems is read, and builds a
 * search-filtered list in LocationFiltertems. In that list, the city matching SelectLocationId is
 * marked as selected. FilterLocationData reads LocationItems, so it triggers the load when needed.
 */
using System.Linq;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using CalleRix.Services;
using CalleRix.Utilities;

namespace CalleRix.ViewModels
{
    public class MarketPriceLocationViewModel : BaseViewModel
    {
       
        /// <summary>
        /// Zero means no city is chosen, and FilterLocationData then leaves all selection flags
        /// untouched.
        /// </summary>
        public int SelectLocationId { get; set; } = 0;
        public System.Collections.Generic.List<CityModel> _locationItems { get; set; }
        public System.Collections.Generic.List<CityModel> LocationFiltertems;
        public System.Collections.Generic.List<CityModel> LocationItems
        {
            get
            {
                if (_locationItems == null)
                    GetLocation();
                return _locationItems;
            }
            set
            {
                _locationItems = value;
            }
        }

        public void FilterLocationData(string searchText = "")
        {
            try
            {
                if (!searchText.IsEmpty())
                {
                    // The match is a case-insensitive substring match, so "PUR" matches a name
                    // such as "Nagpur".
                    LocationFiltertems = LocationItems.Where(x => x.Name.ToLower().Contains(searchText.ToLower())).ToList();
                }
                else
                {
                    // With no search text, the filtered list is the same list instance as
                    // LocationItems, not a copy, so flag changes below apply to the cached list.
                    LocationFiltertems = LocationItems;
                }

                if (SelectLocationId != 0)
                {
                    // A selection is applied only if the chosen city is in the filtered list;
                    // otherwise the existing flags stay as they are.
                    var index = LocationFiltertems.FindIndex(x => x.CityId == SelectLocationId);
                    if (index != -1)
                    {
                        // The predicate assigns false to IsSelected on every item, which clears
                        // earlier selections before the chosen one is set; the list that FindAll
                        // returns is discarded.
                        LocationFiltertems.FindAll(x => x.IsSelected = false);
                        LocationFiltertems[index].IsSelected = true;
                    }
                }

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetLocation()
        {
            
            try
            {

                _locationItems = DataManager<CityModel>.Instance.GetAll().OrderBy(x=>x.Name).ToList();

            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
