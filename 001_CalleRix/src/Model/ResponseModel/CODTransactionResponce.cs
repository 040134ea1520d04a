/*
 * Pairs a COD transaction item with its COD item list, which ToDBCODTransaction copies onto the
 * item.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class CODTransactionResponce
    {
        public CODTransactionModel Item { get; set; }
        public List<CODItem> CODItem { get; set; }
    }
}
