/*
 * Describes the signed-in user. Settings keeps it as JSON, and SQLite can store it as a table
 * keyed by UserId.
 */
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class User
    {
        [PrimaryKey]
        public string UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Mobile { get; set; }
        public string Address { get; set; }
        public string Zipcode { get; set; }
        public string Email { get; set; }
        public string ProfileImage { get; set; }
        public string UserRole { get; set; }
        public int CountryId { get; set; }
        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int TalukaId { get; set; }
        public int VillageId { get; set; }
        public int Language { get; set; }
        public double DepositAmount { get; set; }
        /// <summary>
        /// Json.NET reads and writes this as access_token, so the JSON kept in Settings uses that
        /// name too.
        /// </summary>
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        /// <summary>
        /// Ignore keeps the computed value out of the table; Trim drops the space when one part is
        /// missing, so FirstName "A" with a null LastName gives "A".
        /// </summary>
        [Ignore]
        public string Name => $"{FirstName} {LastName}".Trim();
        /// <summary>
        /// Empty ProfileImage gives null; otherwise the stored path is appended to BaseImageUrl.
        /// </summary>
        [Ignore]
        public string ProfileUrl => string.IsNullOrEmpty(ProfileImage) ? null : Helpers.Configuration.BaseImageUrl + ProfileImage;
    }
}
