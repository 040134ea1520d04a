/*
 * Supplies a city picker with a name-sorted city list, limited to one state when SelectStateId is
 * non-zero, and a search-filtered view of it that marks the chosen city. CityItems loads once via
 * GetCity and then keeps its list. SelectStateId must therefore be set before the first read, or
 * GetCity must be called again after it changes. FilterCityData reads CityItems and writes
 * CityFiltertems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalleRix.Helpers;
using CalleRix.Models;

namespace CalleRix.ViewModels
{
    /// <summary>
    /// Event city view model.
    /// </summary>
    public class EventCityViewModel : BaseViewModel
    {
        public int SelectStateId { get; set; }

        public List<CityModel> _cityitems { get; set; }

        public int SelectCityId { get; set; }
        public List<CityModel> CityItems
        {
            get
            {
                if (_cityitems == null)
                {
                    GetCity();
                }
                return _cityitems;
            }
            set { _cityitems = value; }
        }

        public List<CityModel> CityFiltertems;

        /// <summary>
        /// Filters the city data.
        /// </summary>
        /// <param name="searchText">Search text.</param>
        public void FilterCityData(string searchText = "")
        {
            try
            {
                // With no search text, CityFiltertems is the same list object as CityItems, not a
                // copy.
                if (!searchText.IsEmpty())
                {
                    // Matching is a case-insensitive substring test: searching "ton" keeps a city
                    // named "Easton".
                    CityFiltertems = CityItems.Where(x =>
                          x.Name.ToLower().Contains(searchText.ToLower())).ToList();
                }
                else
                {
                    CityFiltertems = CityItems;
                }

                if (SelectCityId != 0)
                {
                    var index = CityFiltertems.FindIndex(x => x.CityId == SelectCityId);
                    if (index != -1)
                    {
                        // FindAll runs here only for its predicate's side effect, which sets
                        // IsSelected to false on every item, so only the matched city ends up
                        // selected. If SelectCityId is 0 or is not in the filtered list, the
                        // existing flags are left unchanged.
                        CityFiltertems.FindAll(x => x.IsSelected = false);
                        CityFiltertems[index].IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Gets the city.
        /// </summary>
        public void GetCity()
        {
            try
            {
                if (SelectStateId != 0)
                {
                    _cityitems = DataManager<CityModel>.Instance.GetAll().OrderBy(x => x.Name).Where(x => x.StateId.Equals(SelectStateId)).ToList();
                }
                else
                {
                    _cityitems = DataManager<CityModel>.Instance.GetAll().OrderBy(x => x.Name).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public async Task LoadAPIAsync()
        {

        }
    }
}
