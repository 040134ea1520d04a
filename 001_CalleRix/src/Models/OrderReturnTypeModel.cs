/*
 * Holds one return type as a SQLite row keyed by Id; the localized name is computed on each read
 * and not stored, and the selection flag stays out of JSON.
 */
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class OrderReturnTypeModel
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string  ReturnType { get; set; }
        [Ignore]
        public string  LocaleReturnType
        {
            get {
                return ReturnType.ToPreferredLanguage();
            }
        }
        public int TotalRows { get; set; }

        [JsonIgnore]
        public bool IsSelected { get; set; }

    }
}
