/*
 * Bridges the Java BeaconDataFactory interface in both directions. When managed code calls
 * RequestBeaconData on a Java object, it converts the beacon and notifier into JNI values and
 * calls the Java method. When Java calls into a managed factory, n_RequestBeaconData turns the raw
 * handles back into managed objects and forwards the call. The handler delegate is created on
 * first use and then cached.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Client
{
	/// <summary>
	/// Wraps a Java BeaconDataFactory, and dispatches Java's data requests to managed factories.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/client/BeaconDataFactory", DoNotGenerateAcw=true)]
	internal class IBeaconDataFactoryInvoker : JavaInterfaceInvoker, IBeaconDataFactory {

		internal static readonly JniPeerMembers _members = new JniPeerMembers ("org/altbeacon/beacon/client/BeaconDataFactory", typeof (IBeaconDataFactoryInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The handle passes through Validate before the base constructor takes it.
		/// </summary>
		public IBeaconDataFactoryInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle, _members), transfer) {}

		/// <summary>
		/// This holds the one delegate Java calls back through; it stays null until the handler
		/// method below first runs.
		/// </summary>
		static Delegate cb_requestBeaconData;
#pragma warning disable 0169
		/// <summary>
		/// JNINativeWrapper wraps n_RequestBeaconData so that a managed exception is passed on to
		/// Java rather than leaving the native call unhandled.
		/// </summary>
		static Delegate GetRequestBeaconData_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconDataNotifier_Handler ()
		{
			if (cb_requestBeaconData == null)
				cb_requestBeaconData = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestBeaconData);
			return cb_requestBeaconData;
		}

		static void n_RequestBeaconData (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// The references belong to the Java caller and are freed when the native call returns,
			// so they are only wrapped (DoNotTransfer), never taken over.
			var __this = global::Java.Lang.Object.GetObject<IBeaconDataFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RequestBeaconData (global::Java.Lang.Object.GetObject<Beacon> (native_p0, JniHandleOwnership.DoNotTransfer),
					global::Java.Lang.Object.GetObject<IBeaconDataNotifier> (native_p1, JniHandleOwnership.DoNotTransfer));
		}
#pragma warning restore 0169

		/// <summary>
		/// This per-instance slot is handed by reference to MethodId, together with the Java name
		/// and signature.
		/// </summary>
		IntPtr id_requestBeaconData;
		public unsafe void RequestBeaconData (Beacon p0, IBeaconDataNotifier p1)
		{
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The notifier is an interface implementation, so it is sent as a local reference to
			// its Java peer; the beacon is sent by its own Handle.
			__args [1] = new JValue (JNIEnv.ToLocalJniHandle (p1));
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_requestBeaconData, "requestBeaconData", "(Lorg/altbeacon/beacon/Beacon;Lorg/altbeacon/beacon/BeaconDataNotifier;)V"), __args);
		}
	}
}
