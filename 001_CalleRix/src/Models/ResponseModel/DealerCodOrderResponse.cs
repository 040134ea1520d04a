/*
 * Pairs one DealerCodOrderList item with its list of DealerOrderProduct entries.
 */
namespace CalleRix.Models.ResponseModel
{
    using System.Collections.Generic;

    public class DealerCodOrderResponse
    {
        public DealerCodOrderList Item { get; set; }

        public List<DealerOrderProduct> DealerOrderProduct { get; set; }
    }
}
