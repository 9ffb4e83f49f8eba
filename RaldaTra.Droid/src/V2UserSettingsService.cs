/*
 * Reads and clears the V2 user settings stored in the app's default SharedPreferences. Load
 * returns null when api_key is missing or blank, or when any exception occurs. Otherwise it
 * returns the four stored strings, and any of the other three may be null.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Util;
using RaldaTra.Core;
using Android.Preferences;

namespace RaldaTra.Droid
{
    public class V2UserSettingsService : IV2UserSettingsService
    {
        public V2UserSettings Load()
        {
            try
            {
                var sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(global::Android.App.Application.Context);

                var api_key = sharedPreferences.GetString("api_key", null);
                // A blank or missing api_key counts as no settings, even if the other keys are
                // present.
                if (string.IsNullOrWhiteSpace(api_key))
                {
                    return null;
                }

                var settings = new V2UserSettings
                {
                    ApiKey = sharedPreferences.GetString("api_key", null),
                    BaseUrl = sharedPreferences.GetString("base_url", null),
                    DeviceId = sharedPreferences.GetString("device_id", null),
                    TenantId = sharedPreferences.GetString("tenant_id", null)
                };
                return settings;
            }
            catch
            {
                return null;
            }
        }

        public void Delete()
        {
            try
            {
                var sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(global::Android.App.Application.Context);
                // Clear removes every key in the default preferences, not only these four. Commit
                // writes synchronously, and any failure is swallowed.
                sharedPreferences.Edit().Clear().Commit();
            }
            catch
            {
            }
        }
    }
}
