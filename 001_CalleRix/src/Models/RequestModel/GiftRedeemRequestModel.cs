/*
 * Carries the chain identifier, village and taluka identifiers, address, zip code and chain status
 * for a gift redemption request.
 */
namespace CalleRix.Models.RequestModel
{
    public class GiftRedeemRequestModel
    {
        public int ChainId { get; set; }

        public int VillageId { get; set; }

        public int TalukaId { get; set; }

        public string Address { get; set; }

        public string ZipCode { get; set; }

        public string ChainStatus { get; set; }
    }
}
