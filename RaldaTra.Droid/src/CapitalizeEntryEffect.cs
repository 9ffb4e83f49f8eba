/*
 * Switches an Android text field to all-capitals keyboard input while the effect is attached, and
 * restores its former input type on detach.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Text;
using Android.Widget;
using Android.Runtime;

namespace RaldaTra.Droid
{
    [Preserve(AllMembers = true)]
    public class CapitalizeEntryEffect : PlatformEffect
    {
        InputTypes old;

        protected override void OnAttached()
        {
            if (!(Control is EditText control)) return;

            // Saved so detach restores exactly the prior flags, and the OR keeps the existing
            // ones.
            old = control.InputType;
            control.InputType |= InputTypes.TextFlagCapCharacters;
        }

        protected override void OnDetached()
        {
            if (!(Control is EditText control)) return;

            control.InputType = old;
        }
    }
}
