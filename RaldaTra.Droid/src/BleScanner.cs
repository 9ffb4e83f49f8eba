/*
 * Collects nearby Bluetooth LE devices for five seconds and returns them as PairedBleDevice
 * values. Scan clears earlier results, starts the adapter's LE scan on the main looper with this
 * object as the callback, and arms a one-shot timer, while OnLeScan fills DiscoveredDevices. When
 * the timer fires, the scan is stopped and the converted list goes to the callback, both on the
 * main looper.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Bluetooth;
using RaldaTra.Core;
using RaldaTra.Droid;
using Android.App;
using Android.Content;
using Android.OS;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace RaldaTra.Droid
{
    public class BleScanner : Java.Lang.Object, BluetoothAdapter.ILeScanCallback, IBleScanner
    {
        private BluetoothManager BluetoothManager { get; set; }
        private BluetoothAdapter BluetoothAdapter { get; set; }
        private List<BluetoothDevice> DiscoveredDevices { get; set; }
        private int ScanDurationInSeconds { get; set; }

        public BleScanner()
        {
            BluetoothAdapter = ((BluetoothManager)Application.Context.GetSystemService(Context.BluetoothService)).Adapter;
            DiscoveredDevices = new List<BluetoothDevice>();
            this.ScanDurationInSeconds = 5;
        }

        public void Scan(Action<PairedBleDevice[]> callback = null)
        {
            DiscoveredDevices.Clear();

            new Handler(Looper.MainLooper).Post(() =>
            {
                BluetoothAdapter.StartLeScan(this);
            });

            // AutoReset false makes the timer fire once, and 5 seconds gives 5000 ms. Its Elapsed
            // handler runs off the main thread, so it posts back to the main looper.
            Timer timer = new Timer(ScanDurationInSeconds * 1000) { AutoReset = false };
            timer.Elapsed += (object sender, ElapsedEventArgs e) =>
            {
                new Handler(Looper.MainLooper).Post(() =>
                {
                    BluetoothAdapter.StopLeScan(this);
                    callback?.Invoke(ConvertToBleDevices(DiscoveredDevices));
                });
            };
            timer.Start();
        }

        public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
        {
            string[] discoveredDeviceAddresses = DiscoveredDevices.Select(x => x.Address).ToArray();

            // Keeps one entry per address and per name. A device without an address or a name is
            // skipped, and a device whose name matches an earlier one, ignoring case, is dropped
            // even when its address is new.
            if (!discoveredDeviceAddresses.Contains(device.Address) && !string.IsNullOrWhiteSpace(device.Address) && !string.IsNullOrWhiteSpace(device.Name) && !DiscoveredDevices.Exists(p => p.Name.Equals(device.Name, StringComparison.OrdinalIgnoreCase)))
            {
                DiscoveredDevices.Add(device);
            }
        }

        private PairedBleDevice[] ConvertToBleDevices(IEnumerable<BluetoothDevice> devices)
        {
            return devices.Select(p => new PairedBleDevice
            {
                Name = p.Name,
                Label = p.Name,
                Address = p.Address
            }).ToArray();
        }
    }
}
