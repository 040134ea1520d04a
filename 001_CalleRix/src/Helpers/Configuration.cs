using System;
using System.IO;

namespace CalleRix.Helpers
{
    /// <summary>
    /// Server addresses and app folders. The CalleRix API address comes from the CALLERIX_API setting
    /// (default: this machine); images, weather and the payment page are served from it too.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Read on every access. Other URLs append to it without a slash, so it must end in "/".
        /// </summary>
        public static string BaseUrl => Environment.GetEnvironmentVariable("CALLERIX_API") ?? "http://127.0.0.1:5080/";

        public static string BaseImageUrl => BaseUrl;

        /// <summary>
        /// Placeholders: {0} image URL, {1} width, {2} height; filled by Utility.GetResizeImageURL.
        /// </summary>
        public static string ImageSizeUrl => "{0}?width={1}&height={2}";

        public static string BaseWeatherUrl => BaseUrl + "locations/v1/cities/geoposition/search";

        public static string BaseWeatherForecastUrl => BaseUrl + "forecasts/v1/daily/5day/";

        public static string BaseWeatherIconUrl => BaseUrl + "images/weathericons/{0}-s.png";

        public static string WeatherAPIKey => Environment.GetEnvironmentVariable("CALLERIX_WEATHER_KEY") ?? string.Empty;

        public static string Depedent => "Dependent";

        /// <summary>
        /// unchecked is needed because the literal exceeds int.MaxValue; the resulting int is
        /// negative.
        /// </summary>
        public static int NavigationBackgroundColor => unchecked((int)0xFF2E7D32);

        /// <summary>
        /// CALLERIX_DATA overrides the default folder under LocalApplicationData.
        /// </summary>
        public static string AppDataFolder => Environment.GetEnvironmentVariable("CALLERIX_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CalleRix");
    }
}
