// Stand-in for android.content, android.app and android.os: the application context, system
// services, broadcast delivery by action, intents with extras, alarms, notifications, the main
// looper (a lock that serialises posted work) and the elapsed-realtime clock that the host moves.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
	public enum Bind { AutoCreate = 1 }

	[Flags]
	public enum ActivityFlags { NewTask = 0x10000000, ClearWhenTaskReset = 0x80000, ClearTop = 0x4000000 }

	public interface IServiceConnection : Android.Runtime.IJavaObject { }

	public class ContentResolver : Java.Lang.Object { }

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	public class IntentFilter : Java.Lang.Object
	{
		public IntentFilter(string action) { Actions.Add(action); }
		public List<string> Actions { get; } = new List<string>();
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionScreenOn = "android.intent.action.SCREEN_ON";
		public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
		public const string ActionView = "android.intent.action.VIEW";

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context context, Type type) { Component = type; }

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public Type Component { get; set; }
		public ActivityFlags Flags { get; private set; }
		public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

		public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }
		public Intent PutExtra(string name, int value) { Extras[name] = value; return this; }
		public Intent PutExtra(string name, Bundle value) { Extras[name] = value; return this; }
		public Intent PutExtra(string name, Java.Lang.Object value) { Extras[name] = value; return this; }
		public string GetStringExtra(string name) => Extras.TryGetValue(name, out var v) ? v as string : null;
		public int GetIntExtra(string name, int defaultValue) => Extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
	}

	/// <summary>The application context: system services, receivers, services and activities.</summary>
	public class Context : Java.Lang.Object
	{
		public Context() { }
		protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
		public const string TelephonyService = "phone";
		public const string BluetoothService = "bluetooth";
		public const string PowerService = "power";
		public const string InputMethodService = "input_method";
		public const string NotificationService = "notification";
		public const string AlarmService = "alarm";
		public const string SensorService = "sensor";
		public const string VibratorService = "vibrator";

		public virtual string PackageName => Device.PackageName;
		public virtual Context ApplicationContext => Application.Context;
		public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();
		public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
		public Android.Content.PM.PackageManager PackageManager => Device.PackageManager;
		public ContentResolver ContentResolver { get; } = new ContentResolver();

		public Java.Lang.Object GetSystemService(string name) => Device.Service(name);
		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => new SharedPreferences(name);

		public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Device.Register(receiver, filter);
		public void UnregisterReceiver(BroadcastReceiver receiver) => Device.Unregister(receiver);
		public void StartService(Intent intent) => Device.StartService(intent, false);
		public void StartForegroundService(Intent intent) => Device.StartService(intent, true);
		public void StopService(Intent intent) => Device.StopService(intent);
		/// <summary>
		/// Only logs and returns true: the connection is never told of a bound service, unlike
		/// Android, which calls OnServiceConnected.
		/// </summary>
		public bool BindService(Intent intent, IServiceConnection connection, Bind flags) { Device.Log($"service bound: {intent.Component?.Name}"); return true; }
		public void UnbindService(IServiceConnection connection) => Device.Log("service unbound");
		public virtual void StartActivity(Intent intent) => Device.StartActivity(intent, this);
		public void StartActivity(Type type) => StartActivity(new Intent(this, type));
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper() { }
		protected ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400, UiMode = 0x200, Locale = 0x4 }

	public enum Permission { Granted = 0, Denied = -1 }
	public enum LaunchMode { Multiple = 0, SingleTop = 1 }

	public class PackageManager : Java.Lang.Object
	{
		public const string FeatureCamera = "android.hardware.camera";
		public const string FeatureCameraFront = "android.hardware.camera.front";
		public HashSet<string> Features { get; } = new HashSet<string>();
		public HashSet<string> GrantedPermissions { get; } = new HashSet<string>();
		public bool HasSystemFeature(string name) => Features.Contains(name);
	}
}

