/*
 * Detects a rapid run of power-button presses by counting screen on and off broadcasts. The
 * constructor registers one receiver for both screen actions and prepares a partial wake lock.
 * OnStarted takes the lock and attaches the handler and OnStopped undoes both, so broadcasts
 * between a stop and the next start are ignored. Each broadcast is timestamped on the main looper,
 * and three within two seconds vibrate the device, publish PowerButtonRepeatedlyClicked and clear
 * the history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldaTra.Core;
using RaldaTra.Core.Helpers;
using RaldaTra.Droid;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace RaldaTra.Droid
{
    public class MonitorMePowerButtonListenerService : RaldaTraService
    {
        private IPlatformHelper PlatformHelper { get; set; }
        private IApplicationMessaging ApplicationMessaging { get; set; }
        private ScreenOnOffBroadcastReceiver ScreenOnOffBroadcastReceiver { get; set; }
        private PowerManager.WakeLock WakeLock { get; set; }
        private int ClicksRequired { get; set; }
        private int TriggerWindowInSeconds { get; set; }
        private List<DateTime> ClickTimes { get; set; }

        public MonitorMePowerButtonListenerService(IPlatformHelper platformHelper, IApplicationMessaging applicationMessaging) : base("MonitorMePowerButtonListener")
        {
            PlatformHelper = platformHelper;
            ApplicationMessaging = applicationMessaging;
            ScreenOnOffBroadcastReceiver = new ScreenOnOffBroadcastReceiver();
            Application.Context.RegisterReceiver(ScreenOnOffBroadcastReceiver, new IntentFilter(Intent.ActionScreenOn));
            Application.Context.RegisterReceiver(ScreenOnOffBroadcastReceiver, new IntentFilter(Intent.ActionScreenOff));
            PowerManager powerManager = (PowerManager)Application.Context.GetSystemService(Context.PowerService);
            WakeLock = powerManager.NewWakeLock(WakeLockFlags.Partial, "MonitorMePowerButtonListener");
            ClicksRequired = 3;
            TriggerWindowInSeconds = 2;
            ClickTimes = new List<DateTime>();
        }

        protected override void OnStarted()
        {
            base.OnStarted();
            // A partial wake lock keeps the CPU running after the screen turns off, so later
            // presses are still handled.
            WakeLock.Acquire();
            ScreenOnOffBroadcastReceiver.BroadcastReceived += HandleScreenOnOffBroadcastReceived;
        }

        protected override void OnStopped()
        {
            base.OnStopped();
            WakeLock.Release();
            ScreenOnOffBroadcastReceiver.BroadcastReceived -= HandleScreenOnOffBroadcastReceived;
        }

        private void HandleScreenOnOffBroadcastReceived(object sender, EventArgs e)
        {
            new Handler(Looper.MainLooper).Post(() =>
            {
                ClickTimes.Add(DateTime.UtcNow);

                // Compares the oldest of the last three timestamps with the newest. Presses at
                // 0.0, 0.8 and 1.5 s span 1.5 s and trigger. Presses at 0, 1.5 and 2.6 s span 2.6
                // s and don't, but a fourth press at 3.0 s spans 1.5 s from the press at 1.5 s and
                // triggers.
                if (ClickTimes.Count >= ClicksRequired)
                {
                    DateTime firstClickTime = ClickTimes[ClickTimes.Count - ClicksRequired];
                    DateTime lastClickTime = ClickTimes.Last();

                    if ((lastClickTime - firstClickTime).TotalSeconds <= TriggerWindowInSeconds)
                    {
                        PlatformHelper.Vibrate(1000);
                        ApplicationMessaging.Publish(this, new PowerButtonRepeatedlyClicked());
                        ClickTimes.Clear();
                    }
                }
            });
        }
    }

    public class PowerButtonRepeatedlyClicked
    {
    }
}
