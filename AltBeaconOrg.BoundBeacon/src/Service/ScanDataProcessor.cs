/*
 * Gives C# access to the Java ScanDataProcessor. The constructor passes it an Android Service and
 * a ScanState. Scan data then goes in through either Process overload, and OnCycleEnd is signalled
 * on the same Java object. Java can also call these members on a managed subclass through the n_
 * methods, which look up the managed peer and run its overrides.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace AltBeaconOrg.BoundBeacon.Service
{
	/// <java-name>
 /// org/altbeacon/beacon/service/ScanDataProcessor
 /// </java-name>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/service/ScanDataProcessor", DoNotGenerateAcw=true)]
	public class ScanDataProcessor : global::Java.Lang.Object {

		/// <summary>
		/// Method-id cache keyed by __id. Both Process overloads share the Java name process and
		/// differ only in the signature part of their key.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/service/ScanDataProcessor", typeof (ScanDataProcessor));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets base-class machinery resolve members against ScanDataProcessor.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Bound Java class and managed type, used to decide whether a call goes virtual or
		/// non-virtual.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Activation constructor used when Java hands over an existing processor.
		/// </summary>
		protected ScanDataProcessor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Stored in a static field so the delegate is created once and is not collected while
		/// registered.
		/// </summary>
		static Delegate cb_onCycleEnd;
#pragma warning disable 0169
		static Delegate GetOnCycleEndHandler ()
		{
			if (cb_onCycleEnd == null)
				cb_onCycleEnd = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnCycleEnd);
			return cb_onCycleEnd;
		}

		/// <summary>
		/// Called from Java; the peer lookup does not take ownership of Java's reference.
		/// </summary>
		static void n_OnCycleEnd (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.ScanDataProcessor __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.ScanDataProcessor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnCycleEnd ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='ScanDataProcessor']/method[@name='onCycleEnd' and count(parameter)=0]"
		[Register ("onCycleEnd", "()V", "GetOnCycleEndHandler")]
		public virtual unsafe void OnCycleEnd ()
		{
			const string __id = "onCycleEnd.()V";
			// ()V means no arguments and no result.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Each overload has its own cache and handler; the name suffix encodes its Java parameter
		/// type.
		/// </summary>
		static Delegate cb_process_Landroid_bluetooth_le_ScanResult_;
#pragma warning disable 0169
		static Delegate GetProcess_Landroid_bluetooth_le_ScanResult_Handler ()
		{
			if (cb_process_Landroid_bluetooth_le_ScanResult_ == null)
				cb_process_Landroid_bluetooth_le_ScanResult_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Process_Landroid_bluetooth_le_ScanResult_);
			return cb_process_Landroid_bluetooth_le_ScanResult_;
		}

		static void n_Process_Landroid_bluetooth_le_ScanResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_scanResult)
		{
			global::AltBeaconOrg.BoundBeacon.Service.ScanDataProcessor __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.ScanDataProcessor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A zero handle gives a null scanResult, which is passed on to the override as is.
			global::Android.Bluetooth.LE.ScanResult scanResult = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.LE.ScanResult> (native_scanResult, JniHandleOwnership.DoNotTransfer);
			__this.Process (scanResult);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='ScanDataProcessor']/method[@name='process' and count(parameter)=1 and parameter[1][@type='android.bluetooth.le.ScanResult']]"
		[Register ("process", "(Landroid/bluetooth/le/ScanResult;)V", "GetProcess_Landroid_bluetooth_le_ScanResult_Handler")]
		public virtual unsafe void Process (global::Android.Bluetooth.LE.ScanResult scanResult)
		{
			// C# overload resolution sends a ScanResult argument here, since it is more specific
			// than Java.Lang.Object. The Object overload is reached only when the argument's
			// compile-time type is not ScanResult.
			const string __id = "process.(Landroid/bluetooth/le/ScanResult;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null scanResult goes to Java as null.
			__args [0] = new JniArgumentValue ((scanResult == null) ? IntPtr.Zero : scanResult.Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_process_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetProcess_Ljava_lang_Object_Handler ()
		{
			if (cb_process_Ljava_lang_Object_ == null)
				cb_process_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Process_Ljava_lang_Object_);
			return cb_process_Ljava_lang_Object_;
		}

		/// <summary>
		/// The Java overload called determines which n_ method runs, regardless of the managed type
		/// of the argument.
		/// </summary>
		static void n_Process_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_scanData)
		{
			global::AltBeaconOrg.BoundBeacon.Service.ScanDataProcessor __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.ScanDataProcessor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object scanData = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_scanData, JniHandleOwnership.DoNotTransfer);
			__this.Process (scanData);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='ScanDataProcessor']/method[@name='process' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("process", "(Ljava/lang/Object;)V", "GetProcess_Ljava_lang_Object_Handler")]
		public virtual unsafe void Process (global::Java.Lang.Object scanData)
		{
			// The java.lang.Object signature selects the Java overload that takes Object, not the
			// one that takes ScanResult.
			const string __id = "process.(Ljava/lang/Object;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((scanData == null) ? IntPtr.Zero : scanData.Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='ScanDataProcessor']/constructor[@name='ScanDataProcessor' and count(parameter)=2 and parameter[1][@type='android.app.Service'] and parameter[2][@type='org.altbeacon.beacon.service.ScanState']]"
		[Register (".ctor", "(Landroid/app/Service;Lorg/altbeacon/beacon/service/ScanState;)V", "")]
		public unsafe ScanDataProcessor (global::Android.App.Service scanService, global::AltBeaconOrg.BoundBeacon.Service.ScanState scanState) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Two-argument Java constructor: an android.app.Service, then a ScanState.
			const string __id = "(Landroid/app/Service;Lorg/altbeacon/beacon/service/ScanState;)V";

			if (Handle != IntPtr.Zero)
				return;

			// Two stack slots are filled in Java parameter order; a null service or state is sent
			// as Java null, with no managed check.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((scanService == null) ? IntPtr.Zero : scanService.Handle);
			__args [1] = new JniArgumentValue ((scanState == null) ? IntPtr.Zero : scanState.Handle);
			// Uses the runtime type so a managed subclass gets its own Java class.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			// The handle is attached before the constructor call completes, and the wrapper owns
			// the local reference.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

	}
}
