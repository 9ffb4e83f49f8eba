// Stand-in for the Java beacon library (org/altbeacon/beacon): identifiers, beacons, regions, the
// layout parser and the beacon manager that scans, monitors and ranges for the app. Callbacks to
// the app's notifiers go through the JNI stand-in by their Java names and signatures.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Java.Interop;
using Org.Altbeacon.Library.Distance;
using Org.Altbeacon.Library.Service;

namespace Org.Altbeacon.Library
{
	[JavaClass("org/altbeacon/beacon/Identifier")]
	public sealed class Identifier
	{
		readonly byte[] value;
		public Identifier(byte[] value) { this.value = value; }

		public static Identifier fromUuid(Java.Util.UUID uuid) => new Identifier(Guid.Parse(uuid.ToString()).ToString("N").Chunk(2).Select(c => byte.Parse(new string(c), NumberStyles.HexNumber)).ToArray());
		/// <summary>
		/// Only the low 16 bits are kept here, so 65536 gives the same identifier as 0. The library
		/// instead rejects values outside 0 to 65535 with IllegalArgumentException.
		/// </summary>
		public static Identifier fromInt(int intValue) => new Identifier(new[] { (byte)(intValue >> 8), (byte)intValue });

		/// <summary>Only identifiers of up to two bytes have an int value.</summary>
		public int toInt()
		{
			if (value.Length > 2) throw new Java.Lang.UnsupportedOperationException("Only supported for Identifiers with max byte length of 2");
			return value.Aggregate(0, (n, b) => n << 8 | b);
		}

		public override string ToString()
		{
			if (value.Length == 2) return toInt().ToString(CultureInfo.InvariantCulture);
			var hex = Convert.ToHexString(value).ToLowerInvariant();
			return value.Length == 16 ? $"{hex[..8]}-{hex[8..12]}-{hex[12..16]}-{hex[16..20]}-{hex[20..]}" : "0x" + hex;
		}

		public override bool Equals(object obj) => obj is Identifier other && other.value.SequenceEqual(value);
		public override int GetHashCode() => ToString().GetHashCode();
	}

	[JavaClass("org/altbeacon/beacon/Beacon")]
	public class Beacon
	{
		internal Beacon(List<Identifier> identifiers, int txPower, int rssi, string address)
		{
			this.identifiers = identifiers; this.txPower = txPower; this.rssi = rssi; bluetoothAddress = address;
		}

		readonly List<Identifier> identifiers;
		readonly int txPower, rssi;
		readonly string bluetoothAddress;
		internal object Calculator { get; set; }

		/// <summary>
		/// An index past the parsed identifiers gives null in this stub, unlike the library, which
		/// throws IndexOutOfBoundsException.
		/// </summary>
		public Identifier getIdentifier(int i) => i < identifiers.Count ? identifiers[i] : null;
		public Identifier getId1() => getIdentifier(0);
		public Identifier getId2() => getIdentifier(1);
		public Identifier getId3() => getIdentifier(2);
		public int getRssi() => rssi;
		public int getTxPower() => txPower;
		public string getBluetoothAddress() => bluetoothAddress;

		/// <summary>Metres from the calculator that the beacon manager uses.</summary>
		public double getDistance() => Calculator == null ? -1.0 : (double)Jvm.Call(Calculator, "calculateDistance", "(ID)D", txPower, (double)rssi);

		public override string ToString() => string.Join(" ", identifiers.Select((id, i) => $"id{i + 1}: {id}"));
		public override bool Equals(object obj) => obj is Beacon other && other.identifiers.SequenceEqual(identifiers);
		public override int GetHashCode() => ToString().GetHashCode();
	}

	[JavaClass("org/altbeacon/beacon/Region")]
	public class Region
	{
		readonly string uniqueId;
		readonly Identifier[] identifiers;

		public Region(string uniqueId, Identifier id1, Identifier id2, Identifier id3)
		{
			this.uniqueId = uniqueId ?? throw new Java.Lang.NullPointerException("uniqueId may not be null");
			identifiers = new[] { id1, id2, id3 };
		}

		public string getUniqueId() => uniqueId;
		public Identifier getId1() => identifiers[0];

		/// <summary>A null identifier matches any value.</summary>
		public bool matchesBeacon(Beacon beacon) =>
			identifiers.Select((id, i) => id == null || id.Equals(beacon.getIdentifier(i))).All(m => m);

		public override bool Equals(object obj) => obj is Region other && other.uniqueId == uniqueId;
		public override int GetHashCode() => uniqueId.GetHashCode();
		public override string ToString() => $"id1: {identifiers[0]} id2: {identifiers[1]} id3: {identifiers[2]}";
	}

	/// <summary>
	/// Reads beacons from a layout such as "m:2-3=0215,i:4-19,i:20-21,i:22-23,p:24-24": offsets are
	/// into the manufacturer data (company id first) of the advertisement.
	/// </summary>
	[JavaClass("org/altbeacon/beacon/BeaconParser")]
	public class BeaconParser
	{
		(int Start, int End, byte[] Value) matcher;
		readonly List<(int Start, int End)> ids = new List<(int, int)>();
		(int Start, int End)? power;

