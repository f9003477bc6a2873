/*
 * Keeps a few app values in the platform settings store from Plugin.Settings, each under its
 * property's own name as the key. Reads return an empty string when a key is absent, except
 * MachineId, which creates and saves a new GUID on its first read.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace Wedding.Services
{
    public class ApplicationSettings : IApplicationSettings
    {
        static ISettings AppSettings => CrossSettings.Current;

        public string MachineId
        {
            get
            {
                // Once saved, the same GUID comes back on every later read until the setting is
                // cleared or overwritten.
                var computerId = AppSettings.GetValueOrDefault(nameof(MachineId), string.Empty);

                // Make sure computer ID is unique & set.
                if (String.IsNullOrEmpty(computerId))
                {
                    computerId = Guid.NewGuid().ToString();
                    AppSettings.AddOrUpdateValue(nameof(MachineId), computerId);
                }

                return computerId;
            }
            set { AppSettings.AddOrUpdateValue(nameof(MachineId), value); }
        }

        public string LastPhone
        {
            get { return AppSettings.GetValueOrDefault(nameof(LastPhone), String.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(LastPhone), value); }
        }

        [System.ComponentModel.PasswordPropertyTextAttribute(true)]
        public string LastPassword
        {
            get { return AppSettings.GetValueOrDefault(nameof(LastPassword), String.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(LastPassword), value); }
        }

        public void ClearAllData()
        {
            // This also removes MachineId, so the next read of it makes and stores a fresh GUID.
            AppSettings.Clear();
        }
    }
}
