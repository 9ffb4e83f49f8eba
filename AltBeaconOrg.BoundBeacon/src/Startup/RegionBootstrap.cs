/*
 * Binds the Java RegionBootstrap. The constructor turns a bootstrap notifier and a list of Regions
 * into JNI references and creates the Java object. AddRegion and RemoveRegion then change the
 * regions it holds. Both methods go through virtual Java calls, so an override in a Java subclass
 * runs.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon.Startup
{
	/// <summary>
	/// Starts region monitoring for an application's bootstrap notifier, which then gets the enter,
	/// exit and state callbacks of those regions.
	/// </summary>
	[Register ("org/altbeacon/beacon/startup/RegionBootstrap", DoNotGenerateAcw=true)]
	public class RegionBootstrap : Java.Lang.Object
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/startup/RegionBootstrap", typeof (RegionBootstrap));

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
		/// Wraps an existing Java RegionBootstrap handle; transfer says whether this wrapper owns
		/// the reference.
		/// </summary>
		protected RegionBootstrap (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Lorg/altbeacon/beacon/startup/BootstrapNotifier;Ljava/util/List;)V", "")]
		public unsafe RegionBootstrap (IBootstrapNotifier application, IList<Region> regions) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lorg/altbeacon/beacon/startup/BootstrapNotifier;Ljava/util/List;)V";
			// A handle that is already attached means the Java object exists, so construction
			// stops here.
			if (Handle != IntPtr.Zero)
				return;
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// The notifier goes in as a local JNI reference to its Java object, and regions as a
			// local reference to a java.util.List of Regions, matching the constructor signature.
			__args [0] = new JniArgumentValue (JNIEnv.ToLocalJniHandle (application));
			__args [1] = new JniArgumentValue (JavaList<Region>.ToLocalJniHandle (regions));
			// The Java object is allocated and attached to this wrapper before its constructor
			// runs with both arguments.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		[Register ("addRegion", "(Lorg/altbeacon/beacon/Region;)V", "")]
		public virtual unsafe void AddRegion (Region region)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null region becomes a Java null reference.
			__args [0] = new JniArgumentValue ((region == null) ? IntPtr.Zero : ((global::Java.Lang.Object) region).Handle);
			// The key, written as name followed by signature, selects the Java method in the
			// member cache shared by this class.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("addRegion.(Lorg/altbeacon/beacon/Region;)V", this, __args);
		}

		[Register ("removeRegion", "(Lorg/altbeacon/beacon/Region;)V", "")]
		public virtual unsafe void RemoveRegion (Region region)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((region == null) ? IntPtr.Zero : ((global::Java.Lang.Object) region).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("removeRegion.(Lorg/altbeacon/beacon/Region;)V", this, __args);
		}
	}
}
