// Stand-in for the Java beacon library (org/altbeacon/beacon/service): RSSI smoothing, region
// monitoring state, scan state, the scan data processor and the scan job, on the device's clock.
using System;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;
using Org.Altbeacon.Library;
using SystemClock = Android.OS.SystemClock;

namespace Org.Altbeacon.Library.Service
{
	/// <summary>Averages the samples of the last expiry period, leaving out the top and bottom tenth.</summary>
	[JavaClass("org/altbeacon/beacon/service/RunningAverageRssiFilter")]
	[JavaClass("org/altbeacon/beacon/service/RssiFilter")]
	public class RunningAverageRssiFilter
	{
		static long sampleExpirationMilliseconds = 20000;
		readonly List<(int Rssi, long At)> measurements = new List<(int, long)>();

		public static void setSampleExpirationMilliseconds(long milliseconds) => sampleExpirationMilliseconds = milliseconds;

		public void addMeasurement(Java.Lang.Integer rssi) => measurements.Add((rssi.IntValue(), SystemClock.ElapsedRealtime()));
		public bool noMeasurementsAvailable() => measurements.Count == 0;
		public int getMeasurementCount() => measurements.Count;

		public double calculateRssi()
		{
			long now = SystemClock.ElapsedRealtime();
			measurements.RemoveAll(m => now - m.At > sampleExpirationMilliseconds);
			var sorted = measurements.Select(m => m.Rssi).OrderBy(r => r).ToList();
			int start = 0, end = sorted.Count - 1;
			if (sorted.Count > 2)
			{
				start = sorted.Count / 10 + 1;
				end = sorted.Count - sorted.Count / 10 - 2;
			}
			if (end < start) return 0;
			return sorted.Skip(start).Take(end - start + 1).Average();
		}
	}

	/// <summary>Names the package whose service gets the results.</summary>
	[JavaClass("org/altbeacon/beacon/service/Callback")]
	public class Callback
	{
		public Callback(string intentPackageName) { this.intentPackageName = intentPackageName; }
		readonly string intentPackageName;
		public string getIntentPackageName() => intentPackageName;
	}

	/// <summary>Inside a region until no beacon of it has been seen for the exit period.</summary>
	[JavaClass("org/altbeacon/beacon/service/RegionMonitoringState")]
	public class RegionMonitoringState
	{
		public static long regionExitPeriodMilliseconds = 10000;
		readonly Callback callback;
		bool inside;
		long lastSeenTime;

		public RegionMonitoringState(Callback c) { callback = c; }
		public Callback getCallback() => callback;
		public bool getInside() => inside;

		/// <summary>True only when this sighting moves the state from outside to inside.</summary>
		public bool markInside()
		{
			lastSeenTime = SystemClock.ElapsedRealtime();
			if (inside) return false;
			inside = true;
			return true;
		}

		public void markOutside()
		{
			inside = false;
			lastSeenTime = 0;
		}

		public bool markOutsideIfExpired()
		{
			if (inside && lastSeenTime > 0 && SystemClock.ElapsedRealtime() - lastSeenTime > regionExitPeriodMilliseconds)
			{
				markOutside();
				return true;
			}
			return false;
		}
	}

	/// <summary>What a scan works from: the parsers, and the regions monitored and ranged by the app's beacon manager.</summary>
	[JavaClass("org/altbeacon/beacon/service/ScanState")]
	public class ScanState
	{
		public ScanState(Android.Content.Context context) { Manager = BeaconManager.getInstanceForApplication(context); }
		internal BeaconManager Manager { get; }
		internal Dictionary<Region, RegionMonitoringState> Monitored => Manager.Monitored;
		internal Dictionary<Region, List<Beacon>> Ranged => Manager.Ranged;
	}

	/// <summary>Turns scan results into beacons, marks the regions they fall in and reports at the end of each cycle.</summary>
	[JavaClass("org/altbeacon/beacon/service/ScanDataProcessor")]
	public class ScanDataProcessor
	{
		readonly ScanState state;
		public ScanDataProcessor(Android.App.Service scanService, ScanState scanState) { state = scanState; }

		public void process(Android.Bluetooth.LE.ScanResult scanResult)
		{
			foreach (var parser in state.Manager.getBeaconParsers())
			{
				var beacon = parser.fromScanData(scanResult.ScanRecord, scanResult.Rssi, scanResult.Device);
				if (beacon == null) continue;
				beacon.Calculator = state.Manager.DistanceCalculator;
				foreach (var m in state.Monitored.ToList())
					if (m.Key.matchesBeacon(beacon) && m.Value.markInside())
						state.Manager.NotifyMonitor(m.Key, true);
				foreach (var r in state.Ranged.ToList())
					if (r.Key.matchesBeacon(beacon))
					{
						r.Value.RemoveAll(b => b.Equals(beacon));
						r.Value.Add(beacon);
					}
				break;
			}
		}

		public void process(Java.Lang.Object scanResult)
		{
			if (scanResult is Android.Bluetooth.LE.ScanResult result) process(result);
		}

		/// <summary>Reports what each ranged region heard in the cycle, then leaves the regions not heard for the exit period.</summary>
		public void onCycleEnd()
		{
			foreach (var r in state.Ranged.ToList())
			{
				var seen = r.Value.ToList();
				r.Value.Clear();
				state.Manager.NotifyRange(seen, r.Key);
			}
			foreach (var m in state.Monitored.ToList())
				if (m.Value.markOutsideIfExpired())
					state.Manager.NotifyMonitor(m.Key, false);
		}
	}

	/// <summary>A scheduled scan: processes what the adapter saw since the last run.</summary>
	[JavaClass("org/altbeacon/beacon/service/ScanJob")]
	public class ScanJob
	{
		public const int ImmediateScanJobId = 208352939, PeriodicScanJobId = 208352940;
		static int overrideImmediateScanJobId = -1, overridePeriodicScanJobId = -1;

		public static int getImmediateScanJobId(Android.Content.Context context) => overrideImmediateScanJobId >= 0 ? overrideImmediateScanJobId : ImmediateScanJobId;
		public static int getPeriodicScanJobId(Android.Content.Context context) => overridePeriodicScanJobId >= 0 ? overridePeriodicScanJobId : PeriodicScanJobId;
		public static void setOverrideImmediateScanJobId(int id) => overrideImmediateScanJobId = id;
		public static void setOverridePeriodicScanJobId(int id) => overridePeriodicScanJobId = id;

		public ScanJob() { }

		/// <summary>Runs one cycle over the queued results; the work is done when it returns, so false.</summary>
		public bool onStartJob(Android.App.Job.JobParameters jobParameters)
		{
			var context = Android.App.Application.Context;
			var processor = new ScanDataProcessor(null, new ScanState(context));
			foreach (var result in Android.Bluetooth.LE.BluetoothLeScanner.TakeQueued()) processor.process(result);
			processor.onCycleEnd();
			return false;
		}

		public bool onStopJob(Android.App.Job.JobParameters @params) => false;
	}
}
