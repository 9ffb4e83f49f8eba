/*
 * Wraps the Java beacon parser. A public constructor creates a new Java parser, unless the handle
 * was already set by the runtime. SetBeaconLayout sends the layout string to Java as a new Java
 * string, and wraps the parser that Java returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
	/// <summary>
	/// Reads beacons out of advertisements by a layout string of matcher, identifier and power terms.
	/// </summary>
	[Register ("org/altbeacon/beacon/BeaconParser", DoNotGenerateAcw=true)]
	public class BeaconParser : Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/BeaconParser", typeof (BeaconParser));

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
		/// The runtime uses this to wrap an existing Java parser, for instance the entries of
		/// BeaconManager.BeaconParsers.
		/// </summary>
		protected BeaconParser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe BeaconParser () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";
			// If the handle is already set, the runtime created this peer for an existing Java
			// object, and building a second one would orphan it.
			if (Handle != IntPtr.Zero)
				return;
			// GetType() lets a managed subclass get its own Java class. SetHandle takes over the
			// new reference before FinishCreateInstance runs the Java constructor.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Java throws BeaconLayoutException for a term it cannot parse.
		/// </summary>
		[Register ("setBeaconLayout", "(Ljava/lang/String;)Lorg/altbeacon/beacon/BeaconParser;", "")]
		public virtual unsafe BeaconParser SetBeaconLayout (string beaconLayout)
		{
			const string __id = "setBeaconLayout.(Ljava/lang/String;)Lorg/altbeacon/beacon/BeaconParser;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// JNIEnv.NewString makes a Java string holding the layout; that local reference is
			// what Java receives.
			__args [0] = new JniArgumentValue (JNIEnv.NewString (beaconLayout));
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The parser Java returns is wrapped through GetObject, which takes over its local
			// reference.
			return GetObject<BeaconParser> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
}
