/*
 * Passes a notification Intent through the parser and then hands the result to the response
 * handler. Any exception from either step is caught and dropped, so the caller never sees a
 * failure.
 */
using Android.App;
using Android.Content;
using RaldaTra.Core;
using System;

namespace RaldaTra.Droid
{
    public class LocalNotificationResponseReceiver
    {
        #region Private Properties

        private ILocalNotificationResponseHandler LocalNotificationResponseHandler { get; set; }
        private LocalNotificationResponseParser LocalNotificationResponseParser { get; set; }

        #endregion //Private Properties

        #region Public Methods

        public LocalNotificationResponseReceiver(ILocalNotificationResponseHandler localNotificationResponseHandler, LocalNotificationResponseParser localNotificationResponseParser)
        {
            LocalNotificationResponseHandler = localNotificationResponseHandler;
            LocalNotificationResponseParser = localNotificationResponseParser;            
        }

        /// <summary>
        /// A parse failure means the handler is never called for that intent.
        /// </summary>
        public void Receive(Intent intent)
        {
            try
            {
                var localNotificationResponse = LocalNotificationResponseParser.Parse(intent);
                LocalNotificationResponseHandler.Handle(localNotificationResponse);
            }
            catch(Exception)
            {
            }
        }

        #endregion //Public Methods

    }
}
