/*
 * Callback contract that receives a one-time password as a string.
 */
namespace CalleRix.Droid.Helper
{
    public interface OTPListener
    {
        void onOTPReceived(string otp);
    }
}
