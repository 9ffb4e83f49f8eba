using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace RaldaTra.Core.Controls
{
    /// <summary>
    /// A label drawn with the Font Awesome font shipped as an asset.
    /// </summary>
    public class FontAwesomeLabel : Label
    {
        public static string FontAwesomeName { get; set; } = "FontAwesome";
    }

    /// <summary>
    /// An entry drawn with rounded corners.
    /// </summary>
    public class RoundedEntry : Entry
    {
    }

    /// <summary>
    /// A map that draws its RouteCoordinates as a route.
    /// </summary>
    public class BindableMap : Map
    {
        public static readonly BindableProperty RouteCoordinatesProperty =
            BindableProperty.Create(nameof(RouteCoordinates), typeof(List<Position>), typeof(BindableMap));

        public List<Position> RouteCoordinates
        {
            get { return (List<Position>)GetValue(RouteCoordinatesProperty); }
            set { SetValue(RouteCoordinatesProperty, value); }
        }
    }

    /// <summary>
    /// A content view that raises the touches and swipes its renderer sees.
    /// </summary>
    public class GestureCapableContentView : ContentView
    {
        public event EventHandler TouchStart, TouchEnd, SwipeLeft, SwipeRight, SwipeUp, SwipeDown;

        public void OnTouchStart() => TouchStart?.Invoke(this, EventArgs.Empty);
        public void OnTouchEnd() => TouchEnd?.Invoke(this, EventArgs.Empty);
        public void OnSwipeLeft() => SwipeLeft?.Invoke(this, EventArgs.Empty);
        public void OnSwipeRight() => SwipeRight?.Invoke(this, EventArgs.Empty);
        public void OnSwipeUp() => SwipeUp?.Invoke(this, EventArgs.Empty);
        public void OnSwipeDown() => SwipeDown?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A web view of the service's pages, opened with the user's API key.
    /// </summary>
    public class GapWebView : WebView
    {
        public string Url { get; set; }
        public string ApiKey { get; set; }
        public bool HasHistory { get; set; }
        public bool IsLoading { get; set; }
    }
}
