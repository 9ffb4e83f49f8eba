/*
 * Builds the Ninject kernel from CoreModule plus whatever modules the platform passes in, stores
 * it in a static property that other code reads, and then runs every bound IAppInitializer once,
 * lowest Position first. CoreModule binds the shared services as singletons. SosService is the
 * core's RaldaTraService binding; platform modules can add more, and ServiceManager receives all
 * of them.
 */
using System.Linq;
using Ninject;
using Ninject.Modules;
using RaldaTra.Beacons;
using RaldaTra.Core.Factories;
using RaldaTra.Core.Helpers;
using RaldaTra.MonitorMe;

namespace RaldaTra.Core
{
    /// <summary>
    /// The Forms application: it builds the container from the shared bindings and the platform's
    /// module, then runs the initializers in the order of their Position.
    /// </summary>
    public class App : Xamarin.Forms.Application
    {
        public static IKernel Container { get; private set; }

        public App(params INinjectModule[] platformModules)
        {
            // CoreModule is listed first and the platform modules follow. Container is assigned
            // before any initializer runs, so an initializer that reads App.Container sees this
            // kernel. Building a second App replaces the static kernel.
            Container = new StandardKernel(new INinjectModule[] { new CoreModule() }.Concat(platformModules).ToArray());

            // ToList resolves every initializer before the first one runs. LINQ's OrderBy is
            // stable, so initializers with equal Positions keep the order the kernel returns them
            // in.
            foreach (var initializer in Container.GetAll<IAppInitializer>().OrderBy(i => i.Position).ToList())
            {
                initializer.Run();
            }
        }
    }

    public class CoreModule : NinjectModule
    {
        public override void Load()
        {
            Bind<ILogger>().To<Logger>().InSingletonScope();
            Bind<IApplicationMessaging>().To<ApplicationMessaging>().InSingletonScope();
            Bind<IAppState>().To<AppState>().InSingletonScope();
            Bind<IServiceManager>().To<ServiceManager>().InSingletonScope();
            Bind<RaldaTraService>().To<SosService>().InSingletonScope();
            Bind<IRemoteNotificationHandler>().To<RemoteNotificationHandler>().InSingletonScope();
            Bind<ILocalNotificationResponseHandler>().To<LocalNotificationResponseHandler>().InSingletonScope();
            Bind<IJsonHelper>().To<JsonHelper>().InSingletonScope();
            Bind<IModelFactory>().To<ModelFactory>().InSingletonScope();
            Bind<IRetryPolicyFactory>().To<RetryPolicyFactory>().InSingletonScope();
            Bind<IBeaconEventReporter>().To<BeaconEventReporter>().InSingletonScope();
        }
    }
}
