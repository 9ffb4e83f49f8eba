/*
 * Wires the MonitorMe lifecycle messages to the power-button listener and the SOS service. Run
 * subscribes three handlers: a MonitorMe start launches the listener service only when
 * hardware-button SOS is enabled in settings, a stop always stops it, and the listener's
 * repeated-click message starts the "Sos" service.
 */
using System;
using RaldaTra.Core;
using RaldaTra.Droid;
using RaldaTra.MonitorMe;

namespace RaldaTra.Droid
{
    public class MonitorMePowerButtonListenerInitializer : IAppInitializer
    {
        private ISettings Settings { get; set; }
        private IServiceManager ServiceManager { get; set; }
        private IApplicationMessaging ApplicationMessaging { get; set; }
        public int Position { get; set; }

        public MonitorMePowerButtonListenerInitializer(int position, ISettings settings, IServiceManager serviceManager, IApplicationMessaging applicationMessaging)
        {
            Position = position;
            Settings = settings;
            ServiceManager = serviceManager;
            ApplicationMessaging = applicationMessaging;
        }

        public void Run()
        {
            ApplicationMessaging.Subscribe<MonitorMeStarted>(this, (sender, message) =>
            {
                // The setting is read when the message arrives, so a change takes effect at the
                // next MonitorMe start.
                if (Settings.MonitorMeTriggerSOSViaHardwareButton)
                {
                    // This name must match the one MonitorMePowerButtonListenerService passes to
                    // its base constructor.
                    ServiceManager.Service("MonitorMePowerButtonListener").Start();
                }
            });

            ApplicationMessaging.Subscribe<MonitorMeStopped>(this, (sender, message) =>
            {
                ServiceManager.Service("MonitorMePowerButtonListener").Stop();
            });

            ApplicationMessaging.Subscribe<PowerButtonRepeatedlyClicked>(this, (sender, message) =>
            {
                ServiceManager.Service("Sos").Start();
            });
        }
    }
}
