/*
 * Stores one district as a SQLite row keyed by DistrictId. It links to its state through StateId
 * and keeps a copy of the state's name.
 */
using SQLite;
using CalleRix.Helpers;
namespace CalleRix.Models
{
    public class DistrictModel
    {
        [PrimaryKey]
        public int DistrictId { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
        [Ignore]
        public string LocaleStateName
        {
            get
            {
                return StateName.ToPreferredLanguage();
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
        /// <summary>
        /// Latitude and longitude are kept as text. Any distance or map use must parse them to
        /// numbers first.
        /// </summary>
        public string Lat { get; set; }
        public string Long { get; set; }
        public int TotalRows { get; set; }
        /// <summary>
        /// In-memory selection flag. It is not stored in SQLite, but it is still serialized to
        /// JSON.
        /// </summary>
        [Ignore]
        public bool IsSelected { get; set; }
    }
}
