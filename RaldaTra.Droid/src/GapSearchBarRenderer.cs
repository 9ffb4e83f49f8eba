/*
 * Recolours the native Android SearchView behind a Xamarin.Forms SearchBar using the Branding
 * header colours. Inner views are found by their framework resource names, and each step applies
 * only if the view is found with the expected type. The query text and hint take the header text
 * colour, the search plate becomes transparent so the header background shows through, and both
 * the magnifier and close icons are tinted.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using RaldaTra.Core;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace RaldaTra.Droid
{
    public class GapSearchBarRenderer : SearchBarRenderer
    {
        public GapSearchBarRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                Control.SetBackgroundColor(Branding.PageHeaderColor.ToAndroid());

                // The name is fully qualified as package:type/entry, so the type and package
                // arguments are null. GetIdentifier returns 0 when no such resource exists.
                var searchSrcTextId = Control.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
                if (Control.FindViewById(searchSrcTextId) is EditText queryTextView)
                {
                    queryTextView.SetTextColor(Branding.PageHeaderTextColor.ToAndroid());
                    queryTextView.SetHintTextColor(Branding.PageHeaderTextColor.ToAndroid());
                }

                var searchPlateId = Control.Context.Resources.GetIdentifier("android:id/search_plate", null, null);
                var searchPlateView = Control.FindViewById(searchPlateId);
                if (searchPlateView != null)
                {
                    searchPlateView.SetBackgroundColor(Color.Transparent.ToAndroid());
                }

                var searchMagId = Control.Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
                if (Control.FindViewById(searchMagId) is ImageView searchMag)
                {
                    // SetColorFilter tints the icon drawable with the header text colour.
                    searchMag.SetColorFilter(Branding.PageHeaderTextColor.ToAndroid());
                }

                var searchCloseId = Control.Context.Resources.GetIdentifier("android:id/search_close_btn", null, null);
                if (Control.FindViewById(searchCloseId) is ImageView searchClose)
                {
                    searchClose.SetColorFilter(Branding.PageHeaderTextColor.ToAndroid());
                }
            }
        }
    }
}
