/*
 * Starts push registration at startup when the app is already activated, and again on every later
 * Activated message.
 */
using RaldaTra.Core;

namespace RaldaTra.Droid
{
    public class PushNotificationInitializer : IAppInitializer
    {
        private IAppState AppState { get; set; }

        private IServiceManager ServiceManager { get; set; }

        private IApplicationMessaging ApplicationMessaging { get; set; }

        public int Position { get; set; }

        public PushNotificationInitializer(int position, IAppState appState, IServiceManager serviceManager, IApplicationMessaging applicationMessaging)
        {
            Position = position;
            AppState = appState;
            ServiceManager = serviceManager;
            ApplicationMessaging = applicationMessaging;
        }

        public void Run()
        {
            if (AppState.IsActivated)
                ServiceManager.Service("AzureNotificationHubRegistration").Start();

            // The check above covers activation before Run, while this subscription covers
            // activation afterwards.
            ApplicationMessaging.Subscribe<Activated>(this, (sender, message) =>
            {
                ServiceManager.Service("AzureNotificationHubRegistration").Start();
            });
        }
    }
}
