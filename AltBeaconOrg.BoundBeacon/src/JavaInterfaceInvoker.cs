using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
	/// <summary>
	/// What every interface Invoker of this binding shares: the Java object's runtime class, held as
	/// a global reference so method IDs resolve against the actual implementation.
	/// </summary>
	internal abstract class JavaInterfaceInvoker : Java.Lang.Object {

		protected IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Rejects handles whose Java object does not implement the interface, before the base
		/// constructor takes ownership.
		/// </summary>
		protected static IntPtr Validate (IntPtr handle, JniPeerMembers members)
		{
			if (!JNIEnv.IsInstanceOf (handle, members.JniPeerType.PeerReference.Handle))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), members.JniPeerTypeName.Replace ('/', '.')));
			return handle;
		}

		protected JavaInterfaceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>The method ID of name and signature, looked up on first use and cached in slot.</summary>
		protected IntPtr MethodId (ref IntPtr slot, string name, string signature)
		{
			if (slot == IntPtr.Zero)
				slot = JNIEnv.GetMethodID (class_ref, name, signature);
			return slot;
		}
	}
}
