/*
 * Maps the Java MonitorNotifier callback interface into C#, with methods for entering a Region,
 * exiting one, and reporting a determined state as an int. Register attributes set each Java name
 * and signature.
 */
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
    [Register("org/altbeacon/beacon/MonitorNotifier", "", "AltBeaconOrg.BoundBeacon.IMonitorNotifierInvoker")]
    public interface IMonitorNotifier : IJavaObject
    {
        [Register("didDetermineStateForRegion", "(ILorg/altbeacon/beacon/Region;)V", "GetDidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_Handler:AltBeaconOrg.BoundBeacon.IMonitorNotifierInvoker, AltBeacon")]
        void DidDetermineStateForRegion(int p0, Region p1);

        [Register("didEnterRegion", "(Lorg/altbeacon/beacon/Region;)V", "GetDidEnterRegion_Lorg_altbeacon_beacon_Region_Handler:AltBeaconOrg.BoundBeacon.IMonitorNotifierInvoker, AltBeacon")]
        void DidEnterRegion(Region p0);

        [Register("didExitRegion", "(Lorg/altbeacon/beacon/Region;)V", "GetDidExitRegion_Lorg_altbeacon_beacon_Region_Handler:AltBeaconOrg.BoundBeacon.IMonitorNotifierInvoker, AltBeacon")]
        void DidExitRegion(Region p0);
    }
}
