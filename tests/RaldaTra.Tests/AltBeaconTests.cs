/*
 * Unit tests for the AltBeacon binding: distance formulas, the model config fetched from a local
 * HTTP server, RSSI averaging over a device clock, Java-to-C# interface calls, region and scan-job
 * state, the crash resolver, and the full path of an advert from the scanner to the notifiers.
 * Time moves only through Android.Device.Advance, so expiry rules are tested without sleeping.
 * Several tests change static state such as the sample expiry, the scan-job override and the
 * device clock, and the assembly attribute makes all tests run one at a time.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using AltBeaconOrg.Bluetooth;
using AltBeaconOrg.BoundBeacon;
using AltBeaconOrg.BoundBeacon.Startup;
using AltBeaconOrg.BoundBeacon.Distance;
using AltBeaconOrg.BoundBeacon.Service;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RaldaTra.Tests
{
	public class AltBeaconTests
	{
		/// <summary>A one-shot HTTP server on the loopback address that answers each request with the given status and body.</summary>
		internal static string Serve(int status, string body, out HttpListener listener)
		{
			// Binding to port 0 makes the OS choose a free port; the listener is stopped at once
			// so HttpListener can take that port.
			var t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			var port = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
			var url = $"http://127.0.0.1:{port}/";
			// The listener goes out to the caller, whose using block closes it, and closing is
			// what ends the serving thread.
			var l = listener = new HttpListener();
			l.Prefixes.Add(url);
			l.Start();
			// A background thread does not keep the test process alive after the run.
			new Thread(() =>
			{
				while (l.IsListening)
				{
					try
					{
						// GetContext blocks until a request arrives and throws once the listener
						// is closed; the catch then ends the thread.
						var c = l.GetContext();
						var bytes = Encoding.UTF8.GetBytes(body);
						c.Response.StatusCode = status;
						c.Response.OutputStream.Write(bytes, 0, bytes.Length);
						c.Response.Close();
					}
					catch (Exception) { return; }
				}
			}) { IsBackground = true }.Start();
			// The path is only a name in the URL: the loop answers every request with the same
			// status and body.
			return url + "models.json";
		}

		[Fact]
		public void CurveFittedDistanceFollowsTheRatioOfRssiToTxPower()
		{
			var calculator = new CurveFittedDistanceCalculator(0.42093, 6.9476, 0.54992);
			// Here -70/-59 gives a ratio of about 1.186, which is at least 1, so the fitted
			// formula c1·ratio^c2 + c3 is expected.
			Assert.Equal(0.42093 * Math.Pow(70.0 / 59, 6.9476) + 0.54992, calculator.CalculateDistance(-59, -70), 6);
			// Here the ratio 50/59 is below 1, so the expected value is just ratio^10, with no
			// coefficients.
			Assert.Equal(Math.Pow(50.0 / 59, 10), calculator.CalculateDistance(-59, -50), 6);
			// An RSSI of 0 gives -1.0 instead of a distance.
			Assert.Equal(-1.0, calculator.CalculateDistance(-59, 0));
		}

		[Fact]
		public void ModelSpecificDistanceUsesTheFetchedFormulaOfTheMatchingModel()
		{
			// The first entry describes the device the tests run on. The second is marked default
			// and matches nothing else.
			var json = "{\"models\":[{\"coefficient1\":1.0,\"coefficient2\":2.0,\"coefficient3\":0.5,\"version\":\"9\",\"build_number\":\"PQ3A\",\"model\":\"Stand-in\",\"manufacturer\":\"Host\"}," +
				"{\"coefficient1\":3.0,\"coefficient2\":1.0,\"coefficient3\":0.0,\"version\":\"1\",\"build_number\":\"X\",\"model\":\"Other\",\"manufacturer\":\"Else\",\"default\":true}]}";
			var url = Serve(200, json, out var listener);
			using (listener)
			{
				// With no model passed, the calculator picks the entry that matches the running
				// device, as the next assert shows.
				var calculator = new ModelSpecificDistanceCalculator(null, url);
				Assert.Equal("Stand-in", calculator.Model.Model);
				// The ratio is -100/-50 = 2, so this entry's formula gives 1·2² + 0.5 = 4.5.
				Assert.Equal(1.0 * Math.Pow(2, 2) + 0.5, calculator.CalculateDistance(-50, -100), 6);

				// The requested model matches no entry, so Model falls back to the default entry
				// while RequestedModel keeps what was asked for.
				var other = new ModelSpecificDistanceCalculator(null, url, new AndroidModel("1", "X", "Nothing known", "Nobody"));
				Assert.Equal("Other", other.Model.Model);
				Assert.Equal("Nothing known", other.RequestedModel.Model);
			}
		}

		[Fact]
		public void DistanceConfigFetcherKeepsTheResponseOrTheFailure()
		{
			var url = Serve(200, "{\"models\":[]}", out var ok);
			using (ok)
			{
				var fetcher = new DistanceConfigFetcher(url, "tests");
				// Request finishes before it returns, so the properties can be read straight
				// after.
				fetcher.Request();
				Assert.Equal(200, fetcher.ResponseCode);
				Assert.Equal("{\"models\":[]}", fetcher.ResponseString);
				Assert.Null(fetcher.Exception);
			}
			var missing = Serve(404, "", out var notFound);
			using (notFound)
			{
				var fetcher = new DistanceConfigFetcher(missing, "tests");
				fetcher.Request();
				Assert.Equal(404, fetcher.ResponseCode);
				// On a 404 the body is not kept, and Exception holds the failure.
				Assert.Null(fetcher.ResponseString);
				Assert.NotNull(fetcher.Exception);
			}
		}

		[Fact]
		public void RunningAverageTrimsTheExtremesAndDropsExpiredSamples()
		{
			// The expiry is static and shared by every filter, so it is reset first.
			RunningAverageRssiFilter.SetSampleExpirationMilliseconds(RunningAverageRssiFilter.DefaultSampleExpirationMilliseconds);
			var filter = new RunningAverageRssiFilter();
			Assert.True(filter.NoMeasurementsAvailable());
			foreach (var rssi in new[] { -90, -60, -61, -62, -30 })
				filter.AddMeasurement(new Java.Lang.Integer(rssi));
			Assert.Equal(5, filter.MeasurementCount);
			// Dropping the lowest (-90) and highest (-30) samples leaves -62, -61 and -60, whose
			// mean is -61.
			Assert.Equal(-61.0, filter.CalculateRssi(), 6);

			// The clock moves one millisecond past expiry, so adding -70 leaves only that sample.
			Android.Device.Advance(RunningAverageRssiFilter.DefaultSampleExpirationMilliseconds + 1);
			filter.AddMeasurement(new Java.Lang.Integer(-70));
			Assert.Equal(-70.0, filter.CalculateRssi(), 6);
			Assert.Equal(1, filter.MeasurementCount);
		}

		/// <summary>
		/// Implemented in C# so that Java code can call it through the IRssiFilter interface.
		/// </summary>
		sealed class LastValueFilter : Java.Lang.Object, IRssiFilter
		{
			int? last;
			public int MeasurementCount => last == null ? 0 : 1;
			public void AddMeasurement(Java.Lang.Integer rssi) => last = rssi.IntValue();
			public double CalculateRssi() => last ?? 0;
			public bool NoMeasurementsAvailable() => last == null;
		}

		[Fact]
		public void JavaCallsAFilterImplementedInCSharp()
		{
			var filter = new LastValueFilter();
			// Calls go by Java method name and JNI signature: "(Ljava/lang/Integer;)V" takes an
			// Integer and returns nothing.
			Java.Interop.Jvm.Call(filter, "addMeasurement", "(Ljava/lang/Integer;)V", new Java.Lang.Integer(-64));
			Assert.Equal(-64.0, Java.Interop.Jvm.Call(filter, "calculateRssi", "()D"));
			// The C# MeasurementCount property answers to Java as getMeasurementCount.
			Assert.Equal(1, Java.Interop.Jvm.Call(filter, "getMeasurementCount", "()I"));

			// This wraps the Java-side filter's handle as the interface. DoNotTransfer leaves
			// ownership of the handle with the original object.
			var javaFilter = Java.Lang.Object.GetObject<IRssiFilter>(new RunningAverageRssiFilter().Handle, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			javaFilter.AddMeasurement(new Java.Lang.Integer(-70));
			Assert.Equal(1, javaFilter.MeasurementCount);
		}

		[Fact]
		public void IdentifiersAreEqualAsOnTheJavaSide()
		{
			var uuid = Java.Util.UUID.FromString("f7826da6-4fa2-4e98-8024-bc5b71e0893e");
			// Two Identifier objects made from the same UUID must compare equal.
			Assert.Equal(Identifier.FromUuid(uuid), Identifier.FromUuid(uuid));
			Assert.Equal(Identifier.FromInt(1).GetHashCode(), Identifier.FromInt(1).GetHashCode());
			Assert.NotEqual(Identifier.FromInt(1), Identifier.FromInt(2));
		}

		[Fact]
		public void AJavaConstructorErrorIsCaughtAsTheJavaException()
		{
			// The Java constructor rejects the nulls, and the error reaches C# as
			// Java.Lang.NullPointerException.
			Assert.Throws<Java.Lang.NullPointerException>(() => new Region(null, null, null, null));
		}

		[Fact]
		public void RegionStateEntersOnceAndExpiresAfterTheExitPeriod()
		{
			var state = new RegionMonitoringState(new Callback("raldatra.droid"));
			// MarkInside is true only on the change from outside to inside; a second call reports
			// no new entry.
			Assert.True(state.MarkInside());
			Assert.False(state.MarkInside());
			Assert.True(state.Inside);
			Assert.False(state.MarkOutsideIfExpired());
			// Advancing 10001 ms passes the exit period. Before that, MarkOutsideIfExpired stays
			// false.
			Android.Device.Advance(10001);
			Assert.True(state.MarkOutsideIfExpired());
			Assert.False(state.Inside);
			Assert.False(state.MarkOutsideIfExpired());
		}

		[Fact]
		public void ScanJobIdsCanBeOverridden()
		{
			var immediate = ScanJob.GetImmediateScanJobId(null);
			Assert.NotEqual(immediate, ScanJob.GetPeriodicScanJobId(null));
			// The override is static, so finally restores -1, which the last assert shows brings
			// back the default id.
			ScanJob.SetOverrideImmediateScanJobId(42);
			try { Assert.Equal(42, ScanJob.GetImmediateScanJobId(null)); }
			finally { ScanJob.SetOverrideImmediateScanJobId(-1); }
			Assert.Equal(immediate, ScanJob.GetImmediateScanJobId(null));
		}

		sealed class Updates : Java.Lang.Object, BluetoothCrashResolver.IUpdateNotifier
		{
			public int Count;
			public void DataUpdated() => Count++;
		}

		[Fact]
		public void CrashResolverCountsACrashAndFinishesRecoveryWhenDiscoveryEnds()
		{
			var context = new Android.Content.Context();
			var resolver = new BluetoothCrashResolver(context);
			var updates = new Updates();
			resolver.SetUpdateNotifier(updates);
			// Start is paired with Stop in the finally block.
			resolver.Start();
			try
			{
				resolver.CrashDetected();
				Assert.Equal(1, resolver.DetectedCrashCount);
				Assert.Equal(1, resolver.RecoveryAttemptCount);
				Assert.True(resolver.IsRecoveryInProgress);
				Assert.Equal(1, updates.Count);

				// The discovery-finished broadcast ends the recovery, marks it successful and
				// sends a second update.
				Android.Device.SendBroadcast(new Android.Content.Intent(Android.Bluetooth.BluetoothAdapter.ActionDiscoveryFinished));
				Assert.False(resolver.IsRecoveryInProgress);
				Assert.True(resolver.IsLastRecoverySucceeded);
				Assert.Equal(2, updates.Count);
			}
			finally { resolver.Stop(); }
		}

		/// <summary>
		/// One object serves as bootstrap notifier, range notifier and beacon consumer, and records
		/// every callback in arrival order.
		/// </summary>
		sealed class Listener : Java.Lang.Object, IBootstrapNotifier, IRangeNotifier, IBeaconConsumer
		{
			public List<string> Events = new List<string>();
			public Android.Content.Context ApplicationContext { get; } = new Android.Content.Context();
			public void DidEnterRegion(Region region) => Events.Add("enter " + region.Id1);
			public void DidExitRegion(Region region) => Events.Add("exit " + region.Id1);
			public void DidDetermineStateForRegion(int state, Region region) => Events.Add("state " + state);
			/// <summary>
			/// Each ranged beacon is logged as its Id2 and whether its distance is positive.
			/// </summary>
			public void DidRangeBeaconsInRegion(ICollection<Beacon> beacons, Region region) => Events.AddRange(beacons.Select(b => $"range {b.Id2.ToInt()} {b.Distance > 0}"));
			public bool BindService(Android.Content.Intent intent, Android.Content.IServiceConnection connection, int flags) => true;
			public void OnBeaconServiceConnect() => Events.Add("connected");
			public void UnbindService(Android.Content.IServiceConnection connection) { }
		}

		[Fact]
		public void AdvertsReachTheNotifiersThroughBeaconManagerAndRegionBootstrap()
		{
			const string uuid = "f7826da6-4fa2-4e98-8024-bc5b71e0893e";
			var listener = new Listener();
			var manager = BeaconManager.GetInstanceForApplication(listener.ApplicationContext);
			// The layout matches bytes 2-3 against 0215, reads three identifiers from bytes 4-19,
			// 20-21 and 22-23, and reads the power from byte 24.
			manager.BeaconParsers.Add(new BeaconParser().SetBeaconLayout("m:2-3=0215,i:4-19,i:20-21,i:22-23,p:24-24"));
			manager.AddRangeNotifier(listener);
			var region = new Region(uuid, Identifier.FromUuid(Java.Util.UUID.FromString(uuid)), null, null);
			var bootstrap = new RegionBootstrap(listener, new List<Region> { region });
			manager.Bind(listener);
			manager.StartRangingBeaconsInRegion(region);
			try
			{
				// The second argument comes back as Id2, as the "range 7" event shows.
				Android.Bluetooth.LE.BluetoothLeScanner.Deliver(AndroidHost.Host.Advert(uuid, 7, 3, -70));
				// This advert's UUID is outside the region, so it adds no event.
				Android.Bluetooth.LE.BluetoothLeScanner.Deliver(AndroidHost.Host.Advert("00000000-0000-0000-0000-000000000001", 8, 3, -70));
				// No advert follows in 10001 ms, so the region is exited and its state drops to 0.
				Android.Device.Advance(10001);
				Assert.Equal(new[] { "connected", "enter " + uuid, "state 1", "range 7 True", "exit " + uuid, "state 0" }, listener.Events);
			}
			finally
			{
				// Cleanup stops ranging, drops the bootstrap region and unbinds, so the next test
				// finds the shared manager idle.
				manager.StopRangingBeaconsInRegion(region);
				bootstrap.RemoveRegion(region);
				manager.Unbind(listener);
			}
		}
	}
}
