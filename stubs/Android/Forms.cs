// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android) and its maps
// renderer, over the real Xamarin.Forms core: Forms.Init gives the core its platform services and
// registers the [assembly: ExportRenderer/ExportEffect/Dependency] attributes; a renderer is made
// for an element through that registry, keeps its native control and attaches the element's effects.
using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportCellAttribute : HandlerAttribute
	{
		public ExportCellAttribute(Type handler, Type target) : base(handler, target) { }
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public static class Forms
	{
		public static Context Context { get; private set; }
		public static bool IsInitialized { get; private set; }

		public static void Init(Context activity, global::Android.OS.Bundle bundle)
		{
			Context = activity;
			if (IsInitialized) return;
			Device.PlatformServices = new AndroidPlatformServices();
			DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
			// Every core element has its platform renderer; the app's ExportRenderer attributes replace these.
			Registrar.Registered.Register(typeof(Label), typeof(LabelRenderer));
			Registrar.Registered.Register(typeof(Entry), typeof(EntryRenderer));
			Registrar.Registered.Register(typeof(WebView), typeof(WebViewRenderer));
			Registrar.Registered.Register(typeof(Maps.Map), typeof(Maps.Android.MapRenderer));
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute) });
			IsInitialized = true;
		}

		class SystemResourcesProvider : ISystemResourcesProvider
		{
			/// <summary>
			/// Returns an empty dictionary, unlike Xamarin.Forms on Android, which fills it with
			/// the platform's system styles.
			/// </summary>
			public IResourceDictionary GetSystemResources() => new ResourceDictionary();
		}

		class AndroidPlatformServices : IPlatformServices
		{
			public bool IsInvokeRequired => false;
			/// <summary>
			/// Always Light in this stub; Xamarin.Forms on Android reads the system's night mode.
			/// </summary>
			public OSAppTheme RequestedTheme => OSAppTheme.Light;
			public string RuntimePlatform => Device.Android;
			public void BeginInvokeOnMainThread(Action action) => new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(action);
			/// <summary>
			/// Throws here, whereas Xamarin.Forms on Android gives a ticker, so any animation
			/// started through the core fails in this stub.
			/// </summary>
			public Ticker CreateTicker() => throw new NotSupportedException("No animations without a screen");
			public System.Reflection.Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
			public string GetHash(string input) => GetMD5Hash(input);
			public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch { NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Large => 22, _ => 18 };
			/// <summary>
			/// Every name gives Color.Default here; Xamarin.Forms on Android looks the name up
			/// among Android's colors.
			/// </summary>
			public Color GetNamedColor(string name) => Color.Default;
			public Task<System.IO.Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);
			public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
			/// <summary>
			/// Only logs the URI; Xamarin.Forms on Android starts an activity to view it.
			/// </summary>
			public void OpenUriAction(Uri uri) => global::Android.Device.Log($"open {uri}");
			/// <summary>
			/// Posts the callback again at once and ignores the interval, unlike Xamarin.Forms on
			/// Android, which waits the interval between calls.
			/// </summary>
			public void StartTimer(TimeSpan interval, Func<bool> callback) => new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(() => { if (callback()) StartTimer(interval, callback); });
			public void QuitApplication() => global::Android.Device.Log("application quit");
			/// <summary>
			/// Returns an empty size request instead of measuring the native view as Xamarin.Forms
			/// on Android does.
			/// </summary>
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
		}
	}

	public class FormsAppCompatActivity : global::Android.App.Activity
	{
		public Application Application { get; private set; }

		/// <summary>Runs the Forms app; its soft input setting goes to this activity's window, now and whenever it changes.</summary>
		protected void LoadApplication(Application application)
		{
			Application = application;
			application.PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == PlatformConfiguration.AndroidSpecific.Application.WindowSoftInputModeAdjustProperty.PropertyName) SetSoftInputMode();
			};
			SetSoftInputMode();
		}

		void SetSoftInputMode() =>
			Window.SetSoftInputMode(PlatformConfiguration.AndroidSpecific.Application.GetWindowSoftInputModeAdjust(Application) == PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize
				? global::Android.Views.SoftInput.AdjustResize : global::Android.Views.SoftInput.AdjustPan);
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public interface IVisualElementRenderer
	{
		void SetElement(VisualElement element);
	}

	public static class Platform
	{
		/// <summary>The renderer registered for the element's type (or a base type), set to the element.</summary>
		public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
		{
			var type = Registrar.Registered.GetHandlerType(element.GetType())
				?? throw new InvalidOperationException($"No renderer for {element.GetType().Name}");
			var renderer = (IVisualElementRenderer)(type.GetConstructor(new[] { typeof(Context) }) != null ? Activator.CreateInstance(type, context) : Activator.CreateInstance(type));
			renderer.SetElement(element);
			return renderer;
		}
	}

	public static class ColorExtensions
	{
		public static global::Android.Graphics.Color ToAndroid(this Color color) =>
			global::Android.Graphics.Color.Argb((int)(color.A * 255), (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
	}

	public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, AView> { }

	public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup, IVisualElementRenderer, IEffectControlProvider
		where TView : View where TNativeView : AView
	{
		protected ViewRenderer(Context context) : base(context) { }
		public TView Element { get; private set; }
		public TNativeView Control { get; private set; }

		public void SetElement(VisualElement element)
		{
			var old = Element;
			if (old != null) old.PropertyChanged -= Changed;
			Element = (TView)element;
			OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
			if (Element == null) return;
			Element.PropertyChanged += Changed;
			((IElementController)Element).EffectControlProvider = this;
		}

		void Changed(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

		protected void SetNativeControl(TNativeView control)
		{
			Control = control;
			AddView(control);
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }
		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

		void IEffectControlProvider.RegisterEffect(Effect effect)
		{
			if (effect is PlatformEffect platformEffect)
			{
				platformEffect.SetContainer(this);
				platformEffect.SetControl(Control);
			}
		}
	}

	public class ViewRenderer : ViewRenderer<View, AView>
	{
		public ViewRenderer(Context context) : base(context) { }
	}

	/// <summary>The renderers of core elements make their native control and show the element's text.</summary>
	public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
	{
		public LabelRenderer(Context context) : base(context) { }
		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			if (Control == null) SetNativeControl(new global::Android.Widget.TextView(Context));
			if (e.NewElement != null) Control.Text = e.NewElement.Text;
		}
	}

	public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
	{
		public EntryRenderer(Context context) : base(context) { }
		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			if (Control == null) SetNativeControl(new global::Android.Widget.EditText(Context));
			if (e.NewElement != null) Control.Text = e.NewElement.Text;
		}
	}

	public class SearchBarRenderer : ViewRenderer<SearchBar, global::Android.Widget.SearchView>
	{
		public SearchBarRenderer(Context context) : base(context) { }
		protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
		{
			if (Control == null && e.NewElement != null) SetNativeControl(new global::Android.Widget.SearchView(Context));
		}
	}

	public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
	{
		public WebViewRenderer(Context context) : base(context) { }
		protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
		{
			if (Control == null && e.NewElement != null) SetNativeControl(new global::Android.Webkit.WebView(Context));
		}
	}

	public class ViewCellRenderer : IRegisterable
	{
		public AView GetCell(Cell item, AView convertView, global::Android.Views.ViewGroup parent, Context context) => GetCellCore(item, convertView, parent, context);
		/// <summary>
		/// Hands back the recycled view or an empty ViewGroup; the Xamarin.Forms renderer builds
		/// the cell's View into it.
		/// </summary>
		protected virtual AView GetCellCore(Cell item, AView convertView, global::Android.Views.ViewGroup parent, Context context) => convertView ?? new global::Android.Views.ViewGroup(context);
	}

	public class StreamImagesourceHandler
	{
		public async Task<global::Android.Graphics.Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default)
		{
			using var stream = await ((StreamImageSource)imagesource).Stream(cancelationToken);
			using var copy = new System.IO.MemoryStream();
			await stream.CopyToAsync(copy);
			return global::Android.Graphics.BitmapFactory.DecodeByteArray(copy.ToArray(), 0, (int)copy.Length);
		}
	}
}

