// Stand-in for the Android OS itself: the one device that the host plays. It keeps the system
// services, the registered and declared broadcast receivers, running services and activities,
// and the elapsed-realtime clock, and writes what happens to its log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;

namespace Android
{
	public static class Device
	{
		static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
		static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
		static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service>();
		static (Activity Caller, int Code, Intent Intent)? pendingResult;
		static XDocument manifest;
		static int startId;

		/// <summary>Where the log goes; the host prints it, tests read <see cref="Journal"/>.</summary>
		public static TextWriter Output { get; set; } = Console.Out;
		public static List<string> Journal { get; } = new List<string>();
		/// <summary>The app's manifest, beside the running program as its build copies it; null where no app is installed.</summary>
		public static XDocument Manifest
		{
			get
			{
				var path = Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml");
				return manifest ??= File.Exists(path) ? XDocument.Load(path) : null;
			}
		}

		public static string PackageName => (string)Manifest?.Root.Attribute("package");
		public static Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
		public static string FilesDir { get; set; } = Path.Combine(Path.GetTempPath(), "raldatra-device");
		public static long ElapsedRealtime { get; private set; } = 60000;
		public static Activity CurrentActivity { get; private set; }
		/// <summary>Assemblies whose [BroadcastReceiver] classes with [IntentFilter] take broadcasts as declared in a manifest.</summary>
		public static List<Assembly> Apps { get; } = new List<Assembly>();

		/// <summary>System services by name, made the first time that they are asked for.</summary>
		public static Dictionary<string, Func<Java.Lang.Object>> ServiceFactories { get; } = new Dictionary<string, Func<Java.Lang.Object>>
		{
			[Context.PowerService] = () => new Android.OS.PowerManager(),
			[Context.NotificationService] = () => new NotificationManager(),
			[Context.AlarmService] = () => new AlarmManager(),
			[Context.BluetoothService] = () => new Android.Bluetooth.BluetoothManager(),
			[Context.SensorService] = () => new Android.Hardware.SensorManager(),
			[Context.TelephonyService] = () => new Android.Telephony.TelephonyManager(),
			[Context.VibratorService] = () => new Android.OS.Vibrator(),
			[Context.InputMethodService] = () => new Android.Views.InputMethods.InputMethodManager(),
		};

		public static void Log(string line)
		{
			lock (Journal) Journal.Add(line);
			Output?.WriteLine(line);
		}

		public static Java.Lang.Object Service(string name)
		{
			lock (services)
			{
				if (!services.TryGetValue(name, out var s) && ServiceFactories.TryGetValue(name, out var make))
					services[name] = s = make();
				return s;
			}
		}

		public static T Service<T>(string name) where T : Java.Lang.Object => (T)Service(name);

		/// <summary>Moves the clock on and fires the alarms that fall due.</summary>
		public static event Action Ticked;

		public static void Advance(long milliseconds)
		{
			ElapsedRealtime += milliseconds;
			Ticked?.Invoke();
			Service<AlarmManager>(Context.AlarmService).FireDue(ElapsedRealtime);
		}

		public static void Register(BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (receivers) receivers.Add((receiver, filter));
		}

		public static void Unregister(BroadcastReceiver receiver)
		{
			lock (receivers)
				if (receivers.RemoveAll(r => r.Receiver == receiver) == 0)
					throw new Java.Lang.IllegalArgumentException($"Receiver not registered: {receiver.GetType().Name}");
		}

		/// <summary>An explicit intent goes to its component; others go to each receiver whose filter holds the action.</summary>
		public static int SendBroadcast(Intent intent)
		{
			var targets = new List<BroadcastReceiver>();
			if (intent.Component != null)
				targets.Add((BroadcastReceiver)Activator.CreateInstance(intent.Component));
			else
			{
				lock (receivers) targets.AddRange(receivers.Where(r => r.Filter.Actions.Contains(intent.Action)).Select(r => r.Receiver));
				foreach (var t in Apps.SelectMany(a => a.GetTypes()).Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract))
					if (t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))
						targets.Add((BroadcastReceiver)Activator.CreateInstance(t));
			}
			foreach (var r in targets) r.OnReceive(Application.Context, intent);
			return targets.Count;
		}

		public static void StartService(Intent intent, bool foreground)
		{
			Service s;
			lock (running)
			{
				if (!running.TryGetValue(intent.Component, out s))
				{
					running[intent.Component] = s = (Service)Activator.CreateInstance(intent.Component, true);
					Log($"service started: {intent.Component.Name}");
					s.OnCreate();
				}
			}
			s.OnStartCommand(intent, StartCommandFlags.None, ++startId);
		}

		public static void StopService(Intent intent)
		{
			Service s;
			lock (running)
				if (!running.Remove(intent.Component, out s)) return;
			Log($"service stopped: {intent.Component.Name}");
			s.OnDestroy();
		}

		public static bool IsRunning(Type service)
		{
			lock (running) return running.ContainsKey(service);
		}

		/// <summary>A single-top activity that is on top takes the intent instead of a new instance.</summary>
		public static void StartActivity(Intent intent, Context from)
		{
			if (intent.Component == null)
			{
				Log($"activity started: {intent.Action} {intent.Data} [{string.Join(", ", intent.Extras.Keys)}]");
				return;
			}
			if (CurrentActivity?.GetType() == intent.Component && intent.Component.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == Android.Content.PM.LaunchMode.SingleTop)
			{
				Log($"activity new intent: {intent.Component.Name}");
				CurrentActivity.NewIntent(intent);
				return;
			}
			var theme = intent.Component.GetCustomAttribute<ActivityAttribute>()?.Theme;
			if (theme != null) Android.Content.Res.Resources.Reference(theme);
			var activity = (Activity)Activator.CreateInstance(intent.Component);
			activity.Intent = intent;
			CurrentActivity = activity;
			Log($"activity started: {intent.Component.Name}");
			activity.Create(null);
			activity.Resume();
		}

		public static void StartActivityForResult(Activity caller, Intent intent, int requestCode)
		{
			pendingResult = (caller, requestCode, intent);
			Log($"activity for result {requestCode}: {intent.Action}");
		}

		/// <summary>The intent of the activity that was opened for a result and has not ended.</summary>
		public static Intent PendingResultIntent => pendingResult?.Intent;

		/// <summary>The activity opened for a result ends with this result.</summary>
		public static bool DeliverResult(Result result, Intent data)
		{
			if (pendingResult is not var (caller, code, _)) return false;
			pendingResult = null;
			caller.Result(code, result, data);
			return true;
		}
	}
}
