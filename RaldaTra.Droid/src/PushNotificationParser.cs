/*
 * Builds a RemoteNotification from a push message's string data map, filling each part only when
 * its key is present.
 */
using System;
using System.Collections.Generic;
using RaldaTra.Core;
using RaldaTra.Core.Factories;
using RaldaTra.Core.Helpers;

namespace RaldaTra.Droid
{
    public class PushNotificationParser
    {
        private IModelFactory ModelFactory { get; set; }

        private IJsonHelper JsonHelper { get; set; }

        private readonly string CommandKey = "cmd";

        private readonly string SettingsKey = "settings";

        private readonly string TravelAlertKey = "travel-alert";

        private readonly string SenderKey = "sender";

        private readonly string SenderNameKey = "sender-name";

        private readonly string MessageKey = "msg";

        private readonly string MessageIdKey = "msg-id";

        public PushNotificationParser(IModelFactory modelFactory, IJsonHelper jsonHelper)
        {
            ModelFactory = modelFactory;
            JsonHelper = jsonHelper;
        }

        public RemoteNotification Parse(IDictionary<string, string> data)
        {
            var notification = new RemoteNotification();

            if (data.ContainsKey(MessageIdKey))
                notification.MessageId = data[MessageIdKey];

            if (data.ContainsKey(CommandKey))
                notification.Command = data[CommandKey];

            // travel-alert and settings carry JSON text that is deserialized into their types.
            if (data.ContainsKey(TravelAlertKey))
                notification.TravelAlert = JsonHelper.Deserialize<TravelAlert>(data[TravelAlertKey]);

            // Sender and message together make an incoming conversation message, a message without
            // a sender becomes an Alert, and a sender alone yields neither. For example,
            // {"sender":"A","msg":"hi"} gives Address A, AddressName A and Content hi, while
            // {"msg":"hi"} gives Alert "hi".
            if (data.ContainsKey(SenderKey) && data.ContainsKey(MessageKey))
            {
                // Read after msg-id is handled, so the factory receives whatever that key set.
                var messageId = notification.MessageId;
                var sender = data[SenderKey];
                var content = data[MessageKey];
                var senderName = data.ContainsKey(SenderNameKey) ? data[SenderNameKey] : "";

                var conversationMessage = ModelFactory.CreateConversationMessage(messageId);
                conversationMessage.Address = sender;
                // A missing or blank sender-name falls back to the sender address.
                conversationMessage.AddressName = !string.IsNullOrWhiteSpace(senderName) ? senderName : sender;
                conversationMessage.Content = content;
                conversationMessage.Incoming = true;
                // This is the time of parsing, not a send time from the payload.
                conversationMessage.TimeSentUtc = DateTime.UtcNow;

                notification.ConversationMessage = conversationMessage;
            }

            if (!data.ContainsKey(SenderKey) && data.ContainsKey(MessageKey))
                notification.Alert = data[MessageKey];

            if (data.ContainsKey(SettingsKey))
                notification.Settings = JsonHelper.Deserialize<RemoteSettings>(data[SettingsKey]);

            return notification;
        }
    }
}
