/*
 * Supplies the Android side of the container: platform helpers and device classes for the shared
 * interfaces, two more named services that join SosService under RaldaTraService, and four
 * initializers. App loads this module after CoreModule, so these bindings add to the core ones.
 */
using Ninject.Modules;
using RaldaTra.Core;
using RaldaTra.Core.Helpers;
using RaldaTra.Devices;

namespace RaldaTra.Droid
{
    /// <summary>
    /// Binds the Android implementations, the named services and the initializers in the order
    /// that they run.
    /// </summary>
    public class DroidModule : NinjectModule
    {
        public override void Load()
        {
            Bind<ISettings>().To<Settings>().InSingletonScope();
            Bind<IPlatformHelper>().To<PlatformHelper>().InSingletonScope();
            Bind<ILocalNotificationHelper>().To<LocalNotificationHelper>().InSingletonScope();
            Bind<IFileHelper>().To<FileHelper>().InSingletonScope();
            Bind<IImageHelper>().To<ImageHelper>().InSingletonScope();
            Bind<IKeyboardHelper>().To<KeyboardHelper>().InSingletonScope();
            Bind<IV2UserSettingsService>().To<V2UserSettingsService>().InSingletonScope();
            // This is the one binding here without singleton scope, so each request for
            // IAudioPlayer creates a new player rather than returning a shared one.
            Bind<IAudioPlayer>().To<AudioPlayer>();
            Bind<IBleScanner>().To<BleScanner>().InSingletonScope();
            Bind<IBleAvailabilityMonitor>().To<BleAvailabilityMonitor>().InSingletonScope();
            Bind<IMovementDetector>().To<MovementDetector>().InSingletonScope();
            Bind<IPhotoPicker>().To<PhotoPicker>().InSingletonScope();
            Bind<IBeaconDetector>().To<BeaconDetector>().InSingletonScope();
            Bind<IVAlrtButtonManager>().To<VAlrtButtonManager>().InSingletonScope();
            Bind<IGsmSignalStrengthListenerService>().To<GsmSignalStrengthListenerService>().InSingletonScope();

            // Ninject allows several bindings of RaldaTraService and resolves all of them for
            // ServiceManager's IEnumerable, where each service must have a distinct Name.
            Bind<RaldaTraService>().To<AzureNotificationHubRegistrationService>().InSingletonScope();
            Bind<RaldaTraService>().To<MonitorMePowerButtonListenerService>().InSingletonScope();

            // Initializers are transient and receive their position through the constructor
            // argument named position. App runs them from 1 to 4: the background service,
            // notification channels, the power button listener, then push registration.
            Bind<IAppInitializer>().To<BackgroundServiceInitializer>().WithConstructorArgument("position", 1);
            Bind<IAppInitializer>().To<LocalNotificationChannelInitializer>().WithConstructorArgument("position", 2);
            Bind<IAppInitializer>().To<MonitorMePowerButtonListenerInitializer>().WithConstructorArgument("position", 3);
            Bind<IAppInitializer>().To<PushNotificationInitializer>().WithConstructorArgument("position", 4);
        }
    }
}