namespace Android.Content.Res
{
	public class AssetManager : Java.Lang.Object
	{
		/// <summary>Assets lie in the app's Assets folder beside the running program.</summary>
		public string Root { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets");
	}

	public class Resources : Java.Lang.Object
	{
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
		public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable(Find(id));
		public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => new Android.Graphics.Drawables.Drawable(Find(id));
		public int GetIdentifier(string name, string type, string package) => Android.Views.View.IdOf(name);
		public class Theme { }

		public class NotFoundException : Java.Lang.RuntimeException { public NotFoundException(string message) : base(message) { } }

		/// <summary>An id of the app's Resource class whose file exists; any other id is an error, as on Android.</summary>
		static int Find(int id)
		{
			var field = Device.Apps.Select(a => a.GetType(a.GetName().Name + ".Resource")).Where(t => t != null)
				.SelectMany(t => t.GetNestedTypes()).SelectMany(t => t.GetFields())
				.FirstOrDefault(f => f.IsLiteral && f.GetRawConstantValue() is int value && value == id)
				?? throw new NotFoundException($"Resource ID #0x{id:x}");
			Reference($"@{field.DeclaringType.Name.ToLowerInvariant()}/{field.Name}");
			return id;
		}

		/// <summary>
		/// The file that "@type/name" names under the app's Resources folder: a style in a values file,
		/// anything else a file of that name in a folder of its type (names fold to lower case, as the build folds them).
		/// </summary>
		public static string Reference(string reference)
		{
			var parts = reference.TrimStart('@').Split('/');
			var root = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
			var folder = parts[0] == "style" ? "values" : parts[0];
			var files = System.IO.Directory.Exists(root)
				? System.IO.Directory.GetDirectories(root).Where(d => System.IO.Path.GetFileName(d).Split('-')[0] == folder).SelectMany(System.IO.Directory.GetFiles)
				: Enumerable.Empty<string>();
			return files.FirstOrDefault(f => parts[0] == "style"
					? System.Xml.Linq.XDocument.Load(f).Root.Elements("style").Any(s => (string)s.Attribute("name") == parts[1])
					: string.Equals(System.IO.Path.GetFileNameWithoutExtension(f), parts[1], StringComparison.OrdinalIgnoreCase))
				?? throw new NotFoundException(reference);
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public Drawable(int id) { ResourceId = id; }
		public int ResourceId { get; }
	}
}

namespace Android.OS
{
	public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24, O = 26, P = 28 }

	public static class Build
	{
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
			public static string Release { get; set; } = "9";
		}

		public static string Id { get; set; } = "PQ3A";
		public static string Model { get; set; } = "Stand-in";
		public static string Manufacturer { get; set; } = "Host";

		public static class VersionCodes
		{
			public const int Lollipop = 21;
			public const int O = 26;
		}
	}

	public class Bundle : Java.Lang.Object
	{
		public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();
		public void PutString(string key, string value) => Values[key] = value;
	}

	public interface IBinder : Android.Runtime.IJavaObject { }

	public static class Environment
	{
		public const string DirectoryPictures = "Pictures";
	}

	/// <summary>The main looper: work posted to it runs one at a time.</summary>
	public class Looper : Java.Lang.Object
	{
		public static Looper MainLooper { get; } = new Looper();
		internal readonly object Gate = new object();
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper looper;
		public Handler(Looper looper) { this.looper = looper; }
		/// <summary>
		/// Runs the action at once on the caller's thread while holding the looper's lock, where
		/// Android queues it and returns before it runs on the looper's thread.
		/// </summary>
		public bool Post(Action action)
		{
			lock (looper.Gate) action();
			return true;
		}
	}

	[Flags]
	public enum WakeLockFlags { Partial = 1, AcquireCausesWakeup = 0x10000000 }

	public class PowerManager : Java.Lang.Object
	{
		/// <summary>
		/// The flags are ignored, so AcquireCausesWakeup wakes nothing.
		/// </summary>
		public WakeLock NewWakeLock(WakeLockFlags flags, string tag) => new WakeLock(tag);

