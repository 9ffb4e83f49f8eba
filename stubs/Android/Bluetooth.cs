// Stand-in for android.bluetooth: the adapter, devices, LE scan results and GATT peripherals that
// the host feeds in. GATT callbacks run one at a time on a binder thread, as on Android.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Android.Bluetooth
{
	public enum State { Off = 10, TurningOn = 11, On = 12, TurningOff = 13 }
	public enum ProfileState { Disconnected = 0, Connecting = 1, Connected = 2, Disconnecting = 3 }
	public enum GattStatus { Success = 0, Failure = 257 }
	public enum GattWriteType { NoResponse = 1, Default = 2 }

	public class BluetoothDevice : Java.Lang.Object
	{
		public BluetoothDevice(string address, string name) { Address = address; Name = name; }
		public string Address { get; }
		public string Name { get; }
		/// <summary>The peripheral's GATT table; a device with none takes no connection.</summary>
		public List<BluetoothGattService> GattServices { get; } = new List<BluetoothGattService>();
		/// <summary>Whether the peripheral is in range; out of range, a connection fails with status 133.</summary>
		public bool InRange { get; set; } = true;
		internal BluetoothGatt Gatt;

		public BluetoothGatt ConnectGatt(Android.Content.Context context, bool autoConnect, BluetoothGattCallback callback)
		{
			var gatt = new BluetoothGatt(this, callback);
			Gatt = gatt;
			var ok = InRange && GattServices.Count > 0;
			Device.Log($"gatt connect {Address}: {(ok ? "connected" : "failed")}");
			// The link takes time: the answer waits until the main-thread message that connects has ended.
			gatt.Post(() => { lock (Android.OS.Looper.MainLooper.Gate) { } callback.OnConnectionStateChange(gatt, ok ? GattStatus.Success : (GattStatus)133, ok ? ProfileState.Connected : ProfileState.Disconnected); });
			return gatt;
		}

		/// <summary>The peripheral sends a notification: it reaches the app when it enabled them.</summary>
		public bool Notify(Java.Util.UUID characteristic, byte[] value)
		{
			var gatt = Gatt;
			var c = GattServices.SelectMany(s => s.Characteristics).FirstOrDefault(x => x.Uuid.Equals(characteristic));
			if (gatt == null || gatt.Closed || c == null || !gatt.Notifying.Contains(c)) return false;
			c.SetValue(value);
			gatt.Post(() => gatt.Callback.OnCharacteristicChanged(gatt, c));
			return true;
		}

		/// <summary>The link drops: the app hears a disconnect.</summary>
		public void Drop()
		{
			var gatt = Gatt;
			if (gatt == null || gatt.Closed) return;
			Device.Log($"gatt link lost {Address}");
			gatt.Post(() => gatt.Callback.OnConnectionStateChange(gatt, GattStatus.Success, ProfileState.Disconnected));
		}
	}

	public class BluetoothManager : Java.Lang.Object
	{
		public BluetoothAdapter Adapter { get; } = new BluetoothAdapter();
	}

	public class BluetoothAdapter : Java.Lang.Object
	{
		public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";
		public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
		public const string ExtraState = "android.bluetooth.adapter.extra.STATE";
		/// <summary>The devices around, by address.</summary>
		public static Dictionary<string, BluetoothDevice> Devices { get; } = new Dictionary<string, BluetoothDevice>();
		public static bool Enabled { get; set; } = true;
		public bool IsEnabled => Enabled;

		/// <summary>
		/// Any string is taken as an address, and an unknown one is added to Devices with no name;
		/// Android instead throws IllegalArgumentException for a malformed address.
		/// </summary>
		public BluetoothDevice GetRemoteDevice(string address)
		{
			lock (Devices)
				return Devices.TryGetValue(address, out var d) ? d : Devices[address] = new BluetoothDevice(address, null);
		}

		public bool StartLeScan(ILeScanCallback callback)
		{
			Android.Bluetooth.LE.BluetoothLeScanner.Listen(Forward(callback));
			return true;
		}

		public void StopLeScan(ILeScanCallback callback) => Android.Bluetooth.LE.BluetoothLeScanner.Unlisten(Forward(callback));

		static readonly Dictionary<ILeScanCallback, Action<Android.Bluetooth.LE.ScanResult>> forwards = new Dictionary<ILeScanCallback, Action<Android.Bluetooth.LE.ScanResult>>();
		static Action<Android.Bluetooth.LE.ScanResult> Forward(ILeScanCallback callback)
		{
			lock (forwards)
				return forwards.TryGetValue(callback, out var f) ? f : forwards[callback] = r => callback.OnLeScan(r.Device, r.Rssi, r.ScanRecord);
		}

		public interface ILeScanCallback : Android.Runtime.IJavaObject
		{
			void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
		}
	}
}

