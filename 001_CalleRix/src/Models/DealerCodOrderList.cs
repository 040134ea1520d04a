/*
 * Holds one dealer order record, used both as a sqlite-net table row and as a Newtonsoft JSON
 * object. Plain properties are stored columns. Each Locale* property is marked [Ignore], so it is
 * never stored and is recomputed from its raw column through ToPreferredLanguage on every read.
 * The product list is kept twice: strCodDealerOrderFile holds its JSON text as a column, and
 * DealerCodOrderProduct is the JSON-facing view that reads that text first and falls back to a
 * private field.
 */
using System;
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class DealerCodOrderList
    {
        /// <summary>
        /// The table is keyed on MainOrderInfoId, so rows are unique by that value; OrderInfoId is
        /// an ordinary column.
        /// </summary>
        [PrimaryKey]
        public int MainOrderInfoId { get; set; }
        public int OrderInfoId { get; set; }
        public string UserId { get; set; }
        public string OrderNo { get; set; }
        public DateTime OrderDate { get; set; }
        public double OrderAmount { get; set; }
        public string CurrentStatus { get; set; }
        /// <summary>
        /// Marked [Ignore], so it is not a column and is false on every object loaded from SQLite;
        /// it has no JsonIgnore, so it is still written to JSON.
        /// </summary>
        [Ignore]
        public bool isSelected { get; set; } = false;
        /// <summary>
        /// Marked [Ignore] only, so it is not a column, but Newtonsoft still serializes get-only
        /// properties like this one; a null CurrentStatus is passed to the extension unchanged.
        /// </summary>
        [Ignore]
        public string LocaleCurrentStatus => CurrentStatus.ToPreferredLanguage();
        public string PaymentBy { get; set; }
        [Ignore]
        public string LocalePaymentBy => PaymentBy.ToPreferredLanguage();
        public string PaymentMode { get; set; }
        [Ignore]
        public string LocalePaymentMode => PaymentMode.ToPreferredLanguage();
        public int BillingVillageId { get; set; }
        public string BillingZipCode { get; set; }
        [Ignore]
        public string LocaleBillingZipCode => BillingZipCode.ToPreferredLanguage();
        public string BillingAddress { get; set; }
        [Ignore]
        public string LocaleBillingAddress => BillingAddress.ToPreferredLanguage();
        public int ShippingVillageId { get; set; }
        public string ShippingZipCode { get; set; }
        [Ignore]
        public string LocaleShippingZipCode => ShippingZipCode.ToPreferredLanguage();
        public string ShippingAddress { get; set; }
        [Ignore]
        public string LocaleShippingAddress => ShippingAddress.ToPreferredLanguage();
        public bool IsBillingAddress { get; set; }
        public string CustomerName { get; set; }
        [Ignore]
        public string LocaleCustomerName => CustomerName.ToPreferredLanguage();
        public string ProfileImage { get; set; }
        /// <summary>
        /// Built by plain concatenation with no separator added: a BaseImageUrl of "B/" and a
        /// ProfileImage of "p.png" give "B/p.png". A null ProfileImage leaves the base URL alone.
        /// </summary>
        [Ignore]
        public string ProfileUrl => $"{Configuration.BaseImageUrl}{ProfileImage}";
        public string DealerId { get; set; }
        public string DealerName { get; set; }
        [Ignore]
        public string LocaleDealerName => DealerName.ToPreferredLanguage();
        public int ProductItem { get; set; }
        public string ShippingVillage { get; set; }
        [Ignore]
        public string LocaleShippingVillage => ShippingVillage.ToPreferredLanguage();
        public string BillingVillage { get; set; }
        [Ignore]
        public string LocaleBillingVillage => BillingVillage.ToPreferredLanguage();
        public bool CanConfirm { get; set; }
        public string OrderType { get; set; }
        [Ignore]
        public string LocaleOrderType => OrderType.ToPreferredLanguage();
        public string ReturnProductName { get; set; }
        [Ignore]
        public string LocaleReturnProductName => ReturnProductName.ToPreferredLanguage();
        public int ReturnQuantity { get; set; }
        public string CodComment { get; set; }
        [Ignore]
        public string LocaleCodComment => CodComment.ToPreferredLanguage();
        public bool IsPaymentDoneToWELTAZO { get; set; }
        public DateTime DeliveredDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public string InvoiceNumber { get; set; }
        public int TotalRows { get; set; }
        /// <summary>
        /// Fallback holder for the product list, read only while strCodDealerOrderFile is null or
        /// whitespace.
        /// </summary>
        [JsonIgnore] private List<DealerOrderProduct> _dealerCodOrderfiles;
        /// <summary>
        /// Stored as a SQLite column but left out of JSON; it carries the serialized product list
        /// between the database and the object.
        /// </summary>
        [JsonIgnore]
        public string strCodDealerOrderFile { get; set; }
        /// <summary>
        /// Included in JSON but not stored in SQLite. The getter prefers the text column, so after
        /// a database load the list is rebuilt from that text on every access, and edits to a
        /// returned list are not written back; assign the property again to persist them. Assigning
        /// null stores the text "null", which is not blank, so later reads go through Deserialize.
        /// </summary>
        [JsonProperty, Ignore]
        public List<DealerOrderProduct> DealerCodOrderProduct
        {
            get => !string.IsNullOrWhiteSpace(strCodDealerOrderFile) ? strCodDealerOrderFile.Deserialize<List<DealerOrderProduct>>() : _dealerCodOrderfiles;
            set
            {
                strCodDealerOrderFile = JsonConvert.SerializeObject(value);
                _dealerCodOrderfiles = value;
            }
        }
    }
}
