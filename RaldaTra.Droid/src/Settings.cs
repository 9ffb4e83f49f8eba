/*
 * Keeps the device and tenant ids, the notification-hub path and connection string, and the SOS
 * hardware-button flag in a private shared-preferences file named settings, which is opened again
 * on every property access. It also vibrates the device for a given number of milliseconds.
 */
using Android.App;
using Android.Content;
using RaldaTra.Core;
using RaldaTra.Core.Helpers;

namespace RaldaTra.Droid
{
    /// <summary>
    /// The app's settings, kept in their own shared preferences so that deleting the V2 user
    /// settings leaves them alone.
    /// </summary>
    public class Settings : ISettings
    {
        private ISharedPreferences Preferences => Application.Context.GetSharedPreferences("settings", FileCreationMode.Private);

        public string DeviceId { get => Get("device_id"); set => Put("device_id", value); }
        public string TenantId { get => Get("tenant_id"); set => Put("tenant_id", value); }
        public string AzureNotificationHubPath { get => Get("hub_path"); set => Put("hub_path", value); }
        public string AzureNotificationHubConnectionString { get => Get("hub_connection_string"); set => Put("hub_connection_string", value); }

        public bool MonitorMeTriggerSOSViaHardwareButton
        {
            get => Preferences.GetBoolean("monitor_me_trigger_sos_via_hardware_button", false);
            set => Preferences.Edit().PutBoolean("monitor_me_trigger_sos_via_hardware_button", value).Commit();
        }

        /// <summary>
        /// A key that was never written reads back as null, and the SOS flag defaults to false.
        /// </summary>
        private string Get(string key) => Preferences.GetString(key, null);

        /// <summary>
        /// Commit writes synchronously before it returns, so the next read sees the value set here.
        /// Setting null removes the key.
        /// </summary>
        private void Put(string key, string value) => Preferences.Edit().PutString(key, value).Commit();
    }

    public class PlatformHelper : IPlatformHelper
    {
        public void Vibrate(int milliseconds)
        {
            var vibrator = (Android.OS.Vibrator)Application.Context.GetSystemService(Context.VibratorService);
            vibrator.Vibrate(milliseconds);
        }
    }
}
