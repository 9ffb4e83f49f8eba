/*
 * Declares the contract for a connected alert button: its state values, the event arguments for
 * state and battery changes, and the events and commands a platform implementation exposes.
 * DroidModule binds IVAlrtButtonManager to an Android class in singleton scope, so all callers
 * share one manager and see the same CurrentState.
 */
using System;

namespace RaldaTra.Devices
{
    public enum VAlrtButtonManagerState
    {
        Unintialized,
        Disconnected,
        Connecting,
        Connected
    }

    public class VAlrtButtonManagerStateChangedEventArgs : EventArgs
    {
        public VAlrtButtonManagerState State { get; set; }
    }

    public class VAlrtButtonBatteryEventArgs : EventArgs
    {
        public int Level { get; set; }
    }

    public interface IVAlrtButtonManager
    {
        event EventHandler Initialized;
        event EventHandler Connected;
        event EventHandler Disconnected;
        event EventHandler UnexpectedDisconnection;
        event EventHandler AlertTriggered;
        event EventHandler ShortPressDetected;
        event EventHandler<VAlrtButtonManagerStateChangedEventArgs> StateChanged;
        event EventHandler<VAlrtButtonBatteryEventArgs> BatteryLevelUpdated;
        string ButtonIdentifier { get; set; }
        VAlrtButtonManagerState CurrentState { get; set; }
        void Initialize();
        void Connect();
        void Disconnect();
        void CancelAlert();
        /// <summary>
        /// GetBatteryLevel returns nothing; the level arrives later through BatteryLevelUpdated as
        /// VAlrtButtonBatteryEventArgs.Level.
        /// </summary>
        void GetBatteryLevel();
        void ConfigureStealthMode(bool disableSound, bool disableLed);
    }
}
