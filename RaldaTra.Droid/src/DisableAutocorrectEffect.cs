/*
 * Turns off keyboard suggestions for an Android text field while the effect is attached, and
 * restores its former input type on detach.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Text;
using Android.Widget;

namespace RaldaTra.Droid
{
    public class DisableAutocorrectEffect : PlatformEffect
    {
        InputTypes old;

        protected override void OnAttached()
        {
            if (!(Control is EditText control)) return;

            old = control.InputType;
            // The OR adds the flag and keeps the field's other input type flags.
            control.InputType |= InputTypes.TextFlagNoSuggestions;
        }

        protected override void OnDetached()
        {
            if (!(Control is EditText control)) return;

            control.InputType = old;
        }
    }
}
