/*
 * Carries a dealer's collection ledger: two lists of line items and five amount totals. Both lists
 * follow the same pattern. A list property appears in JSON but SQLite ignores it, and it is backed
 * by a JsonIgnore string column that holds its serialized form. The getter deserializes the string
 * whenever it is non-blank and falls back to the private field only when it is blank, so once the
 * setter has run, the string is what counts. DealerCodOrderItem and CODTransactionItem are the
 * item types held in those lists.
 */
using System;
using System.Collections.Generic;
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{  
    public class LedgerReportModel
    {
        #region Parse DealerCodOrderItem from json
        [JsonIgnore]
        private List<DealerCodOrderItem> _dealerCODItem;

        [JsonIgnore]
        public string strDealerCODItem { get; set; }

        [JsonProperty]
        [Ignore]
        public List<DealerCodOrderItem> DealerCodOrderItem
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strDealerCODItem))
                    return strDealerCODItem.Deserialize<List<DealerCodOrderItem>>();
                else
                    return _dealerCODItem;
            }
            set
            {
                // Serializing here keeps strDealerCODItem in step with the list. A list changed in
                // place after it was read is not written back to the string until it is assigned
                // again.
                strDealerCODItem = JsonConvert.SerializeObject(value);
                _dealerCODItem = value;
            }
        }
        #endregion

        #region Parse CODTransactionItem from json
        [JsonIgnore]
        private List<CODTransactionItem> _CODTransactionItem;

        [JsonIgnore]
        public string strCODTransactionItem { get; set; }

        [JsonProperty]
        [Ignore]
        public List<CODTransactionItem> CODTransactionItem
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strCODTransactionItem))
                    return strCODTransactionItem.Deserialize<List<CODTransactionItem>>();
                else
                    return _CODTransactionItem;
            }
            set
            {
                strCODTransactionItem = JsonConvert.SerializeObject(value);
                _CODTransactionItem = value;
            }
        }
        #endregion
        

        public double DealerCollectedAmount { get; set; }
        public double PayToWELTAZO { get; set; }
        public double PreviousDue { get; set; }
        public double CurrentDue { get; set; }
        public double TotalDue { get; set; }
    }

    public class DealerCodOrderItem
    {
        public int Id { get; set; }
        public double Amount { get; set; }
        public DateTime DeliveredDate { get; set; }
        public DateTime DueDate { get; set; }
        public string OrderNumber { get; set; }
        public string BuyerName { get; set; }
        [Ignore]
        public string LocaleBuyerName
        {
            get
            {
                // Computed and ignored by SQLite: it passes BuyerName through ToPreferredLanguage
                // on each read.
                return this.BuyerName.ToPreferredLanguage();
            }
        }
    }

    public class CODTransactionItem
    {
        public DateTime TransferDate { get; set; }
        public double Amount { get; set; }
    }
}
