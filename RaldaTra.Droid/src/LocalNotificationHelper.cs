/*
 * Shows and schedules local notifications. PresentNotification builds a notification whose tap
 * opens MainActivity with type and extra attached, choosing builder options by API level.
 * ScheduleNotification packs the same fields into a broadcast to
 * LocalNotificationBroadcastReceiver, set as an exact wake-up alarm. When the alarm fires, the
 * receiver calls PresentNotification. CancelScheduledNotification removes that alarm by id.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using RaldaTra.Core.Helpers;

namespace RaldaTra.Droid
{
    public class LocalNotificationHelper : ILocalNotificationHelper
    {
        public void PresentNotification(string title, string content, int id, string type = "", string extra = "")
        {
            NotificationManager notificationManager
                = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.App.Application.NotificationService);

            var intent = new Intent(Android.App.Application.Context, typeof(MainActivity));
            intent.PutExtra("type", type);
            intent.PutExtra("extra", extra);
            var channelId = $"{Android.App.Application.Context.PackageName}.default";

            Notification.Builder notiBuilder
                = Build.VERSION.SdkInt < BuildVersionCodes.O ?
                new Notification.Builder(Android.App.Application.Context) : new Notification.Builder(Android.App.Application.Context, channelId);

            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                // Before Android 8.0 sound, lights and vibration come from the builder; later the
                // channel decides. Lights are red, 500 ms on and 500 ms off. The pattern
                // alternates wait and buzz in milliseconds: wait 1 s, buzz 1 s, wait 1 s, buzz 1
                // s, wait 1 s.
                notiBuilder = notiBuilder
                    .SetPriority((int)NotificationPriority.Max)
                    .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                    .SetLights((int)Color.Red, 500, 500)
                    .SetVibrate(new long[] { 1000, 1000, 1000, 1000, 1000 });
            }           

            notiBuilder = notiBuilder
                .SetContentTitle(title)
                .SetContentText(content)
                .SetAutoCancel(true)
                .SetContentIntent(PendingIntent.GetActivity(Android.App.Application.Context, id, intent, PendingIntentFlags.UpdateCurrent));

            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                notiBuilder = notiBuilder.SetTicker(title);
            }

            // From Lollipop on, small icons are drawn as a white silhouette, hence the separate
            // icon.
            notiBuilder
                = Build.VERSION.SdkInt < BuildVersionCodes.Lollipop ?
                notiBuilder.SetSmallIcon(Resource.Mipmap.ic_stat_logo) : notiBuilder.SetSmallIcon(Resource.Mipmap.icon_silhouette);

            // Notifying with an id already showing replaces that notification.
            notificationManager.Notify(id, notiBuilder.Build());
            notificationManager.Dispose();
        }

        public void ScheduleNotification(string title, string content, DateTime time, int id, string type = "", string extra = "")
        {
            Intent intent = new Intent(Android.App.Application.Context, typeof(LocalNotificationBroadcastReceiver));
            intent.PutExtra("title", title);
            intent.PutExtra("content", content);
            intent.PutExtra("type", type);
            intent.PutExtra("extra", extra);
            // CancelCurrent drops any pending intent already made for this id, so rescheduling an
            // id replaces its content.
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(Android.App.Application.Context, id, intent, PendingIntentFlags.CancelCurrent);
            AlarmManager alarmManager = (AlarmManager)Android.App.Application.Context.GetSystemService(Android.App.Application.AlarmService);
            // A time 90 seconds ahead gives 90000, triggering at ElapsedRealtime() + 90000, while
            // a past time gives a negative offset. Counting on the elapsed-time clock keeps later
            // wall-clock changes from moving the alarm.
            var ms = (long)time.Subtract(System.DateTime.Now).TotalMilliseconds;
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                // From API 23 this variant still fires while the device idles in Doze.
                alarmManager.SetExactAndAllowWhileIdle(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + ms, pendingIntent);
            }
            else
            {
                alarmManager.SetExact(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + ms, pendingIntent);
            }
        }

        public void CancelScheduledNotification(int id)
        {
            Intent intent = new Intent(Android.App.Application.Context, typeof(LocalNotificationBroadcastReceiver));
            // Extras play no part when Android matches pending intents, so the same receiver class
            // and id identify the alarm ScheduleNotification set.
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(Android.App.Application.Context, id, intent, PendingIntentFlags.CancelCurrent);
            AlarmManager alarmManager = (AlarmManager)Android.App.Application.Context.GetSystemService(Android.App.Application.AlarmService);
            alarmManager.Cancel(pendingIntent);
        }
    }
}
