/*
 * Maps the Java BeaconDataFactory interface into C#: its one method takes a Beacon and an
 * IBeaconDataNotifier, and the Register attributes tie it to the Java name and signature.
 */
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Client
{
    [Register("org/altbeacon/beacon/client/BeaconDataFactory", "", "AltBeaconOrg.BoundBeacon.Client.IBeaconDataFactoryInvoker")]
    public interface IBeaconDataFactory : IJavaObject
    {
        [Register("requestBeaconData", "(Lorg/altbeacon/beacon/Beacon;Lorg/altbeacon/beacon/BeaconDataNotifier;)V", "GetRequestBeaconData_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconDataNotifier_Handler:AltBeaconOrg.BoundBeacon.Client.IBeaconDataFactoryInvoker, AltBeacon")]
        void RequestBeaconData(Beacon p0, IBeaconDataNotifier p1);
    }
}
