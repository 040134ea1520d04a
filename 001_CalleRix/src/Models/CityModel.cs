/*
 * Stores a city as a SQLite row keyed by CityId. It also keeps copies of its state's and country's
 * ids and names, so a city can be shown without looking them up. IsSelected is held in memory
 * only.
 */
using SQLite;
using CalleRix.Helpers;
namespace CalleRix.Models
{
    public class CityModel
    {
        [PrimaryKey]
        public int CityId { get; set; }
        public int StateId { get; set; }
        /// <summary>
        /// StateName and CountryName are copies held on the row. Changing a state's own name does
        /// not update this text.
        /// </summary>
        public string StateName { get; set; }
        [Ignore]
        public string LocaleStateName
        {
            get
            {
                return StateName.ToPreferredLanguage();
            }
        }
        public int CountryId { get; set; }
        public string CountryName { get; set; }
        [Ignore]
        public string LocaleCountryName
        {
            get
            {
                return CountryName.ToPreferredLanguage();
            }
        }
        public string Name { get; set; }
        [Ignore]
        public string LocaleName
        {
            get
            {
                return Name.ToPreferredLanguage();
            }
        }
        public int TotalRows { get; set; }
        /// <summary>
        /// [Ignore] keeps this flag out of the table, so a city read from SQLite always starts with
        /// IsSelected false. Newtonsoft still writes it to JSON.
        /// </summary>
        [Ignore]
        public bool IsSelected { get; set; }
    }
}
