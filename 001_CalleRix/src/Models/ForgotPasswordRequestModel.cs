/*
 * Carries the phone number for a password reset request.
 */
namespace CalleRix.Models
{
   public class ForgotPasswordRequestModel
    {
        public string PhoneNumber { get; set; }
    }
}
