/*
 * A phone number passes only when it is exactly ten digits from 0 to 9; null fails.
 */
using System.Text.RegularExpressions;

namespace CalleRix.Utilities.Extensions
{
    public static class ValidationExtension
    {
        public static bool PhoneNumberIsValid(this string phoneNumber)
        {
            return phoneNumber != null && Regex.IsMatch(phoneNumber, @"^[0-9]{10}$");
        }
    }
}
