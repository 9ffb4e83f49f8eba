/*
 * Wraps a Java object known only through the DistanceCalculator interface so C# can call
 * calculateDistance on it. The constructor checks the instance type, then keeps a global reference
 * to the object's runtime class. CalculateDistance uses that class to look up and cache the method
 * ID before calling through JNI. Dispose releases the class reference, and
 * GetCalculateDistance_IDHandler with n_CalculateDistance_ID routes Java calls to a managed
 * implementation.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Distance {

	[global::Android.Runtime.Register ("org/altbeacon/beacon/distance/DistanceCalculator", DoNotGenerateAcw=true)]
	internal class IDistanceCalculatorInvoker : Java.Lang.Object, IDistanceCalculator {

		internal static readonly JniPeerMembers _members = new JniPeerMembers ("org/altbeacon/beacon/distance/DistanceCalculator", typeof (IDistanceCalculatorInvoker));

		/// <summary>
		/// Global reference to the wrapped object's actual class, not the interface. This instance
		/// owns it and releases it in Dispose.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static IDistanceCalculator GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IDistanceCalculator> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor. A handle whose object does not implement
		/// DistanceCalculator throws InvalidCastException naming the actual Java class, so no
		/// wrapper is built around it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "org.altbeacon.beacon.distance.DistanceCalculator"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global class reference only once; zeroing it makes a repeated Dispose
			// skip the delete.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IDistanceCalculatorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is promoted to a global one so it
			// outlives this call, and then the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_calculateDistance_ID;
#pragma warning disable 0169
		static Delegate GetCalculateDistance_IDHandler ()
		{
			if (cb_calculateDistance_ID == null)
				cb_calculateDistance_ID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, double, double>) n_CalculateDistance_ID);
			return cb_calculateDistance_ID;
		}

		static double n_CalculateDistance_ID (IntPtr jnienv, IntPtr native__this, int p0, double p1)
		{
			global::AltBeaconOrg.BoundBeacon.Distance.IDistanceCalculator __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Distance.IDistanceCalculator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CalculateDistance (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_calculateDistance_ID;
		public unsafe double CalculateDistance (int p0, double p1)
		{
			// The method ID is looked up on the first call and cached in the field for the rest of
			// this instance's life.
			if (id_calculateDistance_ID == IntPtr.Zero)
				id_calculateDistance_ID = JNIEnv.GetMethodID (class_ref, "calculateDistance", "(ID)D");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			return JNIEnv.CallDoubleMethod  (((global::Java.Lang.Object) this).Handle, id_calculateDistance_ID, __args);
		}

	}
}
