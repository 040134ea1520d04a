/*
 * Three display strings for a banner: image, title and time.
 */
namespace CalleRix.Models
{
    public class BannerImages
    {
        public string BannersImage { get; set; }
        public string BannerTitle { get; set; }
        public string BannerTime { get; set; }
    }
}
