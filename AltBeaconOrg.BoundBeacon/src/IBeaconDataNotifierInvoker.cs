/*
 * Connects the Java BeaconDataNotifier interface with managed code. n_BeaconDataUpdate, reached
 * through a delegate created once, wraps the beacon, the data and the exception that Java sends
 * and forwards them to the managed notifier. BeaconDataUpdate goes the other way and packs the
 * same three values into JNI arguments.
 */
using System;
using Android.Runtime;
using Java.Interop;
using AltBeaconOrg.BoundBeacon.Client;

namespace AltBeaconOrg.BoundBeacon
{
	/// <summary>
	/// Wraps a Java BeaconDataNotifier, and dispatches Java's data updates to managed notifiers.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/BeaconDataNotifier", DoNotGenerateAcw=true)]
	internal class IBeaconDataNotifierInvoker : JavaInterfaceInvoker, IBeaconDataNotifier {

		internal static readonly JniPeerMembers _members = new JniPeerMembers ("org/altbeacon/beacon/BeaconDataNotifier", typeof (IBeaconDataNotifierInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The handle passes through Validate before the base constructor takes it.
		/// </summary>
		public IBeaconDataNotifierInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle, _members), transfer) {}

		static Delegate cb_beaconDataUpdate;
#pragma warning disable 0169
		/// <summary>
		/// The delegate is built once and cached, and JNINativeWrapper passes managed exceptions on
		/// to Java.
		/// </summary>
		static Delegate GetBeaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_Handler ()
		{
			if (cb_beaconDataUpdate == null)
				cb_beaconDataUpdate = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_BeaconDataUpdate);
			return cb_beaconDataUpdate;
		}

		static void n_BeaconDataUpdate (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			// All four references belong to the Java caller, so each is wrapped with DoNotTransfer
			// rather than taken over.
			var __this = global::Java.Lang.Object.GetObject<IBeaconDataNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.BeaconDataUpdate (global::Java.Lang.Object.GetObject<Beacon> (native_p0, JniHandleOwnership.DoNotTransfer),
					global::Java.Lang.Object.GetObject<IBeaconData> (native_p1, JniHandleOwnership.DoNotTransfer),
					global::Java.Lang.Object.GetObject<DataProviderException> (native_p2, JniHandleOwnership.DoNotTransfer));
		}
#pragma warning restore 0169

		IntPtr id_beaconDataUpdate;
		public unsafe void BeaconDataUpdate (Beacon p0, IBeaconData p1, DataProviderException p2)
		{
			JValue* __args = stackalloc JValue [3];
			// The beacon and the exception are sent by their own handles, or IntPtr.Zero for null.
			// The data is an interface implementation, so it goes as a local reference to its Java
			// peer.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (JNIEnv.ToLocalJniHandle (p1));
			// The cast to Java.Lang.Throwable reads the exception's JNI handle, because
			// DataProviderException derives from Java.Lang.Exception.
			__args [2] = new JValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) p2).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_beaconDataUpdate, "beaconDataUpdate", "(Lorg/altbeacon/beacon/Beacon;Lorg/altbeacon/beacon/BeaconData;Lorg/altbeacon/beacon/client/DataProviderException;)V"), __args);
		}
	}
}
