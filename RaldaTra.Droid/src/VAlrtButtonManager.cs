/*
 * Exposes one alert button to the app as a state machine with forwarded events. Initialize moves
 * from Unintialized to Disconnected. Connect builds a new VAlrtButton for ButtonIdentifier, hooks
 * its events and starts it, entering Connecting. The button's Connected moves to Connected, each
 * ConnectionFailure returns to Connecting while the button retries itself, and its Disconnected
 * drops the button and moves to Disconnected. Alerts, short presses and battery levels pass
 * straight through, and each ChangeState raises StateChanged.
 */
using System;
using RaldaTra.Core;
using RaldaTra.Devices;
using RaldaTra.Droid;
using System.Threading.Tasks;

namespace RaldaTra.Droid
{
    public class VAlrtButtonManager : IVAlrtButtonManager
    {
        public event EventHandler Initialized;
        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event EventHandler UnexpectedDisconnection;
        public event EventHandler AlertTriggered;
        public event EventHandler ShortPressDetected;
        public event EventHandler<VAlrtButtonManagerStateChangedEventArgs> StateChanged;
        public event EventHandler<VAlrtButtonBatteryEventArgs> BatteryLevelUpdated;

        private VAlrtButton VAlrtButton { get; set; }
        /// <summary>
        /// Must be set before Connect, because it is the address the button connects to.
        /// </summary>
        public string ButtonIdentifier { get; set; }
        /// <summary>
        /// Changed through ChangeState so that StateChanged fires; assigning it directly raises
        /// nothing.
        /// </summary>
        public VAlrtButtonManagerState CurrentState { get; set; }

        public VAlrtButtonManager()
        {
            // No handler can be attached yet, so this only sets the initial state.
            ChangeState(VAlrtButtonManagerState.Unintialized);
        }

        public void Initialize()
        {
            ChangeState(VAlrtButtonManagerState.Disconnected);
            OnInitialized();
        }

        public void Connect()
        {
            ChangeState(VAlrtButtonManagerState.Connecting);

            VAlrtButton = new VAlrtButton(ButtonIdentifier);

            VAlrtButton.Connected += (sender, e) =>
            {
                ChangeState(VAlrtButtonManagerState.Connected);
                OnConnected();
            };

            VAlrtButton.Disconnected += (sender, e) =>
            {
                ChangeState(VAlrtButtonManagerState.Disconnected);
                // Dropping the button turns CancelAlert, GetBatteryLevel and ConfigureStealthMode
                // into no-ops until the next Connect.
                VAlrtButton = null;
                OnDisconnected();
            };

            VAlrtButton.ConnectionFailure += (sender, e) =>
            {
                // The button schedules its own retry, so the state goes back to Connecting and
                // UnexpectedDisconnection fires for each failed attempt.
                ChangeState(VAlrtButtonManagerState.Connecting);
                OnUnexpectedDisconnection();
            };

            VAlrtButton.AlertTriggered += (sender, e) =>
            {
                OnAlertTriggered();
            };

            VAlrtButton.BatteryLevelUpdated += (sender, e) =>
            {
                OnBatteryLevelUpdated(e.Level);
            };

            VAlrtButton.ShortPressDetected += (sender, e) =>
            {
                OnShortPressDetected();
            };

            VAlrtButton.Connect();
        }

        public void Disconnect()
        {
            if (VAlrtButton != null)
            {
                VAlrtButton.Disconnect();
            }
        }

        public void CancelAlert()
        {
            if (VAlrtButton != null)
            {
                VAlrtButton.CancelAlert();
            }
        }

        public void GetBatteryLevel()
        {
            if (VAlrtButton != null)
            {
                // Runs in the background and returns at once. The button is looked up again after
                // the 500 ms wait, because a disconnect in the meantime sets it to null.
                Task.Run(async () =>
                {
                    await Task.Delay(500);
                    VAlrtButton?.GetBatteryLevel();
                });
            }
        }

        public void ConfigureStealthMode(bool disableSound, bool disableLed)
        {
            if (VAlrtButton != null)
            {
                VAlrtButton.ConfigureStealthMode(disableSound, disableLed);
            }
        }

        private void OnInitialized()
        {
            Initialized?.Invoke(this, EventArgs.Empty);
        }

        private void OnConnected()
        {
            Connected?.Invoke(this, EventArgs.Empty);
        }

        private void OnDisconnected()
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        private void OnUnexpectedDisconnection()
        {
            UnexpectedDisconnection?.Invoke(this, EventArgs.Empty);
        }

        private void OnAlertTriggered()
        {
            AlertTriggered?.Invoke(this, EventArgs.Empty);
        }

        private void OnStateChanged(VAlrtButtonManagerState state)
        {
            StateChanged?.Invoke(this, new VAlrtButtonManagerStateChangedEventArgs { State = state });
        }

        private void OnBatteryLevelUpdated(int level)
        {
            BatteryLevelUpdated?.Invoke(this, new VAlrtButtonBatteryEventArgs { Level = level });
        }

        private void OnShortPressDetected()
        {
            ShortPressDetected?.Invoke(this, EventArgs.Empty);
        }

        private void ChangeState(VAlrtButtonManagerState state)
        {
            // The state is stored before the event so that handlers reading CurrentState see the
            // new value.
            CurrentState = state;
            OnStateChanged(state);
        }
    }
}
