/*
 * Plain address data that keeps both display strings and numeric ids for country, state, district,
 * taluka and village, plus phone, street, zip code and a selection flag.
 */
namespace CalleRix.Models
{
    public class AddressModel
    {
        public int Id { get; set; }
        public string PhoneNo { get; set; }
        public string StreetAddress { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string District { get; set; }
        public string Taluka { get; set; }
        public string Village { get; set; }
        public string AddressLine2 { get; set; }
        public string Zipcode { get; set; }
        public string StateString { get; set; }
        /// <summary>
        /// These are int properties, so any id that is never assigned reads as 0.
        /// </summary>
        public int CountryID { get; set; }
        public int StateID { get; set; }
        public int DistrictID { get; set; }
        public int TalukaID { get; set; }
        public int VillageID { get; set; }
        public bool IsSelected { get; set; }
    }
}
