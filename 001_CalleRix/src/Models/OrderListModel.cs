/*
 * Represents one order line, keyed by OrderLineId, tied to its order by OrderInfoId and to a
 * product by ProductId. Product files travel in JSON as OrderListProduct and are stored as JSON
 * text in strOrderProduct. The getter rebuilds the list from that text whenever it is non-blank
 * and falls back to _orderproduct only when it is blank. ProductUrl joins
 * Configuration.BaseImageUrl with ProductImage, and the Locale properties apply
 * ToPreferredLanguage on read.
 */
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;

namespace CalleRix.Models
{
    public class OrderListModel
    {
        #region Parse OrderProductModel from json
        [JsonIgnore]
        private List<OrderListProduct> _orderproduct;

        [JsonIgnore]
        public string strOrderProduct { get; set; }

        [JsonProperty]
        [Ignore]
        public List<OrderListProduct> OrderListProduct
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strOrderProduct))
                    return strOrderProduct.Deserialize<List<OrderListProduct>>();
                else
                    return _orderproduct;
            }
            set
            {
                strOrderProduct = JsonConvert.SerializeObject(value);
                _orderproduct = value;
            }
        }
        #endregion

        #region Column    
        [PrimaryKey]
        public int OrderLineId { get; set; }
        public int OrderInfoId { get; set; }
        public int ProductId { get; set; }
        public string OrderNo { get; set; }
        public string ProductName { get; set; }
        [Ignore]
        public string LocaleProductName
        {
            get
            {
                return this.ProductName.ToPreferredLanguage();
            }
        }
        public string CategoryName { get; set; }
        [Ignore]
        public string LocaleCategoryName
        {
            get
            {
                return this.CategoryName.ToPreferredLanguage();
            }
        }
        public int Quantity { get; set; }
        /// <summary>
        /// ProductAmount and TotalAmount are both stored as given; TotalAmount is not computed from
        /// Quantity here.
        /// </summary>
        public double ProductAmount { get; set; }
        public double TotalAmount { get; set; }
        public string CurrentStatus { get; set; }
        public string OrderType { get; set; }
        public string UserId { get; set; }
        public string ProductImage { get; set; }
        [Ignore]
        public string ProductUrl { get { return string.Format("{0}{1}", Configuration.BaseImageUrl, ProductImage); } }
        public DateTime UpdatedDate { get; set; }
        public bool IsReturnRequest { get; set; }
        public bool IsPremium { get; set; }
        public bool IsFree { get; set; }
        #endregion   
    }
}
