/*
 * Plain entry in an invite chain's member list, holding a name, a product status and an invite
 * count.
 */
namespace CalleRix.Models
{
    public class Member
    {
        #region Column     
        public int MemberChainId { get; set; }
        public string Name { get; set; }
        public string ProductStatus { get; set; }
        public int NO_OF_Invites { get; set; }
        #endregion
    }
}
