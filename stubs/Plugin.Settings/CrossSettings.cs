// Stand-in for Plugin.Settings (not served by any registry here): keeps the app's settings in settings.json in the WEDDING_DATA folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only string values are offered here; the library's ISettings also has overloads for other
    /// value types such as bool, int and DateTime.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);

        bool AddOrUpdateValue(string key, string value);

        void Clear();
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>
        /// Values go to one JSON file instead of the platform preference store the library uses.
        /// </summary>
        public static ISettings Current { get; } = new FileSettings();
    }

    /// <summary>The file is read on every call, so values written by another process are seen.</summary>
    sealed class FileSettings : ISettings
    {
        static string FilePath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("WEDDING_DATA");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "wedding");
                }
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, "settings.json");
            }
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (this)
            {
                return Read().TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        /// <summary>A null value removes the key.</summary>
        public bool AddOrUpdateValue(string key, string value)
        {
            lock (this)
            {
                var values = Read();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }
                Write(values);
                return true;
            }
        }

        public void Clear()
        {
            lock (this)
            {
                Write(new Dictionary<string, string>());
            }
        }

        static Dictionary<string, string> Read()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        static void Write(Dictionary<string, string> values)
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }
}
