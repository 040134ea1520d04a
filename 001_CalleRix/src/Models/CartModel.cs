/*
 * Represents one cart line as a SQLite row keyed by ProductId. It holds quantity, amounts and a
 * localized product name. The line's single attachment is persisted as JSON text in strCartFile
 * and exposed to JSON through CartFiles.
 */
using SQLite;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
namespace CalleRix.Models
{
    public class CartModel
    {
        /// <summary>
        /// With ProductId as the key, a cart holds at most one row per product. Adding the same
        /// product again has to update this row's Quantity rather than create a new row.
        /// </summary>
        [PrimaryKey]
        public int ProductId { get; set; }
        public int CartInfoId { get; set; }
        public double TotalAmmount { get; set; }
        public int Quantity { get; set; }
        public double ProductAmmount { get; set; }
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
        public string strCartFile { get; set; }

        [JsonIgnore]
        private AttachmentFiles _cartfiles;

        [JsonProperty]
        [Ignore]
        public AttachmentFiles CartFiles
        {
            get
            {
                // This unwraps a single AttachmentFiles object, not a list. The cached field is
                // returned only while strCartFile is blank.
                if (!string.IsNullOrWhiteSpace(strCartFile))
                    return strCartFile.Deserialize<AttachmentFiles>();
                else
                    return this._cartfiles;
            }
            set
            {
                // Assigning null stores the text "null", so later reads go through Deserialize
                // instead of the cached field.
                this.strCartFile = JsonConvert.SerializeObject(value);
                this._cartfiles = value;
            }
        }
    }
}
