/*
 * Two handlers turn notifications into app actions. RemoteNotificationHandler checks each optional
 * part of a parsed push message on its own, so one message can update a setting, publish a
 * command, show several local notifications and publish a conversation message.
 * LocalNotificationResponseHandler forwards a tapped notification as a published
 * LocalNotificationResponse, but only when the response names a type.
 */
using RaldaTra.Core.Helpers;

namespace RaldaTra.Core
{
    /// <summary>
    /// Acts on each part of a push message: settings are applied, a command and a conversation
    /// message are published, an alert, a travel alert and a conversation message are shown.
    /// </summary>
    public class RemoteNotificationHandler : IRemoteNotificationHandler
    {
        private ISettings Settings { get; set; }
        private IApplicationMessaging ApplicationMessaging { get; set; }
        private ILocalNotificationHelper LocalNotificationHelper { get; set; }

        public RemoteNotificationHandler(ISettings settings, IApplicationMessaging applicationMessaging, ILocalNotificationHelper localNotificationHelper)
        {
            Settings = settings;
            ApplicationMessaging = applicationMessaging;
            LocalNotificationHelper = localNotificationHelper;
        }

        public void Handle(RemoteNotification notification)
        {
            // The local notification id is the hash of the message id with the sign bit cleared,
            // so it is never negative. A null MessageId hashes the empty string, so all such
            // messages share one id.
            var id = (notification.MessageId ?? "").GetHashCode() & 0x7fffffff;

            // Only a non-null pushed value overwrites the local setting. A missing Settings block
            // or a null flag leaves it unchanged.
            if (notification.Settings?.MonitorMeTriggerSOSViaHardwareButton is bool trigger)
                Settings.MonitorMeTriggerSOSViaHardwareButton = trigger;

            if (!string.IsNullOrWhiteSpace(notification.Command))
                ApplicationMessaging.Publish(this, new RemoteCommandReceived { Command = notification.Command });

            if (!string.IsNullOrWhiteSpace(notification.Alert))
                LocalNotificationHelper.PresentNotification("Alert", notification.Alert, id, "alert", notification.MessageId);

            if (notification.TravelAlert != null)
                LocalNotificationHelper.PresentNotification(notification.TravelAlert.Title, notification.TravelAlert.Message, id, "travel-alert", notification.MessageId);

            if (notification.ConversationMessage != null)
            {
                ApplicationMessaging.Publish(this, new ConversationMessageReceived { Message = notification.ConversationMessage });
                // The conversation message is published before its notification is shown. Its own
                // Id, not the push's MessageId, travels as the extra.
                LocalNotificationHelper.PresentNotification(notification.ConversationMessage.AddressName, notification.ConversationMessage.Content, id, "message", notification.ConversationMessage.Id);
            }
        }
    }

    /// <summary>
    /// A tapped local notification is published, so the page for its type can open.
    /// </summary>
    public class LocalNotificationResponseHandler : ILocalNotificationResponseHandler
    {
        private IApplicationMessaging ApplicationMessaging { get; set; }

        public LocalNotificationResponseHandler(IApplicationMessaging applicationMessaging)
        {
            ApplicationMessaging = applicationMessaging;
        }

        public void Handle(LocalNotificationResponse response)
        {
            // A null response or a blank type is dropped without publishing, so subscribers always
            // receive a non-blank NotificationType.
            if (string.IsNullOrWhiteSpace(response?.NotificationType)) return;
            ApplicationMessaging.Publish(this, response);
        }
    }
}