		public class WakeLock : Java.Lang.Object
		{
			int count;
			internal WakeLock(string tag) { Tag = tag; }
			public string Tag { get; }
			public bool IsHeld => count > 0;
			public void Acquire() { count++; Device.Log($"wake lock acquired: {Tag}"); }

			/// <summary>Releasing a lock that is not held throws, as on Android.</summary>
			public void Release()
			{
				if (count == 0) throw new Java.Lang.RuntimeException($"WakeLock under-locked {Tag}");
				count--;
				Device.Log($"wake lock released: {Tag}");
			}
		}
	}

	public static class SystemClock
	{
		public static long ElapsedRealtime() => Device.ElapsedRealtime;
	}
}

namespace Android.App
{
	using Android.Content;

	public enum Result { Canceled = 0, Ok = -1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public string Theme { get; set; }
		public string Label { get; set; }
		public string Icon { get; set; }
		public bool NoHistory { get; set; }
		public Android.Content.PM.LaunchMode LaunchMode { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute { public string Label { get; set; } }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute { public bool Enabled { get; set; } = true; }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
	}

	public class Application : ContextWrapper
	{
		/// <summary>As on Android, the app's personal folder is its files folder (.NET on Linux reads it from XDG_DOCUMENTS_DIR).</summary>
		public Application()
		{
			System.IO.Directory.CreateDirectory(Device.FilesDir);
			System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", System.IO.Path.GetFullPath(Device.FilesDir));
		}

		public Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

		/// <summary>The running application's context, set by the host at start.</summary>
		public static Context Context { get; set; }

		public virtual void OnCreate() { }
	}

	public class Window : Java.Lang.Object
	{
		Android.Views.SoftInput softInputMode;
		public Android.Views.View DecorView { get; } = new Decor();

		public void SetSoftInputMode(Android.Views.SoftInput mode)
		{
			if (mode == softInputMode) return;
			softInputMode = mode;
			Device.Log($"window soft input mode: {mode}");
		}

		/// <summary>The window's top view, whose token its views carry.</summary>
		sealed class Decor : Android.Views.ViewGroup, Android.OS.IBinder
		{
			public Decor() : base(null) { }
			public override Android.OS.IBinder WindowToken => this;
		}
	}

	public class Activity : ContextWrapper
	{
		public Intent Intent { get; set; }
		public Android.Views.View CurrentFocus => Window.DecorView.FindFocus();
		public Window Window { get; } = new Window();
		public bool IsFinishing { get; private set; }
		public override string PackageName => Application.Context?.PackageName ?? Device.PackageName;

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }

		public Java.IO.File GetExternalFilesDir(string type)
		{
			var dir = System.IO.Path.Combine(Device.FilesDir, type ?? "");
			System.IO.Directory.CreateDirectory(dir);
			return new Java.IO.File(dir);
		}

		public void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivityForResult(this, intent, requestCode);
		/// <summary>
		/// Only marks the activity as finishing; no pause or destroy follows, as it would on
		/// Android.
		/// </summary>
		public void Finish() => IsFinishing = true;

		internal void Create(Bundle state) => OnCreate(state);
		internal void Resume() => OnResume();
		internal void NewIntent(Intent intent) { Intent = intent; OnNewIntent(intent); }
		internal void Result(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
	}

	public enum StartCommandResult { NotSticky = 2, Sticky = 1 }
	[Flags] public enum StartCommandFlags { None = 0 }

	public abstract class Service : ContextWrapper
	{
		protected Service() { }
		protected Service(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
		public virtual void OnCreate() { }
		/// <summary>
		/// Android's default implementation returns Sticky, not NotSticky.
		/// </summary>
		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.NotSticky;
		public abstract Android.OS.IBinder OnBind(Intent intent);
		public virtual void OnDestroy() { }
		/// <summary>
		/// Only logs; no notification is posted to the NotificationManager, where Android shows it,
		/// and StopForeground below does nothing.
		/// </summary>
		public void StartForeground(int id, Notification notification) => Device.Log($"foreground service {GetType().Name}: {notification}");
		public void StopForeground(bool removeNotification) { }
	}

