/*
 * Models a delivery challan stored as a SQLite row keyed by GenerateChallanId, plus the nested
 * types its JSON carries. Two lists, ChallanInfo and ContentFiles, are stored only as JSON text
 * columns. Each list property deserializes its column when the column holds text and re-serializes
 * on assignment. ChallanInfo entries nest a ProductInfo list of their own using the same pattern,
 * so a challan can hold product lines that each contain component products. ChallanContent has the
 * same product fields as ChallanInfo but no nested list.
 */
using System;
using System.Collections.Generic;
using SQLite;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
namespace CalleRix.Models
{
    public class ChallanModel
    {
        [PrimaryKey]
        public int GenerateChallanId { get; set; }
        public DateTime ChallanDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ChallanNumber { get; set; }
        public string Address { get; set; }
        [Ignore]
        public string LocaleAddress
        {
            get
            {
                return Address.ToPreferredLanguage();
            }
        }
        public string DealerId { get; set; }
        /// <summary>
        /// LRNumber has [JsonIgnore] but no [Ignore], so it is stored in SQLite yet never read from
        /// or written to JSON.
        /// </summary>
        [JsonIgnore]
        public string LRNumber { get; set; }
        public string VehicleNumber { get; set; }
        public string DealerName { get; set; }
        [Ignore]
        public string LocaleDealerName
        {
            get
            {
                return DealerName.ToPreferredLanguage();
            }
        }
        /// <summary>
        /// The status comes from the ChallanStatus enum declared elsewhere.
        /// </summary>
        public ChallanStatus Status { get; set; }
        public int TotalRows { get; set; }

        [JsonIgnore]
        public string strChallanInfo { get; set; }

        [JsonIgnore]
        private List<ChallanInfo> _challaninfofiles;

        [JsonProperty]
        [Ignore]
        public List<ChallanInfo> ChallanInfo
        {
            get
            {
                // When the challan is loaded from SQLite, only the text column is filled, so the
                // list must be rebuilt here. _challaninfofiles is used only while the text is
                // blank.
                if (!string.IsNullOrWhiteSpace(strChallanInfo))
                    return strChallanInfo.Deserialize<List<ChallanInfo>>();
                else
                    return this._challaninfofiles;
            }
            set
            {
                // Serializing a ChallanInfo goes through its ProductInfo getter and skips
                // strProductInfo. The stored text therefore holds each line's products as a nested
                // JSON array.
                this.strChallanInfo = JsonConvert.SerializeObject(value);
                this._challaninfofiles = value;
            }
        }
        /// <summary>
        /// Second JSON text column, holding the challan's attachments.
        /// </summary>
        [JsonIgnore]
        public string strContentFile { get; set; }

        [JsonIgnore]
        private List<AttachmentFiles> _contentfiles;

        [JsonProperty]
        [Ignore]
        public List<AttachmentFiles> ContentFiles
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strContentFile))
                    return strContentFile.Deserialize<List<AttachmentFiles>>();
                else
                    return this._contentfiles;
            }
            set
            {
                // The setter keeps strContentFile and the cached list in step. Assigning null
                // stores the text "null".
                this.strContentFile = JsonConvert.SerializeObject(value);
                this._contentfiles = value;
            }
        }
    }
    /// <summary>
    /// Carries a product id, a stock count, an image file and a name. It has no key attribute and
    /// no nested list.
    /// </summary>
    public class ChallanContent
    {
        public int ProductId { get; set; }
        public int Stock { get; set; }
        
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl
        {
            get
            {
                return $"{Configuration.BaseImageUrl}{FileUrl}";
            }
        }
        public string ProductName { get; set; }
        [Ignore]
        public string LocaleProductName
        {
            get
            {
                return ProductName.ToPreferredLanguage();
            }
        }
    }
    /// <summary>
    /// One product line of a challan. It is stored only inside the parent's strChallanInfo text and
    /// has no SQLite key of its own.
    /// </summary>
    public class ChallanInfo
    {
        public int ProductId { get; set; }
        public int Stock { get; set; }
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl
        {
            get
            {
                return $"{Configuration.BaseImageUrl}{FileUrl}";
            }
        }
        public string ProductName { get; set; }
        [Ignore]
        public string LocaleProductName
        {
            get
            {
                return ProductName.ToPreferredLanguage();
            }
        }
        [JsonIgnore]
        public string strProductInfo { get; set; }

        [JsonIgnore]
        private List<ProductInfo> _productinfofiles;

        [JsonProperty]
        [Ignore]
        public List<ProductInfo> ProductInfo
        {
            get
            {
                // When the parent list is deserialized, Newtonsoft fills this line through the
                // ProductInfo setter. That setter also writes strProductInfo, so this branch then
                // decodes that text on each read.
                if (!string.IsNullOrWhiteSpace(strProductInfo))
                    return strProductInfo.Deserialize<List<ProductInfo>>();
                else
                    return this._productinfofiles;
            }
            set
            {
                this.strProductInfo = JsonConvert.SerializeObject(value);
                this._productinfofiles = value;
            }
        }
    }
    /// <summary>
    /// A component or product entry inside a ChallanInfo line. It holds both ProductId and
    /// CompositeProductId, a quantity, localized names and the CanReturnRequest flag. It is
    /// persisted only as part of the challan's JSON text.
    /// </summary>
    public class ProductInfo
    {
        public int ProductId { get; set; }
        public int CompositeProductId { get; set; }
        public int ParentProductId { get; set; }
        public int Quantity { get; set; }
        public int ProductIds { get; set; }
        public string CompositeProductName { get; set; }
        [Ignore]
        public string LocaleCompositeProductName
        {
            get
            {
                return CompositeProductName.ToPreferredLanguage();
            }
        }
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl
        {
            get
            {
                return $"{Configuration.BaseImageUrl}{FileUrl}";
            }
        }
        public string Description { get; set; }
        [Ignore]
        public string LocaleDescription
        {
            get
            {
                return Description.ToPreferredLanguage();
            }
        }
        public string UnitName { get; set; }
        [Ignore]
        public string LocaleUnitName
        {
            get
            {
                return UnitName.ToPreferredLanguage();
            }
        }
        public int ProductQuantity { get; set; }
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName
        {
            get
            {
                return CategoryName.ToPreferredLanguage();
            }
        }
        public bool CanReturnRequest { get; set; }
        public int TotalRows { get; set; }
    }
}
