/*
 * Describes one marketplace listing, keyed by MarketProductId in the local SQLite table: name,
 * category, place, price range, quantity, unit, description, date and coordinates. Most text
 * columns have a Locale twin that SQLite ignores. That twin is computed by passing the raw value
 * through ToPreferredLanguage, so only the raw text is stored. ImageUrl prefixes FileUrl with
 * Configuration.BaseImageUrl. Attached files use a string-backed list: strMarketProductFile is the
 * stored column, and MarketProductFiles is the JSON-facing list read from it.
 */
using System;
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class MarketProduct
    {
        #region object
        [JsonIgnore]
        private List<AttachmentFiles> _marketProductfiles;
        #endregion

        #region Column
        /// <summary>
        /// Primary key of the SQLite table, so stored rows are unique per MarketProductId.
        /// </summary>
        [PrimaryKey]
        public int MarketProductId { get; set; }
        public string Name { get; set; }
        [Ignore]
        public string LocaleName
        {
            get
            {
                return this.Name.ToPreferredLanguage();
            }
        }
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName
        {
            get
            {
                return this.CategoryName.ToPreferredLanguage();
            }
        }
        public int TalukaId { get; set; }
        public string TalukaName { get; set; }
        [Ignore]
        public string LocaleTalukaName
        {
            get
            {
                return this.TalukaName.ToPreferredLanguage();
            }
        }
        /// <summary>
        /// MinPrice, MaxPrice and Quantity are strings, not numbers, and their Locale variants
        /// convert the text as it is. Any arithmetic or comparison on them needs parsing first.
        /// </summary>
        public string MinPrice { get; set; }
        [Ignore]
        public string LocaleMinPrice
        {
            get
            {
                return this.MinPrice.ToPreferredLanguage();
            }
        }
        public string MaxPrice { get; set; }
        [Ignore]
        public string LocaleMaxPrice
        {
            get
            {
                return this.MaxPrice.ToPreferredLanguage();
            }
        }
        public string Quantity { get; set; }
        [Ignore]
        public string LocaleQuantity
        {
            get
            {
                return this.Quantity.ToPreferredLanguage();
            }
        }
        public int UnitId { get; set; }
        public string UnitName { get; set; }
        [Ignore]
        public string LocaleUnitName
        {
            get
            {
                return this.UnitName.ToPreferredLanguage();
            }
        }
        public string Description { get; set; }
        [Ignore]
        public string LocaleDescription
        {
            get
            {
                return this.Description.ToPreferredLanguage();
            }
        }
        public DateTime MarketDate { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
        [Ignore]
        public string LocaleStateName
        {
            get
            {
                return this.StateName.ToPreferredLanguage();
            }
        }
        public int CountryId { get; set; }
        public string CountryName { get; set; }
        [Ignore]
        public string LocaleCountryName
        {
            get
            {
                return this.CountryName.ToPreferredLanguage();
            }
        }
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl { get { return string.Format("{0}{1}", Configuration.BaseImageUrl, FileUrl); } }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        /// <summary>
        /// Lat and Long are kept as text, and distance is a plain stored number; nothing here
        /// computes it.
        /// </summary>
        public string Lat { get; set; }
        public string Long { get; set; }
        public double distance { get; set; }
        public int TotalRows { get; set; }

        [JsonIgnore]
        public string strMarketProductFile { get; set; }

        [JsonProperty]
        [Ignore]
        public List<AttachmentFiles> MarketProductFiles
        {
            get
            {
                // A non-blank strMarketProductFile wins over _marketProductfiles. After a row is
                // loaded from SQLite, only the string column is filled, so the list is rebuilt
                // from it.
                if (!string.IsNullOrWhiteSpace(strMarketProductFile))
                    return strMarketProductFile.Deserialize<List<AttachmentFiles>>();
                else
                    return _marketProductfiles;
            }
            set
            {
                strMarketProductFile = JsonConvert.SerializeObject(value);
                _marketProductfiles = value;
            }
        }
        #endregion

        #region Bool Value
        /// <summary>
        /// Selection flag for the UI only. SQLite ignores it, but it is still part of the JSON.
        /// </summary>
        [Ignore]
        public bool IsSelected { get; set; }
        #endregion
    }
}
