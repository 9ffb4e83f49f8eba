/*
 * Maps the Java RangeNotifier callback into C#. Its one method receives the ranged beacons, with
 * java.util.Collection surfaced as ICollection<Beacon>, plus a Region.
 */
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
    [Register("org/altbeacon/beacon/RangeNotifier", "", "AltBeaconOrg.BoundBeacon.IRangeNotifierInvoker")]
    public interface IRangeNotifier : IJavaObject
    {
        [Register("didRangeBeaconsInRegion", "(Ljava/util/Collection;Lorg/altbeacon/beacon/Region;)V", "GetDidRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_Handler:AltBeaconOrg.BoundBeacon.IRangeNotifierInvoker, AltBeacon")]
        void DidRangeBeaconsInRegion(ICollection<Beacon> p0, Region p1);
    }
}
