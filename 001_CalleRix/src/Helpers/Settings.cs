/*
 * Keeps the user's session and preferences in the platform key-value store of Plugin.Settings,
 * with each property stored under a key named after itself. Every get reads the store afresh and
 * nothing is cached in memory, so a set is seen by the next read. The User is stored as JSON text
 * and rebuilt on each read.
 */
using CalleRix.Models;
using CalleRix.Utilities.Extensions;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace CalleRix.Helpers
{
    public static class Settings
    {
        public static ISettings AppSettings => CrossSettings.Current;

        public static User User
        {
            // An empty stored string deserializes to null, so before any login this returns a new
            // empty User. Each read builds a fresh object, so changing its fields stores nothing
            // until User is assigned again.
            get => AppSettings.GetValueOrDefault(nameof(User), string.Empty).Deserialize<User>() ?? new User();
            // Assigning null stores the text null, which reads back as a new User.
            set => AppSettings.AddOrUpdateValue(nameof(User), value.Serialize());
        }

        public static string AuthToken
        {
            get => AppSettings.GetValueOrDefault(nameof(AuthToken), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(AuthToken), value);
        }

        public static bool IsLogin
        {
            get => AppSettings.GetValueOrDefault(nameof(IsLogin), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsLogin), value);
        }

        public static string SelectedLanguage
        {
            // Defaults to english, the same key that StringExtension.ToPreferredLanguage looks up
            // in multi-language texts.
            get => AppSettings.GetValueOrDefault(nameof(SelectedLanguage), "english");
            set => AppSettings.AddOrUpdateValue(nameof(SelectedLanguage), value);
        }

        public static int SelectedLangaugeId
        {
            // Defaults to 4 on its own; nothing here keeps it in step with SelectedLanguage, so a
            // language change needs both set.
            get => AppSettings.GetValueOrDefault(nameof(SelectedLangaugeId), 4);
            set => AppSettings.AddOrUpdateValue(nameof(SelectedLangaugeId), value);
        }

        public static double Latitude
        {
            // Latitude and Longitude stay 0 until a position is stored.
            get => AppSettings.GetValueOrDefault(nameof(Latitude), 0d);
            set => AppSettings.AddOrUpdateValue(nameof(Latitude), value);
        }

        public static double Longitude
        {
            get => AppSettings.GetValueOrDefault(nameof(Longitude), 0d);
            set => AppSettings.AddOrUpdateValue(nameof(Longitude), value);
        }

        public static int CartCount
        {
            get => AppSettings.GetValueOrDefault(nameof(CartCount), 0);
            set => AppSettings.AddOrUpdateValue(nameof(CartCount), value);
        }

        public static string GeneralProductString
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralProductString), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralProductString), value);
        }

        public static string OrderNumberString
        {
            get => AppSettings.GetValueOrDefault(nameof(OrderNumberString), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(OrderNumberString), value);
        }

        public static string DeviceToken
        {
            get => AppSettings.GetValueOrDefault(nameof(DeviceToken), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(DeviceToken), value);
        }

        public static int NotificationCount
        {
            get => AppSettings.GetValueOrDefault(nameof(NotificationCount), 0);
            set => AppSettings.AddOrUpdateValue(nameof(NotificationCount), value);
        }

        public static bool IsChecked
        {
            get => AppSettings.GetValueOrDefault(nameof(IsChecked), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsChecked), value);
        }

        public static bool IsLanguage
        {
            get => AppSettings.GetValueOrDefault(nameof(IsLanguage), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsLanguage), value);
        }

        public static bool IsMarket
        {
            get => AppSettings.GetValueOrDefault(nameof(IsMarket), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsMarket), value);
        }
    }
}
