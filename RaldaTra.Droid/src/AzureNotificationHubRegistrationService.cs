/*
 * Registers the device with an Azure Notification Hub for push messages, as a named service that
 * stops itself when done. OnStarted hands the work to a thread-pool task. Register reads the hub
 * path, connection string, device and tenant from Settings. It removes every hub registration for
 * the current Firebase token, then registers the token again with device and tenant tags, wrapping
 * each call in a retry policy from the factory. Success and failure are both logged, and the
 * service stops either way.
 */
using System;
using Android.App;
using Firebase.Iid;
using RaldaTra.Core;
using RaldaTra.Core.Factories;
using WindowsAzure.Messaging;
using Polly.Retry;
using System.Threading.Tasks;

namespace RaldaTra.Droid
{
    public class AzureNotificationHubRegistrationService : RaldaTraService
    {
        private ISettings Settings { get; set; }

        private IRetryPolicyFactory RetryPolicyFactory { get; set; }

        private ILogger Logger { get; set; }

        /// <summary>
        /// The base receives the name "AzureNotificationHubRegistration", the same string other
        /// classes pass to ServiceManager.Service to start this service.
        /// </summary>
        public AzureNotificationHubRegistrationService(ISettings settings, IRetryPolicyFactory retryPolicyFactory, ILogger logger) : base("AzureNotificationHubRegistration")
        {
            Settings = settings;
            RetryPolicyFactory = retryPolicyFactory;
            Logger = logger;
        }

        protected override void OnStarted()
        {
            Task.Run(async () => { await Register(); });
        }

        private Task Register()
        {
            try
            {
                // These early returns still run the finally block, so a missing path or connection
                // string stops the service without logging anything.
                if (string.IsNullOrWhiteSpace(Settings.AzureNotificationHubPath))
                    return Task.CompletedTask;

                if (string.IsNullOrWhiteSpace(Settings.AzureNotificationHubConnectionString))
                    return Task.CompletedTask;

                var token = FirebaseInstanceId.Instance.Token;
                var hub = new NotificationHub(Settings.AzureNotificationHubPath, Settings.AzureNotificationHubConnectionString, Application.Context);
                var tags = new string[]
                {
                    $"DeviceId:{Settings.DeviceId}",
                    $"TenantId:{Settings.TenantId}"
                };

                var policy = RetryPolicyFactory.CreateAndroidPushNotificationRegistrationPolicy();

                // Clearing first means tags from an earlier registration for this token, such as
                // another tenant, do not survive beside the new ones.
                policy.Execute(() =>
                {
                    hub.UnregisterAll(token);
                });

                policy.Execute(() =>
                {
                    return hub.Register(token, tags);
                });

                Logger.Info("Successfully registered for push notifications", "");
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to register for push notifications", ex);
            }
            finally
            {
                Stop();
            }

            return Task.CompletedTask;
        }
    }
}