namespace Xamarin.Forms.Maps.Android
{
	using global::Android.Gms.Maps;
	using Xamarin.Forms.Platform.Android;

	public class MapRenderer : ViewRenderer<Map, MapView>, IOnMapReadyCallback
	{
		public MapRenderer(Context context) : base(context) { }
		protected GoogleMap NativeMap { get; private set; }

		protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
		{
			if (Control == null && e.NewElement != null) SetNativeControl(new MapView(Context));
		}

		public void OnMapReady(GoogleMap googleMap) => NativeMap = googleMap;
	}
}

namespace Android.Gms.Maps
{
	using System.Collections.Generic;
	using Android.Gms.Maps.Model;

	public interface IOnMapReadyCallback : Android.Runtime.IJavaObject
	{
		void OnMapReady(GoogleMap googleMap);
	}

	public class MapView : Android.Views.View
	{
		readonly GoogleMap map = new GoogleMap();
		public MapView(Context context) : base(context) { }
		/// <summary>
		/// Calls back at once on the caller's thread with the same map each time, where Google's
		/// MapView delivers the map later on the main thread.
		/// </summary>
		public void GetMapAsync(IOnMapReadyCallback callback) => callback.OnMapReady(map);
	}

	/// <summary>Keeps the shapes drawn on it.</summary>
	public class GoogleMap : Java.Lang.Object
	{
		public List<Polyline> Polylines { get; } = new List<Polyline>();

		public Polyline AddPolyline(PolylineOptions options)
		{
			var line = new Polyline(this, options.Points);
			Polylines.Add(line);
			Device.Log($"map route of {line.Points.Count} points");
			return line;
		}

		public void Clear()
		{
			Polylines.Clear();
			Device.Log("map cleared");
		}
	}
}

namespace Android.Gms.Maps.Model
{
	using System.Collections.Generic;

	public class LatLng : Java.Lang.Object
	{
		public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
		public double Latitude { get; }
		public double Longitude { get; }
	}

	public class PolylineOptions : Java.Lang.Object
	{
		public List<LatLng> Points { get; } = new List<LatLng>();
		public PolylineOptions Add(LatLng point) { Points.Add(point); return this; }
	}

	public class Polyline : Java.Lang.Object
	{
		readonly Android.Gms.Maps.GoogleMap map;
		internal Polyline(Android.Gms.Maps.GoogleMap map, List<LatLng> points) { this.map = map; Points = points; }
		public List<LatLng> Points { get; }

		public void Remove()
		{
			if (map.Polylines.Remove(this)) Device.Log("map route removed");
		}
		public int Color { get; set; }
	}
}
