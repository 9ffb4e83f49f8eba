/*
 * Ties the Android BackgroundService to the app's own services. Once Run has subscribed, every
 * ServiceStarted message starts it, and every ServiceStopped message stops it if the service
 * manager reports none still running.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using RaldaTra.Core;

namespace RaldaTra.Droid
{
    public class BackgroundServiceInitializer : IAppInitializer
    {
        private IApplicationMessaging ApplicationMessaging { get; set; }

        private IServiceManager ServiceManager { get; set; }

        public int Position { get; set; }

        public BackgroundServiceInitializer(int position, IApplicationMessaging applicationMessaging, IServiceManager serviceManager)
        {
            Position = position;
            ApplicationMessaging = applicationMessaging;
            ServiceManager = serviceManager;
        }

        public void Run()
        {
            ApplicationMessaging.Subscribe<ServiceStarted>(this, (sender, message) =>
            {
                // API level 26 and later need StartForegroundService to start a service from the
                // background; earlier levels use plain StartService.
                if ((int)Build.VERSION.SdkInt >= 26)
                    Application.Context.StartForegroundService(new Intent(Application.Context, typeof(BackgroundService)));
                else
                    Application.Context.StartService(new Intent(Application.Context, typeof(BackgroundService)));
            });

            ApplicationMessaging.Subscribe<ServiceStopped>(this, (sender, message) =>
            {
                // One service stopping leaves the Android service up while any other is still
                // running.
                if (!ServiceManager.AnyRunningServices())
                {
                    Application.Context.StopService(new Intent(Application.Context, typeof(BackgroundService)));
                }
            });
        }
    }
}
