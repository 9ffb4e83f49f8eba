// Stand-in for the Android OS and the hardware around the phone: it starts the app as Android
// would (application context, manifest, main launcher activity), then turns each event line into
// what Android or a device would hand the app, and plays the user where the shared pages would
// call the app's services. What the app does is printed through the device log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android;
using Android.App;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using Ninject;
using RaldaTra.Core;
using RaldaTra.Core.Helpers;
using RaldaTra.Devices;
using RaldaTra.MonitorMe;

namespace AndroidHost
{
	public static class Host
	{
		static readonly Dictionary<string, Func<string[], string>> commands = new Dictionary<string, Func<string[], string>>();
		static BluetoothDevice button;
		static IVAlrtButtonManager buttonManager;
		static IAudioPlayer player;
		static System.Threading.Tasks.Task<byte[]> photo;
		static Xamarin.Forms.Platform.Android.EntryRenderer entry;
		static bool started;

		public static T Get<T>() => App.Container.Get<T>();

		/// <summary>Starts the app: the launcher activity of the Droid assembly, through its lifecycle.</summary>
		public static void Start()
		{
			if (started) return;
			started = true;
			var app = typeof(RaldaTra.Droid.MainActivity).Assembly;
			Device.Apps.Add(app);
			Application.Context = new Application();
			var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			Device.StartActivity(new Intent(Application.Context, launcher), Application.Context);
			var messaging = Get<IApplicationMessaging>();
			messaging.Subscribe<LocalNotificationResponse>(typeof(Host), (s, m) => Device.Log($"notification response: {m.NotificationType} {m.Extra}"));
			messaging.Subscribe<RaldaTra.Beacons.BeaconRegionEntered>(typeof(Host), (s, m) => Device.Log($"beacon region entered: {m.Uuid}"));
			messaging.Subscribe<RaldaTra.Beacons.BeaconRegionLeft>(typeof(Host), (s, m) => Device.Log($"beacon region left: {m.Uuid}"));
			messaging.Subscribe<RaldaTra.Beacons.NearestBeaconChanged>(typeof(Host), (s, m) => Device.Log($"nearest beacon: {m.Uuid} {m.Major} {m.Minor}"));
			messaging.Subscribe<RemoteCommandReceived>(typeof(Host), (s, m) => Device.Log($"remote command: {m.Command}"));
			messaging.Subscribe<ConversationMessageReceived>(typeof(Host), (s, m) => Device.Log($"message from {m.Message.AddressName}: {m.Message.Content}"));
			Get<IMovementDetector>().MovementDetected += (s, e) => Device.Log("movement detected");
			Get<IBleAvailabilityMonitor>().AvailabilityChanged += (s, e) => Device.Log($"bluetooth available: {e.IsAvailable}");
			buttonManager = Get<IVAlrtButtonManager>();
			buttonManager.StateChanged += (s, e) => Device.Log($"button state: {e.State}");
			buttonManager.AlertTriggered += (s, e) => Device.Log("button alert");
			buttonManager.ShortPressDetected += (s, e) => Device.Log("button short press");
			buttonManager.BatteryLevelUpdated += (s, e) => Device.Log($"button battery: {e.Level}");
			buttonManager.Initialize();
		}

		/// <summary>Carries out one event line; one that fails is answered with what went wrong.</summary>
		public static string Run(string line)
		{
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return null;
			if (!commands.TryGetValue(words[0], out var command)) return $"unknown event: {words[0]} (try: {string.Join(", ", commands.Keys)})";
			try
			{
				var answer = command(words.Skip(1).ToArray());
				BluetoothGatt.Settle();
				return answer;
			}
			catch (Exception e)
			{
				var cause = e.GetBaseException();
				return cause is IndexOutOfRangeException || cause is FormatException || cause is ArgumentException
					? $"malformed event: {line} ({cause.Message})"
					: $"event failed: {line} ({cause.GetType().Name}: {cause.Message})";
			}
		}