		public BeaconParser() { }

		public BeaconParser setBeaconLayout(string beaconLayout)
		{
			ids.Clear();
			power = null;
			foreach (var term in beaconLayout.Split(','))
			{
				var parts = term.Split(':', 2);
				var range = parts.Length == 2 ? parts[1].Split('=')[0].Split('-') : null;
				// A range with a suffix, such as 4-19l for a little-endian identifier, fails to
				// parse and throws here, though the library accepts it.
				if (range == null || range.Length != 2 || !int.TryParse(range[0], out var start) || !int.TryParse(range[1], out var end) || end < start)
					throw new BeaconLayoutException($"Cannot parse term {term}");
				switch (parts[0])
				{
					case "m": matcher = (start, end, Convert.FromHexString(parts[1].Split('=')[1])); break;
					case "i": ids.Add((start, end)); break;
					case "p": power = (start, end); break;
					case "d": break;
					// Service-data terms starting with s land here and throw, though the library
					// accepts them.
					default: throw new BeaconLayoutException($"Cannot parse term {term}");
				}
			}
			// A layout with no m term is accepted here, and fromScanData then never matches. The
			// library throws BeaconLayoutException for such a layout.
			return this;
		}

		/// <summary>The beacon in a scan record, or null when the record does not match the layout.</summary>
		public Beacon fromScanData(byte[] scanData, int rssi, Android.Bluetooth.BluetoothDevice device)
		{
			for (int i = 0; i + 1 < scanData.Length && scanData[i] > 0; i += scanData[i] + 1)
			{
				if (scanData[i + 1] != 0xFF || i + 1 + scanData[i] > scanData.Length) continue;
				var data = scanData.AsSpan(i + 2, scanData[i] - 1).ToArray();
				if (matcher.Value == null || data.Length <= ids.Concat(power is { } p ? new[] { p } : Array.Empty<(int, int)>()).Max(r => r.Item2)) continue;
				if (!data.AsSpan(matcher.Start, matcher.End - matcher.Start + 1).SequenceEqual(matcher.Value)) continue;
				var identifiers = ids.Select(r => new Identifier(data[r.Start..(r.End + 1)])).ToList();
				int tx = power is { } pw ? (sbyte)data[pw.Start] : 0;
				return new Beacon(identifiers, tx, rssi, device?.Address);
			}
			return null;
		}
	}

	[JavaClass("org/altbeacon/beacon/BeaconParser$BeaconLayoutException")]
	public class BeaconLayoutException : Java.Lang.RuntimeException
	{
		public BeaconLayoutException(string message) : base(message) { }
	}

	/// <summary>The app's one beacon manager: binds consumers, scans while any is bound, and calls the notifiers.</summary>
	[JavaClass("org/altbeacon/beacon/BeaconManager")]
	public class BeaconManager
	{
		static BeaconManager instance;
		readonly List<object> consumers = new List<object>(), rangeNotifiers = new List<object>(), monitorNotifiers = new List<object>();
		readonly List<BeaconParser> beaconParsers = new List<BeaconParser>();
		internal Dictionary<Region, RegionMonitoringState> Monitored { get; } = new Dictionary<Region, RegionMonitoringState>();
		internal Dictionary<Region, List<Beacon>> Ranged { get; } = new Dictionary<Region, List<Beacon>>();
		internal object DistanceCalculator { get; set; }
		readonly Android.Content.Context context;
		ScanDataProcessor processor;
		const long ForegroundScanPeriod = 1100;
		/// <summary>
		/// Only the foreground period times a cycle in this stub. The two background periods are
		/// stored and returned but never change scanning, whereas the library switches to them in
		/// background mode.
		/// </summary>
		long backgroundBetweenScanPeriod = 300000, backgroundScanPeriod = 10000, cycleStart;
		bool scheduledScanJobs = true;

		BeaconManager(Android.Content.Context context)
		{
			this.context = context;
			DistanceCalculator = new ModelSpecificDistanceCalculator(context, null);
		}

		public static BeaconManager getInstanceForApplication(Android.Content.Context context) => instance ??= new BeaconManager(context);

		public List<BeaconParser> getBeaconParsers() => beaconParsers;
		/// <summary>
		/// This stub only logs. The library throws IllegalStateException if a consumer is already
		/// bound, and otherwise moves scanning into a foreground service that shows the
		/// notification.
		/// </summary>
		public void enableForegroundServiceScanning(Android.App.Notification notification, int notificationId) =>
			Android.Device.Log($"beacon scanning runs as a foreground service (notification {notificationId}: {notification})");
		public void setEnableScheduledScanJobs(bool enabled) => scheduledScanJobs = enabled;
		public bool getScheduledScanJobsEnabled() => scheduledScanJobs;
		public void setBackgroundBetweenScanPeriod(long p) => backgroundBetweenScanPeriod = p;
		public long getBackgroundBetweenScanPeriod() => backgroundBetweenScanPeriod;
		public void setBackgroundScanPeriod(long p) => backgroundScanPeriod = p;
		public long getBackgroundScanPeriod() => backgroundScanPeriod;
		public void addRangeNotifier(object notifier) { if (!rangeNotifiers.Contains(notifier)) rangeNotifiers.Add(notifier); }
		public void addMonitorNotifier(object notifier) { if (!monitorNotifiers.Contains(notifier)) monitorNotifiers.Add(notifier); }
		public void removeMonitorNotifier(object notifier) => monitorNotifiers.Remove(notifier);

