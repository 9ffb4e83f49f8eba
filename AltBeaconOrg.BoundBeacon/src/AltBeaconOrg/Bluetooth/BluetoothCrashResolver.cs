/*
 * Exposes the Java class org.altbeacon.bluetooth.BluetoothCrashResolver to C# as a managed peer.
 * Its public properties and methods forward to the Java method of the same name through JNI,
 * looked up by a "name.signature" key in one shared _members table. In the other direction, each
 * Register attribute names a static Get...Handler method that builds and caches a delegate. The n_
 * method behind that delegate turns raw JNI handles back into managed objects and calls the
 * virtual C# member, so a C# subclass override runs when Java invokes the method. The nested
 * IUpdateNotifier interface mirrors the Java callback type, and IUpdateNotifierInvoker wraps a
 * Java object that implements it so C# code can call DataUpdated on it.
 */
using Android.Runtime;
using System;
using Java.Interop;
using Java.Lang;

namespace AltBeaconOrg.Bluetooth {
  /// <summary>
  /// DoNotGenerateAcw=true tells the Android build not to emit a Java callable wrapper for this
  /// type, because the Java class it binds already exists.
  /// </summary>
  [global::Android.Runtime.Register ("org/altbeacon/bluetooth/BluetoothCrashResolver", DoNotGenerateAcw=true)]
  public class BluetoothCrashResolver : global::Java.Lang.Object {

	/// <summary>
	/// Shared per-class lookup table: it resolves and caches the Java method IDs for the
	/// "name.signature" keys used below, and every instance call in this class goes through it.
	/// </summary>
	internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/bluetooth/BluetoothCrashResolver", typeof (BluetoothCrashResolver));

	/// <summary>
	/// JNI handle of the Java class object, read from the peer table each time. Unlike the invoker
	/// below, this class keeps no per-instance class reference of its own.
	/// </summary>
	internal static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// ThresholdClass and ThresholdType report the Java class handle and the managed type that this
	/// binding level stands for.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Used by the runtime to wrap a Java object that already exists. transfer says whether this
	/// peer takes over the JNI reference and must release it, or only borrows it.
	/// </summary>
	protected BluetoothCrashResolver (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	/// <summary>
	/// Delegate cache, filled on the first request by the handler below; every later request
	/// returns the same delegate.
	/// </summary>
	static Delegate cb_getDetectedCrashCount;
	#pragma warning disable 0169
	/// <summary>
	/// Named as the connector in the Register attribute of DetectedCrashCount. The runtime asks for
	/// it when it registers native methods for a C# subclass, and JNINativeWrapper.CreateDelegate
	/// wraps n_GetDetectedCrashCount so Java can invoke it.
	/// </summary>
	static Delegate GetGetDetectedCrashCountHandler ()
	{
		if (cb_getDetectedCrashCount == null)
			cb_getDetectedCrashCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDetectedCrashCount);
		return cb_getDetectedCrashCount;
	}

	/// <summary>
	/// Entry point that Java calls: jnienv is the JNI environment and native__this is the Java
	/// object. GetObject finds or creates the managed peer without taking over the reference Java
	/// still owns. It then reads the virtual property, so a subclass override supplies the value.
	/// </summary>
	static int n_GetDetectedCrashCount (IntPtr jnienv, IntPtr native__this)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.DetectedCrashCount;
	}
	#pragma warning restore 0169

