/*
 * A weather location result: its key and localized display name.
 */
namespace CalleRix.Models
{
    public class WeatherLocationModel
    {
        public string Key { get; set; }
        public string LocalizedName { get; set; }
    }
}