namespace Android.Bluetooth
{
	public abstract class BluetoothGattCallback : Java.Lang.Object
	{
		public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState) { }
		public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status) { }
		public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
		public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
		public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
		public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) { }
	}

	public class BluetoothGattService : Java.Lang.Object
	{
		public BluetoothGattService(Java.Util.UUID uuid) { Uuid = uuid; }
		public Java.Util.UUID Uuid { get; }
		public List<BluetoothGattCharacteristic> Characteristics { get; } = new List<BluetoothGattCharacteristic>();
		public BluetoothGattCharacteristic GetCharacteristic(Java.Util.UUID uuid) => Characteristics.FirstOrDefault(c => c.Uuid.Equals(uuid));
	}

	public class BluetoothGattCharacteristic : Java.Lang.Object
	{
		byte[] value;
		public BluetoothGattCharacteristic(Java.Util.UUID uuid) { Uuid = uuid; }
		public Java.Util.UUID Uuid { get; }
		public GattWriteType WriteType { get; set; } = GattWriteType.Default;
		public List<BluetoothGattDescriptor> Descriptors { get; } = new List<BluetoothGattDescriptor>();
		/// <summary>What the app wrote, in order; the peripheral keeps them.</summary>
		public List<byte[]> Written { get; } = new List<byte[]>();
		public byte[] GetValue() => value;
		public bool SetValue(byte[] bytes) { value = bytes; return true; }
		public BluetoothGattDescriptor GetDescriptor(Java.Util.UUID uuid) => Descriptors.FirstOrDefault(d => d.Uuid.Equals(uuid));
	}

	public class BluetoothGattDescriptor : Java.Lang.Object
	{
		public static IList<byte> EnableNotificationValue { get; } = new byte[] { 0x01, 0x00 };
		public BluetoothGattDescriptor(Java.Util.UUID uuid, BluetoothGattCharacteristic characteristic) { Uuid = uuid; Characteristic = characteristic; }
		public Java.Util.UUID Uuid { get; }
		public BluetoothGattCharacteristic Characteristic { get; }
		public byte[] Value { get; private set; }
		public bool SetValue(byte[] bytes) { Value = bytes; return true; }
	}

	/// <summary>A connection to one peripheral; each call answers through the callback later.</summary>
	public class BluetoothGatt : Java.Lang.Object
	{
		static Task binder = Task.CompletedTask;
		static readonly object gate = new object();
		readonly BluetoothDevice device;
		internal readonly BluetoothGattCallback Callback;
		internal readonly HashSet<BluetoothGattCharacteristic> Notifying = new HashSet<BluetoothGattCharacteristic>();
		internal bool Closed;
		bool discovered;

		internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback) { this.device = device; Callback = callback; }

		public IList<BluetoothGattService> Services => discovered ? device.GattServices : new List<BluetoothGattService>();

		internal void Post(Action callback)
		{
			lock (gate) binder = binder.ContinueWith(_ => { if (!Closed) callback(); }, TaskScheduler.Default);
		}

		/// <summary>Waits until the callbacks posted so far have run.</summary>
		public static void Settle()
		{
			Task t;
			do { lock (gate) t = binder; t.Wait(); } while (t != binder);
		}

		public bool DiscoverServices()
		{
			Post(() => { discovered = true; Callback.OnServicesDiscovered(this, GattStatus.Success); });
			return true;
		}

		/// <summary>
		/// Reports success at once without fetching anything, so the app reads back whatever value
		/// was last set; Android also refuses a new request while another GATT operation is still
		/// pending, whereas here every call queues.
		/// </summary>
		public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
		{
			Post(() => Callback.OnCharacteristicRead(this, characteristic, GattStatus.Success));
			return true;
		}

		/// <summary>
		/// The characteristic's properties are not checked, and a no-response write gets no
		/// OnCharacteristicWrite here, while Android still reports such writes through that
		/// callback.
		/// </summary>
		public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
		{
			var bytes = characteristic.GetValue();
			characteristic.Written.Add(bytes);
			Device.Log($"gatt write {characteristic.Uuid}: {BitConverter.ToString(bytes)}");
			if (characteristic.WriteType != GattWriteType.NoResponse)
				Post(() => Callback.OnCharacteristicWrite(this, characteristic, GattStatus.Success));
			return true;
		}

		/// <summary>
		/// Returns false when the state is already as asked, where Android returns true;
		/// notifications then reach the app with no descriptor write, which Android needs before
		/// the peripheral sends them.
		/// </summary>
		public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable) => enable ? Notifying.Add(characteristic) : Notifying.Remove(characteristic);

		/// <summary>
		/// Reports success without storing the value or acting on it.
		/// </summary>
		public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
		{
			Post(() => Callback.OnDescriptorWrite(this, descriptor, GattStatus.Success));
			return true;
		}

		/// <summary>Drops the link: the app hears a disconnect.</summary>
		public void Disconnect() => Post(() => Callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected));

		public void Close()
		{
			Closed = true;
			Device.Log($"gatt closed {device.Address}");
		}
	}
}

namespace Android.Bluetooth.LE
{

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
