/*
 * Exposes a Java beacon object to C# as read-only properties. Each getter calls the matching Java
 * method through the shared member table, which finds the method by its "name.signature" key.
 * Distance and Rssi come back as JNI primitives. The three identifier getters pass the returned
 * local reference to GetObject with TransferLocalRef, so the wrapper takes that reference over.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
	/// <summary>
	/// A beacon as seen in one scan: its identifiers, signal strength and estimated distance.
	/// </summary>
	[Register ("org/altbeacon/beacon/Beacon", DoNotGenerateAcw=true)]
	public class Beacon : Java.Lang.Object
	{
		/// <summary>
		/// One table for the class, created once, ties the registered Java class name to this
		/// managed type. Every getter below resolves its Java method through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/Beacon", typeof (Beacon));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// These give the runtime this class's Java class and managed type, which it checks an
		/// instance's type against when it dispatches a Java call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime calls this to wrap a Java beacon that already exists; transfer says whether
		/// the wrapper takes over the given reference.
		/// </summary>
		protected Beacon (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Metres, from the calculator set for the library; -1 when no RSSI was seen.
		/// </summary>
		public virtual unsafe double Distance {
			[Register ("getDistance", "()D", "")]
			get { return _members.InstanceMethods.InvokeVirtualDoubleMethod ("getDistance.()D", this, null); }
		}

		public virtual unsafe int Rssi {
			[Register ("getRssi", "()I", "")]
			get { return _members.InstanceMethods.InvokeVirtualInt32Method ("getRssi.()I", this, null); }
		}

		/// <summary>
		/// The identifier comes back as a local reference, and TransferLocalRef hands its ownership
		/// to GetObject.
		/// </summary>
		public virtual unsafe Identifier Id1 {
			[Register ("getId1", "()Lorg/altbeacon/beacon/Identifier;", "")]
			get { return GetObject<Identifier> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getId1.()Lorg/altbeacon/beacon/Identifier;", this, null).Handle, JniHandleOwnership.TransferLocalRef); }
		}

		public virtual unsafe Identifier Id2 {
			[Register ("getId2", "()Lorg/altbeacon/beacon/Identifier;", "")]
			get { return GetObject<Identifier> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getId2.()Lorg/altbeacon/beacon/Identifier;", this, null).Handle, JniHandleOwnership.TransferLocalRef); }
		}

		public virtual unsafe Identifier Id3 {
			[Register ("getId3", "()Lorg/altbeacon/beacon/Identifier;", "")]
			get { return GetObject<Identifier> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getId3.()Lorg/altbeacon/beacon/Identifier;", this, null).Handle, JniHandleOwnership.TransferLocalRef); }
		}
	}
}
