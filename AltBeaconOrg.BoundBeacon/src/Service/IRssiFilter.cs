/*
 * Declares the managed side of the Java RssiFilter interface. Each member's Register attribute
 * names the Java method, its JNI signature and the handler getter on IRssiFilterInvoker that
 * routes Java calls to a managed implementation.
 */
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Service
{
	/// <summary>
	/// Smooths the RSSI measurements of one beacon.
	/// </summary>
	[Register ("org/altbeacon/beacon/service/RssiFilter", "", "AltBeaconOrg.BoundBeacon.Service.IRssiFilterInvoker")]
	public interface IRssiFilter : IJavaObject
	{
		int MeasurementCount {
			[Register ("getMeasurementCount", "()I", "GetGetMeasurementCountHandler:AltBeaconOrg.BoundBeacon.Service.IRssiFilterInvoker, AltBeacon")] get;
		}

		/// <summary>
		/// The measurement is a boxed Java Integer reference, so the invoker passes a null rssi
		/// through as a Java null.
		/// </summary>
		[Register ("addMeasurement", "(Ljava/lang/Integer;)V", "GetAddMeasurement_Ljava_lang_Integer_Handler:AltBeaconOrg.BoundBeacon.Service.IRssiFilterInvoker, AltBeacon")]
		void AddMeasurement (global::Java.Lang.Integer rssi);

		[Register ("calculateRssi", "()D", "GetCalculateRssiHandler:AltBeaconOrg.BoundBeacon.Service.IRssiFilterInvoker, AltBeacon")]
		double CalculateRssi ();

		[Register ("noMeasurementsAvailable", "()Z", "GetNoMeasurementsAvailableHandler:AltBeaconOrg.BoundBeacon.Service.IRssiFilterInvoker, AltBeacon")]
		bool NoMeasurementsAvailable ();
	}
}
