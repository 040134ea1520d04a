/*
 * Static helpers shared across the app: text formatting for relative times, durations, initials,
 * addresses and invite messages; checks on email, password and video size; and session routines.
 * InitialAPIAsync loads reference lists, cart and page settings in a fixed order, using the
 * location ids stored on Settings.User. ClearAllData unregisters the device and wipes settings and
 * the local database, but keeps the auth token.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CalleRix.Models;
using System.Linq;
using System.Resources;
using CalleRix.Utilities;
using CalleRix.Services;
using CalleRix.LocalizeStrings;

namespace CalleRix.Helpers
{
    public static class Utility
    {
        public static string DateFormat = "dd MMM yyyy";
        public static string Date = "dd MMM";
        public static string Year = "yyyy";
        /// <summary>
        /// Quoted '/' and '-' are literal, so the separator ignores the culture's date separator.
        /// </summary>
        public static string DateTimeFormat = "dd'/'MM'/'yyyy hh:mm tt";
        public static string DashboardCountFormat = "yyyy'-'MM'-'dd";
        /// <summary>
        /// Completes at once without doing any registration work.
        /// </summary>
        public static async Task RegisterDevice()
        {
            await Task.FromResult(0);
        }

        /// <summary>
        /// Any failure is logged and swallowed, so callers get no exception.
        /// </summary>
        public static async Task UnRegisterDevice()
        {

            try
            {
                var objService = new AccountService();
                await objService.DeleteRegisterDevice();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Shared by IsValidPassword; each needs only one matching character anywhere.
        /// </summary>
        private static Regex hasNumber = new Regex(@"[0-9]+");
        private static Regex hasUpperChar = new Regex(@"[A-Z]+");
        private static Regex hasLowerChar = new Regex(@"[a-z]+");
        private static Regex hasSymbols = new Regex(@"[!@#$%^&*()_+=\[{\]};:<>|./?,-]");

        /// <summary>
        /// The gap is absolute, so future times are labelled like past ones. Units are rounded with
        /// Math.Round (halves to even) and tested from smallest to largest.
        /// </summary>
        public static string GetRelativeTime(DateTime dt)
        {
            var ts = new TimeSpan(DateTime.Now.Ticks - dt.Ticks);
            double delta = Math.Abs(ts.TotalSeconds);

            var second = delta;
            var minute = Math.Round(delta / 60);
            var hour = Math.Round(delta / 3600);
            var day = Math.Round(delta / 86400);
            var week = Math.Round(delta / 604800);
            var month = Math.Round(delta / 2600640);
            var year = Math.Round(delta / 31207680);

            if (second <= 60)
            {
                return "now";
            }
            // Example: 150 s gives minute = Math.Round(2.5) = 2, so the label is "2 mins", taken
            // from ts.Minutes.
            if (minute <= 60)
            {
                if (minute == 1)
                {
                    return "1 min";
                }
                return ts.Minutes.ToString() + " mins";
            }
            if (hour < 24)
            {
                if (hour == 1)
                {
                    return "1 hour";
                }
                return hour.ToString() + " hours";
            }
            // Within a week the label is dt's weekday name, except a one-day gap.
            if (day <= 7)
            {
                if (day == 1)
                {
                    return "yesterday";
                }
                return dt.DayOfWeek.ToString();
            }
            // Example: 10 days gives week = Math.Round(1.43) = 1, so "10 days".
            if (week <= 4.3)
            {
                return ts.Days.ToString() + " days";
            }
            if (month <= 12)
            {
                if (month == 1)
                {
                    return "1 month";
                }
                return month.ToString() + " months";
            }
            if (year == 1)
            {
                return "1 year";
            }
            return year.ToString() + " years";
        }

        public static bool IsValidEmail(string email)
        {
            if (email == null || string.IsNullOrEmpty(email))
                return false;

            return Regex.IsMatch(email, @"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$");
        }

        /// <summary>
        /// Treats the fraction as hundredths of an hour and rewrites it as minutes, keeping two
        /// digits. Example: 2.75 gives 60 * 75 / 100 = 45, so "02.45"; 1.5 has one digit, so 60 * 5
        /// / 10 = 30, giving "01.30". A whole 3 yields "03.00".
        /// </summary>
        public static string GetDurationBaseOnQty(double amtQty)
        {
            var value = amtQty.ToString().Split('.');
            if (value.Length > 1)
            {
                var qtySecond = value[1].Length > 2 ? value[1].Substring(0, 2) : value[1];
                int Secondvalue = ((60 * Convert.ToInt32(qtySecond)) / (qtySecond.Length == 1 ? 10 : 100));
                return Convert.ToDouble(value[0] + "." + Secondvalue.ToString("00")).ToString("00.00");
            }
            return amtQty.ToString("00.00");
        }

        /// <summary>
        /// Builds up to two upper-case initials. With setTwovalue, LastName becomes the first
        /// letter of FirstName's second word, so "alpha beta" gives "AB". Exceptions, such as a
        /// null FirstName with setTwovalue, are logged and the initials built so far are returned.
        /// </summary>
        public static string GetDisplayName(string FirstName = null, string LastName = null, bool setTwovalue = false)
        {
            var initials = "";
            try
            {
                if (setTwovalue)
                {
                    var name = FirstName.Split(' ');
                    LastName = name.Count() > 1 && name[1] != " " && !string.IsNullOrEmpty(name[1]) ? name[1].Substring(0, 1).ToUpper() : "";
                }
                initials = !string.IsNullOrEmpty(FirstName) ? FirstName.ToCharArray()[0].ToString() : string.Empty;
                initials += !string.IsNullOrEmpty(LastName) && !LastName.ToCharArray()[0].ToString().Equals(" ") ? LastName.ToCharArray()[0].ToString() : string.Empty;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

            return initials.ToUpper();

        }

        /// <summary>
        /// Bytes are divided by 1024 twice; true only when strictly over Maxsize megabytes.
        /// Example: 1,572,864 bytes is 1.5, over the default 1.
        /// </summary>
        public static bool IsVideoLarge(byte[] bytes, int Maxsize = 1)
        {
            return bytes != null && ((bytes.Length / 1024f) / 1024f) > Maxsize;
        }

        /// <summary>
        /// Needs eight or more characters with a symbol, a digit, a lower-case and an upper-case
        /// ASCII letter; "Abcdef1!" passes.
        /// </summary>
        public static bool IsValidPassword(string password)
        {
            if (password == null || string.IsNullOrEmpty(password))
                return false;
            if (password.Length < 8)
                return false;
            if (!hasSymbols.IsMatch(password))
                return false;
            if (!hasNumber.IsMatch(password))
                return false;
            if (!hasLowerChar.IsMatch(password))
                return false;
            if (!hasUpperChar.IsMatch(password))
                return false;

            return true;
        }

        /// <summary>
        /// Does nothing without a network. Each call gets its own service, disposed right after;
        /// the first exception stops the remaining calls and is logged.
        /// </summary>
        public static async Task InitialAPIAsync()
        {
            try
            {

                if (!ConnectivityHelper.Instance.IsNetworkAvailable(true))
                    return;

                using (var objService = new ConfigurationService())
                    await objService.GetStateList();
                using (var objService = new ConfigurationService())
                    await objService.GetCountryList();
                using (var objService = new ConfigurationService())
                    await objService.GetDistrictList(Settings.User.StateId);

                using (var objService = new ConfigurationService())
                    await objService.GetTalukaList(Settings.User.DistrictId);
                using (var objService = new ConfigurationService())
                    await objService.GetVillageList(Settings.User.TalukaId);

                using (var objService = new ConfigurationService())
                    await objService.GetOrderReturnType();
                using (var objService = new CartService())
                    await objService.GetCartData();
                using (var objService = new PageSettingService())
                    await objService.GetData(APIGetType.FirstTime);
                            
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The token is read before AppSettings.Clear and written back, so it survives.
        /// </summary>
        public static void ClearAllData()
        {
            try
            {
                // Only runs with a stored user id, and is not awaited, so ClearAllData does not
                // wait for it.
                if (!string.IsNullOrEmpty(Settings.User.UserId))
                    UnRegisterDevice();

                var token = Settings.AuthToken;

                Settings.AppSettings.Clear();
                Settings.AuthToken = token;
                DataBase.Instance.DeleteAllDbData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Joins the non-empty parts from street to country with ", "; street "12 Main", state "S",
        /// country "C" give "12 Main, S, C".
        /// </summary>
        public static string GetLocation(AddressModel address)
        {
            string shippingAddress = string.Empty;

            if (!string.IsNullOrEmpty(address.StreetAddress))
                shippingAddress = shippingAddress + address.StreetAddress + ", ";
            if (!string.IsNullOrEmpty(address.AddressLine2))
                shippingAddress = shippingAddress + address.AddressLine2 + ", ";
            if (!string.IsNullOrEmpty(address.Village))
                shippingAddress = shippingAddress + address.Village + ", ";
            if (!string.IsNullOrEmpty(address.Taluka))
                shippingAddress = shippingAddress + address.Taluka + ", ";
            if (!string.IsNullOrEmpty(address.District))
                shippingAddress = shippingAddress + address.District + ", ";
            if (!string.IsNullOrEmpty(address.State))
                shippingAddress = shippingAddress + address.State + ", ";
            if (!string.IsNullOrEmpty(address.Country))
                shippingAddress = shippingAddress + address.Country;

            return shippingAddress;
        }

        /// <summary>
        /// Both sizes are scaled by 1.5 before filling slots {1} and {2}; 100 x 50 becomes 150 and
        /// 75.
        /// </summary>
        public static string GetResizeImageURL(string imageURL, int width, int height)
        {
            return string.Format(Configuration.ImageSizeUrl, imageURL, width * 1.5, height * 1.5);
        }

        /// <summary>
        /// Joins localized lines with newlines, with InviteUrl right after the invitation line.
        /// </summary>
        public static string InviteMemberMessage(string InviteUrl)
        {
            return String.Format(LocalizationResources.Invite_CattleFeedAgri
                   + "\n" + LocalizationResources.Invite_PleaseInstallApplication
                   + " \n" + LocalizationResources.Invite_Android + " https://play.google.com/store/apps/details?id=com.example.farmapp"
                   + "\n" + LocalizationResources.Invite_iOS
                   + "\n" + LocalizationResources.Invite_UseThisInvitation
                   + InviteUrl
                   + "\n" + LocalizationResources.Invite_ToRegister
                   + "\n" + LocalizationResources.Invite_InviterMore10Members);
        }
    }
}
