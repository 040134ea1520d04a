/*
 * Formats a date as year-month-day, a T, then 24-hour time to the second, with invariant digits
 * and no offset or fraction.
 */
using System;
using System.Globalization;

namespace CalleRix.Utilities.Extensions
{
    public static class DateTimeExtension
    {
        public static string ToLocalDateStringFormat(this DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
