/*
 * Carries the sign-up form to the server: names, phone, the password typed twice, and numeric
 * village and language ids.
 */
namespace CalleRix.Models
{
    public class RegisterRequestModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public int VillageId { get; set; }
        public int Language { get; set; }
        public string ChainCode { get; set; }
    }
}
