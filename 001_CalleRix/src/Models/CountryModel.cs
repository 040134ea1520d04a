/*
 * Stores one country as a SQLite row keyed by CountryId. It has a localized name and an unstored
 * IsSelected flag.
 */
using SQLite;
using CalleRix.Helpers;
namespace CalleRix.Models
{
    public class CountryModel
    {
        [PrimaryKey]
        public int CountryId { get; set; }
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
        /// Never stored, so it reads false after every load from SQLite.
        /// </summary>
        [Ignore]
        public bool IsSelected { get; set; }
    }
}
