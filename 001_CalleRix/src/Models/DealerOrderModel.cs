/*
 * Holds one dealer order as a SQLite row keyed by MainOrderInfoId and as a JSON object. Raw text
 * columns get [Ignore]d Locale* companions, which are recomputed through ToPreferredLanguage on
 * every read. The order's product lines are stored in the strDealerOrderFile column as JSON text.
 * They reach JSON callers through DealerOrderProduct, which decodes that text when it is present
 * and otherwise returns the list last assigned.
 */
using System;
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
    public class DealerOrderModel
    {
        /// <summary>
        /// The primary key makes MainOrderInfoId unique per table; OrderInfoId is not part of the
        /// key.
        /// </summary>
        [PrimaryKey]
        public int MainOrderInfoId { get; set; }
        public int OrderInfoId { get; set; }
        public string UserId { get; set; }
        public string OrderNo { get; set; }
        public string ReturnQuantity { get; set; }
        public DateTime OrderDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public double OrderAmount { get; set; }
        public string CurrentStatus { get; set; }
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
        public string BillingAddress { get; set; }
        [Ignore]
        public string LocaleBillingAddress => BillingAddress.ToPreferredLanguage();
        public int ShippingVillageId { get; set; }
        public string ShippingZipCode { get; set; }
        public string ShippingAddress { get; set; }
        [Ignore]
        public string LocaleShippingAddress => ShippingAddress.ToPreferredLanguage();
        public bool IsBillingAddress { get; set; }
        public string CustomerName { get; set; }
        [Ignore]
        public string LocaleCustomerName => CustomerName.ToPreferredLanguage();
        public string DealerId { get; set; }
        public string DealerName { get; set; }
        [Ignore]
        public string LocaleDealerName => DealerName.ToPreferredLanguage();
        public string ReturnProductName { get; set; }
        [Ignore]
        public string LocaleReturnProductName => ReturnProductName.ToPreferredLanguage();
        public int ProductItem { get; set; }
        public string ShippingVillage { get; set; }
        [Ignore]
        public string LocaleShippingVillage => ShippingVillage.ToPreferredLanguage();
        public string BillingVillage { get; set; }
        [Ignore]
        public string LocaleBillingVillage => BillingVillage.ToPreferredLanguage();
        public int TotalRows { get; set; }
        /// <summary>
        /// Used only as the getter's fallback, while strDealerOrderFile is null or whitespace.
        /// </summary>
        [JsonIgnore] private List<DealerOrderProduct> _dealerorderfiles;
        /// <summary>
        /// A real SQLite column that is hidden from JSON; it is the form in which the product list
        /// survives a database round trip.
        /// </summary>
        [JsonIgnore]
        public string strDealerOrderFile { get; set; }
        /// <summary>
        /// The setter always writes both the text and the field. The getter decodes the text again
        /// on every read, so changing items in a returned list does not change the stored text
        /// until the property is reassigned. Setting null stores the text "null", which takes the
        /// decode branch afterwards.
        /// </summary>
        [JsonProperty, Ignore]
        public List<DealerOrderProduct> DealerOrderProduct
        {
            get => !string.IsNullOrWhiteSpace(strDealerOrderFile) ? strDealerOrderFile.Deserialize<List<DealerOrderProduct>>() : _dealerorderfiles;
            set
            {
                strDealerOrderFile = JsonConvert.SerializeObject(value);
                _dealerorderfiles = value;
            }
        }
        public string ProfileImage { get; set; }
        /// <summary>
        /// Joined without a separator; with a null ProfileImage only the base URL remains.
        /// </summary>
        [Ignore]
        public string ProfileUrl => $"{Configuration.BaseImageUrl}{ProfileImage}";
        public bool CanConfirm { get; set; }
        public string OrderType { get; set; }
        [Ignore]
        public string LocaleOrderType => OrderType.ToPreferredLanguage();
    }
}
