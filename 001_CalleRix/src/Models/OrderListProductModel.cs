/*
 * Holds one product file entry in an order line's list, keyed by ProductId; its ImageUrl prefixes
 * FileUrl with Configuration.BaseImageUrl.
 */
using CalleRix.Helpers;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class OrderListProduct
    {

        #region Column    
        [PrimaryKey]
        public int ProductId { get; set; }
        public int ProductFilesId { get; set; }
        public string FileUrl { get; set; }
        [Ignore]
        public string ImageUrl { get { return string.Format("{0}{1}", Configuration.BaseImageUrl, FileUrl); } }
        public int FileSize { get; set; }
        #endregion
    }
}
