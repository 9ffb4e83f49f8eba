/*
 * Connects the Java BeaconData interface with managed code. The n_ methods, reached through cached
 * delegates, take calls from Java: they turn JNI handles into strings, Doubles or notifiers, call
 * the managed implementation found by This, and send results back as new local references. The
 * public members go the other way. They call the Java object through two helpers, CallObject for
 * methods that return a reference and CallVoid for setters and sync. Latitude and longitude travel
 * as boxed Java Double objects rather than primitives.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
	/// <summary>
	/// Wraps a Java BeaconData, and dispatches Java's calls to managed implementations.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/BeaconData", DoNotGenerateAcw=true)]
	internal class IBeaconDataInvoker : JavaInterfaceInvoker, IBeaconData {

		internal static readonly JniPeerMembers _members = new JniPeerMembers ("org/altbeacon/beacon/BeaconData", typeof (IBeaconDataInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The handle passes through Validate before the base constructor takes it.
		/// </summary>
		public IBeaconDataInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle, _members), transfer) {}

		/// <summary>
		/// This finds the managed implementation behind a Java this reference, without taking over
		/// the reference, which the Java caller still owns.
		/// </summary>
		static IBeaconData This (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<IBeaconData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		}

		/// <summary>
		/// There is one cached callback delegate per Java method of the interface. Each is filled
		/// by its handler method with ??= on first use.
		/// </summary>
		static Delegate cb_get_Ljava_lang_String_, cb_isDirty, cb_getLatitude, cb_setLatitude_Ljava_lang_Double_,
				cb_set_Ljava_lang_String_Ljava_lang_String_, cb_getLongitude, cb_setLongitude_Ljava_lang_Double_, cb_sync_Lorg_altbeacon_beacon_BeaconDataNotifier_;
#pragma warning disable 0169
		static Delegate GetGet_Ljava_lang_String_Handler ()
		{
			// ??= creates the wrapped delegate only when the field is still null. After that,
			// every call returns the same delegate.
			return cb_get_Ljava_lang_String_ ??= JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Get_Ljava_lang_String_);
		}

		static IntPtr n_Get_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// The key is copied out of the caller's string without releasing it. The managed
			// result becomes a new Java string, returned to Java as a local reference.
			return JNIEnv.NewString (This (jnienv, native__this).Get (JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)));
		}

		static Delegate GetIsDirtyHandler ()
		{
			return cb_isDirty ??= JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDirty);
		}

		static bool n_IsDirty (IntPtr jnienv, IntPtr native__this)
		{
			return This (jnienv, native__this).IsDirty;
		}

		static Delegate GetGetLatitudeHandler ()
		{
			return cb_getLatitude ??= JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLatitude);
		}

		static IntPtr n_GetLatitude (IntPtr jnienv, IntPtr native__this)
		{
			// The managed Double is handed back as a local reference to its Java object.
			return JNIEnv.ToLocalJniHandle (This (jnienv, native__this).Latitude);
		}

		static Delegate GetSetLatitude_Ljava_lang_Double_Handler ()
		{
			return cb_setLatitude_Ljava_lang_Double_ ??= JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLatitude_Ljava_lang_Double_);
		}

		static void n_SetLatitude_Ljava_lang_Double_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// The Java Double is wrapped without taking over the caller's reference, then assigned
			// to the managed property.
			This (jnienv, native__this).Latitude = global::Java.Lang.Object.GetObject<Java.Lang.Double> (native_p0, JniHandleOwnership.DoNotTransfer);
		}

		static Delegate GetSet_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			return cb_set_Ljava_lang_String_Ljava_lang_String_ ??= JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Set_Ljava_lang_String_Ljava_lang_String_);
		}

		static void n_Set_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// Both strings are copied out of the caller's references with DoNotTransfer, in
			// key-then-value order.
			This (jnienv, native__this).Set (JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer), JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer));
		}

		static Delegate GetGetLongitudeHandler ()
		{
			return cb_getLongitude ??= JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLongitude);
		}

		static IntPtr n_GetLongitude (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (This (jnienv, native__this).Longitude);
		}

		static Delegate GetSetLongitude_Ljava_lang_Double_Handler ()
		{
			return cb_setLongitude_Ljava_lang_Double_ ??= JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLongitude_Ljava_lang_Double_);
		}

		static void n_SetLongitude_Ljava_lang_Double_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			This (jnienv, native__this).Longitude = global::Java.Lang.Object.GetObject<Java.Lang.Double> (native_p0, JniHandleOwnership.DoNotTransfer);
		}

		static Delegate GetSync_Lorg_altbeacon_beacon_BeaconDataNotifier_Handler ()
		{
			return cb_sync_Lorg_altbeacon_beacon_BeaconDataNotifier_ ??= JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Sync_Lorg_altbeacon_beacon_BeaconDataNotifier_);
		}

		static void n_Sync_Lorg_altbeacon_beacon_BeaconDataNotifier_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// The notifier handle is wrapped as the managed interface type, and Sync receives that
			// wrapper.
			This (jnienv, native__this).Sync (global::Java.Lang.Object.GetObject<IBeaconDataNotifier> (native_p0, JniHandleOwnership.DoNotTransfer));
		}
#pragma warning restore 0169

		/// <summary>
		/// These are per-instance method-id slots, one per Java method, each given by reference to
		/// MethodId.
		/// </summary>
		IntPtr id_get, id_isDirty, id_getLatitude, id_setLatitude, id_set, id_getLongitude, id_setLongitude, id_sync;

		/// <summary>
		/// This calls a Java method that returns an object and hands back the raw local reference,
		/// which the caller must wrap or convert.
		/// </summary>
		unsafe IntPtr CallObject (ref IntPtr slot, string name, string signature, JValue* args)
		{
			return JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref slot, name, signature), args);
		}

		/// <summary>
		/// This always fills two JNI slots. JNI reads only as many arguments as the signature
		/// lists, so one-argument methods pass IntPtr.Zero as the unread second slot; setLatitude
		/// "(Ljava/lang/Double;)V", for example, reads only arg0.
		/// </summary>
		unsafe void CallVoid (ref IntPtr slot, string name, string signature, IntPtr arg0, IntPtr arg1)
		{
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (arg0);
			__args [1] = new JValue (arg1);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref slot, name, signature), __args);
		}

		public unsafe string Get (string p0)
		{
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (JNIEnv.NewString (p0));
			// The returned Java string is copied to C#, and its local reference is released
			// through TransferLocalRef.
			return JNIEnv.GetString (CallObject (ref id_get, "get", "(Ljava/lang/String;)Ljava/lang/String;", __args), JniHandleOwnership.TransferLocalRef);
		}

		public unsafe bool IsDirty {
			// The result is a JNI boolean, returned directly, so no reference needs handling.
			get { return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, MethodId (ref id_isDirty, "isDirty", "()Z"), null); }
		}

		public unsafe Java.Lang.Double Latitude {
			// The Double comes back as a local reference, which GetObject takes over.
			get { return global::Java.Lang.Object.GetObject<Java.Lang.Double> (CallObject (ref id_getLatitude, "getLatitude", "()Ljava/lang/Double;", null), JniHandleOwnership.TransferLocalRef); }
			// The value is sent as a local reference to its Java Double, in the first of
			// CallVoid's two slots.
			set { CallVoid (ref id_setLatitude, "setLatitude", "(Ljava/lang/Double;)V", JNIEnv.ToLocalJniHandle (value), IntPtr.Zero); }
		}

		public void Set (string p0, string p1)
		{
			// Both strings become new Java strings, in the same key-then-value order that n_Set
			// uses when it receives them.
			CallVoid (ref id_set, "set", "(Ljava/lang/String;Ljava/lang/String;)V", JNIEnv.NewString (p0), JNIEnv.NewString (p1));
		}

		public unsafe Java.Lang.Double Longitude {
			get { return global::Java.Lang.Object.GetObject<Java.Lang.Double> (CallObject (ref id_getLongitude, "getLongitude", "()Ljava/lang/Double;", null), JniHandleOwnership.TransferLocalRef); }
			set { CallVoid (ref id_setLongitude, "setLongitude", "(Ljava/lang/Double;)V", JNIEnv.ToLocalJniHandle (value), IntPtr.Zero); }
		}

		public void Sync (IBeaconDataNotifier p0)
		{
			// The notifier is sent as a local reference to its Java peer, with the second slot
			// left at IntPtr.Zero.
			CallVoid (ref id_sync, "sync", "(Lorg/altbeacon/beacon/BeaconDataNotifier;)V", JNIEnv.ToLocalJniHandle (p0), IntPtr.Zero);
		}
	}
}
