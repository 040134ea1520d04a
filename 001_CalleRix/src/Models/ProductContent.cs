/*
 * Holds one content entry with ProductId, CompositeProductId and ParentProductId, two quantity
 * fields, and display fields for name, description, unit and category. Text fields have Locale
 * twins, ignored by SQLite, that pass the raw value through ToPreferredLanguage. ImageUrl prefixes
 * FileUrl with Configuration.BaseImageUrl.
 */
using CalleRix.Helpers;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class ProductContent
    {
        #region Column
        /// <summary>
        /// The explicit name keeps ProductId mapped exactly, even though ProductIds, a separate
        /// int, differs from it by one letter.
        /// </summary>
        [JsonProperty("ProductId")]
        public int ProductId { get; set; }
        public int CompositeProductId { get; set; }
        public int ParentProductId { get; set; }
        /// <summary>
        /// Quantity and ProductQuantity are distinct stored ints; nothing here relates one to the
        /// other.
        /// </summary>
        public int Quantity { get; set; }
        public int ProductIds { get; set; }
        public string CompositeProductName { get; set; }
        [Ignore]
        public string LocaleCompositeProductName
        {
            get
            {
                return this.CompositeProductName.ToPreferredLanguage();
            }
        }
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl { get { return string.Format("{0}{1}", Configuration.BaseImageUrl, FileUrl); } }
        public string Description { get; set; }
        [Ignore]
        public string LocaleDescription
        {
            get
            {
                return this.Description.ToPreferredLanguage();
            }
        }
        public string UnitName { get; set; }
        [Ignore]
        public string LocaleUnitName
        {
            get
            {
                return this.UnitName.ToPreferredLanguage();
            }
        }
        public int ProductQuantity { get; set; }
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName
        {
            get
            {
                return this.CategoryName.ToPreferredLanguage();
            }
        }
        public int TotalRows { get; set; }
        #endregion
    }
}
