/*
 * Reports whether Bluetooth is available by listening to system Bluetooth state broadcasts. Start
 * attaches the monitor to a nested BroadcastReceiver, registers that receiver on the application
 * context for ACTION_STATE_CHANGED, and immediately raises AvailabilityChanged with the adapter's
 * current state. After that, On maps to true, Off and TurningOff map to false, and other states
 * raise nothing. Stop undoes both steps, so it is meant to be paired with an earlier Start.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using System;
using RaldaTra.Core;

namespace RaldaTra.Droid
{
    public class BleAvailabilityMonitor : IBleAvailabilityMonitor
    {
        #region Public methods

        public BleAvailabilityMonitor()
        {
            // A single receiver is created once and registered or unregistered by each Start and
            // Stop.
            BroadcastReceiver = new BluetoothStateChangedBroadcastReceiver();
        }

        public void Start()
        {
            BroadcastReceiver.BroadcastReceived += HandleBroadcastReceived;

            var intentFilter = new IntentFilter(BluetoothAdapter.ActionStateChanged);
            global::Android.App.Application.Context.RegisterReceiver(BroadcastReceiver, intentFilter);

            // Subscribers get an initial value right away instead of waiting for the next state
            // change.
            OnAvailabilityChanged(IsBluetoothAvailable());
        }

        public void Stop()
        {
            BroadcastReceiver.BroadcastReceived -= HandleBroadcastReceived;
            global::Android.App.Application.Context.UnregisterReceiver(BroadcastReceiver);
        }

        #endregion //Public methods

        #region Event notifiers

        public event EventHandler<BleAvailabilityMonitorEventArgs> AvailabilityChanged;

        #endregion //Event notifiers

        #region Event handlers

        /// <summary>
        /// TurningOn, and the -1 used when the extra is missing, fall through without raising an
        /// event.
        /// </summary>
        private void HandleBroadcastReceived(object sender, BluetoothStateChangedEventArgs e)
        {
            switch (e.State)
            {
                case State.On:
                    OnAvailabilityChanged(true);
                    break;

                case State.Off:
                case State.TurningOff:
                    OnAvailabilityChanged(false);
                    break;
            }
        }

        #endregion //Event handlers

        #region Private methods

        private bool IsBluetoothAvailable()
        {
            bool isBluetoothAvailable;

            try
            {
                // Any exception, including a null manager from GetSystemService, is caught and
                // turns into false.
                var bluetoothManager = (BluetoothManager)global::Android.App.Application.Context.GetSystemService(Context.BluetoothService);
                var bluetoothAdapter = bluetoothManager.Adapter;

                // True only when an adapter exists and is enabled.
                isBluetoothAvailable = (bluetoothAdapter != null && bluetoothAdapter.IsEnabled);
            }
            catch
            {
                isBluetoothAvailable = false;
            }

            return isBluetoothAvailable;
        }

        #endregion //Private methods

        #region Event notification methods

        private void OnAvailabilityChanged(bool isAvailable)
        {
            // An event is raised on every call, even when the value is the same as last time.
            AvailabilityChanged?.Invoke(this, new BleAvailabilityMonitorEventArgs { IsAvailable = isAvailable });
        }

        #endregion //Event notification methods

        #region Event arg types

        private class BluetoothStateChangedEventArgs : EventArgs
        {
            #region Public Properties

            public State State { get; set; }

            #endregion //Public Properties
        }

        #endregion //Event arg types

        #region Event receivers

        private class BluetoothStateChangedBroadcastReceiver : BroadcastReceiver
        {
            #region Event notifiers

            public event EventHandler<BluetoothStateChangedEventArgs> BroadcastReceived;

            #endregion //Event notifiers

            #region Event handlers

            public override void OnReceive(Context context, Intent intent)
            {
                if (intent.Action == BluetoothAdapter.ActionStateChanged)
                {
                    // If the state extra is absent, GetIntExtra returns -1, which matches none of
                    // the cases the monitor handles.
                    var state = (State)intent.GetIntExtra(BluetoothAdapter.ExtraState, -1);
                    BroadcastReceived?.Invoke(this, new BluetoothStateChangedEventArgs { State = state });
                }
            }

            #endregion //Event handlers
        }

        #endregion //Event receivers

        #region Private Properties

        private BluetoothStateChangedBroadcastReceiver BroadcastReceiver { get; set; }

        #endregion //Private Properties
    }
}
