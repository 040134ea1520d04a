using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    /// <summary>
    /// One item inside a composite product. The JSON field "ProductId" maps to ContentProductsId.
    /// Properties marked Ignore have no SQLite column, and those marked JsonIgnore are never read
    /// from or written to JSON. DisputeAttachments is therefore kept only in the local table.
    /// IsExpand, DisputeAttachmentsCount and the Return* properties are neither, so they fall back
    /// to their defaults whenever an item is loaded.
    /// </summary>
    public class Content
    {
        /// <summary>
        /// Gets or sets the content products identifier.
        /// </summary>
        /// <value>
        /// The content products identifier.
        /// </value>
        [JsonProperty("ProductId")]
        public int ContentProductsId { get; set; }
        /// <summary>
        /// Gets or sets the composite product identifier.
        /// </summary>
        /// <value>
        /// The composite product identifier.
        /// </value>
        public int CompositeProductId { get; set; }
        /// <summary>
        /// Gets or sets the parent product identifier.
        /// </summary>
        /// <value>
        /// The parent product identifier.
        /// </value>
        public int ParentProductId { get; set; }
        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        public int Quantity { get; set; }
        /// <summary>
        /// Gets or sets the product ids.
        /// </summary>
        /// <value>
        /// The product ids.
        /// </value>
        public int ProductIds { get; set; }
        /// <summary>
        /// Gets or sets the name of the composite product.
        /// </summary>
        /// <value>
        /// The name of the composite product.
        /// </value>
        public string CompositeProductName { get; set; }

        /// <summary>
        /// Gets the locale composite product name.
        /// </summary>
        /// <value>
        /// The locale composite product name.
        /// </value>
        [Ignore]
        public string LocaleCompositeProductName
        {
            get
            {
                // Computed from CompositeProductName on every read. No translated text is cached
                // or stored, so only CompositeProductName needs saving.
                return CompositeProductName.ToPreferredLanguage();
            }
        }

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
                // BaseImageUrl and FileUrl are joined with nothing in between, so one of them must
                // supply the slash. With FileUrl "p/1.jpg" the result is BaseImageUrl followed
                // directly by "p/1.jpg". A null FileUrl gives BaseImageUrl alone.
                return string.Format("{0}{1}", Configuration.BaseImageUrl, FileUrl);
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
                // Computed from Description on each read and never stored, because the property
                // has no column.
                return Description.ToPreferredLanguage();
            }
        }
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
                // Computed from UnitName each time it is read, so changing UnitName changes this
                // value at once.
                return UnitName.ToPreferredLanguage();
            }
        }
        /// <summary>
        /// Gets or sets the product quantity.
        /// </summary>
        /// <value>
        /// The product quantity.
        /// </value>
        public int ProductQuantity { get; set; }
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
                // Computed from CategoryName each time. Compare or filter on CategoryName rather
                // than on this text, which can differ from it.
                return CategoryName.ToPreferredLanguage();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can return request.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can return request; otherwise, <c>false</c>.
        /// </value>
        public bool CanReturnRequest { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is expand.
        /// </summary>
        /// <value>
        /// The is expand.
        /// </value>
        [JsonIgnore]
        [Ignore]
        public bool IsExpand { get; set; }
        /// <summary>
        /// Gets or sets the total rows.
        /// </summary>
        /// <value>
        /// The total rows.
        /// </value>
        public int TotalRows { get; set; }

        /// <summary>
        /// Gets or sets the dispute attachments.
        /// </summary>
        /// <value>
        /// The dispute attachments.
        /// </value>
        [JsonIgnore]
        public string DisputeAttachments { get; set; }

        /// <summary>
        /// Gets or sets the dispute attachments count.
        /// </summary>
        /// <value>
        /// The dispute attachments count.
        /// </value>
        [JsonIgnore]
        [Ignore]
        public int DisputeAttachmentsCount { get; set; }

        /// <summary>
        /// Gets or sets the type of the return reason.
        /// </summary>
        /// <value>
        /// The type of the return reason.
        /// </value>
        [JsonIgnore]
        [Ignore]
        public string ReturnReasonType { get; set; }
        /// <summary>
        /// Gets or sets the return quantity.
        /// </summary>
        /// <value>
        /// The return quantity.
        /// </value>
        [JsonIgnore]
        [Ignore]
        public int ReturnQuantity { get; set; }
        /// <summary>
        /// Gets or sets the type of the return.
        /// </summary>
        /// <value>
        /// The type of the return.
        /// </value>
        [JsonIgnore]
        [Ignore]
        public int ReturnType { get; set; }
        /// <summary>
        /// Gets or sets the return description.
        /// </summary>
        /// <value>
        /// The return description.
        /// </value>
        [JsonIgnore]
        [Ignore]
        public string ReturnDescription { get; set; }
    }
}
