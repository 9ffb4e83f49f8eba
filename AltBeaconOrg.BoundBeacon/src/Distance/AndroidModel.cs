/*
 * Wraps the Java AndroidModel. The public constructor turns its four strings into Java strings and
 * builds the Java object. Model reads the model string back from Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Distance
{
	/// <summary>
	/// A phone model, matched against the distance formulas that are known per model.
	/// </summary>
	[Register ("org/altbeacon/beacon/distance/AndroidModel", DoNotGenerateAcw=true)]
	public class AndroidModel : Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/distance/AndroidModel", typeof (AndroidModel));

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
		/// The runtime uses this to wrap an AndroidModel that Java already created.
		/// </summary>
		protected AndroidModel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe AndroidModel (string version, string buildNumber, string model, string manufacturer) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";
			// A handle that is already set means the runtime is activating this peer for an
			// existing Java object, so no new one is created.
			if (Handle != IntPtr.Zero)
				return;
			// The four Java strings go in the order of the Java constructor's signature: version,
			// build number, model, manufacturer.
			JniArgumentValue* __args = stackalloc JniArgumentValue [4];
			__args [0] = new JniArgumentValue (JNIEnv.NewString (version));
			__args [1] = new JniArgumentValue (JNIEnv.NewString (buildNumber));
			__args [2] = new JniArgumentValue (JNIEnv.NewString (model));
			__args [3] = new JniArgumentValue (JNIEnv.NewString (manufacturer));
			// GetType() is passed so that a managed subclass is created as its own Java class.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		public virtual unsafe string Model {
			[Register ("getModel", "()Ljava/lang/String;", "")]
			get { return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getModel.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef); }
		}
	}
}
