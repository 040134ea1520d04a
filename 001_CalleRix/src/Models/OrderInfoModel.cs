/*
 * Describes one product, keyed by ProductId in SQLite, with its price, stock, unit and media. It
 * carries two string-backed lists. strOrderInfoFile holds the attachments behind OrderInfoFiles,
 * and strContentFile holds the Content entries behind OrderInfoContentFiles. Each list property
 * appears in JSON but SQLite ignores it. Its getter rebuilds the list from the stored text when
 * that text is non-blank, and otherwise returns the private field set by the last assignment.
 * Locale properties convert stored text on read through ToPreferredLanguage.
 */
using System;
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class OrderInfoModel
    {
        #region Parse attachments from json
        [JsonIgnore]
        private List<AttachmentFiles> _orderinfofiles;

        [JsonIgnore]
        public string strOrderInfoFile { get; set; }

        [JsonProperty]
        [Ignore]
        public List<AttachmentFiles> OrderInfoFiles
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strOrderInfoFile))
                    return strOrderInfoFile.Deserialize<List<AttachmentFiles>>();
                else
                    return _orderinfofiles;
            }
            set
            {
                strOrderInfoFile = JsonConvert.SerializeObject(value);
                _orderinfofiles = value;
            }
        }
        #endregion

        #region Parse Content from json
        [JsonIgnore]
        private List<Content> _contentfiles;

        [JsonIgnore]
        public string strContentFile { get; set; }

        [JsonProperty]
        [Ignore]
        public List<Content> OrderInfoContentFiles
        {
            get
            {
                // The JSON name is OrderInfoContentFiles, while the stored column is
                // strContentFile; code that queries this table must use the string column's name.
                if (!string.IsNullOrWhiteSpace(strContentFile))
                    return strContentFile.Deserialize<List<Content>>();
                else
                    return _contentfiles;
            }
            set
            {
                // Serializing on assignment is what fills strContentFile for storage. A null list
                // is serialized too, as the text "null", and since that text is non-blank the
                // getter then reads from it rather than from _contentfiles.
                strContentFile = JsonConvert.SerializeObject(value);
                _contentfiles = value;
            }
        }
        #endregion
        
        #region Column    
        [PrimaryKey]
        public int ProductId { get; set; }
        public string Name { get; set; }
        [Ignore]
        public string LocaleName
        {
            get
            {
                return this.Name.ToPreferredLanguage();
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
        public string SKU { get; set; }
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
        /// <summary>
        /// Price, DiscountInPerc and ActualPrice are stored side by side; none of them is derived
        /// from the others here.
        /// </summary>
        public double Price { get; set; }
        public double DiscountInPerc { get; set; }
        public double ActualPrice { get; set; }
        /// <summary>
        /// TotalStock is text while Quantity and CartQuantity are ints, so stock comparisons need
        /// parsing first.
        /// </summary>
        public string TotalStock { get; set; }
        public bool IsComposite { get; set; }
        public int UnitId { get; set; }
        public int TotalSell { get; set; }
        public int Quantity { get; set; }
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl { get { return string.Format("{0}{1}", Configuration.BaseImageUrl, FileUrl); } }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public int CartQuantity { get; set; }
        public string UnitName { get; set; }
        public string VideoUrl { get; set; }
        public bool IsPremium { get; set; }
        public bool IsFree { get; set; }
        public int TotalRows { get; set; }     

        #endregion
    }
}
