/*
 * Core runtime plumbing: initializer and app-state contracts, a named-service base class with its
 * manager, an in-process publish/subscribe bus, a console logger and the settings contract.
 * Services start and stop through RaldaTraService, which announces each change on the bus.
 * ServiceManager indexes by name every RaldaTraService the kernel binds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;

namespace RaldaTra.Core
{
    /// <summary>
    /// Work run once at start, in the order of Position.
    /// </summary>
    public interface IAppInitializer
    {
        /// <summary>
        /// App sorts initializers by Position, lowest first, and DroidModule supplies it through a
        /// constructor argument named position.
        /// </summary>
        int Position { get; set; }
        void Run();
    }

    public interface IAppState
    {
        bool IsActivated { get; }
    }

    /// <summary>
    /// The app is activated once its settings hold the device it was registered as.
    /// </summary>
    public class AppState : IAppState
    {
        private ISettings Settings { get; set; }

        public AppState(ISettings settings)
        {
            Settings = settings;
        }

        /// <summary>
        /// Null, empty and whitespace DeviceIds all count as not activated.
        /// </summary>
        public bool IsActivated => !string.IsNullOrWhiteSpace(Settings.DeviceId);
    }

    public interface IRaldaTraService
    {
        string Name { get; }
        bool IsRunning { get; }
        void Start();
        void Stop();
    }

    /// <summary>
    /// A named service that the service manager starts and stops; a start or stop is published as
    /// ServiceStarted or ServiceStopped.
    /// </summary>
    public abstract class RaldaTraService : IRaldaTraService
    {
        public IApplicationMessaging ApplicationMessaging { get; set; }

        public ILogger Logger { get; set; }

        /// <summary>
        /// Method injection, since subclasses hide these properties under the same names.
        /// </summary>
        [Inject]
        public void InjectRaldaTraService(IApplicationMessaging applicationMessaging, ILogger logger)
        {
            ApplicationMessaging = applicationMessaging;
            Logger = logger;
        }

        protected RaldaTraService(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public bool IsRunning { get; private set; }

        public void Start()
        {
            // A second Start while running does nothing, so ServiceStarted is published once per
            // start. IsRunning is set before OnStarted, so a subclass can call Stop from
            // OnStarted, as SosService does, and the stop goes through normally.
            if (IsRunning) return;
            IsRunning = true;
            Logger?.Info($"Service {Name} started", "");
            ApplicationMessaging?.Publish(this, new ServiceStarted { Name = Name });
            OnStarted();
        }

        public void Stop()
        {
            // OnStopped runs before ServiceStopped is published, so subscribers hear of the stop
            // after the subclass has done its own work.
            if (!IsRunning) return;
            IsRunning = false;
            Logger?.Info($"Service {Name} stopped", "");
            OnStopped();
            ApplicationMessaging?.Publish(this, new ServiceStopped { Name = Name });
        }

        protected virtual void OnStarted() { }
        protected virtual void OnStopped() { }
    }

    public interface IServiceManager
    {
        IRaldaTraService Service(string name);
        bool AnyRunningServices();
    }

    /// <summary>
    /// Holds every service bound as a RaldaTraService, by name.
    /// </summary>
    public class ServiceManager : IServiceManager
    {
        private Dictionary<string, RaldaTraService> Services { get; set; }

        public ServiceManager(IEnumerable<RaldaTraService> services)
        {
            // ToDictionary throws ArgumentException if two bound services share a Name, so every
            // RaldaTraService binding needs a distinct name.
            Services = services.ToDictionary(s => s.Name);
        }

        public IRaldaTraService Service(string name)
        {
            if (!Services.TryGetValue(name, out var service))
                throw new ArgumentException($"No service named {name}", nameof(name));
            return service;
        }

        public bool AnyRunningServices() => Services.Values.Any(s => s.IsRunning);
    }

    #region Messages
    public class Activated { }
    public class ServiceStarted { public string Name { get; set; } }
    public class ServiceStopped { public string Name { get; set; } }
    #endregion

    public interface IApplicationMessaging
    {
        void Subscribe<T>(object subscriber, Action<object, T> callback);
        void Unsubscribe<T>(object subscriber);
        void Publish<T>(object sender, T message);
    }

    /// <summary>
    /// Delivers each published message to the subscribers of its type, in the order they subscribed.
    /// </summary>
    public class ApplicationMessaging : IApplicationMessaging
    {
        private readonly List<(Type Type, object Subscriber, Delegate Callback)> subscriptions = new List<(Type, object, Delegate)>();

        [Inject]
        public ILogger Logger { get; set; }

        public void Subscribe<T>(object subscriber, Action<object, T> callback)
        {
            lock (subscriptions) subscriptions.Add((typeof(T), subscriber, callback));
        }

        public void Unsubscribe<T>(object subscriber)
        {
            // Removes every entry of that message type for the subscriber, compared by reference,
            // so a subscriber that registered twice loses both entries.
            lock (subscriptions) subscriptions.RemoveAll(s => s.Type == typeof(T) && s.Subscriber == subscriber);
        }

        public void Publish<T>(object sender, T message)
        {
            Logger?.Info($"Published {typeof(T).Name}", Newtonsoft.Json.JsonConvert.SerializeObject(message));
            List<Delegate> callbacks;
            // Callbacks are copied under the lock and invoked outside it, so a callback can
            // subscribe or unsubscribe without changing the list mid-loop; such changes apply from
            // the next Publish. Matching uses the exact typeof(T) of the call, so a message
            // published as a derived type does not reach base-type subscribers.
            lock (subscriptions) callbacks = subscriptions.Where(s => s.Type == typeof(T)).Select(s => s.Callback).ToList();
            foreach (Action<object, T> callback in callbacks)
                callback(sender, message);
        }
    }

    public interface ILogger
    {
        void Info(string message, string details);
        void Error(string message, Exception ex);
    }

    /// <summary>
    /// Writes log lines to the console, which the device's log collects.
    /// </summary>
    public class Logger : ILogger
    {
        public void Info(string message, string details) =>
            Console.WriteLine(string.IsNullOrEmpty(details) ? $"[INFO] {message}" : $"[INFO] {message}: {details}");

        public void Error(string message, Exception ex) => Console.WriteLine($"[ERROR] {message}: {ex?.Message}");
    }

    public interface ISettings
    {
        string DeviceId { get; set; }
        string TenantId { get; set; }
        string AzureNotificationHubPath { get; set; }
        string AzureNotificationHubConnectionString { get; set; }
        bool MonitorMeTriggerSOSViaHardwareButton { get; set; }
    }
}
