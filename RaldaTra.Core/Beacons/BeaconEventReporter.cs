/*
 * Turns the beacon detector's region and nearest-beacon callbacks into message objects and
 * publishes them through IApplicationMessaging. Subscribers to BeaconRegionEntered,
 * BeaconRegionLeft or NearestBeaconChanged get them with this reporter as the sender. CoreModule
 * binds it as a singleton, so every detector reports through one instance.
 */
using RaldaTra.Core;

namespace RaldaTra.Beacons
{
    public interface IBeaconEventReporter
    {
        void ReportRegionEntered(string uuid);
        void ReportRegionLeft(string uuid);
        /// <summary>
        /// Major and minor are passed through unchanged next to the UUID, and each call publishes a
        /// new NearestBeaconChanged object.
        /// </summary>
        void ReportNearestBeaconChanged(string uuid, ushort major, ushort minor);
    }

    #region Messages
    public class BeaconRegionEntered { public string Uuid { get; set; } }
    public class BeaconRegionLeft { public string Uuid { get; set; } }
    public class NearestBeaconChanged
    {
        public string Uuid { get; set; }
        public ushort Major { get; set; }
        public ushort Minor { get; set; }
    }
    #endregion

    /// <summary>
    /// Publishes the beacon detector's events to the rest of the app.
    /// </summary>
    public class BeaconEventReporter : IBeaconEventReporter
    {
        private IApplicationMessaging ApplicationMessaging { get; set; }

        public BeaconEventReporter(IApplicationMessaging applicationMessaging)
        {
            ApplicationMessaging = applicationMessaging;
        }

        /// <summary>
        /// ApplicationMessaging.Publish invokes the subscribers in a loop, so they run
        /// synchronously inside this call on the caller's thread.
        /// </summary>
        public void ReportRegionEntered(string uuid) => ApplicationMessaging.Publish(this, new BeaconRegionEntered { Uuid = uuid });

        public void ReportRegionLeft(string uuid) => ApplicationMessaging.Publish(this, new BeaconRegionLeft { Uuid = uuid });

        public void ReportNearestBeaconChanged(string uuid, ushort major, ushort minor) =>
            ApplicationMessaging.Publish(this, new NearestBeaconChanged { Uuid = uuid, Major = major, Minor = minor });
    }
}
