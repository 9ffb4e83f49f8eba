/*
 * Creates the app's two Android notification channels when Run is called. Their ids are
 * "<package>.default", a high-importance channel with lights, vibration and the default
 * notification sound, and "<package>.service", a minimum-importance channel. Position is only
 * stored here.
 */
using RaldaTra.Core;
using Android.OS;
using Android.App;
using Android.Media;

namespace RaldaTra.Droid
{
    public class LocalNotificationChannelInitializer : IAppInitializer
    {
        public LocalNotificationChannelInitializer(int position)
        {
            Position = position;
        }

        public int Position { get; set; }

        #region Public methods

        public void Run()
        {
            CreateDefaultChannel();
            CreateServiceChannel();
        }

        private void CreateDefaultChannel()
        {
            var name = "Default";
            // The id is the package name, a dot and the lower-cased name, for example
            // "<package>.default".
            var id = $"{(global::Android.App.Application.Context.PackageName)}.{name.ToLower()}";
            var channel = new NotificationChannel(id, name, NotificationImportance.High);
            channel.EnableLights(true);
            channel.EnableVibration(true);
            // The pattern alternates wait and vibrate in milliseconds: wait 1000, vibrate 1000,
            // wait 1000, vibrate 1000, wait 1000.
            channel.SetVibrationPattern(new long[] { 1000, 1000, 1000, 1000, 1000 });
            channel.LockscreenVisibility = NotificationVisibility.Public;
            channel.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification), new AudioAttributes.Builder().SetUsage(AudioUsageKind.Notification).Build());

            var notificationManager = (NotificationManager)global::Android.App.Application.Context.GetSystemService(global::Android.App.Application.NotificationService);
            // Once a channel exists, Android keeps the user-facing settings from the first
            // creation; later calls with the same id do not change them.
            notificationManager.CreateNotificationChannel(channel);
        }

        private void CreateServiceChannel()
        {
            var name = "Service";
            var id = $"{(global::Android.App.Application.Context.PackageName)}.{name.ToLower()}";
            var channel = new NotificationChannel(id, name, NotificationImportance.Min);

            var notificationManager = (NotificationManager)global::Android.App.Application.Context.GetSystemService(global::Android.App.Application.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        #endregion //Public methods
    }
}
