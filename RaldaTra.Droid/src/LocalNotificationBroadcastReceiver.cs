/*
 * Receives the alarm broadcast set by LocalNotificationHelper.ScheduleNotification and shows the
 * notification carried in its extras.
 */
using Android.App;
using Android.Content;
using RaldaTra.Core.Helpers;

namespace RaldaTra.Droid
{
    [BroadcastReceiver]
    public class LocalNotificationBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            ILocalNotificationHelper localNotificationHelper = new LocalNotificationHelper();
            // The id here is always 0, so a scheduled notification replaces any earlier one still
            // shown under that id.
            localNotificationHelper.PresentNotification(intent.GetStringExtra("title"), intent.GetStringExtra("content"), 0, intent.GetStringExtra("type"), intent.GetStringExtra("extra"));
        }
    }
}
