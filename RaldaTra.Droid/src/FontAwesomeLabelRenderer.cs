/*
 * Label renderer that replaces the native TextView's typeface with the font loaded from the asset
 * fonts/<FontAwesomeName>.otf. The font is loaded only when the renderer gets its first element.
 */
using Android.Content;
using RaldaTra.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace RaldaTra.Droid
{
    public class FontAwesomeLabelRenderer : LabelRenderer
    {
        public FontAwesomeLabelRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {
                Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(Context.Assets, $"fonts/{FontAwesomeLabel.FontAwesomeName}.otf");
            }
        }
    }
}
