/*
 * Carries the old password and the new one entered twice.
 */
namespace CalleRix.Models.RequestModel
{
    public class ChangePasswordRequestModel
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
    }
}
