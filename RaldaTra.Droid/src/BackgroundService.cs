using Android.App;
using Android.Content;
using Android.OS;

namespace RaldaTra.Droid
{
    /// <summary>
    /// Keeps the app's process alive while any named service runs. It goes to the foreground at once
    /// with a notification on the service channel, as Android requires of a service started with
    /// StartForegroundService.
    /// </summary>
    [Service]
    public class BackgroundService : Service
    {
        private const int NotificationId = 8714;

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            var channelId = $"{Application.Context.PackageName}.service";
            var notification = new Notification.Builder(this, channelId)
                .SetContentTitle("RaldaTra")
                .SetSmallIcon(Resource.Mipmap.icon_silhouette)
                .Build();

            StartForeground(NotificationId, notification);
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            StopForeground(true);
            base.OnDestroy();
        }
    }
}
