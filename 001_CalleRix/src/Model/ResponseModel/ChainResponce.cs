/*
 * Pairs a member chain record with an invitation URL string.
 */
using CalleRix.Models;

namespace CalleRix.Model.ResponseModel
{
    public class ChainResponce
    {
        public AddMemberChainModel AddMemberChain { get; set; }
        public string InvitationUrl { get; set; }
    }
}
