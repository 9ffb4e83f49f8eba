/*
 * Binds the Java Callback class so managed code can create one from a package name string. The
 * constructor turns the string into a Java string, then allocates the Java object, attaches it and
 * runs its constructor in the same order as the other bound classes.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Service
{
	/// <summary>
	/// Where monitoring and ranging results are delivered: the package whose service receives them.
	/// </summary>
	[Register ("org/altbeacon/beacon/service/Callback", DoNotGenerateAcw=true)]
	public class Callback : Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/service/Callback", typeof (Callback));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java Callback handle; transfer says whether this wrapper owns the
		/// reference.
		/// </summary>
		protected Callback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe Callback (string intentPackageName) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/String;)V";
			// A handle already attached means the Java object exists, so no second one is created.
			if (Handle != IntPtr.Zero)
				return;
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// intentPackageName is passed to Java as a new Java string reference.
			__args [0] = new JniArgumentValue (JNIEnv.NewString (intentPackageName));
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}
	}
}
