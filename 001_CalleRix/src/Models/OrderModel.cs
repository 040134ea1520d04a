/*
 * Holds one order header keyed by OrderInfoId: buyer, payment, billing and shipping addresses,
 * dealer, status and totals, plus a list of ordered products. OrderNumberModel is a separate small
 * pair of a status and an order number. The product list is exposed to JSON as OrderProductItem
 * and stored as JSON text in strOrderProduct. Reading the list deserializes that text whenever it
 * is non-blank. Each Locale property is ignored by SQLite and passes its raw text through
 * ToPreferredLanguage at read time, so stored data is never changed by it.
 */
using System;
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{ 
    public class OrderModel
    {
        #region Parse OrderProductModel from json
        [JsonIgnore]
        private List<OrderProduct> _orderproductitem;

        [JsonIgnore]
        public string strOrderProduct { get; set; }

        [JsonProperty]
        [Ignore]
        public List<OrderProduct> OrderProductItem
        {
            get
            {
                // The getter never writes the result back to _orderproductitem, so each read with
                // non-blank text calls Deserialize again.
                if (!string.IsNullOrWhiteSpace(strOrderProduct))
                    return strOrderProduct.Deserialize<List<OrderProduct>>();
                else
                    return _orderproductitem;
            }
            set
            {
                // Only this setter updates strOrderProduct from the list, so a list edited in
                // place must be assigned again before the row is saved.
                strOrderProduct = JsonConvert.SerializeObject(value);
                _orderproductitem = value;
            }
        }
        #endregion

        #region Column    
        [PrimaryKey]
        public int OrderInfoId { get; set; }
        public string UserId { get; set; }
        public string OrderNo { get; set; }
        public DateTime OrderDate { get; set; }
        public double OrderAmount { get; set; }
        public string CurrentStatus { get; set; }
        [Ignore]
        public string LocaleCurrentStatus
        {
            get
            {
                return this.CurrentStatus.ToPreferredLanguage();
            }
        }
        public string PaymentBy { get; set; }
        [Ignore]
        public string LocalePaymentBy
        {
            get
            {
                return this.PaymentBy.ToPreferredLanguage();
            }
        }
        public string PaymentMode { get; set; }
        [Ignore]
        public string LocalePaymentMode
        {
            get
            {
                return this.PaymentMode.ToPreferredLanguage();
            }
        }
        public int BillingVillageId { get; set; }
        public string BillingZipCode { get; set; }
        public string BillingAddress { get; set; }
        [Ignore]
        public string LocaleBillingAddress
        {
            get
            {
                return this.BillingAddress.ToPreferredLanguage();
            }
        }
        public int ShippingVillageId { get; set; }
        public string ShippingZipCode { get; set; }
        public string ShippingAddress { get; set; }
        [Ignore]
        public string LocaleShippingAddress
        {
            get
            {
                return this.ShippingAddress.ToPreferredLanguage();
            }
        }
        /// <summary>
        /// IsBillingAddress is a stored flag alongside both address sets; nothing here copies
        /// billing to shipping or picks one of them.
        /// </summary>
        public bool IsBillingAddress { get; set; }
        public string CustomerName { get; set; }
        public string DealerId { get; set; }
        public string DealerName { get; set; }
        public int VillageId { get; set; }
        public string DealerVillageName { get; set; }
        [Ignore]
        public string LocaleDealerVillageName
        {
            get
            {
                return this.DealerVillageName.ToPreferredLanguage();
            }
        }
        public string PaymentStatus { get; set; }
        [Ignore]
        public string LocalePaymentStatus
        {
            get
            {
                return this.PaymentStatus.ToPreferredLanguage();
            }
        }
        /// <summary>
        /// ProductId, ProductName and ProductNo sit on the order itself, next to the item list and
        /// TotalOrderItem. They are separate columns, not derived from OrderProductItem.
        /// </summary>
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        [Ignore]
        public string LocaleProductName
        {
            get
            {
                return this.ProductName.ToPreferredLanguage();
            }
        }
        public string ProductNo { get; set; }
        public int TotalOrderItem { get; set; }
        /// <summary>
        /// Verificationcode is an int, so any leading zeros in a code are not kept.
        /// </summary>
        public int Verificationcode { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public int TotalRows { get; set; } 
        public bool IsPremium { get; set; }
        public bool IsFree { get; set; }
        #endregion     
    }

    public class OrderNumberModel
    {
        /// <summary>
        /// status is lower-case, unlike OrderNumber. With default Newtonsoft settings, names match
        /// case-insensitively on read but are written as declared.
        /// </summary>
        public string status { get; set; }
        public string OrderNumber { get; set; }
    }
}
