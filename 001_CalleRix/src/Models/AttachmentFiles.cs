/*
 * Describes one attached file by reference and user ids, name, relative URL, size and a supporting
 * flag.
 */
using Newtonsoft.Json;
using CalleRix.Helpers;
using CalleRix.Models;

namespace CalleRix.Models
{
    public class AttachmentFiles
    {
        public int RefId { get; set; }
        public int UserId { get; set; }
        public string Name { get; set; }
        public string FileUrl { get; set; }
        public int size { get; set; }
        public bool IsSupporting { get; set; }

        /// <summary>
        /// Excluded from JSON and built on each read as Configuration.BaseImageUrl followed by
        /// FileUrl.
        /// </summary>
        [JsonIgnore]
        public string ImageUrl { get { return Configuration.BaseImageUrl + FileUrl; } }
    }
}
