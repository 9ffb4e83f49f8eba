using RaldaTra.Core;
using RaldaTra.Core.Helpers;

namespace RaldaTra.MonitorMe
{
    public class MonitorMeStarted { }
    public class MonitorMeStopped { }

    /// <summary>
    /// Raises an SOS: the user is told that it was sent, and the service stops again so that the
    /// next trigger raises another.
    /// </summary>
    public class SosService : RaldaTraService
    {
        private ILocalNotificationHelper LocalNotificationHelper { get; set; }

        public SosService(ILocalNotificationHelper localNotificationHelper) : base("Sos")
        {
            LocalNotificationHelper = localNotificationHelper;
        }

        protected override void OnStarted()
        {
            LocalNotificationHelper.PresentNotification("SOS", "SOS alarm raised", 911, "sos");
            Stop();
        }
    }
}
