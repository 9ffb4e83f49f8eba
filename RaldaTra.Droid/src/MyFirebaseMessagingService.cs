/*
 * Receives Firebase data messages, logs their contents and passes them through
 * PushNotificationParser to the remote notification handler.
 */
using System;
using System.Linq;
using Android.App;
using Firebase.Messaging;
using RaldaTra.Core;
using RaldaTra.Core.Helpers;
using Ninject;

namespace RaldaTra.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        private IRemoteNotificationHandler RemoteNotificationHandler { get; set; }

        private PushNotificationParser PushNotificationParser { get; set; }

        private ILogger Logger { get; set; }

        private IJsonHelper JsonHelper { get; set; }

        public MyFirebaseMessagingService()
        {
            // Android builds the service through this constructor, so dependencies come from
            // App.Container.
            RemoteNotificationHandler = App.Container.Get<IRemoteNotificationHandler>();
            PushNotificationParser = App.Container.Get<PushNotificationParser>();
            Logger = App.Container.Get<ILogger>();
            JsonHelper = App.Container.Get<IJsonHelper>();
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                // The data map is serialized as an array of key-value pairs for the log.
                Logger.Info("Received push notification", JsonHelper.Serialize(message.Data.ToArray()));
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to log push notification contents", ex);
            }

            // With separate try blocks, a failure to log does not stop handling, and neither
            // failure escapes this callback.
            try
            {
                var notification = PushNotificationParser.Parse(message.Data);
                RemoteNotificationHandler.Handle(notification);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to handle push notification", ex);
            }
        }
    }
}
