/*
 * Wraps the Java RunningAverageRssiFilter, an IRssiFilter implementation, for C#. Measurements go
 * in through AddMeasurement as boxed Java integers, and MeasurementCount, NoMeasurementsAvailable
 * and CalculateRssi read results from the same Java object. Each instance call is routed by
 * signature through the shared _members table. The static SetSampleExpirationMilliseconds calls
 * the Java class and needs no instance. Managed subclasses can override the instance members,
 * because Java reaches them through the n_ methods that the Get...Handler methods supply.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace AltBeaconOrg.BoundBeacon.Service
{
	/// <java-name>
 /// org/altbeacon/beacon/service/RunningAverageRssiFilter
 /// </java-name>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/service/RunningAverageRssiFilter", DoNotGenerateAcw=true)]
	public class RunningAverageRssiFilter : global::Java.Lang.Object, global::AltBeaconOrg.BoundBeacon.Service.IRssiFilter {

		/// <summary>
		/// Shared by the class and all of its instances. Its method-id cache is keyed by the __id
		/// strings, so each one must match the Java declaration exactly.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/service/RunningAverageRssiFilter", typeof (RunningAverageRssiFilter));

		/// <summary>
		/// Raw jclass handle for code that needs the Java class directly.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The runtime compares these with the object's actual type to choose between virtual and
		/// non-virtual Java calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java filter handed over from Java, for example one returned by another
		/// bound call.
		/// </summary>
		protected RunningAverageRssiFilter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Copy of the Java constant: 20000 ms is 20 seconds. As a C# const, the value is compiled
		/// into the assemblies that use it, so editing it here changes neither the Java default nor
		/// callers that are already built.
		/// </summary>
		[Register ("DEFAULT_SAMPLE_EXPIRATION_MILLISECONDS")]
		public const long DefaultSampleExpirationMilliseconds = (long) 20000;
		/// <summary>
		/// Cached in a static field so the delegate is built once and stays reachable while
		/// registered with Java.
		/// </summary>
		static Delegate cb_getMeasurementCount;
#pragma warning disable 0169
		static Delegate GetGetMeasurementCountHandler ()
		{
			if (cb_getMeasurementCount == null)
				cb_getMeasurementCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMeasurementCount);
			return cb_getMeasurementCount;
		}

		/// <summary>
		/// Returns the override's count, or the wrapper's; the int crosses JNI as a 32-bit jint.
		/// </summary>
		static int n_GetMeasurementCount (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RunningAverageRssiFilter __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RunningAverageRssiFilter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MeasurementCount;
		}
#pragma warning restore 0169

		public virtual unsafe int MeasurementCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RunningAverageRssiFilter']/method[@name='getMeasurementCount' and count(parameter)=0]"
			[Register ("getMeasurementCount", "()I", "GetGetMeasurementCountHandler")]
			get {
				const string __id = "getMeasurementCount.()I";
				// Virtual call for a plain wrapper and non-virtual for a managed subclass, which
				// keeps base.MeasurementCount from recursing.
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_addMeasurement_Ljava_lang_Integer_;
#pragma warning disable 0169
		static Delegate GetAddMeasurement_Ljava_lang_Integer_Handler ()
		{
			if (cb_addMeasurement_Ljava_lang_Integer_ == null)
				cb_addMeasurement_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddMeasurement_Ljava_lang_Integer_);
			return cb_addMeasurement_Ljava_lang_Integer_;
		}

		/// <summary>
		/// native_rssi is a java.lang.Integer handle, not a primitive, so it must be wrapped and
		/// may arrive as null.
		/// </summary>
		static void n_AddMeasurement_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_rssi)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RunningAverageRssiFilter __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RunningAverageRssiFilter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer, because the reference still belongs to the Java caller.
			global::Java.Lang.Integer rssi = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_rssi, JniHandleOwnership.DoNotTransfer);
			__this.AddMeasurement (rssi);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RunningAverageRssiFilter']/method[@name='addMeasurement' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
		[Register ("addMeasurement", "(Ljava/lang/Integer;)V", "GetAddMeasurement_Ljava_lang_Integer_Handler")]
		public virtual unsafe void AddMeasurement (global::Java.Lang.Integer rssi)
		{
			// The Java method takes an Integer object, so a C# int must be boxed first, for
			// example new Java.Lang.Integer(-70).
			const string __id = "addMeasurement.(Ljava/lang/Integer;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null rssi is passed to Java as null, not as zero.
			__args [0] = new JniArgumentValue ((rssi == null) ? IntPtr.Zero : rssi.Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_calculateRssi;
#pragma warning disable 0169
		static Delegate GetCalculateRssiHandler ()
		{
			if (cb_calculateRssi == null)
				cb_calculateRssi = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_CalculateRssi);
			return cb_calculateRssi;
		}

		/// <summary>
		/// The double result returns straight to Java.
		/// </summary>
		static double n_CalculateRssi (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RunningAverageRssiFilter __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RunningAverageRssiFilter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CalculateRssi ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RunningAverageRssiFilter']/method[@name='calculateRssi' and count(parameter)=0]"
		[Register ("calculateRssi", "()D", "GetCalculateRssiHandler")]
		public virtual unsafe double CalculateRssi ()
		{
			const string __id = "calculateRssi.()D";
			// ()D means no arguments and a Java double result.
			double __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
			return __rm;
		}

		static Delegate cb_noMeasurementsAvailable;
#pragma warning disable 0169
		static Delegate GetNoMeasurementsAvailableHandler ()
		{
			if (cb_noMeasurementsAvailable == null)
				cb_noMeasurementsAvailable = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_NoMeasurementsAvailable);
			return cb_noMeasurementsAvailable;
		}

		static bool n_NoMeasurementsAvailable (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RunningAverageRssiFilter __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RunningAverageRssiFilter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.NoMeasurementsAvailable ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RunningAverageRssiFilter']/method[@name='noMeasurementsAvailable' and count(parameter)=0]"
		[Register ("noMeasurementsAvailable", "()Z", "GetNoMeasurementsAvailableHandler")]
		public virtual unsafe bool NoMeasurementsAvailable ()
		{
			const string __id = "noMeasurementsAvailable.()Z";
			// The Java noMeasurementsAvailable result is passed back unchanged.
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RunningAverageRssiFilter']/method[@name='setSampleExpirationMilliseconds' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setSampleExpirationMilliseconds", "(J)V", "")]
		public static unsafe void SetSampleExpirationMilliseconds (long newSampleExpirationMilliseconds)
		{
			// Static Java method reached through StaticMethods. It needs no filter instance and
			// cannot be overridden by a managed subclass, which is why its Register attribute
			// names no handler.
			const string __id = "setSampleExpirationMilliseconds.(J)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The long crosses JNI as a 64-bit jlong, matching the J in the signature; the value
			// is not checked here, so zero or a negative value reaches Java as given.
			__args [0] = new JniArgumentValue (newSampleExpirationMilliseconds);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RunningAverageRssiFilter']/constructor[@name='RunningAverageRssiFilter' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe RunningAverageRssiFilter () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// Returns early when a Java object is already attached, as during activation from
			// Java.
			if (Handle != IntPtr.Zero)
				return;

			// Passes no arguments for the ()V constructor; the runtime type decides which Java
			// class is instantiated.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The wrapper takes ownership of the local reference before construction finishes.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

	}
}
