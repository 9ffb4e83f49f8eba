/*
 * Maps the Java BeaconConsumer interface into C#. An implementer supplies an application context,
 * binds and unbinds service connections, and receives OnBeaconServiceConnect. Each member carries
 * a Register attribute giving the Java name and JNI signature used for dispatch.
 */
using Android.Runtime;
using Java.Interop;
using Android.Content;

namespace AltBeaconOrg.BoundBeacon
{
    [Register("org/altbeacon/beacon/BeaconConsumer", "", "AltBeaconOrg.BoundBeacon.IBeaconConsumerInvoker")]
    public interface IBeaconConsumer : IJavaObject
    {
        Context ApplicationContext { [Register("getApplicationContext", "()Landroid/content/Context;", "GetGetApplicationContextHandler:AltBeaconOrg.BoundBeacon.IBeaconConsumerInvoker, AltBeacon")] get; }

        /// <summary>
        /// Has the same shape as Android's Context.bindService: an Intent, a connection and int
        /// flags go in, and a boolean comes out.
        /// </summary>
        [Register("bindService", "(Landroid/content/Intent;Landroid/content/ServiceConnection;I)Z", "GetBindService_Landroid_content_Intent_Landroid_content_ServiceConnection_IHandler:AltBeaconOrg.BoundBeacon.IBeaconConsumerInvoker, AltBeacon")]
        bool BindService(Intent p0, IServiceConnection p1, int p2);

        [Register("onBeaconServiceConnect", "()V", "GetOnBeaconServiceConnectHandler:AltBeaconOrg.BoundBeacon.IBeaconConsumerInvoker, AltBeacon")]
        void OnBeaconServiceConnect();

        [Register("unbindService", "(Landroid/content/ServiceConnection;)V", "GetUnbindService_Landroid_content_ServiceConnection_Handler:AltBeaconOrg.BoundBeacon.IBeaconConsumerInvoker, AltBeacon")]
        void UnbindService(IServiceConnection p0);
    }
}
