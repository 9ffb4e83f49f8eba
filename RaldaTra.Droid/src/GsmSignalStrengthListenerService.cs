/*
 * Registers a GSM signal listener with the TelephonyManager when constructed and keeps the latest
 * reported strength in SignalStrength. SignalStrength starts at 99, the unknown value, and changes
 * only when a GSM update arrives.
 */
using Android.App;
using Android.Content;
using Android.Telephony;

namespace RaldaTra.Droid
{
    public class GsmSignalStrengthListenerService : IGsmSignalStrengthListenerService
    {
        private TelephonyManager TelephonyManager { get; set; }
        private GsmSignalStrengthListener GsmSignalStrengthListener { get; set; }

        public int SignalStrength { get; set; } = 99;

        public GsmSignalStrengthListenerService()
        {
            TelephonyManager = (TelephonyManager)global::Android.App.Application.Context.GetSystemService(Context.TelephonyService);
            GsmSignalStrengthListener = new GsmSignalStrengthListener();
            // Only signal strength changes are requested from the TelephonyManager.
            TelephonyManager.Listen(GsmSignalStrengthListener, PhoneStateListenerFlags.SignalStrengths);

            GsmSignalStrengthListener.SignalStrengthChanged += HandleSignalStrengthChanged;
        }

        private void HandleSignalStrengthChanged(int strength)
        {
            SignalStrength = strength;
        }
    }
}
