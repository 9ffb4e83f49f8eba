/*
 * Wraps the Java Identifier class. FromUuid and FromInt call Java static factories and wrap the
 * returned local reference, taking ownership of it. ToInt reads an existing Identifier back as an
 * int.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
	/// <summary>
	/// One beacon identifier (a UUID, major or minor), held as bytes on the Java side.
	/// </summary>
	[Register ("org/altbeacon/beacon/Identifier", DoNotGenerateAcw=true)]
	public sealed class Identifier : Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/Identifier", typeof (Identifier));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Internal, so managed code gets Identifiers from the factory methods or by wrapping a
		/// handle that Java returns.
		/// </summary>
		internal Identifier (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("fromUuid", "(Ljava/util/UUID;)Lorg/altbeacon/beacon/Identifier;", "")]
		public static unsafe Identifier FromUuid (global::Java.Util.UUID uuid)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((uuid == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uuid).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromUuid.(Ljava/util/UUID;)Lorg/altbeacon/beacon/Identifier;", __args);
			// TransferLocalRef hands the call's local reference to the wrapper, which releases it
			// once the wrapper holds its own reference.
			return GetObject<Identifier> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[Register ("fromInt", "(I)Lorg/altbeacon/beacon/Identifier;", "")]
		public static unsafe Identifier FromInt (int intValue)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (intValue);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromInt.(I)Lorg/altbeacon/beacon/Identifier;", __args);
			return GetObject<Identifier> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[Register ("toInt", "()I", "")]
		public unsafe int ToInt ()
		{
			// Calls Identifier's own toInt directly rather than through virtual dispatch; the
			// managed class is sealed, so no managed subclass can override it. There are no
			// arguments, hence null.
			return _members.InstanceMethods.InvokeNonvirtualInt32Method ("toInt.()I", this, null);
		}
	}
}
