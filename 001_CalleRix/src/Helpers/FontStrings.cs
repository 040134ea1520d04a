/*
 * Maps the side menu's item names to characters of the app's icon font, so a text view can draw
 * the matching icon from its name.
 */
using System.Collections.Generic;

namespace CalleRix.Helpers
{
    /// <summary>
    /// Glyphs of the app's icon font, by the side menu's names.
    /// </summary>
    public static class FontStrings
    {
        /// <summary>
        /// Keys must match the menu names exactly, because the dictionary uses the default
        /// case-sensitive comparer.
        /// </summary>
        static readonly Dictionary<string, string> glyphs = new Dictionary<string, string>
        {
            { "Home", "\ue900" },
            { "Dealer", "\ue901" },
            { "Product", "\ue902" },
            { "Market", "\ue903" },
            { "Calendar", "\ue904" },
            { "News", "\ue905" },
            { "Blog", "\ue906" },
            { "Faq", "\ue907" },
            { "Order", "\ue908" },
            { "MyOrder", "\ue909" },
            { "InviteEarn", "\ue90a" },
            { "Settings", "\ue90b" },
            { "AvailableStock", "\ue90c" },
            { "ImportStock", "\ue90d" },
            { "ExportStock", "\ue90e" },
            { "OrderStatus", "\ue90f" },
            { "COD", "\ue910" },
            { "CODStatus", "\ue911" },
            { "LedgerReport", "\ue912" },
            { "Challan", "\ue913" },
            { "Info", "\ue914" },
            { "Maps", "\ue915" }
        };

        public static string GetFontString(string key)
        {
            // An unknown name gives an empty string instead of an exception, so the icon draws
            // nothing; a null key makes TryGetValue throw.
            return glyphs.TryGetValue(key, out var glyph) ? glyph : string.Empty;
        }
    }
}
