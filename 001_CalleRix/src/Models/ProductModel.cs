namespace CalleRix.Models
{
    using CalleRix.Helpers;
    using CalleRix.Utilities.Extensions;
    using Newtonsoft.Json;
    using SQLite;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Id is the SQLite primary key and travels in JSON as "ProductId". Price, DiscountInPerc,
    /// ActualPrice, TotalStock and TotalSell are text, so any arithmetic on them needs parsing
    /// first.
    /// </summary>
    public class ProductModel
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [PrimaryKey]
        [JsonProperty("ProductId")]
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets the locale name.
        /// </summary>
        /// <value>
        /// The locale name.
        /// </value>
        [Ignore]
        public string LocaleName
        {
            get
            {
                return Name.ToPreferredLanguage();
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets the locale description.
        /// </summary>
        /// <value>
        /// The locale description.
        /// </value>
        [Ignore]
        public string LocaleDescription
        {
            get
            {
                return Description.ToPreferredLanguage();
            }
        }
        /// <summary>
        /// Gets or sets the sku.
        /// </summary>
        /// <value>
        /// The sku.
        /// </value>
        public string SKU { get; set; }
        /// <summary>
        /// Gets or sets the category identifier.
        /// </summary>
        /// <value>
        /// The category identifier.
        /// </value>
        public int CategoryId { get; set; }
        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        /// <value>
        /// The name of the category.
        /// </value>
        public string CategoryName { get; set; }

        /// <summary>
        /// Gets the locale category name.
        /// </summary>
        /// <value>
        /// The locale category name.
        /// </value>
        [Ignore]
        public string LocaleCategoryName
        {
            get
            {
                return CategoryName.ToPreferredLanguage();
            }
        }
        /// <summary>
        /// Gets or sets the price.
        /// </summary>
        /// <value>
        /// The price.
        /// </value>
        public string Price { get; set; }
        /// <summary>
        /// Gets or sets the discount in perc.
        /// </summary>
        /// <value>
        /// The discount in perc.
        /// </value>
        public string DiscountInPerc { get; set; }
        /// <summary>
        /// Gets or sets the actual price.
        /// </summary>
        /// <value>
        /// The actual price.
        /// </value>
        public string ActualPrice { get; set; }
        /// <summary>
        /// Gets or sets the total stock.
        /// </summary>
        /// <value>
        /// The total stock.
        /// </value>
        public string TotalStock { get; set; }
        /// <summary>
        /// Gets or sets the is composite.
        /// </summary>
        /// <value>
        /// The is composite.
        /// </value>
        public bool IsComposite { get; set; }
        /// <summary>
        /// Gets or sets the unit identifier.
        /// </summary>
        /// <value>
        /// The unit identifier.
        /// </value>
        public int UnitId { get; set; }
        /// <summary>
        /// Gets or sets the name of the unit.
        /// </summary>
        /// <value>
        /// The name of the unit.
        /// </value>
        public string UnitName { get; set; }

        /// <summary>
        /// Gets the locale name of the unit.
        /// </summary>
        /// <value>
        /// The name of the locale unit.
        /// </value>
        [Ignore]
        public string LocaleUnitName
        {
            get
            {
                return UnitName.ToPreferredLanguage();
            }
        }
        /// <summary>
        /// Gets or sets the total sell.
        /// </summary>
        /// <value>
        /// The total sell.
        /// </value>
        public string TotalSell { get; set; }
        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        public int Quantity { get; set; }

        /// <summary>
        /// Gets or sets the file URL.
        /// </summary>
        /// <value>
        /// The file URL.
        /// </value>
        public string FileUrl { get; set; }

        /// <summary>
        /// Gets the image URL.
        /// </summary>
        /// <value>
        /// The image URL.
        /// </value>
        [Ignore]
        public string ImageUrl
        {
            get
            {
                // FileUrl is appended straight after BaseImageUrl; for example, "p/1.jpg" gives
                // BaseImageUrl followed by "p/1.jpg".
                return string.Format("{0}{1}", Configuration.BaseImageUrl, FileUrl);
            }
        }

        /// <summary>
        /// Gets or sets the total rows.
        /// </summary>
        /// <value>
        /// The total rows.
        /// </value>
        public int TotalRows { get; set; }

        /// <summary>
        /// SQLite column holding ProductFiles as JSON text. It is left out of the JSON payload,
        /// which carries the list itself instead.
        /// </summary>
        [JsonIgnore]
        public string strProductFile { get; set; }

        [JsonProperty]
        [Ignore]
        public List<AttachmentFiles> ProductFiles
        {
            get
            {
                // The stored text takes priority over the backing field, so a row loaded from
                // SQLite still returns its files. Every read deserializes a new list. Items added
                // to or removed from the returned list are lost unless the list is assigned back.
                if (!string.IsNullOrWhiteSpace(strProductFile))
                {
                    return strProductFile.Deserialize<List<AttachmentFiles>>();
                }
                else
                    return _productfiles;
            }
            set {
                // Writes both the text and the field so the two stay in step. Assigning null
                // stores the text "null", which is not blank, so later reads still go through
                // Deserialize.
                strProductFile = JsonConvert.SerializeObject(value);
                _productfiles = value;
            }
        }

        /// <summary>
        /// Same scheme as strProductFile, applied to ProductContentFiles. The rules on reading and
        /// assigning given above apply here too.
        /// </summary>
        [JsonIgnore]
        public string strContentFile { get; set; }
        [JsonProperty]
        [Ignore]
        public List<Content> ProductContentFiles
        {
            get
            {
                if (! string.IsNullOrWhiteSpace(strContentFile))
                {
                    return strContentFile.Deserialize<List<Content>>();
                }
                else
                    return _contentfiles;
            }
            set {
                strContentFile = JsonConvert.SerializeObject(value);
                _contentfiles = value;
            }
        }

        /// <summary>
        /// Selection state only: it is neither a column nor part of JSON.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public bool IsSelected { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime UpdatedDate { get; set; }

        public int CartQuantity { get; set; }

        public string VideoUrl { get; set; }

        public bool IsPremium { get; set; }

        public bool IsFree { get; set; }

        /// <summary>
        /// Held in memory only, unlike ProductContentFiles, which is persisted through
        /// strContentFile.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public List<Content> DisputeProductContentFiles { get; set; }

        public bool CanReturnRequest { get; set; }

        [JsonIgnore]
        private List<AttachmentFiles> _productfiles;


        [JsonIgnore]
        private List<Content> _contentfiles;
    }
}
