/*
 * Lets managed code call a Java object that implements org.altbeacon.beacon.RangeNotifier, and
 * lets Java call managed implementations of IRangeNotifier. For outgoing calls,
 * DidRangeBeaconsInRegion turns its arguments into JNI references and calls
 * didRangeBeaconsInRegion on the wrapped object. The method ID is resolved against that object's
 * runtime class through the base class's MethodId and cached per instance. For incoming calls, the
 * handler getter hands out a cached delegate to the static n_ method. That method wraps the raw
 * JNI references as managed objects and forwards the call to the managed peer.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
	/// <summary>
	/// Wraps a Java RangeNotifier, and dispatches Java's didRangeBeaconsInRegion calls to managed
	/// implementations.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/RangeNotifier", DoNotGenerateAcw=true)]
	internal class IRangeNotifierInvoker : JavaInterfaceInvoker, IRangeNotifier {

		internal static readonly JniPeerMembers _members = new JniPeerMembers ("org/altbeacon/beacon/RangeNotifier", typeof (IRangeNotifierInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Validate runs before the base constructor, so a handle whose object is not a
		/// RangeNotifier throws InvalidCastException before this wrapper takes ownership of it.
		/// </summary>
		public IRangeNotifierInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle, _members), transfer) {}

		static Delegate cb_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the JNINativeWrapper delegate for n_DidRangeBeaconsInRegion on the first call and
		/// returns that same delegate afterwards; the static field keeps it referenced.
		/// </summary>
		static Delegate GetDidRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_Handler ()
		{
			if (cb_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_ == null)
				cb_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_DidRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_);
			return cb_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_;
		}

		static void n_DidRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// The references arrive from Java owned by the calling frame, so DoNotTransfer keeps
			// these wrappers from releasing them.
			var __this = global::Java.Lang.Object.GetObject<IRangeNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java collection of beacons is wrapped as an ICollection<Beacon> for the managed
			// implementation.
			var p0 = JavaCollection<Beacon>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = global::Java.Lang.Object.GetObject<Region> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.DidRangeBeaconsInRegion (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_;
		public unsafe void DidRangeBeaconsInRegion (ICollection<Beacon> p0, Region p1)
		{
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (JavaCollection<Beacon>.ToLocalJniHandle (p0));
			// A null region is sent to Java as a null reference.
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_, "didRangeBeaconsInRegion", "(Ljava/util/Collection;Lorg/altbeacon/beacon/Region;)V"), __args);
		}
	}
}
