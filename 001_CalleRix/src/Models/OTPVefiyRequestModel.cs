/*
 * Carries a one-time code, its type and the mobile number.
 */
namespace CalleRix.Models
{
    public class OTPVefiyRequestModel
    {
        public string OTP { get; set; }

        public string OTPType { get; set; }

        public string MobileNumber { get; set; }
    }
}
