/*
 * Gives Entry controls a RoundEntry drawable background, 10 dp horizontal padding and vertically
 * centred text.
 */
using Android.Content;
using RaldaTra.Core.Controls;
using Xamarin.Forms.Platform.Android;

namespace RaldaTra.Droid
{
    public class RoundedEntryRenderer : EntryRenderer
    {
        public RoundedEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // Below Lollipop only the one-argument GetDrawable exists; the overload taking a
                // theme, here null, starts at API 21.
                if (Android.OS.Build.VersionCodes.Lollipop > (int)Android.OS.Build.VERSION.SdkInt)
                {
                    Control.Background = Resources.GetDrawable(Resource.Drawable.RoundEntry);
                }
                else
                {
                    Control.Background = Resources.GetDrawable(Resource.Drawable.RoundEntry, null);
                }

                int dp_10 = 10;
                float d = Resources.DisplayMetrics.Density;
                // Converts 10 dp to pixels, with + 0.5 rounding to nearest: density 2.0 gives
                // 20.5, so 20, and density 2.625 gives 26.75, so 26.
                int margin_in_pixels = (int)(dp_10 * d + 0.5f);

                Control.SetPadding(margin_in_pixels, 0, margin_in_pixels, 0);
                Control.Gravity = Android.Views.GravityFlags.CenterVertical;
            }
        }
    }
}
