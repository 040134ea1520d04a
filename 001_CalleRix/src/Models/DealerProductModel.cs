/*
 * Holds a dealer's stock figures for one product, with no [PrimaryKey] declared. Raw names have
 * [Ignore]d Locale* views, and ImageUrl prefixes FileUrl with the configured base URL. Attachment
 * files are kept as JSON text in strDealerProductFile, which is a column but not part of JSON
 * output. DealerProductFiles is the JSON-facing list: it decodes that text when it is non-blank
 * and otherwise returns the last assigned list.
 */
using System;
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class DealerProductModel
    {
        /// <summary>
        /// Returned by DealerProductFiles only while strDealerProductFile is null or whitespace.
        /// </summary>
        [JsonIgnore] private List<AttachmentFiles> _dealerProductfiles;

        public int DealerInfoId { get; set; }
        public string UserId { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        [Ignore]
        public string LocaleProductName => ProductName.ToPreferredLanguage();
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName => CategoryName.ToPreferredLanguage();
        public int ProductTotalStock { get; set; }
        public int DealerAvailableStock { get; set; }
        public DateTime LastStockUpdated { get; set; }
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl => $"{Configuration.BaseImageUrl}{FileUrl}";
        public string VideoUrl { get; set; }
        public int TotalStock { get; set; }
        public int ExportedStock { get; set; }
        public int OnGoingOrderStock { get; set; }
        public int TotalRows { get; set; }
        /// <summary>
        /// The persisted text form of the attachment list, excluded from JSON so the list is not
        /// emitted twice.
        /// </summary>
        [JsonIgnore]
        public string strDealerProductFile { get; set; }
        /// <summary>
        /// Every read decodes the text again, so edits to a returned list are lost unless the
        /// property is reassigned. Assigning null writes the text "null", which then takes the
        /// decode branch.
        /// </summary>
        [JsonProperty, Ignore]
        public List<AttachmentFiles> DealerProductFiles
        {
            get => !string.IsNullOrWhiteSpace(strDealerProductFile) ? strDealerProductFile.Deserialize<List<AttachmentFiles>>() : _dealerProductfiles;
            set
            {
                strDealerProductFile = JsonConvert.SerializeObject(value);
                _dealerProductfiles = value;
            }
        }
        public double ActualPrice { get; set; }
        public double DealerStockAmmount { get; set; }
        public double DealerTotalStockAmmount { get; set; }
        public int DamageStock { get; set; }
        public DealerCellKey Key { get; set; }
    }
}
