/*
 * Wraps the Java DistanceConfigFetcher, built from a URL string and a user-agent string, and
 * exposes its request method plus getters for an exception, a response code and a response string.
 * Each public member forwards to the Java method by its JNI signature through the shared _members
 * table, and Java strings and objects are converted to managed ones on the way back. MException
 * and MResponse read and write the Java fields directly. For each virtual member, a cached
 * delegate and an n_ method let Java calls reach a C# override.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace AltBeaconOrg.BoundBeacon.Distance
{
    [Register("org/altbeacon/beacon/distance/DistanceConfigFetcher", DoNotGenerateAcw = true)]
    public class DistanceConfigFetcher : Java.Lang.Object
    {
		
	/// <summary>
	/// Lazily built native callback for getException; GetGetExceptionHandler creates it once and
	/// returns the same delegate from then on.
	/// </summary>
	static Delegate cb_getException;

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/distance/DistanceConfigFetcher", typeof (DistanceConfigFetcher));
		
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

		protected DistanceConfigFetcher (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

        

        /// <summary>
        /// Reads and writes the Java field mException directly, without a getter; the field is
        /// addressed by its name plus its JNI type descriptor.
        /// </summary>
        [Register ("mException")]
		protected Java.Lang.Exception MException {
			get {
				// The field value arrives as a local reference, and TransferLocalRef hands
				// ownership of it to GetObject, which releases it.
				return global::Java.Lang.Object.GetObject<Java.Lang.Exception> (_members.InstanceFields.GetObjectValue ("mException.Ljava/lang/Exception;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// A temporary local reference carries the value into Java; the finally block
				// deletes it even when SetValue throws.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try { _members.InstanceFields.SetValue ("mException.Ljava/lang/Exception;", this, new JniObjectReference (native_value)); }
				finally { JNIEnv.DeleteLocalRef (native_value); }
			}
		}

		[Register ("mResponse")]
		protected string MResponse {
			get {
				// GetString copies the Java string into a managed string and, with
				// TransferLocalRef, also frees the local reference.
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("mResponse.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Same pattern as the MException setter, except that the managed string is first
				// turned into a new Java string.
				IntPtr native_value = JNIEnv.NewString (value);
				try { _members.InstanceFields.SetValue ("mResponse.Ljava/lang/String;", this, new JniObjectReference (native_value)); }
				finally { JNIEnv.DeleteLocalRef (native_value); }
			}
		}

		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe DistanceConfigFetcher (string urlString, string userAgentString)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creating a Java instance when this object already has a Java peer.
			if (Handle != IntPtr.Zero)
			{
				return;
			}
            
			// Both strings become Java local references before the try block, and the finally
			// block deletes both once the constructor call has used them.
			IntPtr native_urlString = JNIEnv.NewString (urlString);
			IntPtr native_userAgentString = JNIEnv.NewString (userAgentString);
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_urlString);
				__args [1] = new JniArgumentValue (native_userAgentString);
				// The two-string signature must match in StartCreateInstance and
				// FinishCreateInstance; SetHandle between them makes this wrapper own the new Java
				// object.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			}
			finally
			{
				JNIEnv.DeleteLocalRef (native_urlString);
				JNIEnv.DeleteLocalRef (native_userAgentString);
			}
		}
		
	static Delegate GetGetExceptionHandler ()
		{
			if (cb_getException == null)
				cb_getException = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetException);
			return cb_getException;
		}

		/// <summary>
		/// Called from Java: looks up the managed wrapper without taking its handle, reads the
		/// possibly overridden Exception property, and returns a new local reference to the Java
		/// caller.
		/// </summary>
		static IntPtr n_GetException (IntPtr jnienv, IntPtr native__this)
		{
			AltBeaconOrg.BoundBeacon.Distance.DistanceConfigFetcher __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Distance.DistanceConfigFetcher> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Exception);
		}
		static Delegate cb_getResponseCode;
#pragma warning restore 0169

		
		/// <summary>
		/// Invokes getException on the Java object and wraps the returned reference, taking
		/// ownership of it.
		/// </summary>
		public virtual unsafe global::Java.Lang.Exception Exception {
			[Register ("getException", "()Ljava/lang/Exception;", "GetGetExceptionHandler")]
			get {
				const string __id = "getException.()Ljava/lang/Exception;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<Java.Lang.Exception> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning disable 0649
		
	static Delegate GetGetResponseCodeHandler ()
		{
			if (cb_getResponseCode == null)
				cb_getResponseCode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetResponseCode);
			return cb_getResponseCode;
		}

		static int n_GetResponseCode (IntPtr jnienv, IntPtr native__this)
		{
			AltBeaconOrg.BoundBeacon.Distance.DistanceConfigFetcher __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Distance.DistanceConfigFetcher> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ResponseCode;
		}
		static Delegate cb_getResponseString;
#pragma warning restore 0169

		
		/// <summary>
		/// Returns the int from Java getResponseCode unchanged; a primitive needs no conversion.
		/// </summary>
		public virtual unsafe int ResponseCode {
			[Register ("getResponseCode", "()I", "GetGetResponseCodeHandler")]
			get {
				const string __id = "getResponseCode.()I";

				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}
#pragma warning disable 0649
		
	static Delegate GetGetResponseStringHandler ()
		{
			if (cb_getResponseString == null)
				cb_getResponseString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetResponseString);
			return cb_getResponseString;
		}

		static IntPtr n_GetResponseString (IntPtr jnienv, IntPtr native__this)
		{
			AltBeaconOrg.BoundBeacon.Distance.DistanceConfigFetcher __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Distance.DistanceConfigFetcher> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed string returned by the property into a new Java string for the
			// Java caller.
			return JNIEnv.NewString (__this.ResponseString);
		}
		static Delegate cb_request;
#pragma warning restore 0169

		
		/// <summary>
		/// Calls Java getResponseString and copies the result into a managed string, freeing the
		/// local reference.
		/// </summary>
		public virtual unsafe string ResponseString {
			[Register ("getResponseString", "()Ljava/lang/String;", "GetGetResponseStringHandler")]
			get {
				const string __id = "getResponseString.()Ljava/lang/String;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning disable 0649
		
	/// <summary>
	/// Cached once like the other handlers; the delegate is an Action rather than a Func because
	/// request returns void.
	/// </summary>
	static Delegate GetRequestHandler ()
		{
			if (cb_request == null)
				cb_request = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Request);
			return cb_request;
		}

		static void n_Request (IntPtr jnienv, IntPtr native__this)
		{
			AltBeaconOrg.BoundBeacon.Distance.DistanceConfigFetcher __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Distance.DistanceConfigFetcher> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Request ();
		}
		
        /// <summary>
        /// Invokes Java request() with no arguments and no return value, so null is passed for the
        /// argument array.
        /// </summary>
        [Register ("request", "()V", "GetRequestHandler")]
		public virtual unsafe void Request ()
		{
			const string __id = "request.()V";

			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}
#pragma warning restore 0649

        
    }

}
