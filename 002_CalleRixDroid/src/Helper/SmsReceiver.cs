using System.Text.RegularExpressions;
using Android.Content;

namespace CalleRix.Droid.Helper
{
    /// <summary>
    /// Reads the OTP out of the verification SMS that the SMS retriever hands in, and passes it to the OTP screen.
    /// </summary>
    public class SmsReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Static, so it is shared by every receiver instance. The latest bind replaces it and
        /// stays referenced until the next bind.
        /// </summary>
        static OTPListener otpListener;

        public static void bindListener(OTPListener listener)
        {
            otpListener = listener;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                // Takes the first standalone four-digit number. "Code 4821" yields 4821, while
                // "482199" yields nothing. A missing extra becomes an empty string and does not
                // match.
                var match = Regex.Match(intent.GetStringExtra("com.google.android.gms.auth.api.phone.EXTRA_SMS_MESSAGE") ?? string.Empty, @"\b\d{4}\b");
                if (match.Success)
                {
                    // With no listener bound, the code is dropped silently.
                    otpListener?.onOTPReceived(match.Value);
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
