/*
 * Pairs a dealer order with its product lines, which ToDBDealerOrder copies into
 * DealerOrderProduct.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class DealerOrderResponce
    {
        public DealerOrderModel Item { get; set; }
        public List<DealerOrderProduct> OrderProduct { get; set; }
    }
}
