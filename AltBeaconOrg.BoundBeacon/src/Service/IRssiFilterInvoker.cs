/*
 * Connects Java RssiFilter objects and managed IRssiFilter implementations in both directions.
 * Managed calls on a wrapped Java object go through the instance members at the end. Each of those
 * looks up its JNI method ID on the object's runtime class at first use, stores it in its own
 * field and then calls it. Java calls on a managed implementation arrive at the static n_ methods,
 * whose delegates the Get...Handler methods build once each; these are the getters named in
 * IRssiFilter's Register attributes. Each n_ method finds the managed peer for Java's this,
 * forwards the call and returns the result to Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Service
{
	/// <summary>
	/// Wraps a Java RssiFilter that has no dedicated managed class, and dispatches Java's filter
	/// calls to managed implementations.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/service/RssiFilter", DoNotGenerateAcw=true)]
	internal class IRssiFilterInvoker : JavaInterfaceInvoker, IRssiFilter {

		internal static readonly JniPeerMembers _members = new JniPeerMembers ("org/altbeacon/beacon/service/RssiFilter", typeof (IRssiFilterInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Validate checks that the object implements RssiFilter before the base constructor takes
		/// the handle, and throws InvalidCastException otherwise.
		/// </summary>
		public IRssiFilterInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle, _members), transfer) {}

		/// <summary>
		/// One cached delegate per interface method, shared by all instances; each stays null until
		/// its getter first runs.
		/// </summary>
		static Delegate cb_getMeasurementCount;
		static Delegate cb_addMeasurement_Ljava_lang_Integer_;
		static Delegate cb_calculateRssi;
		static Delegate cb_noMeasurementsAvailable;
#pragma warning disable 0169
		/// <summary>
		/// Named in IRssiFilter's Register attribute for MeasurementCount, so it is reached by that
		/// name rather than from C#.
		/// </summary>
		static Delegate GetGetMeasurementCountHandler ()
		{
			if (cb_getMeasurementCount == null)
				cb_getMeasurementCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMeasurementCount);
			return cb_getMeasurementCount;
		}

		static int n_GetMeasurementCount (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer, because the reference to this belongs to Java's calling frame.
			return global::Java.Lang.Object.GetObject<IRssiFilter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MeasurementCount;
		}

		static Delegate GetAddMeasurement_Ljava_lang_Integer_Handler ()
		{
			if (cb_addMeasurement_Ljava_lang_Integer_ == null)
				cb_addMeasurement_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddMeasurement_Ljava_lang_Integer_);
			return cb_addMeasurement_Ljava_lang_Integer_;
		}

		static void n_AddMeasurement_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_rssi)
		{
			var __this = global::Java.Lang.Object.GetObject<IRssiFilter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Integer argument is wrapped without taking ownership, for the same reason as
			// this.
			__this.AddMeasurement (global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_rssi, JniHandleOwnership.DoNotTransfer));
		}

		static Delegate GetCalculateRssiHandler ()
		{
			if (cb_calculateRssi == null)
				cb_calculateRssi = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_CalculateRssi);
			return cb_calculateRssi;
		}

		static double n_CalculateRssi (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<IRssiFilter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CalculateRssi ();
		}

		static Delegate GetNoMeasurementsAvailableHandler ()
		{
			if (cb_noMeasurementsAvailable == null)
				cb_noMeasurementsAvailable = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_NoMeasurementsAvailable);
			return cb_noMeasurementsAvailable;
		}

		static bool n_NoMeasurementsAvailable (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<IRssiFilter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).NoMeasurementsAvailable ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs are cached per invoker instance, because each one is resolved against that
		/// instance's own runtime class.
		/// </summary>
		IntPtr id_getMeasurementCount;
		public unsafe int MeasurementCount {
			get { return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_getMeasurementCount, "getMeasurementCount", "()I")); }
		}

		IntPtr id_addMeasurement_Ljava_lang_Integer_;
		public unsafe void AddMeasurement (global::Java.Lang.Integer rssi)
		{
			JValue* __args = stackalloc JValue [1];
			// A null rssi is sent to Java as a null Integer reference.
			__args [0] = new JValue ((rssi == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rssi).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_addMeasurement_Ljava_lang_Integer_, "addMeasurement", "(Ljava/lang/Integer;)V"), __args);
		}

		IntPtr id_calculateRssi;
		public unsafe double CalculateRssi ()
		{
			// calculateRssi takes no arguments, so the argument pointer is null.
			return JNIEnv.CallDoubleMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_calculateRssi, "calculateRssi", "()D"), null);
		}

		IntPtr id_noMeasurementsAvailable;
		public unsafe bool NoMeasurementsAvailable ()
		{
			return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_noMeasurementsAvailable, "noMeasurementsAvailable", "()Z"), null);
		}
	}
}
