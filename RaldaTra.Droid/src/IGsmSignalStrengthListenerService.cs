/*
 * Declares a contract exposing a settable integer signal strength value.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Telephony;

namespace RaldaTra.Droid
{
    public interface IGsmSignalStrengthListenerService
    {
        int SignalStrength { get; set; }
    }
}
