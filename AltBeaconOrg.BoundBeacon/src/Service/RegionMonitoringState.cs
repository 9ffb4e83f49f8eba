/*
 * Exposes the Java RegionMonitoringState class to C#. Each property and method forwards through
 * the shared _members table to the Java method with the matching signature and converts the result
 * to a managed value. Calls also run the other way: when Java calls these members on a managed
 * subclass, it enters through the n_ methods, which the Get...Handler methods supply to the
 * runtime, and those run the C# overrides. The constructor creates the Java object from a
 * Callback, and the Callback property reads a Callback back from Java.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace AltBeaconOrg.BoundBeacon.Service
{
	/// <summary>
 /// <para>State monitoring for a Beacon region</para>
 /// </summary>
 /// <java-name>
 /// org/altbeacon/beacon/service/RegionMonitoringState
 /// </java-name>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/service/RegionMonitoringState", DoNotGenerateAcw=true)]
	public class RegionMonitoringState : global::Java.Lang.Object, global::Java.IO.ISerializable {

		/// <summary>
		/// Holds the JNI class reference and caches method ids keyed by the __id strings below.
		/// Every member of this class resolves through it, so each __id must match the Java name
		/// and signature exactly, or the lookup fails when the member is first called.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/service/RegionMonitoringState", typeof (RegionMonitoringState));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from _members; it is declared new because
		/// Java.Lang.Object has its own class_ref.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this class's table makes base-class machinery resolve calls against
		/// RegionMonitoringState rather than java.lang.Object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the Java class and managed type this wrapper is
		/// bound to. The runtime compares them with the object's actual type to tell a plain
		/// wrapper from a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists, for example when
		/// GetObject meets a handle that has no managed peer yet; transfer says whether this
		/// wrapper takes over the reference.
		/// </summary>
		protected RegionMonitoringState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Delegate built on first request and kept in a static field, so it is created once and
		/// stays reachable while Java may call through it.
		/// </summary>
		static Delegate cb_getCallback;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Callback; the runtime calls it when registering a
		/// managed subclass, so Java calls to getCallback on that subclass land in n_GetCallback.
		/// </summary>
		static Delegate GetGetCallbackHandler ()
		{
			if (cb_getCallback == null)
				cb_getCallback = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCallback);
			return cb_getCallback;
		}

		/// <summary>
		/// Java-to-managed entry point: DoNotTransfer leaves the reference with the Java caller,
		/// and the virtual Callback property runs so a subclass override answers.
		/// </summary>
		static IntPtr n_GetCallback (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RegionMonitoringState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RegionMonitoringState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle returns a new local reference for Java to receive, or zero when
			// Callback is null.
			return JNIEnv.ToLocalJniHandle (__this.Callback);
		}
#pragma warning restore 0169

		public virtual unsafe global::AltBeaconOrg.BoundBeacon.Service.Callback Callback {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RegionMonitoringState']/method[@name='getCallback' and count(parameter)=0]"
			[Register ("getCallback", "()Lorg/altbeacon/beacon/service/Callback;", "GetGetCallbackHandler")]
			get {
				// No arguments, and the result is an org.altbeacon.beacon.service.Callback object.
				const string __id = "getCallback.()Lorg/altbeacon/beacon/service/Callback;";
				// For a managed subclass this becomes a non-virtual call to the Java method, so an
				// override that reads base.Callback does not loop back into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets the wrapper own and release the local reference the call
				// returned; a null Java result comes back as null.
				return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.Callback> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getInside;
#pragma warning disable 0169
		static Delegate GetGetInsideHandler ()
		{
			if (cb_getInside == null)
				cb_getInside = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetInside);
			return cb_getInside;
		}

		/// <summary>
		/// Same pattern as n_GetCallback, but the bool crosses JNI directly, with no handle
		/// conversion.
		/// </summary>
		static bool n_GetInside (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RegionMonitoringState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RegionMonitoringState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Inside;
		}
#pragma warning restore 0169

		public virtual unsafe bool Inside {
			// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RegionMonitoringState']/method[@name='getInside' and count(parameter)=0]"
			[Register ("getInside", "()Z", "GetGetInsideHandler")]
			get {
				// ()Z means no arguments and a Java boolean result.
				const string __id = "getInside.()Z";
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_markInside;
#pragma warning disable 0169
		static Delegate GetMarkInsideHandler ()
		{
			if (cb_markInside == null)
				cb_markInside = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_MarkInside);
			return cb_markInside;
		}

		static bool n_MarkInside (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RegionMonitoringState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RegionMonitoringState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MarkInside ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RegionMonitoringState']/method[@name='markInside' and count(parameter)=0]"
		[Register ("markInside", "()Z", "GetMarkInsideHandler")]
		public virtual unsafe bool MarkInside ()
		{
			const string __id = "markInside.()Z";
			// The bool from Java markInside is passed back unchanged; this wrapper adds no logic
			// of its own.
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		static Delegate cb_markOutside;
#pragma warning disable 0169
		static Delegate GetMarkOutsideHandler ()
		{
			if (cb_markOutside == null)
				cb_markOutside = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_MarkOutside);
			return cb_markOutside;
		}

		static void n_MarkOutside (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RegionMonitoringState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RegionMonitoringState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MarkOutside ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RegionMonitoringState']/method[@name='markOutside' and count(parameter)=0]"
		[Register ("markOutside", "()V", "GetMarkOutsideHandler")]
		public virtual unsafe void MarkOutside ()
		{
			const string __id = "markOutside.()V";
			// Void call with no argument array, because markOutside takes no parameters.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_markOutsideIfExpired;
#pragma warning disable 0169
		static Delegate GetMarkOutsideIfExpiredHandler ()
		{
			if (cb_markOutsideIfExpired == null)
				cb_markOutsideIfExpired = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_MarkOutsideIfExpired);
			return cb_markOutsideIfExpired;
		}

		static bool n_MarkOutsideIfExpired (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.Service.RegionMonitoringState __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.RegionMonitoringState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MarkOutsideIfExpired ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RegionMonitoringState']/method[@name='markOutsideIfExpired' and count(parameter)=0]"
		[Register ("markOutsideIfExpired", "()Z", "GetMarkOutsideIfExpiredHandler")]
		public virtual unsafe bool MarkOutsideIfExpired ()
		{
			const string __id = "markOutsideIfExpired.()Z";
			// Passes back the Java result unchanged, like MarkInside.
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='RegionMonitoringState']/constructor[@name='RegionMonitoringState' and count(parameter)=1 and parameter[1][@type='org.altbeacon.beacon.service.Callback']]"
		[Register (".ctor", "(Lorg/altbeacon/beacon/service/Callback;)V", "")]
		public unsafe RegionMonitoringState (global::AltBeaconOrg.BoundBeacon.Service.Callback c) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lorg/altbeacon/beacon/service/Callback;)V";

			// A nonzero Handle means a Java instance is already attached, as when Java created a
			// managed subclass and the runtime is activating it, so no second Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			// One argument slot on the stack; a null c is sent as Java null with no managed check.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : c.Handle);
			// StartCreateInstance takes the runtime type, so a managed subclass is built from its
			// own Java class rather than plain RegionMonitoringState.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			// SetHandle attaches the new local reference before FinishCreateInstance, so the Java
			// object can find this wrapper once its constructor runs.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction with the same signature and argument, so the Java constructor
			// receives c.
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

	}
}
