// Stand-in for android.graphics, android.media, android.provider, the preferences and the support
// library as the app calls them. Bitmaps decode, scale, rotate and compress real image bytes with
// SkiaSharp; EXIF orientation is read from the file; the media player reads WAV files and ends a
// clip when the device clock has moved past its length; preferences live in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SkiaSharp;

namespace Android.Graphics
{
	public struct Color
	{
		readonly uint argb;
		public Color(int argb) { this.argb = (uint)argb; }
		public static Color Red => new Color(unchecked((int)0xFFFF0000));
		public static Color Transparent => new Color(0);
		public static Color Argb(int a, int r, int g, int b) => new Color((a << 24) | (r << 16) | (g << 8) | b);
		public int ToArgb() => (int)argb;
		public static explicit operator int(Color color) => color.ToArgb();
		public override string ToString() => $"#{argb:X8}";
	}

	public class Typeface : Java.Lang.Object
	{
		Typeface(SKTypeface face) { Face = face; }
		public SKTypeface Face { get; }

		/// <summary>Throws when the asset is missing or is no font, as Android does.</summary>
		public static Typeface CreateFromAsset(Android.Content.Res.AssetManager assets, string path) =>
			new Typeface(SKTypeface.FromFile(System.IO.Path.Combine(assets.Root, path)) ?? throw new Java.Lang.RuntimeException($"Font asset not found {path}"));
	}

	public class Matrix : Java.Lang.Object
	{
		public float Rotation { get; private set; }
		/// <summary>
		/// Only an angle is kept, summed modulo 360; Android's Matrix composes a full transform,
		/// and CreateBitmap below reads nothing but this angle.
		/// </summary>
		public bool PreRotate(float degrees) { Rotation = (Rotation + degrees) % 360; return true; }
	}

	public class Bitmap : Java.Lang.Object
	{
		public enum CompressFormat { Jpeg, Png }

		internal Bitmap(SKBitmap pixels) { Pixels = pixels; }
		public SKBitmap Pixels { get; }
		public int Width => Pixels.Width;
		public int Height => Pixels.Height;

		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			using var image = SKImage.FromBitmap(Pixels);
			using var data = image.Encode(format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, quality);
			data.SaveTo(stream);
			return true;
		}

		public static Bitmap CreateScaledBitmap(Bitmap src, int width, int height, bool filter) =>
			new Bitmap(src.Pixels.Resize(new SKImageInfo(width, height), filter ? SKFilterQuality.Medium : SKFilterQuality.None));

		/// <summary>The part of the source at x, y of width × height, turned by the matrix's rotation.</summary>
		public static Bitmap CreateBitmap(Bitmap src, int x, int y, int width, int height, Matrix m, bool filter)
		{
			var radians = m.Rotation * Math.PI / 180;
			double c = Math.Abs(Math.Cos(radians)), s = Math.Abs(Math.Sin(radians));
			var result = new SKBitmap((int)Math.Round(width * c + height * s), (int)Math.Round(width * s + height * c));
			using (var canvas = new SKCanvas(result))
			{
				canvas.Translate(result.Width / 2f, result.Height / 2f);
				canvas.RotateDegrees(m.Rotation);
				canvas.DrawBitmap(src.Pixels, SKRect.Create(x, y, width, height), SKRect.Create(-width / 2f, -height / 2f, width, height));
			}
			return new Bitmap(result);
		}
	}

	public static class BitmapFactory
	{
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
		{
			var pixels = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
			return pixels == null ? null : new Bitmap(pixels);
		}

		public static Bitmap DecodeFile(string path)
		{
			var pixels = SKBitmap.Decode(path);
			return pixels == null ? null : new Bitmap(pixels);
		}
	}
}

namespace Android.Media
{
	public enum Orientation { Undefined = 0, Normal = 1, Rotate180 = 3, Rotate90 = 6, Rotate270 = 8 }
	public enum RingtoneType { Notification = 2 }
	public enum AudioUsageKind { Notification = 5 }

	public static class RingtoneManager
	{
		public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
	}

	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";
		readonly int orientation;

		public ExifInterface(string path)
		{
			using var codec = SKCodec.Create(path) ?? throw new Java.IO.IOException($"Cannot read {path}");
			orientation = (int)codec.EncodedOrigin;
		}

