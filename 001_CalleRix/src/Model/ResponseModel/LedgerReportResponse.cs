/*
 * Pairs a ledger report with dealer COD order items and COD transaction items; ToDBLedgerReport
 * replaces any null part with an empty default.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class LedgerReportResponse
    {
        public LedgerReportModel Item { get; set; }
        public List<DealerCodOrderItem> DealerCodOrderItem { get; set; }
        public List<CODTransactionItem> CODTransactionItem { get; set; }
    }
}
