/*
 * Wraps the Java CurveFittedDistanceCalculator so C# can build one from three coefficients and
 * call its calculateDistance method. The public constructor creates the Java object through JNI
 * and binds its handle to this wrapper. CalculateDistance sends each call to the Java method by
 * its signature through the shared _members table. When a C# subclass overrides CalculateDistance,
 * calls coming from Java reach the override through GetCalculateDistance_IDHandler and
 * n_CalculateDistance_ID.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace AltBeaconOrg.BoundBeacon.Distance
{
    [Register("org/altbeacon/beacon/distance/CurveFittedDistanceCalculator", DoNotGenerateAcw = true)]
    public class CurveFittedDistanceCalculator : Java.Lang.Object, IDistanceCalculator
    {

		[Register("TAG")]
		public const string Tag = "CurveFittedDistanceCalculator";

        /// <summary>
        /// Cached native callback for calculateDistance. GetCalculateDistance_IDHandler builds it
        /// on first request and returns the same delegate after that.
        /// </summary>
        static Delegate cb_calculateDistance_ID;

		/// <summary>
		/// One peer-members table per type, keyed by the Java class path; every constructor and
		/// method call in this class is resolved through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/distance/CurveFittedDistanceCalculator", typeof (CurveFittedDistanceCalculator));
		
#pragma warning disable 0649
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected CurveFittedDistanceCalculator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[Register (".ctor", "(DDD)V", "")]
		public unsafe CurveFittedDistanceCalculator (double coefficient1, double coefficient2, double coefficient3)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java peer already backs this object, no second Java instance is created.
			if (Handle != IntPtr.Zero)
			{
				return;
			}
            
            
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (coefficient1);
			__args [1] = new JniArgumentValue (coefficient2);
			__args [2] = new JniArgumentValue (coefficient3);
			// SetHandle sits between StartCreateInstance and FinishCreateInstance so this wrapper
			// takes ownership of the new local reference before creation completes; all three
			// steps use the same (DDD)V signature.
			var __r = _members.InstanceMethods.StartCreateInstance ("(DDD)V", GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(DDD)V", this, __args);
			}
		
	static Delegate GetCalculateDistance_IDHandler ()
		{
			if (cb_calculateDistance_ID == null)
				cb_calculateDistance_ID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, double, double>) n_CalculateDistance_ID);
			return cb_calculateDistance_ID;
		}

		/// <summary>
		/// Entry point for Java callers: finds the existing wrapper for the Java object without
		/// taking ownership of its handle, then calls the virtual method so an override runs.
		/// </summary>
		static double n_CalculateDistance_ID (IntPtr jnienv, IntPtr native__this, int txPower, double rssi)
		{
			CurveFittedDistanceCalculator __this = global::Java.Lang.Object.GetObject<AltBeaconOrg.BoundBeacon.Distance.CurveFittedDistanceCalculator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CalculateDistance (txPower, rssi);
		}
		
        [Register ("calculateDistance", "(ID)D", "GetCalculateDistance_IDHandler")]
		public virtual unsafe double CalculateDistance (int txPower, double rssi)
		{
			const string __id = "calculateDistance.(ID)D";

			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (txPower);
			__args [1] = new JniArgumentValue (rssi);
			// Packs txPower as a JNI int and rssi as a JNI double in a two-slot stack array, and
			// returns the Java double result as is.
			var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
			return __rm;
		}
#pragma warning restore 0649

        
    }
}
