// Stand-in for android.net.Uri, android.media audio attributes and android.views ids.
using System.Collections.Generic;

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;
		Uri(string text) { this.text = text; }
		public static Uri Parse(string text) => new Uri(text);
		public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
		public string Path => System.Uri.TryCreate(text, System.UriKind.Absolute, out var u) ? u.LocalPath : text;
		public override string ToString() => text;
	}
}

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		public View(Android.Content.Context context) { Context = context; }
		public Android.Content.Context Context { get; }

		/// <summary>The id of a named resource; the same name always gets the same id.</summary>
		public static int IdOf(string name)
		{
			lock (ids)
			{
				if (!ids.TryGetValue(name, out var id)) ids[name] = id = 0x7f0a0000 + ids.Count + 1;
				return id;
			}
		}
	}
}
