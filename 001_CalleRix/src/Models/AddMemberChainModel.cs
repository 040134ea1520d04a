/*
 * Plain data for a member chain: id, name, code, status string, completion flag and an untyped
 * reward status.
 */
namespace CalleRix.Models
{
    public class AddMemberChainModel
    {
        public int ChainId { get; set; }
        public string ChainName { get; set; }
        public string ChainCode { get; set; }
        public object RewardStatus { get; set; }
        public string ChainStatus { get; set; }
        public bool IsComplete { get; set; }
    }
}
