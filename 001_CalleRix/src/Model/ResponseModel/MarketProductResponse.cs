/*
 * Pairs a market product with its attachment files, which ToDBMarketProduct copies into
 * MarketProductFiles.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class MarketProductResponse
    {
        public MarketProduct Item { get; set; }
        public List<AttachmentFiles> Files { get; set; }
    }
}
