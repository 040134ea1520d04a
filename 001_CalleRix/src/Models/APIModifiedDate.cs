/*
 * SQLite row keyed by API name, holding one modified-since string for each API.
 */
using SQLite;

namespace CalleRix.Models
{
    public class APIModifiedDate
    {
        [PrimaryKey]
        public string APIName { get; set; }

        public string ModifiedSince { get; set; }
    }
}
