using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using RaldaTra.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XFMaps = Xamarin.Forms.Maps;

namespace RaldaTra.Droid
{
    /// <summary>
    /// Draws the BindableMap's RouteCoordinates as one polyline on the native Google map.
    /// </summary>
    public class BindableMapRenderer : XFMaps.Android.MapRenderer
    {
        public BindableMapRenderer(Context context)
          : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<XFMaps.Map> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                var bindableMap = (BindableMap)e.NewElement;

                Control.GetMapAsync(this);
                // Returning here skips the cleanup below whenever a new element is attached, even
                // if an old one is being replaced.
                return;
            }

            if (e.OldElement != null)
            {
                RemoveRoute();
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var bindableMap = (BindableMap)sender;

            // The name is compared case-insensitively, so any casing of the property name triggers
            // a redraw.
            if (e.PropertyName.Equals(nameof(BindableMap.RouteCoordinates), StringComparison.OrdinalIgnoreCase))
            {
                HandleRouteCoordinatesChanged(bindableMap);
            }
        }

        private void HandleRouteCoordinatesChanged(BindableMap bindableMap)
        {
            if (bindableMap.RouteCoordinates != null)
            {
                AddRoute(bindableMap.RouteCoordinates);
            }
            else
            {
                RemoveRoute();
            }
        }

        private void AddRoute(List<XFMaps.Position> positions)
        {
            // A single point cannot form a line. Nothing is drawn and any earlier polylines stay
            // on the map.
            if (positions.Count < 2)
            {
                return;
            }

            var polylineOptions = new PolylineOptions();
            foreach(var position in positions)
            {
                polylineOptions.Add(new LatLng(position.Latitude, position.Longitude));
            }
            // Each call adds another polyline. Earlier ones stay until RemoveRoute clears the map.
            var polyline = NativeMap.AddPolyline(polylineOptions);
            // Alpha 150 of 255 is about 59% opaque, a semi-transparent red.
            polyline.Color = global::Android.Graphics.Color.Argb(150, 200, 0, 0).ToArgb();
        }

        private void RemoveRoute()
        {
            // Clear removes every marker, polyline and overlay on the native map, not only the
            // route.
            NativeMap.Clear();
        }
    }
}
