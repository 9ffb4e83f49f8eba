/*
 * Declares IBootstrapNotifier, the managed form of Java's BootstrapNotifier, and an invoker that
 * carries calls in both directions. When Java calls a managed implementation, the handler getters
 * named in the interface's Register attributes supply cached delegates to static n_ methods. Each
 * n_ method resolves the managed peer of Java's this, wraps any Region argument without taking
 * ownership and forwards the call. When managed code holds a Java implementation, the invoker's
 * instance members look up each method ID once on the object's runtime class and call it through
 * JNI, sending null Regions as Java nulls.
 */
using System;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Startup
{
	/// <summary>
	/// The application side of a RegionBootstrap: its context and the region monitoring callbacks,
	/// dispatched from Java through IBootstrapNotifierInvoker.
	/// </summary>
	[Register ("org/altbeacon/beacon/startup/BootstrapNotifier", "", "AltBeaconOrg.BoundBeacon.Startup.IBootstrapNotifierInvoker")]
	public interface IBootstrapNotifier : IJavaObject
	{
		/// <summary>
		/// The Context that Java gets from getApplicationContext: a managed implementation returns
		/// it, and the invoker fetches it from the Java object.
		/// </summary>
		Context ApplicationContext { [Register ("getApplicationContext", "()Landroid/content/Context;", "GetGetApplicationContextHandler:AltBeaconOrg.BoundBeacon.Startup.IBootstrapNotifierInvoker, AltBeacon")] get; }

		/// <summary>
		/// p0 is passed through unchanged as a Java int in both directions; this code gives it no
		/// further meaning.
		/// </summary>
		[Register ("didDetermineStateForRegion", "(ILorg/altbeacon/beacon/Region;)V", "GetDidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_Handler:AltBeaconOrg.BoundBeacon.Startup.IBootstrapNotifierInvoker, AltBeacon")]
		void DidDetermineStateForRegion (int p0, Region p1);

		[Register ("didEnterRegion", "(Lorg/altbeacon/beacon/Region;)V", "GetDidEnterRegion_Lorg_altbeacon_beacon_Region_Handler:AltBeaconOrg.BoundBeacon.Startup.IBootstrapNotifierInvoker, AltBeacon")]
		void DidEnterRegion (Region p0);

		[Register ("didExitRegion", "(Lorg/altbeacon/beacon/Region;)V", "GetDidExitRegion_Lorg_altbeacon_beacon_Region_Handler:AltBeaconOrg.BoundBeacon.Startup.IBootstrapNotifierInvoker, AltBeacon")]
		void DidExitRegion (Region p0);
	}

	/// <summary>
	/// Wraps a Java BootstrapNotifier, and dispatches Java's calls to managed implementations.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/startup/BootstrapNotifier", DoNotGenerateAcw=true)]
	internal class IBootstrapNotifierInvoker : JavaInterfaceInvoker, IBootstrapNotifier {

		internal static readonly JniPeerMembers _members = new JniPeerMembers ("org/altbeacon/beacon/startup/BootstrapNotifier", typeof (IBootstrapNotifierInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Validate throws InvalidCastException, naming both class names, when the Java object does
		/// not implement BootstrapNotifier; it runs before the base constructor takes the handle.
		/// </summary>
		public IBootstrapNotifierInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle, _members), transfer) {}

		/// <summary>
		/// Static, so each delegate is built once for all instances and stays referenced after Java
		/// has been given it.
		/// </summary>
		static Delegate cb_getApplicationContext;
		static Delegate cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_;
		static Delegate cb_didEnterRegion_Lorg_altbeacon_beacon_Region_;
		static Delegate cb_didExitRegion_Lorg_altbeacon_beacon_Region_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on the first call and returns the cached one afterwards; the other
		/// three getters follow the same pattern.
		/// </summary>
		static Delegate GetGetApplicationContextHandler ()
		{
			if (cb_getApplicationContext == null)
				cb_getApplicationContext = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetApplicationContext);
			return cb_getApplicationContext;
		}

		static IntPtr n_GetApplicationContext (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<IBootstrapNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java receives a new local reference to the Context, which JNI frees when this native
			// call returns.
			return JNIEnv.ToLocalJniHandle (__this.ApplicationContext);
		}

		static Delegate GetDidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_Handler ()
		{
			if (cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_ == null)
				cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr>) n_DidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_);
			return cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_;
		}

		/// <summary>
		/// The int arrives as a plain value and needs no conversion; only the Region reference is
		/// wrapped.
		/// </summary>
		static void n_DidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<IBootstrapNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Region wrapper does not own native_p1, because Java's caller holds that
			// reference.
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
			var __this = global::Java.Lang.Object.GetObject<IBootstrapNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
			var __this = global::Java.Lang.Object.GetObject<IBootstrapNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DidExitRegion (global::Java.Lang.Object.GetObject<Region> (native_p0, JniHandleOwnership.DoNotTransfer));
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache for the getApplicationContext method ID, filled by MethodId on first
		/// use.
		/// </summary>
		IntPtr id_getApplicationContext;
		public unsafe Context ApplicationContext {
			// CallObjectMethod returns a local reference that GetObject takes over and releases
			// after wrapping it as a Context.
			get { return global::Java.Lang.Object.GetObject<Context> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_getApplicationContext, "getApplicationContext", "()Landroid/content/Context;"), null), JniHandleOwnership.TransferLocalRef); }
		}

		IntPtr id_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_;
		public unsafe void DidDetermineStateForRegion (int p0, Region p1)
		{
			// Two slots on the stack, the int first and then the Region handle, matching the
			// (ILorg/altbeacon/beacon/Region;)V signature.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_, "didDetermineStateForRegion", "(ILorg/altbeacon/beacon/Region;)V"), __args);
		}

		IntPtr id_didEnterRegion_Lorg_altbeacon_beacon_Region_;
		public unsafe void DidEnterRegion (Region p0)
		{
			JValue* __args = stackalloc JValue [1];
			// A null Region is sent as a Java null reference; DidExitRegion does the same.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_didEnterRegion_Lorg_altbeacon_beacon_Region_, "didEnterRegion", "(Lorg/altbeacon/beacon/Region;)V"), __args);
		}

		IntPtr id_didExitRegion_Lorg_altbeacon_beacon_Region_;
		public unsafe void DidExitRegion (Region p0)
		{
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_didExitRegion_Lorg_altbeacon_beacon_Region_, "didExitRegion", "(Lorg/altbeacon/beacon/Region;)V"), __args);
		}
	}
}
