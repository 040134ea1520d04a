// Stand-in for Xam.Plugins.Settings (Plugin.Settings): CrossSettings.Current keeps the app's settings
// as JSON in settings.json in the app data folder (CALLERIX_DATA, as the core's Configuration reads it).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);

        bool AddOrUpdateValue<T>(string key, T value);

        void Clear();
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();

        /// <summary>
        /// The real plugin keeps values in the platform's preference store. This stub keeps them as
        /// JSON text in one file, and every call reads or rewrites the whole file. Any T that
        /// Json.NET can round-trip is therefore accepted.
        /// </summary>
        class FileSettings : ISettings
        {
            readonly object gate = new object();

            string FilePath => Path.Combine(Environment.GetEnvironmentVariable("CALLERIX_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CalleRix"), "settings.json");

            Dictionary<string, string> Read()
            {
                return File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
            }

            void Write(Dictionary<string, string> values)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
            }

            public T GetValueOrDefault<T>(string key, T defaultValue)
            {
                lock (gate)
                {
                    return Read().TryGetValue(key, out var value) ? JsonConvert.DeserializeObject<T>(value) : defaultValue;
                }
            }

            public bool AddOrUpdateValue<T>(string key, T value)
            {
                lock (gate)
                {
                    var values = Read();
                    values[key] = JsonConvert.SerializeObject(value);
                    Write(values);
                    return true;
                }
            }

            public void Clear()
            {
                lock (gate)
                {
                    Write(new Dictionary<string, string>());
                }
            }
        }
    }
}
