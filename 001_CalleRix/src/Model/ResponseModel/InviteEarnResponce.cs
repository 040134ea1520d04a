/*
 * Pairs an invite-earn record with an invitation URL and a member list; ToDBMemberChain copies
 * both onto the record.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class InviteEarnResponce
    {
        public InviteEarnModel Item { get; set; }
        public string InvitationUrl { get; set; }
        public List<Member> Member { get; set; }
    }
}
