/*
 * Restarts the push registration service whenever Firebase issues a new instance token, so the hub
 * registration picks it up.
 */
using Android.App;
using Firebase.Iid;
using RaldaTra.Core;
using Ninject;

namespace RaldaTra.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseInstanceIdService : FirebaseInstanceIdService
    {
        IServiceManager ServiceManager { get; set; }

        public MyFirebaseInstanceIdService()
        {
            // Android creates this service with its parameterless constructor, so dependencies
            // come from App.Container.
            ServiceManager = App.Container.Get<IServiceManager>();
        }

        void SendRegistrationToServer(string token)
        {
            ServiceManager.Service("AzureNotificationHubRegistration").Start();
        }

        public override void OnTokenRefresh()
        {
            ServiceManager.Service("AzureNotificationHubRegistration").Start();
        }
    }
}
