/*
 * Stores settings in private Android shared preferences. Reads and writes pick the typed
 * preference call from T, and any type other than string or long throws NotSupportedException.
 */
using System;
using Android.App;
using Android.Content;
using Domain.Services;

namespace Droid.Services
{
    /// <summary>
    /// ISettingsService over the app's shared preferences, which persist between runs. Values are
    /// strings or longs; storing a null string removes the key.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        private const string PreferencesName = "ralsaren_settings";

        /// <summary>
        /// Fetched again on every access rather than held in a field.
        /// </summary>
        private static ISharedPreferences Preferences =>
            Application.Context.GetSharedPreferences(PreferencesName, FileCreationMode.Private);

        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            if (typeof(T) == typeof(string))
                return (T)(object)Preferences.GetString(key, (string)(object)defaultValue);
            if (typeof(T) == typeof(long))
                return (T)(object)Preferences.GetLong(key, (long)(object)defaultValue);
            // For example, asking for an int or bool setting throws here instead of returning the
            // default.
            throw new NotSupportedException("Setting type " + typeof(T).Name);
        }

        public void AddOrUpdateValue<T>(string key, T value)
        {
            var editor = Preferences.Edit();
            if (typeof(T) == typeof(string))
            {
                // Removing the key means a later read returns the caller's default.
                if (value == null)
                    editor.Remove(key);
                else
                    editor.PutString(key, (string)(object)value);
            }
            else if (typeof(T) == typeof(long))
                editor.PutLong(key, (long)(object)value);
            else
                throw new NotSupportedException("Setting type " + typeof(T).Name);
            // Apply updates the in-memory preferences at once and writes them to disk in the
            // background.
            editor.Apply();
        }
    }
}
