/*
 * Holds the data types and interfaces shared by the core and the platform code. They cover parsed
 * push messages and the messages published from them, tapped local notifications, stored user
 * settings, contracts for audio, Bluetooth LE, movement, photos and beacons, and the brand
 * colours. The types carry data only; behaviour lives in the handlers and in the platform classes
 * bound in DroidModule.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace RaldaTra.Core
{
    #region Remote notifications
    /// <summary>
    /// A push message as parsed: each part is set only when the message carried it.
    /// </summary>
    public class RemoteNotification
    {
        /// <summary>
        /// MessageId is hashed into the local notification id and passed back as the extra of alert
        /// and travel-alert notifications. It may be null.
        /// </summary>
        public string MessageId { get; set; }
        public string Command { get; set; }
        public string Alert { get; set; }
        public TravelAlert TravelAlert { get; set; }
        public ConversationMessage ConversationMessage { get; set; }
        public RemoteSettings Settings { get; set; }
    }

    public class TravelAlert
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Settings that the server pushes; a null value leaves the setting as it is.
    /// </summary>
    public class RemoteSettings
    {
        /// <summary>
        /// Nullable so that RemoteNotificationHandler can tell a missing value from false; only an
        /// explicit true or false is copied into ISettings.
        /// </summary>
        public bool? MonitorMeTriggerSOSViaHardwareButton { get; set; }
    }

    public class ConversationMessage
    {
        public string Id { get; set; }
        public string Address { get; set; }
        public string AddressName { get; set; }
        public string Content { get; set; }
        public bool Incoming { get; set; }
        public DateTime TimeSentUtc { get; set; }
    }

    public interface IRemoteNotificationHandler
    {
        void Handle(RemoteNotification notification);
    }

    /// <summary>A remote command, published for the part of the app that carries it out.</summary>
    public class RemoteCommandReceived { public string Command { get; set; } }
    /// <summary>
    /// RemoteNotificationHandler publishes it carrying the pushed message itself, so subscribers
    /// get the same object that the local notification was built from.
    /// </summary>
    public class ConversationMessageReceived { public ConversationMessage Message { get; set; } }
    #endregion

    #region Local notifications
    public class LocalNotificationResponse
    {
        /// <summary>
        /// LocalNotificationResponseHandler forwards a response only if NotificationType is not
        /// null or whitespace.
        /// </summary>
        public string NotificationType { get; set; }
        public string Extra { get; set; }
    }

    public interface ILocalNotificationResponseHandler
    {
        void Handle(LocalNotificationResponse response);
    }
    #endregion

    #region User settings
    public class V2UserSettings
    {
        public string ApiKey { get; set; }
        public string BaseUrl { get; set; }
        public string DeviceId { get; set; }
        public string TenantId { get; set; }
    }

    public interface IV2UserSettingsService
    {
        V2UserSettings Load();
        void Delete();
    }
    #endregion

    #region Devices
    public interface IAudioPlayer : IDisposable
    {
        event EventHandler PlaybackEnded;
        bool IsPlaying { get; }
        bool Loop { get; set; }
        double Volume { get; set; }
        void Load(Stream audioStream);
        void Play();
        void Pause();
        void Stop();
    }

    public class PairedBleDevice
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
    }

    public interface IBleScanner
    {
        /// <summary>
        /// The callback is optional and defaults to null; it receives the found devices as an
        /// array.
        /// </summary>
        void Scan(Action<PairedBleDevice[]> callback = null);
    }

    public class BleAvailabilityMonitorEventArgs : EventArgs
    {
        public bool IsAvailable { get; set; }
    }

    public interface IBleAvailabilityMonitor
    {
        event EventHandler<BleAvailabilityMonitorEventArgs> AvailabilityChanged;
        void Start();
        void Stop();
    }

    public enum MovementDetectorSensitivity
    {
        Low,
        Medium,
        High
    }

    public interface IMovementDetector
    {
        event EventHandler MovementDetected;
        MovementDetectorSensitivity Sensitivity { get; set; }
        void Start();
        void Stop();
    }

    public interface IPhotoPicker
    {
        Task<bool> IsCameraAvailableAsync();
        Task<byte[]> TakePhotoAsync();
    }

    public class Beacon
    {
        public string Uuid { get; set; }
    }

    public interface IBeaconDetector
    {
        void Start(Beacon[] beacons);
        void Stop();
    }
    #endregion

    /// <summary>
    /// The brand's colours.
    /// </summary>
    public static class Branding
    {
        /// <summary>
        /// The default header colour is parsed from a hex string, and both colours can be replaced
        /// at run time through their setters.
        /// </summary>
        public static Xamarin.Forms.Color PageHeaderColor { get; set; } = Xamarin.Forms.Color.FromHex("#1B3A5C");
        public static Xamarin.Forms.Color PageHeaderTextColor { get; set; } = Xamarin.Forms.Color.White;
    }
}
