/*
 * Provides country and state lists for an address form, read from the local DataManager store and
 * narrowed by a search text. Every read of CountryItems or StateItems reloads from the store, so
 * the Filter methods work on fresh data. States are limited to SelectCountryId, so that id must be
 * set before StateItems is read or FilterStateData is called. The Filter methods also mark the
 * item matching the selected id through its IsSelected flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleRix.Helpers;
using CalleRix.Models;

namespace CalleRix.ViewModels
{
    public class AddressViewModel : BaseViewModel
    {
        public List<CountryModel> _countryitems { get; set; }
        /// <summary>
        /// Zero means no country is selected, and the Filter methods then leave IsSelected flags
        /// unchanged.
        /// </summary>
        public int SelectCountryId { get; set; } = 0;

        public List<CountryModel> CountryItems
        {
            // Reloads all countries on every read, so two reads in one method hit the store twice.
            get
            {
                GetCountry();
                return _countryitems;
            }
            set
            {
                _countryitems = value;
            }
        }

        public List<CountryModel> CountryFiltertems;

        public List<StateModel> _stateitems { get; set; }
        public int SelectStateId { get; set; } = 0;
        public List<StateModel> StateItems
        {
            get
            {
                GetState();
                return _stateitems;
            }
            set
            {
                _stateitems = value;
            }
        }

        public List<StateModel> StateFiltertems;

        public void FilterCountryData(string searchText = "")
        {
            try
            {
                if (!searchText.IsEmpty())
                {
                    // Case-insensitive substring match through ToLower; for example, "ind" keeps
                    // "India". With an empty search, the else branch assigns the loaded list
                    // itself rather than a copy, so the flag changes below also land on
                    // _countryitems.
                    CountryFiltertems = CountryItems
                        .Where(x => (x.Name).ToLower().Contains(searchText.ToLower()))
                        .ToList();
                }
                else
                {
                    CountryFiltertems = CountryItems;
                }

                if (SelectCountryId != 0)
                {
                    int index = CountryFiltertems.FindIndex(x => x.CountryId == SelectCountryId);
                    if (index != -1)
                    {
                        // The lambda assigns rather than compares. It clears IsSelected on every
                        // filtered item and, because it yields false, returns an empty list that
                        // is discarded. If the selected id is not in the filtered list, no flags
                        // change at all.
                        CountryFiltertems.FindAll(x => x.IsSelected = false);
                        CountryFiltertems[index].IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void FilterStateData(string searchText = "")
        {
            try
            {
                if (!searchText.IsEmpty())
                {
                    StateFiltertems = StateItems
                        .Where(x => (x.Name).ToLower().Contains(searchText.ToLower()))
                        .ToList();
                }
                else
                {
                    StateFiltertems = StateItems;
                }

                if (SelectStateId != 0)
                {
                    int index = StateFiltertems.FindIndex(x => x.StateId == SelectStateId);
                    if (index != -1)
                    {
                        StateFiltertems.FindAll(x => x.IsSelected = false);
                        StateFiltertems[index].IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void GetCountry()
        {
            try
            {
                //Get all countries from DB
                _countryitems = DataManager<CountryModel>.Instance.GetAll().ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Keeps only states whose CountryId equals SelectCountryId; with the default 0, these are
        /// the states stored under country id 0, if there are any.
        /// </summary>
        public void GetState()
        {
            try
            {
                //Get all states for selected country from DB
                _stateitems = DataManager<StateModel>.Instance.GetAll()
                    .Where(x => x.CountryId.Equals(SelectCountryId)).ToList();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
