/*
 * Models one cash-on-delivery payment record as a SQLite row keyed by CODTransactionId. It carries
 * transfer and cheque details, an amount, and localized text getters that are not stored. The
 * orders the payment covers are kept as a CODItem list. In SQLite that list lives only as JSON
 * text in strCodItem, while JSON carries it through the CODItem property.
 */
using System;
using System.Collections.Generic;
using SQLite;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
namespace CalleRix.Models
{
    public class CODTransactionModel
    {
        [PrimaryKey]
        public int CODTransactionId { get; set; }
        public string UtrNumber { get; set; }
        public DateTime TransferDate { get; set; }
        public DateTime ChequeDate { get; set; }
        public string ChequeNumber { get; set; }
        public string BankName { get; set; }
        [Ignore]
        public string LocaleBankName
        {
            get
            {
                return BankName.ToPreferredLanguage();
            }
        }
        public string Comment { get; set; }
        [Ignore]
        public string LocaleComment
        {
            get
            {
                return Comment.ToPreferredLanguage();
            }
        }
        public double Amount { get; set; }
        public string PaymentType { get; set; }
        [Ignore]
        public string LocalePaymentType
        {
            get
            {
                return PaymentType.ToPreferredLanguage();
            }
        }
        public string DealerName { get; set; }
        [Ignore]
        public string LocaleDealerName
        {
            get
            {
                return DealerName.ToPreferredLanguage();
            }
        }
        public bool IsApprovePaymentRequest { get; set; }
        public int TotalRows { get; set; }

        /// <summary>
        /// This stored JSON text is the only place the order list persists. It is excluded from
        /// JSON so the list is not sent twice.
        /// </summary>
        [JsonIgnore]
        public string strCodItem { get; set; }

        [JsonIgnore]
        private List<CODItem> _codItem;

        [JsonProperty]
        [Ignore]
        public List<CODItem> CODItem
        {
            get
            {
                // A non-blank string always wins, so after a load from SQLite the list is decoded
                // from the column. The cached field is used only while no text has been stored.
                if (!string.IsNullOrWhiteSpace(strCodItem))
                    return strCodItem.Deserialize<List<CODItem>>();
                else
                    return this._codItem;
            }
            set
            {
                // JsonConvert.SerializeObject writes each CODItem's public getters too, so the
                // stored text also contains the LocaleCustomerName value that was current at save
                // time.
                this.strCodItem = JsonConvert.SerializeObject(value);
                this._codItem = value;
            }
        }
        public DateTime UpdatedDate { get; set; }
    }
    /// <summary>
    /// An order line inside a payment. It is not keyed and is stored only inside its parent's
    /// strCodItem JSON.
    /// </summary>
    public class CODItem
    {
        public string OrderNo { get; set; }
        public DateTime OrderDate { get; set; }
        public string CustomerName { get; set; }
        [Ignore]
        public string LocaleCustomerName
        {
            get
            {
                return CustomerName.ToPreferredLanguage();
            }
        }
        public double OrderAmount { get; set; }
    }
}
