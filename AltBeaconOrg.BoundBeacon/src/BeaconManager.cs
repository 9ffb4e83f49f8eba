/*
 * Gives C# callers the Java beacon manager. A static call fetches the instance for a context, and
 * every instance member forwards to a Java method through the cached member table. Arguments
 * become JNI values in three ways: Java objects by their Handle (IntPtr.Zero for null), interface
 * implementations by a local reference from ToLocalJniHandle, and numbers and booleans directly. A
 * consumer goes to Bind and later to Unbind. Ranging is started and stopped per region, and
 * notifiers are registered with AddRangeNotifier.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace AltBeaconOrg.BoundBeacon
{
	/// <summary>
	/// The application's one beacon manager: it scans while a consumer is bound, and ranges and
	/// monitors regions for the range and monitor notifiers.
	/// </summary>
	[Register ("org/altbeacon/beacon/BeaconManager", DoNotGenerateAcw=true)]
	public class BeaconManager : Java.Lang.Object
	{
		/// <summary>
		/// One static member table, shared by all instances, maps each "name.signature" key below
		/// to its cached Java method.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/BeaconManager", typeof (BeaconManager));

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
		/// The runtime uses this to wrap an existing Java manager, such as the one
		/// GetInstanceForApplication returns.
		/// </summary>
		protected BeaconManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Java receives the context's handle. The returned local reference goes to GetObject with
		/// TransferLocalRef, which owns it from then on.
		/// </summary>
		[Register ("getInstanceForApplication", "(Landroid/content/Context;)Lorg/altbeacon/beacon/BeaconManager;", "")]
		public static unsafe BeaconManager GetInstanceForApplication (Context context)
		{
			const string __id = "getInstanceForApplication.(Landroid/content/Context;)Lorg/altbeacon/beacon/BeaconManager;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The cast to Java.Lang.Object is how the context's JNI handle is read; a null context
			// goes to Java as a null reference.
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return GetObject<BeaconManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Changes to this list reach the Java list, so an added parser is used by the next scan.
		/// </summary>
		public virtual unsafe IList<BeaconParser> BeaconParsers {
			// Each read wraps the Java list returned at that moment in a JavaList, taking over its
			// local reference.
			[Register ("getBeaconParsers", "()Ljava/util/List;", "")]
			get { return JavaList<BeaconParser>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getBeaconParsers.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef); }
		}

		public virtual unsafe long BackgroundBetweenScanPeriod {
			[Register ("getBackgroundBetweenScanPeriod", "()J", "")]
			get { return _members.InstanceMethods.InvokeVirtualInt64Method ("getBackgroundBetweenScanPeriod.()J", this, null); }
			// Both period setters pass the C# long unchanged as a JNI long (J) argument. The unit
			// is whatever the Java manager uses.
			[Register ("setBackgroundBetweenScanPeriod", "(J)V", "")]
			set {
				// The single argument slot is stack-allocated and is only valid for the duration
				// of this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setBackgroundBetweenScanPeriod.(J)V", this, __args);
			}
		}

		public virtual unsafe long BackgroundScanPeriod {
			[Register ("getBackgroundScanPeriod", "()J", "")]
			get { return _members.InstanceMethods.InvokeVirtualInt64Method ("getBackgroundScanPeriod.()J", this, null); }
			[Register ("setBackgroundScanPeriod", "(J)V", "")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setBackgroundScanPeriod.(J)V", this, __args);
			}
		}

		/// <summary>
		/// Scanning runs in a foreground service that shows notification under notificationId.
		/// </summary>
		[Register ("enableForegroundServiceScanning", "(Landroid/app/Notification;I)V", "")]
		public virtual unsafe void EnableForegroundServiceScanning (Notification notification, int notificationId)
		{
			// Two slots are needed: the notification's handle, or IntPtr.Zero when it is null, and
			// the id as a JNI int.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((notification == null) ? IntPtr.Zero : ((global::Java.Lang.Object) notification).Handle);
			__args [1] = new JniArgumentValue (notificationId);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableForegroundServiceScanning.(Landroid/app/Notification;I)V", this, __args);
		}

		[Register ("setEnableScheduledScanJobs", "(Z)V", "")]
		public virtual unsafe void SetEnableScheduledScanJobs (bool enabled)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The bool goes across as a JNI boolean (Z).
			__args [0] = new JniArgumentValue (enabled);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setEnableScheduledScanJobs.(Z)V", this, __args);
		}

		[Register ("addRangeNotifier", "(Lorg/altbeacon/beacon/RangeNotifier;)V", "")]
		public virtual unsafe void AddRangeNotifier (IRangeNotifier notifier)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The managed notifier is turned into a local JNI reference to its Java peer, because
			// the Java method expects a RangeNotifier object.
			__args [0] = new JniArgumentValue (JNIEnv.ToLocalJniHandle (notifier));
			_members.InstanceMethods.InvokeVirtualVoidMethod ("addRangeNotifier.(Lorg/altbeacon/beacon/RangeNotifier;)V", this, __args);
		}

		/// <summary>
		/// The consumer's OnBeaconServiceConnect is called once the beacon service is bound.
		/// </summary>
		[Register ("bind", "(Lorg/altbeacon/beacon/BeaconConsumer;)V", "")]
		public virtual unsafe void Bind (IBeaconConsumer consumer)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The consumer is passed the same way in Bind and Unbind: as a local reference to its
			// Java peer.
			__args [0] = new JniArgumentValue (JNIEnv.ToLocalJniHandle (consumer));
			_members.InstanceMethods.InvokeVirtualVoidMethod ("bind.(Lorg/altbeacon/beacon/BeaconConsumer;)V", this, __args);
		}

		[Register ("unbind", "(Lorg/altbeacon/beacon/BeaconConsumer;)V", "")]
		public virtual unsafe void Unbind (IBeaconConsumer consumer)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (JNIEnv.ToLocalJniHandle (consumer));
			_members.InstanceMethods.InvokeVirtualVoidMethod ("unbind.(Lorg/altbeacon/beacon/BeaconConsumer;)V", this, __args);
		}

		[Register ("startRangingBeaconsInRegion", "(Lorg/altbeacon/beacon/Region;)V", "")]
		public virtual unsafe void StartRangingBeaconsInRegion (Region region)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null region is passed to Java as a null reference; how the Java manager treats
			// that is decided on the Java side.
			__args [0] = new JniArgumentValue ((region == null) ? IntPtr.Zero : ((global::Java.Lang.Object) region).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("startRangingBeaconsInRegion.(Lorg/altbeacon/beacon/Region;)V", this, __args);
		}

		[Register ("stopRangingBeaconsInRegion", "(Lorg/altbeacon/beacon/Region;)V", "")]
		public virtual unsafe void StopRangingBeaconsInRegion (Region region)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// This uses the same region conversion as StartRangingBeaconsInRegion.
			__args [0] = new JniArgumentValue ((region == null) ? IntPtr.Zero : ((global::Java.Lang.Object) region).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("stopRangingBeaconsInRegion.(Lorg/altbeacon/beacon/Region;)V", this, __args);
		}
	}
}
