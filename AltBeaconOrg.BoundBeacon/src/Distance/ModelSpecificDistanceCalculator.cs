/*
 * Wraps the Java ModelSpecificDistanceCalculator, built from an Android Context, a remote update
 * URL string and, in one constructor, an AndroidModel. It exposes calculateDistance plus getters
 * for the model and the requested model. Both constructors create the Java object through JNI,
 * attach it to this wrapper and free the temporary Java string. Each public member forwards by JNI
 * signature through the shared _members table and wraps returned references as managed
 * AndroidModel objects. For every virtual member, a lazily cached delegate and an n_ method let
 * Java calls reach a C# override.
 */
using System;
using Android.Runtime;
using Java.Lang;
using Android.Content;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Distance
{
    [Register("org/altbeacon/beacon/distance/ModelSpecificDistanceCalculator", DoNotGenerateAcw = true)]
    public class ModelSpecificDistanceCalculator : Java.Lang.Object, IDistanceCalculator
    {
		
	/// <summary>
	/// Native callback for getModel, created on first request by GetGetModelHandler and reused
	/// after that.
	/// </summary>
	static Delegate cb_getModel;

		/// <summary>
		/// Shared JNI peer table keyed by the Java class path; every constructor and method call in
		/// this class is resolved through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/distance/ModelSpecificDistanceCalculator", typeof (ModelSpecificDistanceCalculator));

        
#pragma warning disable 0649
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected ModelSpecificDistanceCalculator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe ModelSpecificDistanceCalculator (Android.Content.Context context, string remoteUpdateUrlString)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A wrapper that already has a Java peer does not create another Java instance.
			if (Handle != IntPtr.Zero)
			{
				return;
			}

			// The URL is converted into a Java string local reference; the finally block deletes
			// it whether or not construction succeeds.
			IntPtr native_remoteUpdateUrlString = JNIEnv.NewString (remoteUpdateUrlString);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null Context is passed to Java as a null reference (IntPtr.Zero) instead of
				// throwing here; otherwise its existing handle is passed with no new reference.
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_remoteUpdateUrlString);
				// SetHandle between StartCreateInstance and FinishCreateInstance gives this
				// wrapper ownership of the new local reference; the signature string must be
				// identical in both calls.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", this, __args);
			}
			finally
			{
				JNIEnv.DeleteLocalRef (native_remoteUpdateUrlString);
			}
		}

		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;Lorg/altbeacon/beacon/distance/AndroidModel;)V", "")]
		public unsafe ModelSpecificDistanceCalculator (Android.Content.Context context, string remoteUpdateUrlString, AndroidModel model)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same construction path as the two-argument constructor, with the model added as a
			// third argument.
			if (Handle != IntPtr.Zero)
			{
				return;
			}
            
			IntPtr native_remoteUpdateUrlString = JNIEnv.NewString (remoteUpdateUrlString);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_remoteUpdateUrlString);
				// A null model likewise becomes a Java null. Only the URL string's local reference
				// is deleted afterwards, so the context and model handles are left alone.
				__args [2] = new JniArgumentValue (model == null ? IntPtr.Zero : ((Java.Lang.Object) model).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;Lorg/altbeacon/beacon/distance/AndroidModel;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;Lorg/altbeacon/beacon/distance/AndroidModel;)V", this, __args);
			}
			finally
			{
				JNIEnv.DeleteLocalRef (native_remoteUpdateUrlString);
			}
		}


		/// <summary>
		/// Cached callbacks for getRequestedModel and calculateDistance, each filled once by its
		/// matching handler method.
		/// </summary>
		static Delegate cb_getRequestedModel;
	static Delegate cb_calculateDistance_ID;

	static Delegate GetGetModelHandler ()
		{
			if (cb_getModel == null)
				cb_getModel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetModel);
			return cb_getModel;
		}

		/// <summary>
		/// Java-facing entry point: finds the managed wrapper without taking ownership, reads the
		/// virtual Model property and returns a fresh local reference to Java.
		/// </summary>
		static IntPtr n_GetModel (IntPtr jnienv, IntPtr native__this)
		{
			AltBeaconOrg.BoundBeacon.Distance.ModelSpecificDistanceCalculator __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Distance.ModelSpecificDistanceCalculator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Model);
		}
		
		public virtual unsafe AndroidModel Model {
			[Register ("getModel", "()Lorg/altbeacon/beacon/distance/AndroidModel;", "GetGetModelHandler")]
			get {
				const string __id = "getModel.()Lorg/altbeacon/beacon/distance/AndroidModel;";

				// Calls Java getModel; the returned local reference is handed to GetObject, which
				// owns and releases it.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<AndroidModel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning disable 0649
		
	static Delegate GetGetRequestedModelHandler ()
		{
			if (cb_getRequestedModel == null)
				cb_getRequestedModel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequestedModel);
			return cb_getRequestedModel;
		}

		/// <summary>
		/// Mirrors n_GetModel for the RequestedModel property.
		/// </summary>
		static IntPtr n_GetRequestedModel (IntPtr jnienv, IntPtr native__this)
		{
			AltBeaconOrg.BoundBeacon.Distance.ModelSpecificDistanceCalculator __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Distance.ModelSpecificDistanceCalculator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.RequestedModel);
		}
#pragma warning restore 0169
#pragma warning restore 0169

		
		/// <summary>
		/// Same call-and-wrap pattern as Model, using the getRequestedModel signature.
		/// </summary>
		public virtual unsafe AndroidModel RequestedModel {
			[Register ("getRequestedModel", "()Lorg/altbeacon/beacon/distance/AndroidModel;", "GetGetRequestedModelHandler")]
			get {
				const string __id = "getRequestedModel.()Lorg/altbeacon/beacon/distance/AndroidModel;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<AndroidModel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning disable 0169
		
	static Delegate GetCalculateDistance_IDHandler ()
		{
			if (cb_calculateDistance_ID == null)
				cb_calculateDistance_ID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, double, double>) n_CalculateDistance_ID);
			return cb_calculateDistance_ID;
		}

		/// <summary>
		/// Resolves the wrapper from the Java handle and calls the virtual CalculateDistance, so a
		/// C# override gets the txPower and rssi values unchanged.
		/// </summary>
		static double n_CalculateDistance_ID (IntPtr jnienv, IntPtr native__this, int txPower, double rssi)
		{
			AltBeaconOrg.BoundBeacon.Distance.ModelSpecificDistanceCalculator __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Distance.ModelSpecificDistanceCalculator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CalculateDistance (txPower, rssi);
		}
		
        [Register ("calculateDistance", "(ID)D", "GetCalculateDistance_IDHandler")]
		public virtual unsafe double CalculateDistance (int txPower, double rssi)
		{
			const string __id = "calculateDistance.(ID)D";

			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (txPower);
			__args [1] = new JniArgumentValue (rssi);
			// Sends txPower as a JNI int and rssi as a JNI double, and returns the Java double
			// result directly.
			var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
			return __rm;
		}
#pragma warning restore 0649

        
    }
}
