/*
 * SQLite row for an advertisement banner, keyed by AdvertisementId, with two computed properties
 * that Ignore keeps out of the table.
 */
using CalleRix.Helpers;
using SQLite;
using System;

namespace CalleRix.Models
{
    public class AdvertisementModel
    {
        [PrimaryKey]
        public int AdvertisementId { get; set; }
        public string BannerImageUrl { get; set; }
        public int CompositeProductId { get; set; }
        public string CompositeProductName { get; set; }
        /// <summary>
        /// Computed on each read by passing CompositeProductName through ToPreferredLanguage.
        /// </summary>
        [Ignore]
        public string LocaleCompositeProductName { get { return CompositeProductName.ToPreferredLanguage(); } }
        public int Index { get; set; }
        public string ShortDescription { get; set; }
        public DateTime ExpiryDate { get; set; }
        public int TotalRows { get; set; }
        /// <summary>
        /// Concatenates Configuration.BaseImageUrl and BannerImageUrl with no separator added.
        /// </summary>
        [Ignore]
        public string ImageUrl { get { return $"{Configuration.BaseImageUrl}{BannerImageUrl}"; } }
    }
}
