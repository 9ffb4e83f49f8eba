/*
 * Binds the Java ScanJob, a JobService subclass, so the Android job scheduler's start and stop
 * calls and the library's static job-id helpers can be reached from C#. The scheduler calls
 * onStartJob and onStopJob on the Java object. For a managed subclass, those calls enter through
 * the n_ methods and run the C# overrides, while C# calls to OnStartJob and OnStopJob go the other
 * way into Java. The four static methods take only a Context or an int and call the Java class
 * directly.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace AltBeaconOrg.BoundBeacon.Service
{
	/// <java-name>
 /// org/altbeacon/beacon/service/ScanJob
 /// </java-name>
	[global::Android.Runtime.Register ("org/altbeacon/beacon/service/ScanJob", DoNotGenerateAcw=true)]
	public class ScanJob : global::Android.App.Job.JobService {

		/// <summary>
		/// Method-id cache through which both the static and the instance members of ScanJob are
		/// resolved.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/service/ScanJob", typeof (ScanJob));

		/// <summary>
		/// Raw jclass handle of ScanJob.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Makes lookups target ScanJob rather than the JobService binding it extends.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Binds dispatch decisions to org/altbeacon/beacon/service/ScanJob, so overrides in
		/// managed subclasses are told apart from this wrapper.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Activation constructor for an existing Java ScanJob, such as one the system created on
		/// the Java side.
		/// </summary>
		protected ScanJob (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='ScanJob']/method[@name='getImmediateScanJobId' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getImmediateScanJobId", "(Landroid/content/Context;)I", "")]
		public static unsafe int GetImmediateScanJobId (global::Android.Content.Context context)
		{
			// Static call with one Context argument that returns a Java int; no ScanJob instance
			// is involved.
			const string __id = "getImmediateScanJobId.(Landroid/content/Context;)I";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null context is not rejected here and is sent to Java as null.
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : context.Handle);
			int __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='ScanJob']/method[@name='getPeriodicScanJobId' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getPeriodicScanJobId", "(Landroid/content/Context;)I", "")]
		public static unsafe int GetPeriodicScanJobId (global::Android.Content.Context context)
		{
			// Same shape as GetImmediateScanJobId; only the Java method name differs.
			const string __id = "getPeriodicScanJobId.(Landroid/content/Context;)I";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : context.Handle);
			int __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
			return __rm;
		}

		/// <summary>
		/// Cached delegate for onStartJob, kept reachable in a static field while Java can call it.
		/// </summary>
		static Delegate cb_onStartJob_Landroid_app_job_JobParameters_;
#pragma warning disable 0169
		static Delegate GetOnStartJob_Landroid_app_job_JobParameters_Handler ()
		{
			if (cb_onStartJob_Landroid_app_job_JobParameters_ == null)
				cb_onStartJob_Landroid_app_job_JobParameters_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_OnStartJob_Landroid_app_job_JobParameters_);
			return cb_onStartJob_Landroid_app_job_JobParameters_;
		}

		/// <summary>
		/// Scheduler entry point: the JobParameters reference stays owned by Java, and the
		/// override's bool goes back to the scheduler.
		/// </summary>
		static bool n_OnStartJob_Landroid_app_job_JobParameters_ (IntPtr jnienv, IntPtr native__this, IntPtr native_jobParameters)
		{
			global::AltBeaconOrg.BoundBeacon.Service.ScanJob __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.ScanJob> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Job.JobParameters jobParameters = global::Java.Lang.Object.GetObject<global::Android.App.Job.JobParameters> (native_jobParameters, JniHandleOwnership.DoNotTransfer);
			// Under the JobService contract, true means the work keeps running until jobFinished
			// is called, and false means it is already done.
			bool __ret = __this.OnStartJob (jobParameters);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='ScanJob']/method[@name='onStartJob' and count(parameter)=1 and parameter[1][@type='android.app.job.JobParameters']]"
		[Register ("onStartJob", "(Landroid/app/job/JobParameters;)Z", "GetOnStartJob_Landroid_app_job_JobParameters_Handler")]
		public override unsafe bool OnStartJob (global::Android.App.Job.JobParameters jobParameters)
		{
			// Overrides the JobService binding so the call targets ScanJob's own onStartJob; a
			// managed subclass calling base.OnStartJob reaches it non-virtually.
			const string __id = "onStartJob.(Landroid/app/job/JobParameters;)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((jobParameters == null) ? IntPtr.Zero : jobParameters.Handle);
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		}

		static Delegate cb_onStopJob_Landroid_app_job_JobParameters_;
#pragma warning disable 0169
		static Delegate GetOnStopJob_Landroid_app_job_JobParameters_Handler ()
		{
			if (cb_onStopJob_Landroid_app_job_JobParameters_ == null)
				cb_onStopJob_Landroid_app_job_JobParameters_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_OnStopJob_Landroid_app_job_JobParameters_);
			return cb_onStopJob_Landroid_app_job_JobParameters_;
		}

		static bool n_OnStopJob_Landroid_app_job_JobParameters_ (IntPtr jnienv, IntPtr native__this, IntPtr native__params)
		{
			global::AltBeaconOrg.BoundBeacon.Service.ScanJob __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Service.ScanJob> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Job.JobParameters @params = global::Java.Lang.Object.GetObject<global::Android.App.Job.JobParameters> (native__params, JniHandleOwnership.DoNotTransfer);
			// Under the JobService contract, true asks the scheduler to reschedule the stopped
			// job, and false lets it drop.
			bool __ret = __this.OnStopJob (@params);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='ScanJob']/method[@name='onStopJob' and count(parameter)=1 and parameter[1][@type='android.app.job.JobParameters']]"
		[Register ("onStopJob", "(Landroid/app/job/JobParameters;)Z", "GetOnStopJob_Landroid_app_job_JobParameters_Handler")]
		public override unsafe bool OnStopJob (global::Android.App.Job.JobParameters @params)
		{
			// Same forwarding as OnStartJob, with the onStopJob signature.
			const string __id = "onStopJob.(Landroid/app/job/JobParameters;)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((@params == null) ? IntPtr.Zero : @params.Handle);
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='ScanJob']/method[@name='setOverrideImmediateScanJobId' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setOverrideImmediateScanJobId", "(I)V", "")]
		public static unsafe void SetOverrideImmediateScanJobId (int id)
		{
			// Only forwards the value; nothing is checked on the managed side, so a negative or
			// repeated id reaches Java unchanged.
			const string __id = "setOverrideImmediateScanJobId.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (id);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='ScanJob']/method[@name='setOverridePeriodicScanJobId' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setOverridePeriodicScanJobId", "(I)V", "")]
		public static unsafe void SetOverridePeriodicScanJobId (int id)
		{
			// Same as SetOverrideImmediateScanJobId, for the periodic id.
			const string __id = "setOverridePeriodicScanJobId.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (id);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.altbeacon.beacon.service']/class[@name='ScanJob']/constructor[@name='ScanJob' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ScanJob () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// When Java instantiates a managed subclass, activation has already set Handle and
			// this returns early; only direct C# construction creates a new Java object.
			if (Handle != IntPtr.Zero)
				return;

			// No constructor arguments; the runtime type picks the Java class, so a subclass is
			// not created as plain ScanJob.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// Attaches and takes ownership of the new reference before construction completes.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

	}
}
