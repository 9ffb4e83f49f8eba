using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Distance
{
    /// <summary>
    /// Interface for classes that provide distance estimates between a receiver and transmitter
    /// </summary>
    [Register("org/altbeacon/beacon/distance/DistanceCalculator", "", "AltBeaconOrg.BoundBeacon.Distance.IDistanceCalculatorInvoker")]
    public partial interface IDistanceCalculator : IJavaObject
    {
        /// <summary>
        /// p0 is the int passed as txPower and p1 the double passed as rssi by the implementing
        /// classes; the result is a double distance.
        /// </summary>
        [Register("calculateDistance", "(ID)D", "GetCalculateDistance_IDHandler:AltBeaconOrg.BoundBeacon.Distance.IDistanceCalculatorInvoker, AltBeacon")]
        double CalculateDistance(int p0, double p1);

    }
}
