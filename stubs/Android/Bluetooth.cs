// Stand-in for android.bluetooth: the adapter, devices and LE scan results that the host feeds in.
namespace Android.Bluetooth
{
	public class BluetoothDevice : Java.Lang.Object
	{
		public BluetoothDevice(string address, string name) { Address = address; Name = name; }
		public string Address { get; }
		public string Name { get; }
	}

	public class BluetoothAdapter : Java.Lang.Object
	{
		public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";

		public interface ILeScanCallback : Android.Runtime.IJavaObject
		{
			void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
		}
	}
}

namespace Android.Bluetooth.LE
{
	using System;
	using System.Collections.Generic;

	/// <summary>Hands the adverts that the host feeds in to the listening scans, or queues them for the next scan job.</summary>
	public class BluetoothLeScanner : Java.Lang.Object
	{
		static readonly List<Action<ScanResult>> listeners = new List<Action<ScanResult>>();
		static readonly List<ScanResult> queued = new List<ScanResult>();

		public static void Listen(Action<ScanResult> listener) { lock (listeners) listeners.Add(listener); }
		public static void Unlisten(Action<ScanResult> listener) { lock (listeners) listeners.Remove(listener); }

		public static void Deliver(ScanResult result)
		{
			List<Action<ScanResult>> now;
			lock (listeners) now = new List<Action<ScanResult>>(listeners);
			if (now.Count == 0) lock (queued) queued.Add(result);
			foreach (var l in now) l(result);
		}

		public static List<ScanResult> TakeQueued()
		{
			lock (queued)
			{
				var taken = new List<ScanResult>(queued);
				queued.Clear();
				return taken;
			}
		}
	}

	public class ScanResult : Java.Lang.Object
	{
		public ScanResult(BluetoothDevice device, int rssi, byte[] scanRecord) { Device = device; Rssi = rssi; ScanRecord = scanRecord; }
		public BluetoothDevice Device { get; }
		public int Rssi { get; }
		public byte[] ScanRecord { get; }
	}
}
