/*
 * Wraps the Java ScanState class, so managed code can create one from an Android context or wrap
 * an existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Service
{
	/// <summary>
	/// The state that a scan job keeps between runs: monitored regions and ranged beacons.
	/// </summary>
	[Register ("org/altbeacon/beacon/service/ScanState", DoNotGenerateAcw=true)]
	public class ScanState : Java.Lang.Object
	{
		/// <summary>
		/// Maps the Java class name to this type; the constructor resolves the Java constructor
		/// through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/service/ScanState", typeof (ScanState));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected ScanState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe ScanState (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;)V";
			// Skips creation when the handle is already set, as happens when Java built the object
			// and is activating this managed peer.
			if (Handle != IntPtr.Zero)
				return;
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null context becomes a zero handle and reaches the Java constructor as null.
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// The Java constructor runs only here, after SetHandle has attached the newly
			// allocated object to this instance.
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}
	}
}
