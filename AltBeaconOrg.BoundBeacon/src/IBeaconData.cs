/*
 * Maps the Java BeaconData interface into C#. It has string values read and written by key through
 * Get and Set, a dirty flag, latitude and longitude properties, and Sync, which takes an
 * IBeaconDataNotifier. Register attributes tie each accessor to its Java method name and JNI
 * signature.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace AltBeaconOrg.BoundBeacon
{
    [Register("org/altbeacon/beacon/BeaconData", "", "AltBeaconOrg.BoundBeacon.IBeaconDataInvoker")]
    public interface IBeaconData : IJavaObject
    {
        [Register("get", "(Ljava/lang/String;)Ljava/lang/String;", "GetGet_Ljava_lang_String_Handler:AltBeaconOrg.BoundBeacon.IBeaconDataInvoker, AltBeacon")]
        string Get(string p0);

        bool IsDirty { [Register("isDirty", "()Z", "GetIsDirtyHandler:AltBeaconOrg.BoundBeacon.IBeaconDataInvoker, AltBeacon")] get; }

		/// <summary>
		/// Typed as java.lang.Double, the boxed Java type named in the Ljava/lang/Double;
		/// signature, not a primitive double.
		/// </summary>
		Java.Lang.Double Latitude {
            [Register("getLatitude", "()Ljava/lang/Double;", "GetGetLatitudeHandler:AltBeaconOrg.BoundBeacon.IBeaconDataInvoker, AltBeacon")] get;
            [Register("setLatitude", "(Ljava/lang/Double;)V", "GetSetLatitude_Ljava_lang_Double_Handler:AltBeaconOrg.BoundBeacon.IBeaconDataInvoker, AltBeacon")] set;
        }

        [Register("set", "(Ljava/lang/String;Ljava/lang/String;)V", "GetSet_Ljava_lang_String_Ljava_lang_String_Handler:AltBeaconOrg.BoundBeacon.IBeaconDataInvoker, AltBeacon")]
        void Set(string p0, string p1);

		/// <summary>
		/// Same boxed Double mapping as Latitude, with a separately registered getter and setter.
		/// </summary>
		Java.Lang.Double Longitude {
            [Register("getLongitude", "()Ljava/lang/Double;", "GetGetLongitudeHandler:AltBeaconOrg.BoundBeacon.IBeaconDataInvoker, AltBeacon")] get;
            [Register("setLongitude", "(Ljava/lang/Double;)V", "GetSetLongitude_Ljava_lang_Double_Handler:AltBeaconOrg.BoundBeacon.IBeaconDataInvoker, AltBeacon")] set;
        }

        [Register("sync", "(Lorg/altbeacon/beacon/BeaconDataNotifier;)V", "GetSync_Lorg_altbeacon_beacon_BeaconDataNotifier_Handler:AltBeaconOrg.BoundBeacon.IBeaconDataInvoker, AltBeacon")]
        void Sync(IBeaconDataNotifier p0);
    }
}