		public void bind(object consumer)
		{
			if (consumers.Contains(consumer)) return;
			consumers.Add(consumer);
			if (processor == null)
			{
				processor = new ScanDataProcessor(null, new ScanState(context));
				cycleStart = Android.OS.SystemClock.ElapsedRealtime();
				Android.Bluetooth.LE.BluetoothLeScanner.Listen(OnScanResult);
				Android.Device.Ticked += OnTick;
			}
			Jvm.Call(consumer, "onBeaconServiceConnect", "()V");
		}

		public void unbind(object consumer)
		{
			if (!consumers.Remove(consumer) || consumers.Count > 0) return;
			Android.Bluetooth.LE.BluetoothLeScanner.Unlisten(OnScanResult);
			Android.Device.Ticked -= OnTick;
			processor = null;
		}

		public bool isBound(object consumer) => consumers.Contains(consumer);

		void OnScanResult(Android.Bluetooth.LE.ScanResult result) => processor?.process(result);

		/// <summary>A scan cycle collects what is heard until its period has passed on the device clock.</summary>
		void OnTick()
		{
			if (processor == null || Android.OS.SystemClock.ElapsedRealtime() - cycleStart < ForegroundScanPeriod) return;
			cycleStart = Android.OS.SystemClock.ElapsedRealtime();
			processor.onCycleEnd();
		}

		public void startRangingBeaconsInRegion(Region region) { if (!Ranged.ContainsKey(region)) Ranged[region] = new List<Beacon>(); }
		public void stopRangingBeaconsInRegion(Region region) => Ranged.Remove(region);
		public void startMonitoringBeaconsInRegion(Region region) { if (!Monitored.ContainsKey(region)) Monitored[region] = new RegionMonitoringState(new Callback(context?.PackageName)); }
		public void stopMonitoringBeaconsInRegion(Region region) => Monitored.Remove(region);

		internal void NotifyMonitor(Region region, bool inside)
		{
			foreach (var n in monitorNotifiers.ToList())
			{
				Jvm.Call(n, inside ? "didEnterRegion" : "didExitRegion", "(Lorg/altbeacon/beacon/Region;)V", region);
				Jvm.Call(n, "didDetermineStateForRegion", "(ILorg/altbeacon/beacon/Region;)V", inside ? 1 : 0, region);
			}
		}

		internal void NotifyRange(List<Beacon> beacons, Region region)
		{
			foreach (var n in rangeNotifiers.ToList())
				Jvm.Call(n, "didRangeBeaconsInRegion", "(Ljava/util/Collection;Lorg/altbeacon/beacon/Region;)V", beacons, region);
		}
	}
}

namespace Org.Altbeacon.Library.Startup
{
	/// <summary>Monitors regions for a bootstrap notifier: binds to the beacon manager and starts monitoring once connected.</summary>
	[JavaClass("org/altbeacon/beacon/startup/RegionBootstrap")]
	public class RegionBootstrap
	{
		readonly BeaconManager manager;
		readonly object notifier;
		readonly List<Region> regions;

		public RegionBootstrap(object application, IEnumerable<object> regions)
		{
			notifier = application;
			this.regions = regions.Cast<Region>().ToList();
			var context = (Android.Content.Context)Jvm.Call(application, "getApplicationContext", "()Landroid/content/Context;");
			// Unlike the library's bootstrap, this one never binds to the manager, so its regions
			// are only scanned while some other consumer is bound.
			manager = BeaconManager.getInstanceForApplication(context);
			manager.addMonitorNotifier(notifier);
			foreach (var r in this.regions) manager.startMonitoringBeaconsInRegion(r);
		}

		public void addRegion(Region region)
		{
			if (regions.Contains(region)) return;
			regions.Add(region);
			manager.startMonitoringBeaconsInRegion(region);
		}

		public void removeRegion(Region region)
		{
			regions.Remove(region);
			manager.stopMonitoringBeaconsInRegion(region);
		}

		public void disable()
		{
			foreach (var r in regions) manager.stopMonitoringBeaconsInRegion(r);
			manager.removeMonitorNotifier(notifier);
		}
	}
}

namespace Org.Altbeacon.Library.Powersave
{
	/// <summary>Lowers the scan rate while no activity of the app is shown; here it only records that.</summary>
	[JavaClass("org/altbeacon/beacon/powersave/BackgroundPowerSaver")]
	public class BackgroundPowerSaver
	{
		public BackgroundPowerSaver(Android.Content.Context context) => Android.Device.Log("beacon background power saver on");
	}
}
