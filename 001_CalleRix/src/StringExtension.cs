using System;
using CalleRix.Helpers;
using Newtonsoft.Json.Linq;

namespace CalleRix
{
    public static class StringExtension
    {
        /// <summary>
        /// True for null, empty and whitespace-only text such as "  ".
        /// </summary>
        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool EqualsIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The server sends a text in several languages as a JSON object keyed by language name
        /// ({"english":"...","hindi":"...","gujarati":"..."}); plain text is returned as it is.
        /// </summary>
        public static string ToPreferredLanguage(this string value)
        {
            // This quick check keeps plain text away from the JSON parser, which would throw on
            // it.
            if (value == null || !value.TrimStart().StartsWith("{"))
            {
                return value;
            }
            try
            {
                var texts = JObject.Parse(value);
                // Lookup order is the selected language (english when unset), then english, then
                // the raw string.
                return (string)(texts[Settings.SelectedLanguage ?? "english"] ?? texts["english"]) ?? value;
            }
            catch (Exception ex)
            {
                ex.LogException();
                return value;
            }
        }
    }
}