	public enum NotificationImportance { Min = 1, Low = 2, Default = 3, High = 4 }
	public enum NotificationVisibility { Private = 0, Public = 1 }
	public enum NotificationPriority { Default = 0, Max = 2 }

	public class NotificationChannel : Java.Lang.Object
	{
		public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; }
		public bool Lights { get; private set; }
		public bool Vibration { get; private set; }
		public long[] VibrationPattern { get; private set; }
		public NotificationVisibility LockscreenVisibility { get; set; }
		public Android.Net.Uri Sound { get; private set; }
		public void EnableLights(bool on) => Lights = on;
		public void EnableVibration(bool on) => Vibration = on;
		public void SetVibrationPattern(long[] pattern) => VibrationPattern = pattern;
		public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes attributes) => Sound = sound;
		public override string ToString() => $"{Id} ({Name}, {Importance})";
	}

	public class Notification : Java.Lang.Object
	{
		public string ChannelId { get; internal set; }
		public string Title { get; internal set; }
		public string Text { get; internal set; }
		public int SmallIcon { get; internal set; }
		public bool AutoCancel { get; internal set; }
		public PendingIntent ContentIntent { get; internal set; }
		public override string ToString() => $"[{ChannelId}] {Title}: {Text}";

		public class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification();
			public Builder(Context context) { }
			public Builder(Context context, string channelId) { n.ChannelId = channelId; }
			public Builder SetContentTitle(string title) { n.Title = title; return this; }
			public Builder SetContentText(string text) { n.Text = text; return this; }
			public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Builder SetSmallIcon(int icon) { n.SmallIcon = icon; return this; }
			public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
			/// <summary>
			/// These setters drop their arguments, so priority, sound, lights, vibration and ticker
			/// never reach the built notification.
			/// </summary>
			public Builder SetPriority(int priority) => this;
			public Builder SetSound(Android.Net.Uri sound) => this;
			public Builder SetLights(int argb, int onMs, int offMs) => this;
			public Builder SetVibrate(long[] pattern) => this;
			public Builder SetTicker(string ticker) => this;
			public Notification Build() => n;
		}
	}

	/// <summary>Keeps what is posted; the host prints it and can tap it.</summary>
	public class NotificationManager : Java.Lang.Object
	{
		public Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();
		public Dictionary<int, Notification> Posted { get; } = new Dictionary<int, Notification>();

		public void CreateNotificationChannel(NotificationChannel channel)
		{
			Channels[channel.Id] = channel;
			Device.Log($"notification channel: {channel}");
		}

		/// <summary>
		/// Posts even when ChannelId is null or names no created channel, where Android on API
		/// level O and above drops such a notification.
		/// </summary>
		public void Notify(int id, Notification notification)
		{
			Posted[id] = notification;
			Device.Log($"notification {id} posted: {notification}");
		}

		public void Cancel(int id)
		{
			if (Posted.Remove(id)) Device.Log($"notification {id} cancelled");
		}

		/// <summary>The user taps a notification: its content intent is sent.</summary>
		public bool Tap(int id)
		{
			if (!Posted.TryGetValue(id, out var n)) return false;
			if (n.AutoCancel) Posted.Remove(id);
			n.ContentIntent?.Send();
			return true;
		}
	}

	[Flags]
	public enum PendingIntentFlags { UpdateCurrent = 0x8000000, CancelCurrent = 0x10000000, Immutable = 0x4000000 }

	/// <summary>Matched by kind, request code and target, not by extras, as on Android.</summary>
	public class PendingIntent : Java.Lang.Object
	{
		static readonly List<PendingIntent> Live = new List<PendingIntent>();
		public string Kind { get; private set; }
		public int RequestCode { get; private set; }
		public Intent Intent { get; private set; }
		Context context;

		/// <summary>
		/// Matches on kind, code, component and action only; Android also compares data, type and
		/// categories. With no UpdateCurrent flag an existing match is replaced by the new intent
		/// here, whereas Android hands back the existing one with its old extras unless
		/// CancelCurrent is set.
		/// </summary>
		static PendingIntent Get(string kind, Context context, int code, Intent intent, PendingIntentFlags flags)
		{
			lock (Live)
			{
				var same = Live.FirstOrDefault(p => p.Kind == kind && p.RequestCode == code && p.Intent.Component == intent.Component && p.Intent.Action == intent.Action);
				if (same != null && flags.HasFlag(PendingIntentFlags.UpdateCurrent))
				{
					// Merges, keeping old keys the new intent lacks; Android's UpdateCurrent
					// replaces the extras with the new intent's.
					foreach (var e in intent.Extras) same.Intent.Extras[e.Key] = e.Value;
					return same;
				}
				if (same != null) Live.Remove(same);
				var p = new PendingIntent { Kind = kind, RequestCode = code, Intent = intent, context = context };
				Live.Add(p);
				return p;
			}
		}

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get("activity", context, requestCode, intent, flags);
		public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get("broadcast", context, requestCode, intent, flags);

		/// <summary>
		/// Ignores the action, so alarms for the same kind, code and component but different
		/// actions replace or cancel each other, unlike Android.
		/// </summary>
		public bool Matches(PendingIntent other) => other.Kind == Kind && other.RequestCode == RequestCode && other.Intent.Component == Intent.Component;

		public void Send()
		{
			if (Kind == "activity") Device.StartActivity(Intent, context);
			else Device.SendBroadcast(Intent);
		}
	}

	public enum AlarmType { ElapsedRealtimeWakeup = 2, RtcWakeup = 0 }

	/// <summary>Fires its pending intents when the host moves the clock past their time.</summary>
	public class AlarmManager : Java.Lang.Object
	{
		public List<(long At, PendingIntent Operation)> Alarms { get; } = new List<(long, PendingIntent)>();

		/// <summary>
		/// The alarm type is ignored: an RtcWakeup time is compared with the elapsed-realtime clock
		/// too, where Android compares it with wall-clock time.
		/// </summary>
		public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation) => Set(triggerAtMillis, operation);
		public void SetExactAndAllowWhileIdle(AlarmType type, long triggerAtMillis, PendingIntent operation) => Set(triggerAtMillis, operation);

		void Set(long at, PendingIntent operation)
		{
			lock (Alarms)
			{
				Alarms.RemoveAll(a => a.Operation.Matches(operation));
				Alarms.Add((at, operation));
			}
			Device.Log($"alarm set for {operation.Intent.Component?.Name} in {at - Device.ElapsedRealtime} ms");
		}

		public void Cancel(PendingIntent operation)
		{
			lock (Alarms)
				if (Alarms.RemoveAll(a => a.Operation.Matches(operation)) > 0) Device.Log($"alarm {operation.RequestCode} cancelled");
		}

		internal void FireDue(long now)
		{
			List<PendingIntent> due;
			lock (Alarms)
			{
				due = Alarms.Where(a => a.At <= now).OrderBy(a => a.At).Select(a => a.Operation).ToList();
				Alarms.RemoveAll(a => a.At <= now);
			}
			foreach (var p in due) p.Send();
		}
	}
}

namespace Android.App.Job
{
	public class JobParameters : Java.Lang.Object { }

	public abstract class JobService : Android.App.Service
	{
		protected JobService() { }
		protected JobService(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
		public abstract bool OnStartJob(JobParameters @params);
		public abstract bool OnStopJob(JobParameters @params);
		public override Android.OS.IBinder OnBind(Android.Content.Intent intent) => null;
	}
}
