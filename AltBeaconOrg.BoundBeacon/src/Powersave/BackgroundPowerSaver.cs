/*
 * Binds the Java BackgroundPowerSaver so managed code can create one for an Android Context. The
 * public constructor creates the Java object and attaches it to this managed wrapper in three
 * ordered steps.
 */
using System;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Powersave
{
	/// <summary>
	/// Lowers the beacon scan rate while none of the application's activities is shown.
	/// </summary>
	[Register ("org/altbeacon/beacon/powersave/BackgroundPowerSaver", DoNotGenerateAcw=true)]
	public class BackgroundPowerSaver : Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/powersave/BackgroundPowerSaver", typeof (BackgroundPowerSaver));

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
		/// Wraps an existing Java object; javaReference is its handle, and transfer says whether
		/// this wrapper owns that reference.
		/// </summary>
		protected BackgroundPowerSaver (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe BackgroundPowerSaver (Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;)V";
			// Handle is already non-zero when a Java object was attached before this body ran;
			// creating a second one would replace it, so the body stops.
			if (Handle != IntPtr.Zero)
				return;
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			// StartCreateInstance allocates the Java object for the runtime type, SetHandle takes
			// over its local reference, and FinishCreateInstance runs the (Context) constructor,
			// so the managed peer is bound before the Java constructor runs.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}
	}
}
