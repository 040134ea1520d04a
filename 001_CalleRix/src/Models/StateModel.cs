/*
 * Stores one state as a SQLite row keyed by StateId. It points to its country by CountryId and
 * holds a copy of CountryName, with localized getters for both names.
 */
using SQLite;
using CalleRix.Helpers;
namespace CalleRix.Models
{
    public class StateModel
    {
        [PrimaryKey]
        public int StateId { get; set; }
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
        /// [Ignore] keeps this out of the table, so it is false on every row loaded from SQLite.
        /// </summary>
        [Ignore]
        public bool IsSelected { get; set; }
    }
}
