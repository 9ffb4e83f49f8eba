/*
 * Tests start the Android app once on the simulated host and then drive it with Host.Run command
 * lines ("push", "token", "advert", "wait", "button", and so on). They check the text lines the
 * app and host write to Device.Journal. Logged and Run return only the journal lines written
 * during one call, so each assert sees just the effects of its own commands. All tests share one
 * host, one container and one settings store, so tests that change a setting or start detection
 * undo it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android;
using Android.App;
using Android.Content;
using Android.Views;
using AndroidHost;
using Ninject;
using RaldaTra.Core;
using RaldaTra.Core.Controls;
using RaldaTra.Core.Factories;
using RaldaTra.Core.Helpers;
using RaldaTra.Droid;
using SkiaSharp;
using Xunit;
using Application = Android.App.Application;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace RaldaTra.Tests
{
	/// <summary>Each test drives the app as the host starts it, by the host's event lines.</summary>
	public class DroidTests
	{
		/// <summary>
		/// Runs once before any test. The files directory gets a new GUID name each run, and both
		/// device settings are made before Host.Start.
		/// </summary>
		static DroidTests()
		{
			Device.Output = null;
			Device.FilesDir = Path.Combine(Path.GetTempPath(), "raldatra-tests", Guid.NewGuid().ToString("N"));
			Host.Start();
		}

		static List<string> Logged(Action act)
		{
			// The start index is taken before the action. The lock guards the copy, since
			// background work can log while it is taken.
			var from = Device.Journal.Count;
			act();
			lock (Device.Journal) return Device.Journal.Skip(from).ToList();
		}

		/// <summary>
		/// A command that returns a string has its answer logged too, so answers show up in the
		/// returned lines.
		/// </summary>
		static List<string> Run(params string[] lines) => Logged(() =>
		{
			foreach (var line in lines)
				if (Host.Run(line) is string answer) Device.Log(answer);
		});

		static T Get<T>() => Host.Get<T>();
		static NotificationManager Notifications => Device.Service<NotificationManager>(Context.NotificationService);
		static Context Context => Application.Context;

		static void WaitUntil(Func<bool> done)
		{
			// Polls up to 100 times at 50 ms, about five seconds. The final assert fails the test
			// if the condition never came true.
			for (var i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
			Assert.True(done());
		}

		static byte[] Jpeg(int width, int height)
		{
			using var bitmap = new SKBitmap(width, height);
			bitmap.Erase(SKColors.Teal);
			// A solid teal image, encoded as JPEG at quality 90.
			return SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Jpeg, 90).ToArray();
		}

		static string TempFile(string name, byte[] bytes)
		{
			var path = Path.Combine(Path.GetTempPath(), "raldatra-tests", name);
			// The shared temp folder may not exist yet, so it is created before writing.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, bytes);
			return path;
		}

		[Fact]
		public void StartOpensMainActivityAndRunsTheInitializers()
		{
			// Reads the whole journal, since the start happened in the static constructor and not
			// through Run.
			Assert.Contains("activity started: MainActivity", Device.Journal);
			Assert.Equal(NotificationImportance.High, Notifications.Channels["raldatra.droid.default"].Importance);
			Assert.Equal(NotificationImportance.Min, Notifications.Channels["raldatra.droid.service"].Importance);
			// Exactly four initializers are registered, at positions 1 to 4.
			Assert.Equal(new[] { 1, 2, 3, 4 }, App.Container.GetAll<IAppInitializer>().Select(i => i.Position).OrderBy(p => p));
		}

		[Fact]
		public void PushMessagesAreParsedAndHandled()
		{
			// The settings field is a JSON string nested in the message. Applying it turns the
			// setting on, and the next line turns it off again for later tests.
			var log = Run("push {\"msg-id\":\"c1\",\"sender\":\"+4612\",\"msg\":\"Hi\",\"cmd\":\"locate\",\"settings\":\"{\\\"MonitorMeTriggerSOSViaHardwareButton\\\":true}\"}");
			Assert.Contains("remote command: locate", log);
			Assert.Contains("message from +4612: Hi", log);
			Assert.Contains(log, l => l.EndsWith("[raldatra.droid.default] +4612: Hi"));
			Assert.True(Get<ISettings>().MonitorMeTriggerSOSViaHardwareButton);
			Get<ISettings>().MonitorMeTriggerSOSViaHardwareButton = false;

			// A message with no sender is shown as an alert.
			Assert.Contains(Run("push {\"msg-id\":\"a1\",\"msg\":\"Storm\"}"), l => l.EndsWith("Alert: Storm"));
			Assert.Contains("message from +46: Yo", Run("push {\"sender\":\"+46\",\"msg\":\"Yo\"}"));
			// A part that is no JSON is logged and swallowed: nothing is shown.
			Assert.Equal(new[] { "delivered to 1 service(s)" }, Run("push {\"travel-alert\":\"not json\"}"));
		}

		[Fact]
		public void NewTokenRegistersWithTheHubAndRetriesFailures()
		{
			((RetryPolicyFactory)Get<IRetryPolicyFactory>()).FirstDelay = TimeSpan.FromMilliseconds(1);
			var service = Get<IServiceManager>().Service("AzureNotificationHubRegistration");
			Run("setting settings hub_path hubT", "setting settings hub_connection_string Endpoint=sb://localhost/", "setting settings device_id D9", "setting settings tenant_id T9");
			// "hub-fail 2" makes the next two hub calls fail. The retries absorb both, so tokA
			// gets registered.
			Run("hub-fail 2", "token tokA");
			// Registration runs on the service in the background, so the test waits for it to
			// stop.
			WaitUntil(() => !service.IsRunning);
			var registration = Assert.Single(WindowsAzure.Messaging.NotificationHub.Server["hubT"]);
			Assert.Equal("tokA", registration.Token);
			Assert.Equal(new[] { "DeviceId:D9", "TenantId:T9" }, registration.Tags);

			// Four failures outlast the three retries: the old registration stays and the service stops.
			Run("hub-fail 4", "token tokB");
			WaitUntil(() => !service.IsRunning);
			Assert.Equal("tokA", Assert.Single(WindowsAzure.Messaging.NotificationHub.Server["hubT"]).Token);
			// Zero failures left shows that all four were used: the first attempt plus three
			// retries.
			Assert.Equal(0, WindowsAzure.Messaging.NotificationHub.FailuresToCome);
		}

		[Fact]
		public void LocalNotificationsArePresentedScheduledCancelledAndTapped()
		{
			Run("notify 5 chat Title Body");
			Assert.Equal("[raldatra.droid.default] Title: Body", Notifications.Posted[5].ToString());
			// Tapping reports the category and id and removes the posted notification.
			Assert.Contains("notification response: chat 5", Run("tap 5"));
			Assert.False(Notifications.Posted.ContainsKey(5));

			// Cancelling before the 60000 ms are up means nothing is posted once the time passes.
			Assert.Contains("alarm 6 cancelled", Run("schedule 6 60000 reminder Later Text", "cancel 6"));
			Assert.DoesNotContain(Run("wait 60001"), l => l.Contains("Later"));
			// The scheduled alarm is posted under id 0 and not 7, as this line expects.
			Assert.Contains("notification 0 posted: [raldatra.droid.default] Soon: Now", Run("schedule 7 1000 reminder Soon Now", "wait 1001"));
		}

		[Fact]
		public void BeaconRegionsAreEnteredLeftAndTheNearestBeaconReported()
		{
			const string uuid = "f7826da6-4fa2-4e98-8024-bc5b71e0893e";
			try
			{
				// The invalid UUID is skipped while the valid region is still watched. Of the two
				// adverts, the one with -55 is stronger than -80, so the beacon with Id3 11 is
				// reported as nearest.
				var log = Run($"beacons {uuid} not-a-uuid", $"advert {uuid} 1 11 -55", $"advert {uuid} 1 10 -80", "wait 1100");
				Assert.Contains($"beacon region entered: {uuid}", log);
				Assert.Equal(new[] { $"nearest beacon: {uuid} 1 11" }, log.Where(l => l.StartsWith("nearest")));
				// The same nearest beacon seen again is not reported a second time.
				Assert.DoesNotContain(Run($"advert {uuid} 1 11 -55", "wait 1100"), l => l.StartsWith("nearest"));
				Assert.Contains($"beacon region left: {uuid}", Run("wait 10001"));

				// Inside the first region, the exit of a second one whose enter was ignored is not reported.
				const string other = "e2c56db5-dffb-48d2-b060-d0f5a71096e0";
				// The second region's advert comes 1100 + 6000 + 5000 = 12100 ms before the end,
				// past the 10001 ms that made the first region exit above. The first region's
				// repeat advert keeps it inside.
				log = Run($"beacons {uuid} {other}", $"advert {uuid} 1 11 -55", $"advert {other} 2 1 -55", "wait 1100", "wait 6000", $"advert {uuid} 1 11 -55", "wait 5000");
				Assert.Contains($"beacon region entered: {uuid}", log);
				Assert.DoesNotContain(log, l => l.StartsWith("beacon region left"));
			}
			finally
			{
				// "beacons" with no UUIDs stops detection, so later tests start clean.
				Run("beacons");
			}
		}

		[Fact]
		public void BeaconDetectionStartsAgainAfterAnEmptyStart()
		{
			const string uuid = "f7826da6-4fa2-4e98-8024-bc5b71e0893e";
			try
			{
				// An empty start between two starts must not block detection the second time.
				Assert.Contains($"beacon region entered: {uuid}", Run($"beacons {uuid}", "beacons", $"beacons {uuid}", $"advert {uuid} 7 3 -70"));
			}
			finally
			{
				Run("beacons");
			}
		}

		[Fact]
		public void ScanOffersNamedDevicesOnceByAddressAndName()
		{
			// AA:01 appears twice with different names; the line expected carries its first name.
			Assert.Contains("found: Vbttn AA:01", Run("scan AA:01=Vbttn AA:02=vbttn AA:01=Other BB:03="));
		}

		[Fact]
		public void BluetoothAvailabilityFollowsTheAdapterState()
		{
			var log = Run("bluetooth monitor", "bluetooth off", "bluetooth on");
			// Monitoring reports the current state at once, then each change of the adapter.
			Assert.Equal(new[] { "bluetooth available: True", "bluetooth available: False", "bluetooth available: True" }, log);
			Get<IBleAvailabilityMonitor>().Stop();
			// A second Stop throws a Java IllegalArgumentException.
			Assert.Throws<Java.Lang.IllegalArgumentException>(() => Get<IBleAvailabilityMonitor>().Stop());
		}

		[Fact]
		public void ButtonConnectsReportsPressesAndBatteryAndReconnects()
		{
			// Connecting goes through Connecting to Connected and writes to two characteristics of
			// the button.
			var log = Run("button connect C0:FF:EE:00:00:01");
			Assert.Equal(new[] { "button state: Connecting", "button state: Connected" }, log.Where(l => l.StartsWith("button")));
			Assert.Contains("gatt write fffffff2-00f7-4000-b000-000000000000: 03", log);
			Assert.Contains("gatt write fffffff5-00f7-4000-b000-000000000000: 00-00-00-00-00", log);

			Assert.Contains("button short press", Run("button press"));
			// A long press raises the alert and writes 01 to a third characteristic.
			log = Run("button long");
			Assert.Contains("button alert", log);
			Assert.Contains("gatt write fffffff3-00f7-4000-b000-000000000000: 01", log);
			Assert.Contains("button battery: 77", Run("button battery 77"));

			// Going away and coming back starts a reconnect, which holds a wake lock.
			log = Run("button away", "button back");
			Assert.Contains("button state: Connecting", log);
			Assert.Contains("wake lock acquired: Vbttn", log);
			// The reconnect runs in real time, so the test sleeps and then lets pending GATT
			// callbacks settle before disconnecting.
			Thread.Sleep(5600);
			Android.Bluetooth.BluetoothGatt.Settle();
			log = Run("button disconnect");
			// The release can be logged outside this Run, so the whole journal is searched.
			Assert.Contains("wake lock released: Vbttn", Device.Journal);
			Assert.Equal("button state: Disconnected", log.Last(l => l.StartsWith("button")));

			// A device without the button's service is dropped after discovery and retried.
			var plain = new Android.Bluetooth.BluetoothAdapter().GetRemoteDevice("C0:FF:EE:00:00:02");
			// This device offers only a service other than the button's, so it is closed after
			// discovery.
			plain.GattServices.Add(new Android.Bluetooth.BluetoothGattService(Java.Util.UUID.FromString("0000180F-0000-1000-8000-00805F9B34FB")));
			log = Run("button connect C0:FF:EE:00:00:02", "button disconnect");
			Assert.Contains("gatt closed C0:FF:EE:00:00:02", log);
			Assert.Contains("wake lock acquired: Vbttn", log);
		}

		[Fact]
		public void MovementBeyondTheThresholdIsDetectedWhileRunning()
		{
			// Two of the samples count as movement at Medium. The sample after "movement stop"
			// adds no detection.
			var log = Run("movement start Medium", "movement 0 0 9.8", "movement 1 0 9.8", "movement 1.6 0 9.8", "movement 3.2 0 9.8", "movement stop", "movement 9 9 9");
			Assert.Equal(2, log.Count(l => l == "movement detected"));
			// Stopping releases the detector's wake lock.
			Assert.Contains("wake lock released: MovementDetector", log);
		}

		[Fact]
		public void ThreePowerPressesWithinTwoSecondsRaiseSos()
		{
			// The setting must be on before the start: with it off, the press listener is never
			// started.
			Get<ISettings>().MonitorMeTriggerSOSViaHardwareButton = true;
			try
			{
				// Screen off, on and off count as three power presses, which raises the SOS: a
				// 1000 ms vibration and notification 911.
				var log = Run("monitorme start", "screen off", "screen on", "screen off");
				Assert.True(Device.IsRunning(typeof(BackgroundService)));
				Assert.Contains("vibrate 1000 ms", log);
				Assert.Contains("notification 911 posted: [raldatra.droid.default] SOS: SOS alarm raised", log);
				// A fourth press right after does not raise the alarm again.
				Assert.DoesNotContain("vibrate 1000 ms", Run("screen on"));
			}
			finally
			{
				Run("monitorme stop");
				Get<ISettings>().MonitorMeTriggerSOSViaHardwareButton = false;
			}
			// Stopping also stops the background service.
			Assert.False(Device.IsRunning(typeof(BackgroundService)));
			// With the setting off, the listener never starts and presses raise nothing.
			Assert.DoesNotContain("vibrate 1000 ms", Run("monitorme start", "screen off", "screen on", "screen off", "monitorme stop"));
		}

		[Fact]
		public void GsmSignalStrengthKeepsTheLastGsmReading()
		{
			Assert.Contains("gsm signal strength: 17", Run("signal 17"));
			// A CDMA reading is ignored, so the last GSM value of 17 stays.
			Assert.Contains("gsm signal strength: 17", Run("signal 5 cdma"));
		}

		[Fact]
		public void AudioPlayerPlaysAWavFileToItsEnd()
		{
			var header = new List<byte>();
			header.AddRange(System.Text.Encoding.ASCII.GetBytes("RIFF"));
			// The RIFF size is 36 header bytes plus the 8000 data bytes.
			header.AddRange(BitConverter.GetBytes(36 + 8000));
			header.AddRange(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
			header.AddRange(new byte[] { 16, 0, 0, 0, 1, 0, 1, 0, 0x40, 0x1F, 0, 0, 0x40, 0x1F, 0, 0, 1, 0, 8, 0 });
			header.AddRange(System.Text.Encoding.ASCII.GetBytes("data"));
			header.AddRange(BitConverter.GetBytes(8000));
			var wav = TempFile("beep.wav", header.Concat(new byte[8000]).ToArray());
			// With this header the 8000 data bytes play for 1000 ms. At 999 ms playback has not
			// ended, and one more millisecond ends it.
			var log = Run($"play {wav}", "wait 999");
			Assert.Contains(log, l => l.StartsWith("audio playing") && l.Contains("of 1000 ms"));
			Assert.DoesNotContain("playback ended", log);
			Assert.Contains("playback ended", Run("wait 1"));
			var player = Get<IAudioPlayer>();
			var ended = 0;
			player.PlaybackEnded += (s, e) => ended++;
			// Loading twice and then playing raises PlaybackEnded once.
			player.Load(new MemoryStream(File.ReadAllBytes(wav)));
			player.Load(new MemoryStream(File.ReadAllBytes(wav)));
			player.Play();
			Run("wait 1000");
			player.Dispose();
			Assert.Equal(1, ended);
			// 100 zero bytes are not a WAV file, and loading fails with a Java IOException.
			Assert.Throws<Java.IO.IOException>(() => Get<IAudioPlayer>().Load(new MemoryStream(new byte[100])));
		}

		[Fact]
		public void PhotoIsTakenScaledAndReturned()
		{
			// With no camera set up, taking a photo fails with "no camera".
			Assert.Equal(new[] { "no camera" }, Run("photo"));
			var jpeg = TempFile("wide.jpg", Jpeg(2000, 1000));
			// Only the first eight characters of the last line are compared.
			Assert.Equal("photo of", Run("camera", "photo", $"shoot {jpeg}").Last()[..8]);
			var taken = Get<IPhotoPicker>().TakePhotoAsync();
			// The pending task completes when the shot is delivered. Host.Run is called directly,
			// since its output is not needed.
			Host.Run($"shoot {jpeg}");
			var photo = SKBitmap.Decode(taken.Result);
			// A 2000×1000 picture comes back as 1000×500, half of each side.
			Assert.Equal((1000, 500), (photo.Width, photo.Height));
			// A shot with no file gives "no photo". The answer to "photo" itself is skipped.
			Assert.Equal(new[] { "no photo" }, Run("photo", "shoot").Skip(1));
		}

		[Fact]
		public void ImagesAreResizedAndSavedAsPng()
		{
			// Resizing gives exactly the requested 40×30 size.
			var png = Get<IImageHelper>().Resize(Jpeg(64, 48), 40, 30);
			Assert.Equal((40, 30), (SKBitmap.Decode(png).Width, SKBitmap.Decode(png).Height));
			var path = TempFile("saved.png", new byte[0]);
			Get<IImageHelper>().SaveImageAsPngAsync(Xamarin.Forms.ImageSource.FromStream(() => new MemoryStream(Jpeg(8, 6))), path).Wait();
			// The format is read from the file's contents. The file was first created empty, so
			// the PNG must have been written over it.
			Assert.Equal(SKEncodedImageFormat.Png, SKCodec.Create(path).EncodedFormat);
		}

		[Fact]
		public void FileHelperWritesReadsAndDeletes()
		{
			var files = Get<IFileHelper>();
			var dir = Path.Combine(Path.GetTempPath(), "raldatra-tests", "files");
			files.EnsureDirectory(dir);
			// A second EnsureDirectory on an existing directory must not fail.
			files.EnsureDirectory(dir);
			files.WriteFile(Path.Combine(dir, "a"), new byte[] { 1, 2 });
			Assert.Equal(new byte[] { 1, 2 }, files.ReadFile(Path.Combine(dir, "a")));
			files.DeleteFile(Path.Combine(dir, "a"));
			Assert.False(files.FileExists(Path.Combine(dir, "a")));
			files.DeleteDirectory(dir);
			// Deleting a directory that is already gone must not fail either.
			files.DeleteDirectory(dir);
			Assert.False(Directory.Exists(dir));
		}

		[Fact]
		public void KeyboardHelperHidesTheKeyboardAndSetsTheWindowsSoftInputMode()
		{
			// Hiding the keyboard also unfocuses the entry, so it logs two lines.
			Assert.Equal(new[] { "keyboard hidden", "entry focused: False", "window soft input mode: AdjustResize", "window soft input mode: AdjustPan" },
				Run("keyboard hide", "keyboard resize", "keyboard pan"));
		}

		[Fact]
		public void EffectsAttachToAPlainEntry()
		{
			var entry = new Xamarin.Forms.Entry();
			var renderer = (Xamarin.Forms.Platform.Android.EntryRenderer)Platform.CreateRendererWithContext(entry, Context);
			// The effect is added after the renderer exists and still reaches the native control.
			entry.Effects.Add(Xamarin.Forms.Effect.Resolve("RaldaTra.DisableAutocorrectEffect"));
			Assert.True(renderer.Control.InputType.HasFlag(Android.Text.InputTypes.TextFlagNoSuggestions));
		}

		[Fact]
		public void V2UserSettingsLoadOnlyWithAnApiKeyAndDeleteClearsThem()
		{
			var prefs = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Context);
			// An api_key of only a space counts as missing, so no settings load.
			prefs.Edit().PutString("api_key", " ").PutString("base_url", "https://b").PutString("device_id", "D").Commit();
			Assert.Equal(new[] { "no v2 settings" }, Run("v2settings"));
			prefs.Edit().PutString("api_key", "K").Commit();
			// The line ends with a space, so its last field is empty.
			Assert.Equal(new[] { "v2 settings: https://b D " }, Run("v2settings"));
			// Deleting clears the settings, so reading them again finds none.
			Assert.Equal(new[] { "no v2 settings" }, Run("v2settings delete"));
		}

		[Fact]
		public void RenderersStyleTheirNativeControls()
		{
			var label = (FontAwesomeLabelRenderer)Platform.CreateRendererWithContext(new FontAwesomeLabel(), Context);
			Assert.Equal("FontAwesome", label.Control.Typeface.Face.FamilyName);

			var entry = new RoundedEntry();
			var rounded = (RoundedEntryRenderer)Platform.CreateRendererWithContext(entry, Context);
			Assert.Equal(RaldaTra.Droid.Resource.Drawable.RoundEntry, rounded.Control.Background.ResourceId);
			// Android padding order is left, top, right, bottom: 26 px on each side, none above or
			// below.
			Assert.Equal(new[] { 26, 0, 26, 0 }, rounded.Control.Padding);
			var capitalize = Xamarin.Forms.Effect.Resolve("RaldaTra.CapitalizeEntryEffect");
			entry.Effects.Add(capitalize);
			entry.Effects.Add(Xamarin.Forms.Effect.Resolve("RaldaTra.DisableAutocorrectEffect"));
			// Both effects add their flags on top of the text class.
			Assert.Equal(Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagCapCharacters | Android.Text.InputTypes.TextFlagNoSuggestions, rounded.Control.InputType);
			entry.Effects.Remove(capitalize);
			// Removing the capitalize effect clears only its own flag.
			Assert.False(rounded.Control.InputType.HasFlag(Android.Text.InputTypes.TextFlagCapCharacters));

			var search = (GapSearchBarRenderer)Platform.CreateRendererWithContext(new Xamarin.Forms.SearchBar(), Context);
			// -1 as an ARGB int is 0xFFFFFFFF, which is opaque white text.
			Assert.Equal(-1, ((Android.Widget.EditText)search.Control.FindViewById(View.IdOf("android:id/search_src_text"))).TextColor.ToArgb());
			// Shifting right by 24 leaves the alpha, and 0 means a transparent plate.
			Assert.Equal(0, search.Control.FindViewById(View.IdOf("android:id/search_plate")).BackgroundColor.ToArgb() >> 24);

			var list = new Android.Widget.ListView(Context);
			// Making a cell sets the list's selector to transparent.
			new TransparentHighlightViewCellRenderer().GetCell(new Xamarin.Forms.ViewCell(), null, list, Context);
			Assert.Equal(Android.Resource.Color.Transparent, list.Selector);
		}

		[Fact]
		public void WebViewSendsTheApiKeyOnlyToTheFirstHost()
		{
			// The API key header goes only to the host of the first URL.
			var page = new GapWebView { Url = "https://portal.example/start", ApiKey = "K1" };
			var web = ((GapWebViewRenderer)Platform.CreateRendererWithContext(page, Context)).Control;
			web.Follow("https://portal.example/next");
			web.Follow("https://elsewhere.example/");
			// The first two loads stay on the first host and carry K1. The third goes to another
			// host and carries no header.
			Assert.Equal(new[] { "K1", "K1", null }, web.Loaded.Select(l => l.Headers.TryGetValue("X-GAPAPIKEY", out var k) ? k : null));
			Assert.True(page.HasHistory);
			Assert.False(page.IsLoading);
			// A download on the first host passes the browser headers; the data URL below passes
			// none.
			Assert.EndsWith("https://portal.example/f.pdf [com.android.browser.headers]", Logged(() => web.Download("https://portal.example/f.pdf", "application/pdf")).Single());
			Assert.EndsWith("data:text/plain,hi []", Logged(() => web.Download("data:text/plain,hi", "text/plain")).Single());
			Assert.False(web.Settings.AllowUniversalAccessFromFileURLs);
		}

		[Fact]
		public void GesturesAndRoutesReachTheirElements()
		{
			var view = new GestureCapableContentView();
			var seen = new List<string>();
			view.TouchStart += (s, e) => seen.Add("start");
			view.TouchEnd += (s, e) => seen.Add("end");
			view.SwipeLeft += (s, e) => seen.Add("left");
			view.SwipeUp += (s, e) => seen.Add("up");
			var gestures = (GestureCapableContentViewRenderer)Platform.CreateRendererWithContext(view, Context);
			// Down at x 300 and Up at x 100 after 200 ms is a 200 px move left with 10 px
			// vertical, so a left swipe fires.
			gestures.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 300, 100, 0));
			gestures.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 100, 110, 200));
			gestures.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 100, 300, 0));
			// A 50 px move upward fires no "up" swipe, only start and end.
			gestures.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 100, 250, 200));
			Assert.Equal(new[] { "start", "left", "end", "start", "end" }, seen);

			var map = new BindableMap();
			Platform.CreateRendererWithContext(map, Context);
			var log = Logged(() =>
			{
				// A one-point route draws nothing. The next route draws two points, its
				// replacement removes the old route first, and null clears the map.
				map.RouteCoordinates = new List<Xamarin.Forms.Maps.Position> { new Xamarin.Forms.Maps.Position(59.3, 18.0) };
				map.RouteCoordinates = new List<Xamarin.Forms.Maps.Position> { new Xamarin.Forms.Maps.Position(59.3, 18.0), new Xamarin.Forms.Maps.Position(59.4, 18.1) };
				map.RouteCoordinates = new List<Xamarin.Forms.Maps.Position> { new Xamarin.Forms.Maps.Position(59.4, 18.1), new Xamarin.Forms.Maps.Position(59.5, 18.2) };
				map.RouteCoordinates = null;
			});
			Assert.Equal(new[] { "map route of 2 points", "map route removed", "map route of 2 points", "map cleared" }, log);
		}
	}
}
