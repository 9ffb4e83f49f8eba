/*
 * Launcher activity whose theme shows the splash screen while the app starts; it opens
 * MainActivity at once.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace RaldaTra.Droid
{
    /// <summary>
    /// NoHistory keeps it off the back stack, so Back from MainActivity does not return here.
    /// Rotation or a screen size change does not recreate it.
    /// </summary>
    [Activity(MainLauncher = true, Theme = "@style/RaldaTra.Splash", NoHistory = true, ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(typeof(MainActivity));
        }
    }
}
