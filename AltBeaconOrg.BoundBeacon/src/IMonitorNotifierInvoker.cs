/*
 * Connects the Java MonitorNotifier interface with managed code, for region enter, exit and state
 * callbacks. Java calls come in through n_ methods: each is reached by a delegate that its handler
 * method creates once, turns the region handle into a managed Region without taking the reference
 * over, and calls the managed notifier. Managed calls on a Java notifier go through the public
 * methods, which pack the region's handle (IntPtr.Zero for null) and call the Java method by name
 * and signature.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
	/// <summary>
	/// Wraps a Java MonitorNotifier, and dispatches Java's region monitoring calls to managed
	/// implementations.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/MonitorNotifier", DoNotGenerateAcw=true)]
	internal class IMonitorNotifierInvoker : JavaInterfaceInvoker, IMonitorNotifier {

		internal static readonly JniPeerMembers _members = new JniPeerMembers ("org/altbeacon/beacon/MonitorNotifier", typeof (IMonitorNotifierInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The handle passes through Validate before the base constructor takes it.
		/// </summary>
		public IMonitorNotifierInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle, _members), transfer) {}

		/// <summary>
		/// There are three cached callback delegates, one per Java method, each null until its
		/// handler method first runs.
		/// </summary>
		static Delegate cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_;
		static Delegate cb_didEnterRegion_Lorg_altbeacon_beacon_Region_;
		static Delegate cb_didExitRegion_Lorg_altbeacon_beacon_Region_;
#pragma warning disable 0169
		static Delegate GetDidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_Handler ()
		{
			if (cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_ == null)
				cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr>) n_DidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_);
			return cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_;
		}

		/// <summary>
		/// The state p0 arrives as a plain JNI int and is passed on unchanged; only the region
		/// needs wrapping.
		/// </summary>
		static void n_DidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<IMonitorNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The region reference belongs to the Java caller, so DoNotTransfer leaves it for JNI
			// to free.
			__this.DidDetermineStateForRegion (p0, global::Java.Lang.Object.GetObject<Region> (native_p1, JniHandleOwnership.DoNotTransfer));
		}

		static Delegate GetDidEnterRegion_Lorg_altbeacon_beacon_Region_Handler ()
		{
			if (cb_didEnterRegion_Lorg_altbeacon_beacon_Region_ == null)
				cb_didEnterRegion_Lorg_altbeacon_beacon_Region_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidEnterRegion_Lorg_altbeacon_beacon_Region_);
			return cb_didEnterRegion_Lorg_altbeacon_beacon_Region_;
		}

		static void n_DidEnterRegion_Lorg_altbeacon_beacon_Region_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<IMonitorNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Enter and exit are converted the same way and differ only in the managed method they
			// call.
			__this.DidEnterRegion (global::Java.Lang.Object.GetObject<Region> (native_p0, JniHandleOwnership.DoNotTransfer));
		}

		static Delegate GetDidExitRegion_Lorg_altbeacon_beacon_Region_Handler ()
		{
			if (cb_didExitRegion_Lorg_altbeacon_beacon_Region_ == null)
				cb_didExitRegion_Lorg_altbeacon_beacon_Region_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidExitRegion_Lorg_altbeacon_beacon_Region_);
			return cb_didExitRegion_Lorg_altbeacon_beacon_Region_;
		}

		static void n_DidExitRegion_Lorg_altbeacon_beacon_Region_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<IMonitorNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DidExitRegion (global::Java.Lang.Object.GetObject<Region> (native_p0, JniHandleOwnership.DoNotTransfer));
		}
#pragma warning restore 0169

		/// <summary>
		/// These are per-instance method-id slots, each given by reference to MethodId with its
		/// Java name and signature.
		/// </summary>
		IntPtr id_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_;
		public unsafe void DidDetermineStateForRegion (int p0, Region p1)
		{
			JValue* __args = stackalloc JValue [2];
			// The int goes first, in the same order as the signature
			// "(ILorg/altbeacon/beacon/Region;)V".
			__args [0] = new JValue (p0);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_, "didDetermineStateForRegion", "(ILorg/altbeacon/beacon/Region;)V"), __args);
		}

		IntPtr id_didEnterRegion_Lorg_altbeacon_beacon_Region_;
		public unsafe void DidEnterRegion (Region p0)
		{
			JValue* __args = stackalloc JValue [1];
			// A null region is sent to Java as a null reference.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_didEnterRegion_Lorg_altbeacon_beacon_Region_, "didEnterRegion", "(Lorg/altbeacon/beacon/Region;)V"), __args);
		}

		IntPtr id_didExitRegion_Lorg_altbeacon_beacon_Region_;
		public unsafe void DidExitRegion (Region p0)
		{
			JValue* __args = stackalloc JValue [1];
			// This is the same region conversion as DidEnterRegion; only the Java method name
			// differs.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_didExitRegion_Lorg_altbeacon_beacon_Region_, "didExitRegion", "(Lorg/altbeacon/beacon/Region;)V"), __args);
		}
	}
}