	static Delegate cb_isLastRecoverySucceeded;
	#pragma warning disable 0169
	static Delegate GetIsLastRecoverySucceededHandler ()
	{
		if (cb_isLastRecoverySucceeded == null)
			cb_isLastRecoverySucceeded = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLastRecoverySucceeded);
		return cb_isLastRecoverySucceeded;
	}

	static bool n_IsLastRecoverySucceeded (IntPtr jnienv, IntPtr native__this)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.IsLastRecoverySucceeded;
	}
	#pragma warning restore 0169

	static Delegate cb_isRecoveryInProgress;
	#pragma warning disable 0169
	static Delegate GetIsRecoveryInProgressHandler ()
	{
		if (cb_isRecoveryInProgress == null)
			cb_isRecoveryInProgress = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsRecoveryInProgress);
		return cb_isRecoveryInProgress;
	}

	static bool n_IsRecoveryInProgress (IntPtr jnienv, IntPtr native__this)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.IsRecoveryInProgress;
	}
	#pragma warning restore 0169

	static Delegate cb_getLastBluetoothCrashDetectionTime;
	#pragma warning disable 0169
	static Delegate GetGetLastBluetoothCrashDetectionTimeHandler ()
	{
		if (cb_getLastBluetoothCrashDetectionTime == null)
			cb_getLastBluetoothCrashDetectionTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetLastBluetoothCrashDetectionTime);
		return cb_getLastBluetoothCrashDetectionTime;
	}

	/// <summary>
	/// Same pattern as the other getters, but it returns a long to match the J result type in the
	/// getter's JNI signature.
	/// </summary>
	static long n_GetLastBluetoothCrashDetectionTime (IntPtr jnienv, IntPtr native__this)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.LastBluetoothCrashDetectionTime;
	}
	#pragma warning restore 0169

	static Delegate cb_getRecoveryAttemptCount;
	#pragma warning disable 0169
	static Delegate GetGetRecoveryAttemptCountHandler ()
	{
		if (cb_getRecoveryAttemptCount == null)
			cb_getRecoveryAttemptCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetRecoveryAttemptCount);
		return cb_getRecoveryAttemptCount;
	}

	static int n_GetRecoveryAttemptCount (IntPtr jnienv, IntPtr native__this)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.RecoveryAttemptCount;
	}
	#pragma warning restore 0169

	static Delegate cb_crashDetected;
	#pragma warning disable 0169
	static Delegate GetCrashDetectedHandler ()
	{
		if (cb_crashDetected == null)
			cb_crashDetected = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CrashDetected);
		return cb_crashDetected;
	}

	/// <summary>
	/// Void Java methods use Action delegates, because nothing is returned across the boundary.
	/// </summary>
	static void n_CrashDetected (IntPtr jnienv, IntPtr native__this)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.CrashDetected ();
	}
	#pragma warning restore 0169

	static Delegate cb_disableDebug;
	#pragma warning disable 0169
	static Delegate GetDisableDebugHandler ()
	{
		if (cb_disableDebug == null)
			cb_disableDebug = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DisableDebug);
		return cb_disableDebug;
	}

	static void n_DisableDebug (IntPtr jnienv, IntPtr native__this)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.DisableDebug ();
	}
	#pragma warning restore 0169

	static Delegate cb_enableDebug;
	#pragma warning disable 0169
	static Delegate GetEnableDebugHandler ()
	{
		if (cb_enableDebug == null)
			cb_enableDebug = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_EnableDebug);
		return cb_enableDebug;
	}

	static void n_EnableDebug (IntPtr jnienv, IntPtr native__this)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.EnableDebug ();
	}
	#pragma warning restore 0169

	static Delegate cb_forceFlush;
	#pragma warning disable 0169
	static Delegate GetForceFlushHandler ()
	{
		if (cb_forceFlush == null)
			cb_forceFlush = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ForceFlush);
		return cb_forceFlush;
	}

	static void n_ForceFlush (IntPtr jnienv, IntPtr native__this)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.ForceFlush ();
	}
	#pragma warning restore 0169

	static Delegate cb_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_;
	#pragma warning disable 0169
	static Delegate GetNotifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_Handler ()
	{
		if (cb_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_ == null)
			cb_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_NotifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_);
		return cb_notifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_;
	}

	/// <summary>
	/// Java passes the receiver and each argument as separate handles. Each is converted to its
	/// managed peer with DoNotTransfer, then the virtual method is called with the arguments in
	/// signature order.
	/// </summary>
	static void n_NotifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_device, IntPtr native_scanner)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		global::Android.Bluetooth.BluetoothDevice device = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_device, JniHandleOwnership.DoNotTransfer);
		global::Android.Bluetooth.BluetoothAdapter.ILeScanCallback scanner = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothAdapter.ILeScanCallback> (native_scanner, JniHandleOwnership.DoNotTransfer);
		__this.NotifyScannedDevice (device, scanner);
	}
	#pragma warning restore 0169

	static Delegate cb_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_;
	#pragma warning disable 0169
	static Delegate GetSetUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_Handler ()
	{
		if (cb_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_ == null)
			cb_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_);
		return cb_setUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_;
	}

	/// <summary>
	/// The argument arrives as a handle and is turned into an IUpdateNotifier. That object is
	/// either a C# implementation or the invoker type named in the interface's Register attribute.
	/// </summary>
	static void n_SetUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_ (IntPtr jnienv, IntPtr native__this, IntPtr native_updateNotifier)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier updateNotifier = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier> (native_updateNotifier, JniHandleOwnership.DoNotTransfer);
		__this.SetUpdateNotifier (updateNotifier);
	}
	#pragma warning restore 0169

	static Delegate cb_start;
	#pragma warning disable 0169
	static Delegate GetStartHandler ()
	{
		if (cb_start == null)
			cb_start = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Start);
		return cb_start;
	}

	static void n_Start (IntPtr jnienv, IntPtr native__this)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.Start ();
	}
	#pragma warning restore 0169

	static Delegate cb_stop;
	#pragma warning disable 0169
	static Delegate GetStopHandler ()
	{
		if (cb_stop == null)
			cb_stop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Stop);
		return cb_stop;
	}

	static void n_Stop (IntPtr jnienv, IntPtr native__this)
	{
		global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.Stop ();
	}
	#pragma warning restore 0169

	/// <summary>
	/// The key carries the method name and JNI signature: "()I" means no arguments and an int
	/// result. A null argument pointer is passed because there are no arguments.
	/// </summary>
	public virtual unsafe int DetectedCrashCount {
		[Register ("getDetectedCrashCount", "()I", "GetGetDetectedCrashCountHandler")]
		get {
			const string __id = "getDetectedCrashCount.()I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}
	}

	/// <summary>
	/// "()Z" is the JNI signature for a method with no arguments returning a Java boolean, which
	/// maps to a C# bool.
	/// </summary>
	public virtual unsafe bool IsLastRecoverySucceeded {
		[Register ("isLastRecoverySucceeded", "()Z", "GetIsLastRecoverySucceededHandler")]
		get {
			const string __id = "isLastRecoverySucceeded.()Z";
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}
	}

	public virtual unsafe bool IsRecoveryInProgress {
		[Register ("isRecoveryInProgress", "()Z", "GetIsRecoveryInProgressHandler")]
		get {
			const string __id = "isRecoveryInProgress.()Z";
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}
	}

	/// <summary>
	/// "()J" means a 64-bit Java long result, which is why the Int64 invoke is used here.
	/// </summary>
	public virtual unsafe long LastBluetoothCrashDetectionTime {
		[Register ("getLastBluetoothCrashDetectionTime", "()J", "GetGetLastBluetoothCrashDetectionTimeHandler")]
		get {
			const string __id = "getLastBluetoothCrashDetectionTime.()J";
			var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			return __rm;
		}
	}

	public virtual unsafe int RecoveryAttemptCount {
		[Register ("getRecoveryAttemptCount", "()I", "GetGetRecoveryAttemptCountHandler")]
		get {
			const string __id = "getRecoveryAttemptCount.()I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}
	}

	/// <summary>
	/// The empty third Register argument means this constructor has no connector. Java cannot call
	/// back into it the way it calls the methods.
	/// </summary>
	[Register (".ctor", "(Landroid/content/Context;)V", "")]
	public unsafe BluetoothCrashResolver (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// The base call passes IntPtr.Zero, so a non-zero handle here means a Java object is
		// already attached to this peer. Returning early avoids creating a second one.
		if (Handle != IntPtr.Zero)
			return;

		const string __id = "(Landroid/content/Context;)V";
		var __args = stackalloc JniArgumentValue [1];
		// A null context is sent to Java as a null reference (IntPtr.Zero); otherwise the
		// context's own JNI handle is passed.
		__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
		// Passing the runtime type rather than BluetoothCrashResolver lets a C# subclass be
		// created as an instance of its own Java class, so its overrides are reachable from Java.
		var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
		// The new object comes back as a local reference. TransferLocalRef makes this peer take
		// ownership of it, so it stays usable after the current JNI call returns.
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		// Completes construction only after the handle is attached to this peer, so the peer and
		// its Java object are linked before the Java constructor work finishes.
		_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
	}

	/// <summary>
	/// Takes no arguments and returns nothing. Any effect happens in the Java class.
	/// </summary>
	[Register ("crashDetected", "()V", "GetCrashDetectedHandler")]
	public virtual unsafe void CrashDetected ()
	{
		const string __id = "crashDetected.()V";
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	/// <summary>
	/// Marked obsolete to match the deprecated Java method, so callers get a compiler warning. The
	/// call itself still forwards normally.
	/// </summary>
	[global::System.Obsolete ("deprecated")]
	[Register ("disableDebug", "()V", "GetDisableDebugHandler")]
	public virtual unsafe void DisableDebug ()
	{
		const string __id = "disableDebug.()V";
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	[global::System.Obsolete ("deprecated")]
	[Register ("enableDebug", "()V", "GetEnableDebugHandler")]
	public virtual unsafe void EnableDebug ()
	{
		const string __id = "enableDebug.()V";
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	[Register ("forceFlush", "()V", "GetForceFlushHandler")]
	public virtual unsafe void ForceFlush ()
	{
		const string __id = "forceFlush.()V";
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	/// <summary>
	/// Each argument becomes a JniArgumentValue holding its JNI handle, in the order of the
	/// signature: the device first, then the scan callback.
	/// </summary>
	[Register ("notifyScannedDevice", "(Landroid/bluetooth/BluetoothDevice;Landroid/bluetooth/BluetoothAdapter$LeScanCallback;)V", "GetNotifyScannedDevice_Landroid_bluetooth_BluetoothDevice_Landroid_bluetooth_BluetoothAdapter_LeScanCallback_Handler")]
	public virtual unsafe void NotifyScannedDevice (global::Android.Bluetooth.BluetoothDevice device, global::Android.Bluetooth.BluetoothAdapter.ILeScanCallback scanner)
	{
		const string __id = "notifyScannedDevice.(Landroid/bluetooth/BluetoothDevice;Landroid/bluetooth/BluetoothAdapter$LeScanCallback;)V";
		var __args = stackalloc JniArgumentValue [2];
		// A null argument is passed to Java as a null reference (IntPtr.Zero) instead of
		// dereferencing it for a handle.
		__args [0] = new JniArgumentValue ((device == null) ? IntPtr.Zero : ((global::Java.Lang.Object) device).Handle);
		__args [1] = new JniArgumentValue ((scanner == null) ? IntPtr.Zero : ((global::Java.Lang.Object) scanner).Handle);
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
	}

	/// <summary>
	/// The notifier's handle is passed as the single argument. A null notifier becomes a Java null.
	/// </summary>
	[Register ("setUpdateNotifier", "(Lorg/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier;)V", "GetSetUpdateNotifier_Lorg_altbeacon_bluetooth_BluetoothCrashResolver_UpdateNotifier_Handler")]
	public virtual unsafe void SetUpdateNotifier (global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier updateNotifier)
	{
		const string __id = "setUpdateNotifier.(Lorg/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier;)V";
		var __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue ((updateNotifier == null) ? IntPtr.Zero : ((global::Java.Lang.Object) updateNotifier).Handle);
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
	}

	/// <summary>
	/// Start and Stop take no arguments and return nothing. What they do is decided by the Java
	/// class they forward to.
	/// </summary>
	[Register ("start", "()V", "GetStartHandler")]
	public virtual unsafe void Start ()
	{
		const string __id = "start.()V";
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	[Register ("stop", "()V", "GetStopHandler")]
	public virtual unsafe void Stop ()
	{
		const string __id = "stop.()V";
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	/// <summary>
	/// Managed view of the Java UpdateNotifier callback interface. The third Register argument
	/// names IUpdateNotifierInvoker as the type used to wrap Java objects that implement it.
	/// </summary>
	[Register ("org/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier", "", "AltBeaconOrg.Bluetooth.BluetoothCrashResolver/IUpdateNotifierInvoker")]
	public interface IUpdateNotifier : global::Android.Runtime.IJavaObject, IDisposable
	{

		/// <summary>
		/// The connector string names both the handler and the assembly-qualified type that holds
		/// it, because the handler lives in the invoker rather than in the interface.
		/// </summary>
		[Register ("dataUpdated", "()V", "GetDataUpdatedHandler:AltBeaconOrg.Bluetooth.BluetoothCrashResolver/IUpdateNotifierInvoker, AltBeacon")]
		void DataUpdated ();

	}

	/// <summary>
	/// Wraps a Java UpdateNotifier object so C# code can call it through the IUpdateNotifier
	/// interface.
	/// </summary>
	[global::Android.Runtime.Register ("org/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier", DoNotGenerateAcw=true)]
	internal class IUpdateNotifierInvoker : global::Java.Lang.Object, IUpdateNotifier {

		internal static readonly JniPeerMembers _members = new JniPeerMembers ("org/altbeacon/bluetooth/BluetoothCrashResolver$UpdateNotifier", typeof (IUpdateNotifierInvoker));

		/// <summary>
		/// Global reference to this object's own concrete Java class. It is used for method lookup
		/// and as ThresholdClass, and it is released in Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Handle of the UpdateNotifier interface class itself, used by Validate for the
		/// instance-of check.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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

		/// <summary>
		/// Returns the managed IUpdateNotifier for a handle, reusing an existing peer where one is
		/// registered. transfer decides who owns the reference.
		/// </summary>
		public static global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base(...) call, before any invoker state is set up. A handle whose
		/// object does not implement UpdateNotifier is rejected with an InvalidCastException naming
		/// its actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "org.altbeacon.bluetooth.BluetoothCrashResolver.UpdateNotifier"));
			return handle;
		}

		/// <summary>
		/// Releases the class reference taken in the constructor before the base peer is disposed.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroing the field makes a second Dispose skip the delete instead of releasing the
			// same global reference twice.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs first, so by the time this body executes the handle is known to implement
		/// UpdateNotifier.
		/// </summary>
		public IUpdateNotifierInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is only valid during the current JNI
			// frame.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			// Promoting it to a global reference keeps the class usable for later DataUpdated
			// calls on any thread, until Dispose releases it.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference is no longer needed once the global one exists. Deleting it
			// frees its slot in the local reference table.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cache for the DataUpdated connector delegate, created on first request.
		/// </summary>
		static Delegate cb_dataUpdated;
#pragma warning disable 0169
		static Delegate GetDataUpdatedHandler ()
		{
			if (cb_dataUpdated == null)
				cb_dataUpdated = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DataUpdated);
			return cb_dataUpdated;
		}

		/// <summary>
		/// Called by Java when a managed IUpdateNotifier implementation is invoked. It looks up the
		/// managed object for native__this and calls its DataUpdated.
		/// </summary>
		static void n_DataUpdated (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.Bluetooth.BluetoothCrashResolver.IUpdateNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DataUpdated ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for dataUpdated, resolved on the first call and reused afterwards.
		/// </summary>
		IntPtr id_dataUpdated;
		public void DataUpdated ()
		{
			// The lookup uses the object's concrete class held in class_ref. The ID stays valid as
			// long as that class reference is held.
			if (id_dataUpdated == IntPtr.Zero)
				id_dataUpdated = JNIEnv.GetMethodID (class_ref, "dataUpdated", "()V");
			// Calls dataUpdated on the wrapped Java object with no arguments.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_dataUpdated);
		}

	}
}
}
