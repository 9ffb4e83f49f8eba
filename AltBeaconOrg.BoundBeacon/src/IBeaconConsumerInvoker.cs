/*
 * Connects the Java BeaconConsumer interface with managed code in both directions. When managed
 * code calls a consumer backed by Java, the public members look up the Java method and call it
 * through JNIEnv. When the beacon library calls a managed consumer, an n_ method turns the raw
 * handles into managed objects and forwards the call. Every n_ method is reached through a
 * delegate that its Get…Handler creates once and then caches. The service-binding calls pair up:
 * BindService hands over an intent, a connection and flags, and UnbindService later gets that
 * connection back.
 */
using System;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
	/// <summary>
	/// Wraps a Java BeaconConsumer, and dispatches the beacon service's calls to managed consumers.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/BeaconConsumer", DoNotGenerateAcw=true)]
	internal class IBeaconConsumerInvoker : JavaInterfaceInvoker, IBeaconConsumer {

		/// <summary>
		/// This static member table serves every instance; calls here still go through JNIEnv with
		/// per-instance method ids.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("org/altbeacon/beacon/BeaconConsumer", typeof (IBeaconConsumerInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The handle passes through Validate before the base constructor takes it.
		/// </summary>
		public IBeaconConsumerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle, _members), transfer) {}

		/// <summary>
		/// There is one cached callback delegate per Java method, each null until its handler
		/// method first runs.
		/// </summary>
		static Delegate cb_getApplicationContext;
		static Delegate cb_bindService_Landroid_content_Intent_Landroid_content_ServiceConnection_I;
		static Delegate cb_onBeaconServiceConnect;
		static Delegate cb_unbindService_Landroid_content_ServiceConnection_;
#pragma warning disable 0169
		static Delegate GetGetApplicationContextHandler ()
		{
			// Creating the delegate once keeps one wrapped instance for every later registration.
			// JNINativeWrapper passes managed exceptions on to Java.
			if (cb_getApplicationContext == null)
				cb_getApplicationContext = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetApplicationContext);
			return cb_getApplicationContext;
		}

		static IntPtr n_GetApplicationContext (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<IBeaconConsumer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed context is sent back as a new local reference, which Java owns after the
			// native call returns.
			return JNIEnv.ToLocalJniHandle (__this.ApplicationContext);
		}

		static Delegate GetBindService_Landroid_content_Intent_Landroid_content_ServiceConnection_IHandler ()
		{
			if (cb_bindService_Landroid_content_Intent_Landroid_content_ServiceConnection_I == null)
				cb_bindService_Landroid_content_Intent_Landroid_content_ServiceConnection_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, bool>) n_BindService_Landroid_content_Intent_Landroid_content_ServiceConnection_I);
			return cb_bindService_Landroid_content_Intent_Landroid_content_ServiceConnection_I;
		}

		static bool n_BindService_Landroid_content_Intent_Landroid_content_ServiceConnection_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2)
		{
			var __this = global::Java.Lang.Object.GetObject<IBeaconConsumer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The intent and connection references belong to the Java caller, so they are wrapped
			// with DoNotTransfer. The int flags p2 and the bool result pass through unchanged.
			return __this.BindService (global::Java.Lang.Object.GetObject<Intent> (native_p0, JniHandleOwnership.DoNotTransfer), global::Java.Lang.Object.GetObject<IServiceConnection> (native_p1, JniHandleOwnership.DoNotTransfer), p2);
		}

		static Delegate GetOnBeaconServiceConnectHandler ()
		{
			if (cb_onBeaconServiceConnect == null)
				cb_onBeaconServiceConnect = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnBeaconServiceConnect);
			return cb_onBeaconServiceConnect;
		}

		static void n_OnBeaconServiceConnect (IntPtr jnienv, IntPtr native__this)
		{
			// Unlike the other callbacks, this one uses the consumer inline, because the call
			// takes no arguments.
			global::Java.Lang.Object.GetObject<IBeaconConsumer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnBeaconServiceConnect ();
		}

		static Delegate GetUnbindService_Landroid_content_ServiceConnection_Handler ()
		{
			if (cb_unbindService_Landroid_content_ServiceConnection_ == null)
				cb_unbindService_Landroid_content_ServiceConnection_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnbindService_Landroid_content_ServiceConnection_);
			return cb_unbindService_Landroid_content_ServiceConnection_;
		}

		static void n_UnbindService_Landroid_content_ServiceConnection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<IBeaconConsumer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UnbindService (global::Java.Lang.Object.GetObject<IServiceConnection> (native_p0, JniHandleOwnership.DoNotTransfer));
		}
#pragma warning restore 0169

		/// <summary>
		/// These id_ fields are per-instance slots, each handed by reference to MethodId with its
		/// Java name and signature.
		/// </summary>
		IntPtr id_getApplicationContext;
		public unsafe Context ApplicationContext {
			// The context comes back as a local reference, and GetObject takes it over with
			// TransferLocalRef.
			get { return global::Java.Lang.Object.GetObject<Context> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_getApplicationContext, "getApplicationContext", "()Landroid/content/Context;"), null), JniHandleOwnership.TransferLocalRef); }
		}

		IntPtr id_bindService_Landroid_content_Intent_Landroid_content_ServiceConnection_I;
		public unsafe bool BindService (Intent p0, IServiceConnection p1, int p2)
		{
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The connection is an interface implementation, so it is sent as a local reference to
			// its Java peer; the intent is sent by its Handle, or IntPtr.Zero for null.
			__args [1] = new JValue (JNIEnv.ToLocalJniHandle (p1));
			__args [2] = new JValue (p2);
			return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_bindService_Landroid_content_Intent_Landroid_content_ServiceConnection_I, "bindService", "(Landroid/content/Intent;Landroid/content/ServiceConnection;I)Z"), __args);
		}

		IntPtr id_onBeaconServiceConnect;
		public unsafe void OnBeaconServiceConnect ()
		{
			// With no arguments, this call is given no argument array.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_onBeaconServiceConnect, "onBeaconServiceConnect", "()V"));
		}

		IntPtr id_unbindService_Landroid_content_ServiceConnection_;
		public unsafe void UnbindService (IServiceConnection p0)
		{
			JValue* __args = stackalloc JValue [1];
			// This is the same conversion as in BindService, so Java receives the peer of the
			// connection it was handed there.
			__args [0] = new JValue (JNIEnv.ToLocalJniHandle (p0));
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_unbindService_Landroid_content_ServiceConnection_, "unbindService", "(Landroid/content/ServiceConnection;)V"), __args);
		}
	}
}