		/// <summary>
		/// Only the orientation tag is known here, and any other tag gives the default, unlike
		/// Android, which reads each stored tag.
		/// </summary>
		public int GetAttributeInt(string tag, int defaultValue) => tag == TagOrientation && orientation != 0 ? orientation : defaultValue;
	}

	/// <summary>Plays WAV files: what it plays goes to the device log, and the clip ends on the device clock.</summary>
	public class MediaPlayer : Java.Lang.Object
	{
		enum Stage { Idle, Initialized, Prepared, Started, Paused, Stopped, Released }
		Stage stage;
		string source;
		long length, position, startedAt;

		public MediaPlayer() { Device.Ticked += Tick; }
		public event EventHandler Completion;
		public bool Looping { get; set; }
		public bool IsPlaying => stage == Stage.Started;
		public float Volume { get; private set; } = 1;

		void Need(params Stage[] stages)
		{
			if (!stages.Contains(stage)) throw new Java.Lang.IllegalStateException($"MediaPlayer is {stage}");
		}

		public void Reset() { stage = Stage.Idle; source = null; }

		public void SetDataSource(string path)
		{
			Need(Stage.Idle);
			if (!File.Exists(path)) throw new Java.IO.IOException($"setDataSource failed: {path}");
			source = path;
			stage = Stage.Initialized;
		}

		/// <summary>
		/// The URI's path is opened as a file, so content URIs that Android resolves through the
		/// context fail here.
		/// </summary>
		public void SetDataSource(Android.Content.Context context, Android.Net.Uri uri) => SetDataSource(uri.Path);

		/// <summary>Reads the WAV header for the clip's length; anything else fails as Android fails.</summary>
		public void Prepare()
		{
			Need(Stage.Initialized, Stage.Stopped);
			var bytes = File.ReadAllBytes(source);
			if (bytes.Length < 44 || System.Text.Encoding.ASCII.GetString(bytes, 8, 4) != "WAVE")
				throw new Java.IO.IOException("Prepare failed.: status=0x1");
			int byteRate = BitConverter.ToInt32(bytes, 28), at = 12;
			while (at + 8 <= bytes.Length && System.Text.Encoding.ASCII.GetString(bytes, at, 4) != "data") at += 8 + BitConverter.ToInt32(bytes, at + 4);
			length = at + 8 <= bytes.Length && byteRate > 0 ? BitConverter.ToUInt32(bytes, at + 4) * 1000L / byteRate : 0;
			position = 0;
			stage = Stage.Prepared;
		}

		public void Start()
		{
			Need(Stage.Prepared, Stage.Paused, Stage.Started);
			if (stage != Stage.Started) startedAt = Device.ElapsedRealtime - position;
			stage = Stage.Started;
			Device.Log($"audio playing {Path.GetFileName(source)} from {position} of {length} ms at volume {Volume}");
		}

		public void Pause()
		{
			if (stage != Stage.Started) return;
			position = Device.ElapsedRealtime - startedAt;
			stage = Stage.Paused;
			Device.Log($"audio paused at {position} ms");
		}

		public void SeekTo(int milliseconds)
		{
			position = Math.Min(milliseconds, length);
			startedAt = Device.ElapsedRealtime - position;
		}

		public void Stop() { Need(Stage.Prepared, Stage.Started, Stage.Paused, Stage.Stopped); stage = Stage.Stopped; }
		/// <summary>
		/// Keeps the left channel's volume only; Android sets each channel.
		/// </summary>
		public void SetVolume(float left, float right) => Volume = left;

		public void Release()
		{
			Device.Ticked -= Tick;
			stage = Stage.Released;
		}

		void Tick()
		{
			if (stage != Stage.Started || Device.ElapsedRealtime - startedAt < length) return;
			if (Looping) { startedAt += Math.Max(1, length); return; }
			position = length;
			stage = Stage.Paused;
			Device.Log($"audio ended {Path.GetFileName(source)}");
			Completion?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace Android.Content
{
	public enum FileCreationMode { Private = 0 }

	public interface ISharedPreferences : Android.Runtime.IJavaObject
	{
		string GetString(string key, string defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor Clear();
		bool Commit();
	}

	/// <summary>Preferences in a JSON file under the app's files folder.</summary>
	public class SharedPreferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
	{
		readonly string path;
		readonly Dictionary<string, object> edits = new Dictionary<string, object>();
		bool clear;

		public SharedPreferences(string name) { path = System.IO.Path.Combine(Device.FilesDir, "shared_prefs", name + ".json"); }

		Dictionary<string, object> Read() => File.Exists(path)
			? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
			: new Dictionary<string, object>();

		public string GetString(string key, string defValue) => Read().TryGetValue(key, out var v) && v is string s ? s : defValue;
		public bool GetBoolean(string key, bool defValue) => Read().TryGetValue(key, out var v) && v is bool b ? b : defValue;
		/// <summary>
		/// Returns this same object, so pending edits are shared by every editor taken from it,
		/// where Android gives a separate editor for each call.
		/// </summary>
		public ISharedPreferencesEditor Edit() => this;
		public ISharedPreferencesEditor PutString(string key, string value) { edits[key] = value; return this; }
		public ISharedPreferencesEditor PutBoolean(string key, bool value) { edits[key] = value; return this; }
		public ISharedPreferencesEditor Clear() { clear = true; return this; }

		public bool Commit()
		{
			lock (typeof(SharedPreferences))
			{
				var values = clear ? new Dictionary<string, object>() : Read();
				foreach (var e in edits) values[e.Key] = e.Value;
				edits.Clear();
				clear = false;
				Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
				File.WriteAllText(path, Newtonsoft.Json.JsonConvert.SerializeObject(values));
			}
			return true;
		}
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context) =>
			new Android.Content.SharedPreferences(context.PackageName + "_preferences");
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";

		public static class Images
		{
			public static class Media
			{
				public static Android.Graphics.Bitmap GetBitmap(Android.Content.ContentResolver resolver, Android.Net.Uri uri) =>
					Android.Graphics.BitmapFactory.DecodeFile(uri.Path) ?? throw new Java.IO.FileNotFoundException(uri.ToString());
			}
		}
	}

	public static class Browser
	{
		public const string ExtraHeaders = "com.android.browser.headers";
	}
}

namespace Android.Util
{
	/// <summary>
	/// Fixed at 2.625 in this stub; on Android the value comes from the device's screen.
	/// </summary>
	public class DisplayMetrics { public float Density { get; set; } = 2.625f; }
}

namespace Android.Locations
{
	/// <summary>Only here so that the namespace that the app imports exists.</summary>
	public class Location : Java.Lang.Object { }
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string Camera = "android.permission.CAMERA";
		}
	}

	public static class Resource
	{
		public static class Color
		{
			public const int Transparent = 0x0106000d;
		}
	}
}

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
		public static Android.Content.PM.Permission CheckSelfPermission(Android.Content.Context context, string permission) =>
			context.PackageManager.GrantedPermissions.Contains(permission) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
	}

	/// <summary>
	/// Hands out content URIs for files, for the provider that the manifest declares with the paths of
	/// its meta-data; the camera that the host plays writes through them.
	/// </summary>
	public static class FileProvider
	{
		static readonly System.Xml.Linq.XNamespace Ns = "http://schemas.android.com/apk/res/android";
		public static Dictionary<string, Java.IO.File> Shared { get; } = new Dictionary<string, Java.IO.File>();

		public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file)
		{
			var provider = Device.Manifest?.Descendants("provider").FirstOrDefault(p => ((string)p.Attribute(Ns + "authorities"))?.Split(';').Contains(authority) == true)
				?? throw new Java.Lang.IllegalArgumentException($"Couldn't find meta-data for provider with authority {authority}");
			var paths = System.Xml.Linq.XDocument.Load(Android.Content.Res.Resources.Reference((string)provider.Element("meta-data").Attribute(Ns + "resource")));
			var full = System.IO.Path.GetFullPath(file.Path);
			// Only app-specific external storage has a root here: GetExternalFilesDir lies under Device.FilesDir.
			foreach (var root in paths.Root.Elements("external-files-path"))
			{
				var dir = System.IO.Path.GetFullPath(System.IO.Path.Combine(Device.FilesDir, (string)root.Attribute("path") ?? ""));
				if (!full.StartsWith(dir + System.IO.Path.DirectorySeparatorChar)) continue;
				var uri = Android.Net.Uri.Parse($"content://{authority}/{(string)root.Attribute("name")}/{System.IO.Path.GetRelativePath(dir, full)}");
				lock (Shared) Shared[uri.ToString()] = file;
				return uri;
			}
			throw new Java.Lang.IllegalArgumentException($"Failed to find configured root that contains {full}");
		}
	}
}
