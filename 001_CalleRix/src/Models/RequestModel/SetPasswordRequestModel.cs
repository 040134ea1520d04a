/*
 * Carries a phone number with a new password and its confirmation.
 */
namespace CalleRix.Models.RequestModel
{
    public class SetPasswordRequestModel
    {
        public string PhoneNumber { get; set; }

        public string NewPassword { get; set; }

        public string ConfirmPassword { get; set; }
    }
}
