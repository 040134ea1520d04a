
/*
 * Describes one media item by its id, its thumbnail and media URLs, its media type and a default
 * flag.
 */
namespace CalleRix.Models
{
    using CalleRix.Helpers;

    public class UserMediaModel
    {
        private string _mediaUrl;
        public long Id { get; set; }
        private string _thumbnailUrl { get; set; }

        public string ThumbnailUrl { get; set; }

        public MediaType MediaType { get; set; }

        public bool IsDefault { get; set; }

        public string MediaUrl { get; set; }
    }
}
