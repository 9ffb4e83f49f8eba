// Stand-in for android.view, android.widget, android.text and android.webkit: a tree of views
// with ids, touch dispatch, a gesture detector that finds flings, and a web view that keeps what
// it loaded with which headers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;

namespace Android.Views
{
	[Flags]
	public enum GravityFlags { CenterVertical = 16 }
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }
	public enum SoftInput { AdjustUnspecified = 0, AdjustResize = 16, AdjustPan = 32 }

	public class MotionEvent : Java.Lang.Object
	{
		public MotionEvent(MotionEventActions action, float x, float y, long eventTime) { Action = action; X = x; Y = y; EventTime = eventTime; }
		public MotionEventActions Action { get; }
		public float X { get; }
		public float Y { get; }
		public long EventTime { get; }
		public float GetX() => X;
		public float GetY() => Y;
	}

	public class View : Java.Lang.Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		public View(Android.Content.Context context) { Context = context; }
		public Android.Content.Context Context { get; }
		public Android.Content.Res.Resources Resources => Context?.Resources ?? new Android.Content.Res.Resources();
		public int Id { get; set; }
		internal ViewGroup Parent { get; set; }
		/// <summary>The token of the window that the view is attached to, or null while it is in none.</summary>
		public virtual Android.OS.IBinder WindowToken => Parent?.WindowToken;
		public Color BackgroundColor { get; private set; }
		public Android.Graphics.Drawables.Drawable Background { get; set; }
		public int[] Padding { get; private set; } = new int[4];
		public bool HasFocus { get; set; }

		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<GenericMotionEventArgs> GenericMotion;

		/// <summary>The id of a named resource; the same name always gets the same id.</summary>
		public static int IdOf(string name)
		{
			lock (ids)
			{
				if (!ids.TryGetValue(name, out var id)) ids[name] = id = 0x7f0a0000 + ids.Count + 1;
				return id;
			}
		}

		public void SetBackgroundColor(Color color) => BackgroundColor = color;
		public void SetPadding(int left, int top, int right, int bottom) => Padding = new[] { left, top, right, bottom };
		public virtual void ClearFocus() => HasFocus = false;
		public virtual View FindFocus() => HasFocus ? this : null;
		public virtual View FindViewById(int id) => id != 0 && Id == id ? this : null;

		/// <summary>
		/// With no Touch handler this returns true, because the args default to handled; Android
		/// would instead return what onTouchEvent gives.
		/// </summary>
		public bool DispatchTouchEvent(MotionEvent e)
		{
			var args = new TouchEventArgs(e);
			Touch?.Invoke(this, args);
			return args.Handled;
		}

		/// <summary>
		/// Likewise true with no handler, where Android returns what onGenericMotionEvent gives.
		/// </summary>
		public bool DispatchGenericMotionEvent(MotionEvent e)
		{
			var args = new GenericMotionEventArgs(e);
			GenericMotion?.Invoke(this, args);
			return args.Handled;
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(MotionEvent e) { Event = e; }
			public MotionEvent Event { get; }
			public bool Handled { get; set; } = true;
		}

		public class GenericMotionEventArgs : EventArgs
		{
			public GenericMotionEventArgs(MotionEvent e) { Event = e; }
			public MotionEvent Event { get; }
			public bool Handled { get; set; } = true;
		}
	}

	public class ViewGroup : View
	{
		public ViewGroup(Android.Content.Context context) : base(context) { }
		public List<View> Children { get; } = new List<View>();
		public void AddView(View child)
		{
			child.Parent = this;
			Children.Add(child);
		}

		public override View FindViewById(int id) => base.FindViewById(id) ?? Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
		public override View FindFocus() => base.FindFocus() ?? Children.Select(c => c.FindFocus()).FirstOrDefault(v => v != null);

		/// <summary>Clears the focus of the view in this tree that has it.</summary>
		public override void ClearFocus()
		{
			base.ClearFocus();
			foreach (var c in Children) c.ClearFocus();
		}
	}

	/// <summary>Finds a fling between a down and an up event from their distance and time.</summary>
	public class GestureDetector : Java.Lang.Object
	{
		const float MinimumFlingVelocity = 50;
		readonly IOnGestureListener listener;
		MotionEvent down;

		public GestureDetector(IOnGestureListener listener) { this.listener = listener; }

		public bool OnTouchEvent(MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down)
			{
				down = e;
				return listener.OnDown(e);
			}
			if (e.Action != MotionEventActions.Up || down == null) return false;
			// Unlike Android, which measures velocity from the move events with a velocity
			// tracker, this takes the straight distance from down to up over the elapsed time, at
			// least 1 ms, against a fixed 50 px/s: 100 px in 200 ms gives 500 px/s, a fling.
			var seconds = Math.Max(1, e.EventTime - down.EventTime) / 1000f;
			float vx = (e.X - down.X) / seconds, vy = (e.Y - down.Y) / seconds;
			var start = down;
			down = null;
			return (Math.Abs(vx) > MinimumFlingVelocity || Math.Abs(vy) > MinimumFlingVelocity) && listener.OnFling(start, e, vx, vy);
		}

		public interface IOnGestureListener : Android.Runtime.IJavaObject
		{
			bool OnDown(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
		}

		public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
		{
			public virtual bool OnDown(MotionEvent e) => false;
			public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { None = 0 }

	public class InputMethodManager : Java.Lang.Object
	{
		/// <summary>Hides the keyboard of a window; with no window token there is none to hide.</summary>
		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
		{
			if (windowToken == null) return false;
			Device.Log("keyboard hidden");
			return true;
		}
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes { Null = 0, ClassText = 1, TextFlagCapCharacters = 0x1000, TextFlagNoSuggestions = 0x80000 }
}

namespace Android.Widget
{
	using Android.Views;

	public class TextView : View
	{
		public TextView(Android.Content.Context context) : base(context) { }
		public string Text { get; set; }
		public Color TextColor { get; private set; }
		public Color HintTextColor { get; private set; }
		public Typeface Typeface { get; set; }
		public GravityFlags Gravity { get; set; }
		public Android.Text.InputTypes InputType { get; set; } = Android.Text.InputTypes.ClassText;
		public void SetTextColor(Color color) => TextColor = color;
		public void SetHintTextColor(Color color) => HintTextColor = color;
	}

	public class EditText : TextView
	{
		public EditText(Android.Content.Context context) : base(context) { }
	}

	public class ImageView : View
	{
		public ImageView(Android.Content.Context context) : base(context) { }
		public Color? ColorFilter { get; private set; }
		public void SetColorFilter(Color color) => ColorFilter = color;
	}

	/// <summary>The search box with its inner parts under the platform's ids.</summary>
	public class SearchView : ViewGroup
	{
		public SearchView(Android.Content.Context context) : base(context)
		{
			AddView(new EditText(context) { Id = IdOf("android:id/search_src_text") });
			AddView(new View(context) { Id = IdOf("android:id/search_plate") });
			AddView(new ImageView(context) { Id = IdOf("android:id/search_mag_icon") });
			AddView(new ImageView(context) { Id = IdOf("android:id/search_close_btn") });
		}
	}

	public class ListView : ViewGroup
	{
		public ListView(Android.Content.Context context) : base(context) { }
		public int Selector { get; private set; }
		public Color CacheColorHint { get; set; }
		public void SetSelector(int resourceId) => Selector = resourceId;
	}
}

namespace Android.Webkit
{
	public interface IDownloadListener : Android.Runtime.IJavaObject
	{
		void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength);
	}

	public class WebSettings : Java.Lang.Object
	{
		public bool AllowUniversalAccessFromFileURLs { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
		public virtual void OnPageFinished(WebView view, string url) { }
	}

	/// <summary>Loads pages as asked, keeps the history and the headers each load carried.</summary>
	public class WebView : Android.Views.View
	{
		WebViewClient client = new WebViewClient();
		IDownloadListener downloads;
		public WebView(Android.Content.Context context) : base(context) { }
		public WebSettings Settings { get; } = new WebSettings();
		public List<(string Url, IDictionary<string, string> Headers)> Loaded { get; } = new List<(string, IDictionary<string, string>)>();
		public void SetWebViewClient(WebViewClient client) => this.client = client;
		public void SetDownloadListener(IDownloadListener listener) => downloads = listener;
		public bool CanGoBack() => Loaded.Count > 1;
		public void LoadUrl(string url) => LoadUrl(url, new Dictionary<string, string>());

		public void LoadUrl(string url, IDictionary<string, string> headers)
		{
			Loaded.Add((url, headers));
			Device.Log($"web load {url} [{string.Join(", ", headers.Select(h => h.Key + ": " + h.Value))}]");
			// Both callbacks run synchronously inside this call, before it returns; Android loads
			// asynchronously and calls the client later on the UI thread.
			client.OnPageStarted(this, url, null);
			client.OnPageFinished(this, url);
		}

		/// <summary>The user follows a link: the client may take the load over.</summary>
		public void Follow(string url)
		{
			if (!client.ShouldOverrideUrlLoading(this, url)) LoadUrl(url);
		}

		/// <summary>A link leads to a file: the download listener gets it.</summary>
		public void Download(string url, string mimetype) => downloads?.OnDownloadStart(url, "AndroidHost", null, mimetype, 0);
	}
}
