/*
 * Controls the soft keyboard of the Forms activity: hides it and clears focus, or switches how the
 * window makes room for it.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using RaldaTra.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace RaldaTra.Droid
{
    public class KeyboardHelper : IKeyboardHelper
    {
        public void HideKeyboard()
        {
            // Acts on the activity that the Forms app runs in; the application context is never one.
            var context = Xamarin.Forms.Platform.Android.Forms.Context;
            var inputMethodManager = context.GetSystemService(Context.InputMethodService) as InputMethodManager;
            // Nothing happens when the manager is unavailable or Forms.Context is not an activity.
            if (inputMethodManager != null && context is Android.App.Activity)
            {
                var activity = context as Android.App.Activity;
                // With no focused view the token is null; clearing focus afterwards leaves no
                // field holding focus once the keyboard is gone.
                IBinder windowToken = activity.CurrentFocus?.WindowToken;
                inputMethodManager.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);
                activity.Window.DecorView.ClearFocus();
            }
        }

        public void SetAndroidSoftInputModeToResize()
        {
            // Resize shrinks the window's layout while the keyboard is open, whereas Pan shifts it
            // so the focused field stays visible. Set on Application.Current, either holds for
            // every page until changed.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }

        public void SetAndroidSoftInputModeToPan()
        {
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
        }
    }
}
