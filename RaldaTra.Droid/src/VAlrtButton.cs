/*
 * Connects to one Bluetooth LE alert button by address and turns its GATT traffic into events.
 * Connecting is a callback chain: Connect opens GATT, a successful link starts service discovery,
 * OnServicesDiscovered writes the detection mode, its acknowledgement subscribes to detection
 * notifications, and the descriptor acknowledgement writes the verification key, marks the button
 * Configured and raises Connected. OnCharacteristicChanged then maps press notifications to
 * ShortPressDetected and AlertTriggered. A lost or failed link holds a wake lock, closes GATT and
 * retries Connect every five seconds. Disconnect cancels the pending retry, releases the lock and
 * closes the link.
 */
using System;
using System.Linq;
using Android.Bluetooth;
using Android.Content;
using RaldaTra.Devices;
using RaldaTra.Droid;
using Android.OS;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace RaldaTra.Droid
{
    public class VAlrtButton : BluetoothGattCallback
    {
        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event EventHandler ConnectionFailure;
        public event EventHandler AlertTriggered;
        public event EventHandler ShortPressDetected;
        public event EventHandler<VAlrtButtonBatteryEventArgs> BatteryLevelUpdated;

        /// <summary>
        /// Hardware address handed to GetRemoteDevice on each connection attempt.
        /// </summary>
        private string ButtonAddress { get; set; }
        private BluetoothManager BluetoothManager { get; set; }
        private BluetoothAdapter BluetoothAdapter { get; set; }
        /// <summary>
        /// Replaced by every Connect. ReadValue, WriteValue and SubscribeToNotification use it and
        /// expect its services to be discovered already.
        /// </summary>
        private BluetoothGatt BluetoothGatt { get; set; }
        /// <summary>
        /// Null means no lock is held. It is set between a link failure and either the end of
        /// configuration or a Disconnect.
        /// </summary>
        private PowerManager.WakeLock WakeLock { get; set; }
        private Timer ReconnectionTimer { get; set; }
        /// <summary>
        /// Wait between a link loss and the next Connect attempt.
        /// </summary>
        private int ReconnectionDelayInSeconds { get; set; } = 5;
        /// <summary>
        /// Set once the setup chain finishes, and the write callbacks check it so that later writes
        /// don't rerun setup. Connect clears it for each new attempt.
        /// </summary>
        private bool Configured { get; set; }
        /// <summary>
        /// Records that a press notification arrived, so that a following release counts as a short
        /// press.
        /// </summary>
        private bool PressDetected { get; set; }

        /// <summary>
        /// Identifiers and payloads of the button's own GATT service, used by the setup chain,
        /// alerts and stealth mode.
        /// </summary>
        private static class VsnService
        {
            public static Java.Util.UUID ServiceUUID { get; } = Java.Util.UUID.FromString("FFFFFFF0-00F7-4000-B000-000000000000");
            public static Java.Util.UUID StealthModeConfigurationUUID { get; } = Java.Util.UUID.FromString("FFFFFFF1-00F7-4000-B000-000000000000");
            public static Java.Util.UUID DetectionModeConfigurationUUID { get; } = Java.Util.UUID.FromString("FFFFFFF2-00F7-4000-b000-000000000000");
            public static Java.Util.UUID DetectionNotificationUUID { get; } = Java.Util.UUID.FromString("FFFFFFF4-00F7-4000-B000-000000000000");
            public static Java.Util.UUID UrgentAlertUUID { get; } = Java.Util.UUID.FromString("FFFFFFF3-00F7-4000-B000-000000000000");
            public static Java.Util.UUID VerificationUUID { get; } = Java.Util.UUID.FromString("FFFFFFF5-00F7-4000-B000-000000000000");
            public static byte[] VerificationKey { get; } = { 0x00, 0x00, 0x00, 0x00, 0x00 };

            public static class DetectionModes
            {
                public static byte[] ButtonAlert { get; } = { 0x02 };
                public static byte[] ButtonPressAndButtonAlert { get; } = { 0x03 };
            }

            public static class StealthModes
            {
                public static byte[] Normal { get; } = { 0x00 };
                public static byte[] NoSound { get; } = { 0x01 };
                public static byte[] NoLED { get; } = { 0x02 };
                public static byte[] NoSoundOrLED { get; } = { 0x03 };
            }

            /// <summary>
            /// Possible first bytes of a detection notification.
            /// </summary>
            public static class DetectionNotificationValues
            {
                public static byte ButtonRelease { get; } = 0x00;
                public static byte ButtonPress { get; } = 0x01;
                public static byte LongButtonPressAndRelease { get; } = 0x03;
                public static byte FallEvent { get; } = 0x04;
                public static byte HighG { get; } = 0x05;
            }

            public static class UrgentAlert
            {
                public static byte[] Acknowledge { get; } = { 0x01 };
                public static byte[] Off { get; } = { 0x00 };
            }
        }

        /// <summary>
        /// The standard Bluetooth Battery Service and its Battery Level characteristic.
        /// </summary>
        private static class BatteryService
        {
            public static Java.Util.UUID ServiceUUID { get; } = Java.Util.UUID.FromString("0000180F-0000-1000-8000-00805F9B34FB");
            public static Java.Util.UUID BatteryLevelUUID { get; } = Java.Util.UUID.FromString("00002A19-0000-1000-8000-00805F9B34FB");
        }

        /// <summary>
        /// Only resolves the adapter; no connection is made until Connect.
        /// </summary>
        public VAlrtButton(string address)
        {
            ButtonAddress = address;
            BluetoothManager = (BluetoothManager)global::Android.App.Application.Context.GetSystemService(Context.BluetoothService);
            BluetoothAdapter = BluetoothManager.Adapter;
        }

        public void Connect()
        {
            // Cleared here so the setup chain runs again on every attempt, including those started
            // by the reconnection timer.
            Configured = false;

            // BluetoothGatt.Connect() always throws a Java null pointer exception when not called from main thread.
            new Handler(Looper.MainLooper).Post(() =>
            {
                BluetoothDevice device = BluetoothAdapter.GetRemoteDevice(ButtonAddress);
                // autoConnect is false, so a direct connection attempt is made, and all GATT
                // callbacks come back to this object.
                BluetoothGatt = device.ConnectGatt(global::Android.App.Application.Context, false, this);
            });
        }

        public void Disconnect()
        {
            // The pending retry is cancelled first so that it can't reopen the link after the link
            // closes.
            CancelReconnectionTimer();
            ReleaseWakeLock();

            new Handler(Looper.MainLooper).Post(() =>
            {
                // Disconnected is raised only if a link object exists, so nothing is raised before
                // the first Connect's post has run.
                if (BluetoothGatt != null)
                {
                    BluetoothGatt.Close();
                    OnDisconnected();
                }
            });
        }

        public void GetBatteryLevel()
        {
            ReadValue(BatteryService.ServiceUUID, BatteryService.BatteryLevelUUID);
        }

        public void CancelAlert()
        {
            WriteValue(VsnService.ServiceUUID, VsnService.UrgentAlertUUID, VsnService.UrgentAlert.Off, true);
        }

        public void ConfigureStealthMode(bool disableSound, bool disableLed)
        {
            if (disableSound && disableLed)
            {
                WriteValue(VsnService.ServiceUUID, VsnService.StealthModeConfigurationUUID, VsnService.StealthModes.NoSoundOrLED, true);
            }
            else if (disableSound)
            {
                WriteValue(VsnService.ServiceUUID, VsnService.StealthModeConfigurationUUID, VsnService.StealthModes.NoSound, true);
            }
            else if (disableLed)
            {
                WriteValue(VsnService.ServiceUUID, VsnService.StealthModeConfigurationUUID, VsnService.StealthModes.NoLED, true);
            }
            else
            {
                WriteValue(VsnService.ServiceUUID, VsnService.StealthModeConfigurationUUID, VsnService.StealthModes.Normal, true);
            }
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            // STATE_CONNECTED == 2
            // status == GattStatus.Success
            if (newState == ProfileState.Connected && status == GattStatus.Success)
            {
                // Starts the second step of setup; the result arrives in OnServicesDiscovered.
                gatt.DiscoverServices();
            }
            // STATE_DISCONNECTED == 0
            // status 133 is a generic GATT error
            else if (newState == ProfileState.Disconnected || (newState == ProfileState.Connected && (int)status == 133))
            {
                // The wake lock keeps the CPU running until the retry fires, and closing frees
                // this link so that Connect can open a fresh one. Other state and status pairs are
                // ignored.
                AquireWakeLock();
                gatt.Close();
                StartReconnectionTimer();
                OnConnectionFailure();
            }
        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            // A failed discovery, or one without the button's service, drops the link, so the
            // disconnect callback closes it and schedules the retry.
            if (status != GattStatus.Success || !gatt.Services.Any(s => s.Uuid.Equals(VsnService.ServiceUUID)))
            {
                gatt.Disconnect();
                return;
            }

            // Asks for both press and alert notifications. The write expects a response, so
            // OnCharacteristicWrite continues the chain.
            WriteValue(VsnService.ServiceUUID, VsnService.DetectionModeConfigurationUUID, VsnService.DetectionModes.ButtonPressAndButtonAlert, true);
        }

        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            // After setup, acknowledgements of the stealth mode, cancel and verification writes
            // end here.
            if (Configured)
            {
                return;
            }

            // Only the detection mode acknowledgement moves setup on, to subscribing.
            if (characteristic.Uuid.Equals(VsnService.DetectionModeConfigurationUUID))
            {
                SubscribeToNotification(VsnService.ServiceUUID, VsnService.DetectionNotificationUUID);
            }
        }

        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            if (Configured)
            {
                return;
            }

            // Runs only for the notification descriptor written by SubscribeToNotification, the
            // one descriptor written before setup ends. Configured is set after the verification
            // write is queued, so that write's later acknowledgement is ignored.
            WriteValue(VsnService.ServiceUUID, VsnService.VerificationUUID, VsnService.VerificationKey, true);

            Configured = true;
            OnConnected();
            // Setup is complete, so any lock held since a failed attempt is released.
            ReleaseWakeLock();
        }

        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            if (characteristic.Uuid.Equals(VsnService.DetectionNotificationUUID))
            {
                // Only the first byte is read. A press followed by a release raises
                // ShortPressDetected. A long-press value acknowledges the urgent alert without
                // waiting for a response, raises AlertTriggered and clears PressDetected, so a
                // release that follows raises nothing.
                byte value = characteristic.GetValue()[0];

                if (value == VsnService.DetectionNotificationValues.LongButtonPressAndRelease)
                {
                    PressDetected = false;
                    WriteValue(VsnService.ServiceUUID, VsnService.UrgentAlertUUID, VsnService.UrgentAlert.Acknowledge, false);
                    OnAlertTriggered();
                }
                else if (value == VsnService.DetectionNotificationValues.ButtonRelease && PressDetected)
                {
                    PressDetected = false;
                    OnShortPressDetected();
                }
                else if (value == VsnService.DetectionNotificationValues.ButtonPress)
                {
                    PressDetected = true;
                }
            }
        }

        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            // Failed reads raise no event.
            if (status != GattStatus.Success)
            {
                return;
            }

            if (characteristic.Uuid.Equals(BatteryService.BatteryLevelUUID))
            {
                try
                {
                    // The first byte becomes the level, from 0 to 255 here. An unreadable value,
                    // such as an empty array, is reported as -1.
                    byte[] value = characteristic.GetValue();
                    OnBatteryLevelUpdated(Convert.ToInt16(value[0]));
                }
                catch
                {
                    OnBatteryLevelUpdated(-1);
                }
            }
        }

        private void OnConnected()
        {
            Connected?.Invoke(this, EventArgs.Empty);
        }

        private void OnDisconnected()
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        private void OnConnectionFailure()
        {
            ConnectionFailure?.Invoke(this, EventArgs.Empty);
        }

        private void OnAlertTriggered()
        {
            AlertTriggered?.Invoke(this, EventArgs.Empty);
        }

        private void OnBatteryLevelUpdated(int level)
        {
            BatteryLevelUpdated?.Invoke(this, new VAlrtButtonBatteryEventArgs { Level = level });
        }

        private void OnShortPressDetected()
        {
            ShortPressDetected?.Invoke(this, EventArgs.Empty);
        }

        private bool ReadValue(Java.Util.UUID serviceUUID, Java.Util.UUID characteristicUUID)
        {
            // First throws if the service isn't among the discovered services. Returns whether the
            // read was started; the value arrives in OnCharacteristicRead.
            BluetoothGattService service = BluetoothGatt.Services.First(s => s.Uuid.Equals(serviceUUID));
            BluetoothGattCharacteristic characteristic = service.GetCharacteristic(characteristicUUID);
            return BluetoothGatt.ReadCharacteristic(characteristic);
        }

        /// <summary>
        /// Returns false when the characteristic is missing, and otherwise whether the write was
        /// started. Its completion arrives in OnCharacteristicWrite.
        /// </summary>
        private bool WriteValue(Java.Util.UUID serviceUUID, Java.Util.UUID characteristicUUID, byte[] bytes, bool response = true)
        {
            BluetoothGattService service = BluetoothGatt.Services.First(s => s.Uuid.Equals(serviceUUID));
            BluetoothGattCharacteristic characteristic = service.GetCharacteristic(characteristicUUID);

            if (characteristic == null)
            {
                return false;
            }

            if (!response)
            {
                characteristic.WriteType = GattWriteType.NoResponse;
            }

            characteristic.SetValue(bytes);
            return BluetoothGatt.WriteCharacteristic(characteristic);
        }

        private void SubscribeToNotification(Java.Util.UUID serviceUUID, Java.Util.UUID characteristicUUID)
        {
            BluetoothGattService service = BluetoothGatt.Services.First(s => s.Uuid.Equals(serviceUUID));
            BluetoothGattCharacteristic characteristic = service.GetCharacteristic(characteristicUUID);

            // Notifications need both steps. This call enables local delivery to
            // OnCharacteristicChanged, and the write to the standard Client Characteristic
            // Configuration descriptor (0x2902) tells the button to send them. Its completion
            // arrives in OnDescriptorWrite.
            BluetoothGatt.SetCharacteristicNotification(characteristic, true);

            BluetoothGattDescriptor descriptor = characteristic.GetDescriptor(Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"));
            descriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray());
            BluetoothGatt.WriteDescriptor(descriptor);
        }

        private void StartReconnectionTimer()
        {
            // Replacing any pending timer keeps at most one retry scheduled.
            CancelReconnectionTimer();
            ReconnectionTimer = new Timer();
            ReconnectionTimer.Interval = ReconnectionDelayInSeconds * 1000;
            ReconnectionTimer.AutoReset = false;
            // Fires once on a thread-pool thread, and Connect then posts to the main looper. If
            // that attempt fails too, OnConnectionStateChange schedules the next one, so retries
            // repeat every five seconds.
            ReconnectionTimer.Elapsed += (object sender, ElapsedEventArgs e) =>
            {
                Connect();
            };
            ReconnectionTimer.Start();
        }

        private void CancelReconnectionTimer()
        {
            if (ReconnectionTimer != null)
            {
                ReconnectionTimer.Stop();
                ReconnectionTimer.Dispose();
                ReconnectionTimer = null;
            }
        }

        private void AquireWakeLock()
        {
            // A lock is created only when none is held, so repeated failures don't stack
            // acquisitions; ReleaseWakeLock drops the object.
            if (WakeLock == null)
            {
                PowerManager powerManager = (PowerManager)global::Android.App.Application.Context.GetSystemService(Context.PowerService);
                WakeLock = powerManager.NewWakeLock(WakeLockFlags.Partial | WakeLockFlags.AcquireCausesWakeup, "Vbttn");
                WakeLock.Acquire();
            }
        }

        private void ReleaseWakeLock()
        {
            // Does nothing when no lock is held, because both Disconnect and a finished setup may
            // call it.
            if (WakeLock != null)
            {
                WakeLock.Release();
                WakeLock = null;
            }
        }
    }
}
