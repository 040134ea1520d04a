/*
 * Describes one dealer account for local SQLite storage, keyed by the string Id, with contact,
 * location, deposit and stock totals as plain columns. ImageUrl and LocaleVillageName are
 * [Ignore]d values that are recomputed on each read from ProfileImage and VillageName.
 */
using CalleRix.Helpers;
using SQLite;

namespace CalleRix.Models
{
    public class DealerModel
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string UserName { get; set; }
        public string RoleName { get; set; }
        public string RoleId { get; set; }
        public int VillageId { get; set; }
        public string Address { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string ProfileImage { get; set; }
        /// <summary>
        /// Concatenates the base URL and ProfileImage with no separator; a null ProfileImage yields
        /// the base URL alone.
        /// </summary>
        [Ignore]
        public string ImageUrl => $"{Configuration.BaseImageUrl}{ProfileImage}";
        public string VillageName { get; set; }
        [Ignore]
        public string LocaleVillageName => VillageName.ToPreferredLanguage();
        public int TotalRows { get; set; }
        public double DepositAmount { get; set; }
        public string ZipCode { get; set; }
        public double DealerTotalStockAmmount { get; set; }
    }
}
