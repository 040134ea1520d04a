/*
 * Holds one dealer stock import record, keyed by DealerStockImportId, with product, status and
 * amount columns. Each has an [Ignore]d Locale* view, and ImageUrl is built from FileUrl.
 * IsSelected and Name exist only in memory.
 */
using System;
using CalleRix.Helpers;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class ImportListModel
    {
        [PrimaryKey]
        public int DealerStockImportId { get; set; }
        public int DealerInfoId { get; set; }
        public string Status { get; set; }
        [Ignore]
        public string LocaleStatus => Status.ToPreferredLanguage();
        public int StockAdded { get; set; }
        public string Comment { get; set; }
        [Ignore]
        public string LocaleComment => Comment.ToPreferredLanguage();
        public DateTime Date { get; set; }
        public int ProductId { get; set; }
        public string UserId { get; set; }
        public string ProductName { get; set; }
        [Ignore]
        public string LocaleProductName => ProductName.ToPreferredLanguage();
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl => $"{Configuration.BaseImageUrl}{FileUrl}";
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName => CategoryName.ToPreferredLanguage();
        public string UnitName { get; set; }
        [Ignore]
        public string LocaleUnitName => UnitName.ToPreferredLanguage();
        public int ProductMassQuantity { get; set; }
        public string DealerName { get; set; }
        [Ignore]
        public string LocaleDealerName => DealerName.ToPreferredLanguage();
        public DateTime CreatedDate { get; set; }
        public int TotalRows { get; set; }
        /// <summary>
        /// Both attributes apply, so the flag is neither stored nor serialized and is false on any
        /// loaded or deserialized object.
        /// </summary>
        [JsonIgnore, Ignore]
        public bool IsSelected { get; set; }//Is selected for import products.
        /// <summary>
        /// Like IsSelected, it is kept only in memory; it must be set in code before LocaleName is
        /// read.
        /// </summary>
        [JsonIgnore, Ignore]
        public string Name { get; set; }
        /// <summary>
        /// Only [Ignore]d, so unlike Name it is still written to JSON; it derives from Name on
        /// every read.
        /// </summary>
        [Ignore]
        public string LocaleName => Name.ToPreferredLanguage();
    }
}
