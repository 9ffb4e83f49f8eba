/*
 * Maps the Java BeaconDataNotifier callback into C#. Its single method receives a Beacon, an
 * IBeaconData and a DataProviderException, following the JNI signature in its Register attribute.
 */
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
    [Register("org/altbeacon/beacon/BeaconDataNotifier", "", "AltBeaconOrg.BoundBeacon.IBeaconDataNotifierInvoker")]
    public interface IBeaconDataNotifier : IJavaObject
    {
        [Register("beaconDataUpdate", "(Lorg/altbeacon/beacon/Beacon;Lorg/altbeacon/beacon/BeaconData;Lorg/altbeacon/beacon/client/DataProviderException;)V", "GetBeaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_Handler:AltBeaconOrg.BoundBeacon.IBeaconDataNotifierInvoker, AltBeacon")]
        void BeaconDataUpdate(Beacon p0, IBeaconData p1, AltBeaconOrg.BoundBeacon.Client.DataProviderException p2);
    }
}