		static string Rest(string[] a, int from) => string.Join(" ", a.Skip(from));

		/// <summary>An iBeacon advertisement with measured power -59.</summary>
		public static ScanResult Advert(string uuid, int major, int minor, int rssi)
		{
			// Each advert is one flags structure followed by one manufacturer-specific iBeacon
			// structure. The measured-power byte is always -59, unlike a real beacon, which
			// advertises its own calibrated value.
			var record = new byte[] { 2, 1, 6, 26, 0xFF, 0x4C, 0, 2, 0x15 }
				.Concat(Guid.Parse(uuid).ToString("N").Chunk(2).Select(c => Convert.ToByte(new string(c), 16)))
				.Concat(new byte[] { (byte)(major >> 8), (byte)major, (byte)(minor >> 8), (byte)minor, unchecked((byte)-59) }).ToArray();
			// Every advert comes from the same address and name, whatever its UUID. To the
			// scanner, all beacons here are therefore one Bluetooth device, where real beacons
			// each advertise from their own address.
			return new ScanResult(new BluetoothDevice("00:11:22:33:44:55", "beacon"), rssi, record);
		}

		/// <summary>A V.ALRT button's GATT table: its own service and the standard battery service.</summary>
		static BluetoothDevice Button(string address)
		{
			var device = Get<BluetoothManager>(Context.BluetoothService).Adapter.GetRemoteDevice(address);
			if (device.GattServices.Count > 0) return device;
			var vsn = new BluetoothGattService(Java.Util.UUID.FromString("FFFFFFF0-00F7-4000-B000-000000000000"));
			foreach (var n in "12345")
			{
				var c = new BluetoothGattCharacteristic(Java.Util.UUID.FromString($"FFFFFFF{n}-00F7-4000-B000-000000000000"));
				c.Descriptors.Add(new BluetoothGattDescriptor(Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"), c));
				vsn.Characteristics.Add(c);
			}
			var battery = new BluetoothGattService(Java.Util.UUID.FromString("0000180F-0000-1000-8000-00805F9B34FB"));
			battery.Characteristics.Add(new BluetoothGattCharacteristic(BatteryLevel));
			device.GattServices.AddRange(new[] { vsn, battery });
			return device;
		}

		static readonly Java.Util.UUID BatteryLevel = Java.Util.UUID.FromString("00002A19-0000-1000-8000-00805F9B34FB");
		static readonly Java.Util.UUID Detection = Java.Util.UUID.FromString("FFFFFFF4-00F7-4000-B000-000000000000");

		static T Get<T>(string service) where T : Java.Lang.Object => Device.Service<T>(service);

		static Host()
		{
			commands["wait"] = a => { Device.Advance(long.Parse(a[0])); return null; };
			commands["push"] = a => $"delivered to {Firebase.Messaging.FirebaseMessagingService.Deliver(Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(Rest(a, 0)))} service(s)";
			commands["token"] = a => $"token to {Firebase.Iid.FirebaseInstanceId.Refresh(a[0])} service(s)";
			commands["hub-fail"] = a => { WindowsAzure.Messaging.NotificationHub.FailuresToCome = int.Parse(a[0]); return null; };
			commands["setting"] = a =>
			{
				var editor = Application.Context.GetSharedPreferences(a[0], FileCreationMode.Private).Edit();
				(bool.TryParse(a[2], out var b) ? editor.PutBoolean(a[1], b) : editor.PutString(a[1], Rest(a, 2))).Commit();
				return null;
			};
			commands["screen"] = a => $"screen {a[0]} to {Device.SendBroadcast(new Intent(a[0] == "on" ? Intent.ActionScreenOn : a[0] == "off" ? Intent.ActionScreenOff : throw new ArgumentException("on or off")))} receiver(s)";
			commands["monitorme"] = a =>
			{
				var messaging = Get<IApplicationMessaging>();
				if (a[0] == "start") messaging.Publish<MonitorMeStarted>(typeof(Host), new MonitorMeStarted());
				else messaging.Publish<MonitorMeStopped>(typeof(Host), new MonitorMeStopped());
				return null;
			};
			commands["beacons"] = a => { Get<IBeaconDetector>().Start(a.Select(u => new Beacon { Uuid = u }).ToArray()); return null; };
			commands["advert"] = a => { BluetoothLeScanner.Deliver(Advert(a[0], int.Parse(a[1]), int.Parse(a[2]), int.Parse(a[3]))); return null; };
			commands["bluetooth"] = a =>
			{
				if (a[0] == "monitor") { Get<IBleAvailabilityMonitor>().Start(); return null; }
				BluetoothAdapter.Enabled = a[0] == "on";
				Device.SendBroadcast(new Intent(BluetoothAdapter.ActionStateChanged).PutExtra(BluetoothAdapter.ExtraState, (int)(BluetoothAdapter.Enabled ? State.On : State.Off)));
				return null;
			};
			// A device event gives a scan result with RSSI fixed at -60 and an empty advertising
			// record. A real scan result carries the measured signal and the data the device
			// advertised.
			commands["device"] = a => { BluetoothLeScanner.Deliver(new ScanResult(new BluetoothDevice(a[0], Rest(a, 1)), -60, new byte[0])); return null; };
			commands["scan"] = a =>
			{
				var done = new System.Threading.ManualResetEventSlim();
				PairedBleDevice[] found = null;
				Get<IBleScanner>().Scan(d => { found = d; done.Set(); });
				// Each argument is address=name. An argument with no '=' fails with
				// IndexOutOfRangeException, which Run reports as a malformed event.
				foreach (var d in a) BluetoothLeScanner.Deliver(new ScanResult(new BluetoothDevice(d.Split('=')[0], d.Split('=')[1]), -60, new byte[0]));
				done.Wait(TimeSpan.FromSeconds(10));
				return "found: " + string.Join(", ", found.Select(d => $"{d.Name} {d.Address}"));
			};
			commands["button"] = a =>
			{
				switch (a[0])
				{
					case "connect": button = Button(a[1]); buttonManager.ButtonIdentifier = a[1]; buttonManager.Connect(); break;
					case "press": button.Notify(Detection, new byte[] { 1 }); BluetoothGatt.Settle(); button.Notify(Detection, new byte[] { 0 }); break;
					case "long": button.Notify(Detection, new byte[] { 3 }); break;
					case "battery":
						button.GattServices.SelectMany(s => s.Characteristics).First(c => c.Uuid.Equals(BatteryLevel)).SetValue(new[] { byte.Parse(a[1]) });
						using (var read = new System.Threading.ManualResetEventSlim())
						{
							EventHandler<VAlrtButtonBatteryEventArgs> done = (s, e) => read.Set();
							buttonManager.BatteryLevelUpdated += done;
							buttonManager.GetBatteryLevel();
							read.Wait(TimeSpan.FromSeconds(5));
							buttonManager.BatteryLevelUpdated -= done;
						}
						break;
					case "away": button.InRange = false; button.Drop(); break;
					case "back": button.InRange = true; break;
					case "disconnect": buttonManager.Disconnect(); break;
					default: throw new ArgumentException("connect, press, long, battery, away, back or disconnect");
				}
				return null;
			};
			commands["movement"] = a =>
			{
				var detector = Get<IMovementDetector>();
				if (a[0] == "start") { detector.Sensitivity = Enum.Parse<MovementDetectorSensitivity>(a[1]); detector.Start(); }
				else if (a[0] == "stop") detector.Stop();
				else Get<Android.Hardware.SensorManager>(Context.SensorService).Feed(Android.Hardware.SensorType.Accelerometer, a.Select(float.Parse).ToArray());
				return null;
			};
			commands["signal"] = a =>
			{
				var listener = Get<RaldaTra.Droid.IGsmSignalStrengthListenerService>();
				Get<Android.Telephony.TelephonyManager>(Context.TelephonyService).Feed(new Android.Telephony.SignalStrength(a.Length < 2 || a[1] == "gsm", int.Parse(a[0])));
				return $"gsm signal strength: {listener.SignalStrength}";
			};
			commands["notify"] = a => { Get<ILocalNotificationHelper>().PresentNotification(a[2], Rest(a, 3), int.Parse(a[0]), a[1], a[0]); return null; };
			commands["schedule"] = a => { Get<ILocalNotificationHelper>().ScheduleNotification(a[3], Rest(a, 4), DateTime.Now.AddMilliseconds(long.Parse(a[1])), int.Parse(a[0]), a[2], a[0]); return null; };
			commands["cancel"] = a => { Get<ILocalNotificationHelper>().CancelScheduledNotification(int.Parse(a[0])); return null; };
			commands["tap"] = a => Get<NotificationManager>(Context.NotificationService).Tap(int.Parse(a[0])) ? null : $"no notification {a[0]}";
			commands["play"] = a =>
			{
				player?.Dispose();
				player = Get<IAudioPlayer>();
				player.PlaybackEnded += (s, e) => Device.Log("playback ended");
				using (var file = File.OpenRead(a[0])) player.Load(file);
				player.Play();
				return null;
			};
			commands["camera"] = a =>
			{
				// The camera permission is granted here outright, with no prompt. On Android, this
				// dangerous permission needs the user's consent at run time.
				Device.PackageManager.Features.Add(Android.Content.PM.PackageManager.FeatureCamera);
				Device.PackageManager.GrantedPermissions.Add(Manifest.Permission.Camera);
				return null;
			};
			commands["photo"] = a =>
			{
				var picker = Get<IPhotoPicker>();
				if (!picker.IsCameraAvailableAsync().Result) return "no camera";
				photo = picker.TakePhotoAsync();
				return null;
			};
			commands["shoot"] = a =>
			{
				// The camera writes where the content URI of the intent points, through the app's FileProvider.
				var output = Device.PendingResultIntent?.Extras.GetValueOrDefault(Android.Provider.MediaStore.ExtraOutput)?.ToString();
				if (a.Length > 0 && output != null) File.Copy(a[0], Android.Support.V4.Content.FileProvider.Shared[output].Path, true);
				Device.DeliverResult(a.Length > 0 ? Result.Ok : Result.Canceled, null);
				return photo.Result == null ? "no photo" : $"photo of {photo.Result.Length} bytes";
			};
			commands["resize"] = a => $"resized to {Get<IImageHelper>().Resize(File.ReadAllBytes(a[0]), int.Parse(a[1]), int.Parse(a[2])).Length} bytes of PNG";
			commands["keyboard"] = a =>
			{
				var keyboard = Get<IKeyboardHelper>();
				if (a[0] == "resize") keyboard.SetAndroidSoftInputModeToResize();
				else if (a[0] == "pan") keyboard.SetAndroidSoftInputModeToPan();
				else if (a[0] != "hide") throw new ArgumentException("hide, resize or pan");
				else
				{
					// A page's entry, in the activity's window, takes the focus as a tap would give it.
					if (entry == null)
					{
						entry = (Xamarin.Forms.Platform.Android.EntryRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(new Xamarin.Forms.Entry(), Device.CurrentActivity);
						((Android.Views.ViewGroup)Device.CurrentActivity.Window.DecorView).AddView(entry);
					}
					entry.Control.HasFocus = true;
					keyboard.HideKeyboard();
					return $"entry focused: {entry.Control.HasFocus}";
				}
				return null;
			};
			commands["v2settings"] = a =>
			{
				var service = Get<IV2UserSettingsService>();
				if (a.Length > 0 && a[0] == "delete") service.Delete();
				var s = service.Load();
				return s == null ? "no v2 settings" : $"v2 settings: {s.BaseUrl} {s.DeviceId} {s.TenantId}";
			};
		}

		public static void Main()
		{
			Start();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				var answer = Run(line);
				if (answer != null) Console.WriteLine(answer);
			}
		}
	}
}
