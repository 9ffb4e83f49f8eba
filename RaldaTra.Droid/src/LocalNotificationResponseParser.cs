/*
 * Turns a notification Intent into a LocalNotificationResponse by reading its "type" and "extra"
 * string extras; an extra that is absent becomes null.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using RaldaTra.Core;

namespace RaldaTra.Droid
{
    public class LocalNotificationResponseParser
    {
        #region Public Methods

        public LocalNotificationResponse Parse(Intent intent)
        {
            return new LocalNotificationResponse
            {
                NotificationType = intent.GetStringExtra("type"),
                Extra = intent.GetStringExtra("extra"),
            };
        }

        #endregion //Public Methods
    }
}
