/*
 * Thin Json.NET wrappers with default settings: Deserialize turns text into T, and Serialize turns
 * any object into JSON text.
 */
using Newtonsoft.Json;

namespace CalleRix.Utilities.Extensions
{
    public static class JsonExtension
    {
        public static T Deserialize<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string Serialize(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
