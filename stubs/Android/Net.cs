// Stand-in for android.net.Uri.

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;
		Uri(string text) { this.text = text; }
		public static Uri Parse(string text) => new Uri(text);
		public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
		/// <summary>
		/// Also escapes ! ' ( ) *, which Android's Uri.encode keeps.
		/// </summary>
		public static string Encode(string text) => System.Uri.EscapeDataString(text);
		public string Path => System.Uri.TryCreate(text, System.UriKind.Absolute, out var u) ? u.LocalPath : text;
		public string Host => System.Uri.TryCreate(text, System.UriKind.Absolute, out var u) && u.Host != "" ? u.Host : null;
		public override string ToString() => text;
	}
}
