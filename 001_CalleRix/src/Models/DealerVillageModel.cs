/*
 * Holds one village assigned to a user, with its taluka and full name, for SQLite and JSON use. No
 * key is declared.
 */
using CalleRix.Helpers;
using SQLite;

namespace CalleRix.Models
{
    public class DealerVillageModel
    {
        public int DealerVillageId { get; set; }
        public string UserId { get; set; }
        public int VillageId { get; set; }
        public string VillageName { get; set; }
        /// <summary>
        /// Like the other Locale* properties here, it is [Ignore]d and recomputed from the raw name
        /// on each read.
        /// </summary>
        [Ignore]
        public string LocaleVillageName => VillageName.ToPreferredLanguage();
        public int TalukaId { get; set; }
        public string TalukaName { get; set; }
        [Ignore]
        public string LocaleTalukaName => TalukaName.ToPreferredLanguage();
        public string FullName { get; set; }
        [Ignore]
        public string LocaleFullName => FullName.ToPreferredLanguage();

        public int TotalRows { get; set; }
    }
}
