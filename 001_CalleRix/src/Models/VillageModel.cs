/*
 * Stores one village as a SQLite row keyed by VillageId. It holds both TalukaId and DistrictId,
 * with copied names for each, so a village can be filtered by district without going through its
 * taluka. Coordinates are text, and IsSelected lives only in memory.
 */
using SQLite;
using CalleRix.Helpers;
namespace CalleRix.Models
{
    public class VillageModel
    {
        [PrimaryKey]
        public int VillageId { get; set; }
        
        public int TalukaId { get; set; }
        public string TalukaName { get; set; }
        [Ignore]
        public string LocaleTalukaName
        {
            get
            {
                return TalukaName.ToPreferredLanguage();
            }
        }
        
        /// <summary>
        /// The district is kept beside the taluka. Nothing here checks that the two agree, so they
        /// must be set together.
        /// </summary>
        public int DistrictId { get; set; }
        public string DistrictName { get; set; }
        [Ignore]
        public string LocaleDistrictName
        {
            get
            {
                return DistrictName.ToPreferredLanguage();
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
        public string Lat { get; set; }
        public string Long { get; set; }
        public int TotalRows { get; set; }
        /// <summary>
        /// Not a column. It resets to false whenever villages are read back from SQLite.
        /// </summary>
        [Ignore]
        public bool IsSelected { get; set; }
    }
}
