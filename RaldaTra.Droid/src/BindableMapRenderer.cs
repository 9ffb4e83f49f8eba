/*
 * Draws a route polyline on the native Google map behind a BindableMap. When the map's
 * RouteCoordinates property changes, a non-null list replaces the drawn polyline and null clears
 * the map. Route holds the polyline currently shown so that it can be removed before the next one
 * is added. Both paths rely on NativeMap, which the base renderer fills once the map asked for in
 * OnElementChanged is ready.
 */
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
    public class BindableMapRenderer : XFMaps.Android.MapRenderer
    {
        private Polyline Route { get; set; }

        public BindableMapRenderer(Context context)
          : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<XFMaps.Map> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                RemoveRoute();
            }

            if (e.NewElement != null)
            {
                // Asks for the native GoogleMap with this renderer as the callback; the base class
                // then provides NativeMap.
                Control.GetMapAsync(this);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Assumes every element handled here is a BindableMap; any other sender throws
            // InvalidCastException.
            var bindableMap = (BindableMap)sender;

            // Property names are compared ignoring case.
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
            // A single point cannot form a line. Nothing is drawn and any earlier polyline stays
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
            // The new polyline replaces the one drawn for the previous coordinates.
            Route?.Remove();
            Route = NativeMap.AddPolyline(polylineOptions);
            // Alpha 150 of 255 with red 200 gives a semi-transparent dark red line.
            Route.Color = global::Android.Graphics.Color.Argb(150, 200, 0, 0).ToArgb();
        }

        private void RemoveRoute()
        {
            // GoogleMap.Clear removes every marker, polyline and other overlay on the map, not
            // only the route.
            NativeMap.Clear();
        }
    }
}
