/*
 * Renders Xamarin.Forms view cells on Android with the default ListView tap highlight made
 * transparent.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using RaldaTra.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace RaldaTra.Droid
{
    public class TransparentHighlightViewCellRenderer : ViewCellRenderer
    {
        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            var cell = base.GetCellCore(item, convertView, parent, context);

            // Runs for each cell the list builds, so the hosting ListView is restyled as its cells
            // appear, and cells outside a ListView come back unchanged.
            if (parent is global::Android.Widget.ListView listView)
            {
                // Prevents highlight of cell when tap and drag
                listView.SetSelector(global::Android.Resource.Color.Transparent);

                // Prevents highlight of cell when tap
                listView.CacheColorHint = global::Android.Graphics.Color.Transparent;
            }

            return cell;
        }
    }
}
