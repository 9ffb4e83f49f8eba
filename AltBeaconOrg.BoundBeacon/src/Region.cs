/*
 * Binds the Java Region. The public constructor turns a unique id string and three Identifiers
 * into JNI arguments and creates the Java object. UniqueId and Id1 read values back through
 * virtual Java calls, so an override in a Java subclass is honoured.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
	/// <summary>
	/// A set of beacons matched by up to three identifiers; a null identifier matches any value.
	/// </summary>
	[Register ("org/altbeacon/beacon/Region", DoNotGenerateAcw=true)]
	public class Region : Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/Region", typeof (Region));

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
		/// Wraps an existing Java Region handle; transfer says whether this wrapper owns the
		/// reference.
		/// </summary>
		protected Region (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Ljava/lang/String;Lorg/altbeacon/beacon/Identifier;Lorg/altbeacon/beacon/Identifier;Lorg/altbeacon/beacon/Identifier;)V", "")]
		public unsafe Region (string uniqueId, Identifier id1, Identifier id2, Identifier id3) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/String;Lorg/altbeacon/beacon/Identifier;Lorg/altbeacon/beacon/Identifier;Lorg/altbeacon/beacon/Identifier;)V";
			// Skips creation when a handle is already attached, so the object keeps the Java
			// instance it has.
			if (Handle != IntPtr.Zero)
				return;
			// The id string becomes a new Java string reference, passed as the first constructor
			// argument.
			IntPtr native_uniqueId = JNIEnv.NewString (uniqueId);
			JniArgumentValue* __args = stackalloc JniArgumentValue [4];
			__args [0] = new JniArgumentValue (native_uniqueId);
			// Each null identifier is sent as a Java null reference, in the same slot order as the
			// constructor signature.
			__args [1] = new JniArgumentValue ((id1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) id1).Handle);
			__args [2] = new JniArgumentValue ((id2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) id2).Handle);
			__args [3] = new JniArgumentValue ((id3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) id3).Handle);
			// Allocate, attach the local reference, then run the Java constructor, in that order,
			// as in the other bound classes.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		/// <summary>
		/// Converts the returned Java string to a managed string and releases the local reference
		/// the call produced.
		/// </summary>
		public virtual unsafe string UniqueId {
			[Register ("getUniqueId", "()Ljava/lang/String;", "")]
			get { return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getUniqueId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef); }
		}

		/// <summary>
		/// Wraps the returned reference as an Identifier and takes ownership of that local
		/// reference.
		/// </summary>
		public virtual unsafe Identifier Id1 {
			[Register ("getId1", "()Lorg/altbeacon/beacon/Identifier;", "")]
			get { return GetObject<Identifier> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getId1.()Lorg/altbeacon/beacon/Identifier;", this, null).Handle, JniHandleOwnership.TransferLocalRef); }
		}
	}
}
