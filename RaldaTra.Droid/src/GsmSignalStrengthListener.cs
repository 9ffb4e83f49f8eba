/*
 * PhoneStateListener that forwards the GSM signal strength of each update through
 * SignalStrengthChanged; updates that are not GSM are ignored.
 */
using Android.Telephony;

namespace RaldaTra.Droid
{
    public class GsmSignalStrengthListener : PhoneStateListener
    {
        public delegate void SignalStrengthChangedDelegate(int strength);

        public event SignalStrengthChangedDelegate SignalStrengthChanged;

        public override void OnSignalStrengthsChanged(SignalStrength signalStrength)
        {
            if (signalStrength.IsGsm)
            {
                // GsmSignalStrength is an ASU value from 0 to 31, with 99 meaning unknown.
                SignalStrengthChanged?.Invoke(signalStrength.GsmSignalStrength);
            }
        }
    }
}
