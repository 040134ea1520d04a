/*
 * Carries profile edits to the server: names, address and contact text, an image reference, the
 * numeric ids of each place level from country down to village, and a language id.
 */
namespace CalleRix.Models.RequestModel
{
    public class ProfileRequestModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address { get; set; }
        public string ZipCode { get; set; }
        public string Email { get; set; }
        public string ProfileImage { get; set; }
        public int CountryId { get; set; }
        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int TalukaId { get; set; }
        public int VillageId { get; set; }
        public int Language { get; set; }
    }
}
