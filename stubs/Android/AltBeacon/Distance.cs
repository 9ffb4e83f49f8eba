// Stand-in for the Java beacon library (org/altbeacon/beacon/distance): the Java-side classes that
// the AltBeacon binding reaches through the JNI stand-in. Methods carry their Java names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Java.Interop;
using Newtonsoft.Json.Linq;

namespace Org.Altbeacon.Library.Distance
{
	/// <summary>The phone a distance formula was measured on.</summary>
	[JavaClass("org/altbeacon/beacon/distance/AndroidModel")]
	public class AndroidModel
	{
		public AndroidModel(string version, string buildNumber, string model, string manufacturer)
		{
			this.version = version; this.buildNumber = buildNumber; this.model = model; this.manufacturer = manufacturer;
		}

		readonly string version, buildNumber, model, manufacturer;
		public string getVersion() => version;
		public string getBuildNumber() => buildNumber;
		public string getModel() => model;
		public string getManufacturer() => manufacturer;

		public static AndroidModel forThisDevice() =>
			new AndroidModel(Android.OS.Build.VERSION.Release, Android.OS.Build.Id, Android.OS.Build.Model, Android.OS.Build.Manufacturer);

		/// <summary>0 unless the manufacturer matches; then one more for the model, build and version matching in turn.</summary>
		public int matchScore(AndroidModel other)
		{
			int score = 0;
			if (string.Equals(manufacturer, other.manufacturer, StringComparison.OrdinalIgnoreCase))
			{
				score = 1;
				if (model == other.model)
				{
					score = 2;
					if (buildNumber == other.buildNumber)
					{
						score = 3;
						if (version == other.version) score = 4;
					}
				}
			}
			return score;
		}

		public override string ToString() => $"{manufacturer};{model};{buildNumber};{version}";
	}

	/// <summary>rssi/txPower below 1 gives ratio^10; above, c1 * ratio^c2 + c3 metres.</summary>
	[JavaClass("org/altbeacon/beacon/distance/CurveFittedDistanceCalculator")]
	[JavaClass("org/altbeacon/beacon/distance/DistanceCalculator")]
	public class CurveFittedDistanceCalculator
	{
		readonly double c1, c2, c3;
		public CurveFittedDistanceCalculator(double coefficient1, double coefficient2, double coefficient3) { c1 = coefficient1; c2 = coefficient2; c3 = coefficient3; }

		public double calculateDistance(int txPower, double rssi)
		{
			if (rssi == 0) return -1.0;
			double ratio = rssi / txPower;
			if (ratio < 1.0) return Math.Pow(ratio, 10);
			return c1 * Math.Pow(ratio, c2) + c3;
		}
	}

	/// <summary>Picks the formula of the known model that best matches the requested one; known models can be fetched as JSON.</summary>
	[JavaClass("org/altbeacon/beacon/distance/ModelSpecificDistanceCalculator")]
	public class ModelSpecificDistanceCalculator
	{
		/// <summary>
		/// This stub builds in one phone, marked default, so every device ends up with that phone's
		/// formula. The library's bundled table covers more phones.
		/// </summary>
		const string Builtin = "{\"models\":[{\"coefficient1\":0.42093,\"coefficient2\":6.9476,\"coefficient3\":0.54992,\"version\":\"4.4.2\",\"build_number\":\"KOT49H\",\"model\":\"Nexus 4\",\"manufacturer\":\"LGE\",\"default\":true}]}";
		readonly Dictionary<AndroidModel, CurveFittedDistanceCalculator> formulas = new Dictionary<AndroidModel, CurveFittedDistanceCalculator>();
		readonly AndroidModel requested;
		AndroidModel model, defaultModel;
		CurveFittedDistanceCalculator calculator;

		public ModelSpecificDistanceCalculator(Android.Content.Context context, string remoteUpdateUrlString) : this(context, remoteUpdateUrlString, AndroidModel.forThisDevice()) { }

		public ModelSpecificDistanceCalculator(Android.Content.Context context, string remoteUpdateUrlString, AndroidModel model)
		{
			requested = model ?? AndroidModel.forThisDevice();
			Load(Builtin);
			if (remoteUpdateUrlString != null)
			{
				var fetcher = new DistanceConfigFetcher(remoteUpdateUrlString, "Android Beacon Library");
				// The fetch runs synchronously inside this constructor and can block for up to the
				// 10 second timeout. The library fetches remote updates in the background.
				fetcher.request();
				if (fetcher.getResponseCode() == 200 && fetcher.getException() == null)
				{
					try { Load(fetcher.getResponseString()); }
					catch (Newtonsoft.Json.JsonException) { }
				}
			}
			Choose();
		}

		void Load(string json)
		{
			var loaded = new Dictionary<AndroidModel, CurveFittedDistanceCalculator>();
			AndroidModel fallback = null;
			foreach (var m in JObject.Parse(json)["models"])
			{
				var am = new AndroidModel((string)m["version"], (string)m["build_number"], (string)m["model"], (string)m["manufacturer"]);
				loaded[am] = new CurveFittedDistanceCalculator((double)m["coefficient1"], (double)m["coefficient2"], (double)m["coefficient3"]);
				if ((bool?)m["default"] == true) fallback = am;
			}
			formulas.Clear();
			foreach (var f in loaded) formulas[f.Key] = f.Value;
			defaultModel = fallback;
		}

		void Choose()
		{
			var best = formulas.Keys.Select(k => (k, score: k.matchScore(requested))).Where(p => p.score > 0).OrderByDescending(p => p.score).FirstOrDefault();
			model = best.k ?? defaultModel;
			calculator = model == null ? null : formulas[model];
		}

		public AndroidModel getModel() => model;
		public AndroidModel getRequestedModel() => requested;
		public double calculateDistance(int txPower, double rssi) => calculator == null ? -1.0 : calculator.calculateDistance(txPower, rssi);
	}

	/// <summary>Fetches a URL over HTTP; the result and any failure stay in its fields.</summary>
	[JavaClass("org/altbeacon/beacon/distance/DistanceConfigFetcher")]
	public class DistanceConfigFetcher
	{
		static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly string url, userAgent;
		int mResponseCode = -1;
		string mResponse;
		Java.Lang.Exception mException;

		public DistanceConfigFetcher(string urlString, string userAgentString) { url = urlString; userAgent = userAgentString; }

		public void request()
		{
			mResponse = null;
			mException = null;
			try
			{
				var message = new HttpRequestMessage(HttpMethod.Get, url);
				if (userAgent != null) message.Headers.TryAddWithoutValidation("User-Agent", userAgent);
				using var response = Http.Send(message);
				mResponseCode = (int)response.StatusCode;
				if (response.IsSuccessStatusCode)
					mResponse = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				else
					mException = new Java.IO.IOException($"HTTP {mResponseCode} from {url}");
			}
			catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException || e is UriFormatException || e is System.Threading.Tasks.TaskCanceledException)
			{
				mException = new Java.IO.IOException(e.Message);
			}
		}

		public Java.Lang.Exception getException() => mException;
		public int getResponseCode() => mResponseCode;
		public string getResponseString() => mResponse;
	}
}
