// Stand-in for Firebase messaging and the notification hub client. Firebase hands the pushed
// messages and new tokens that the host feeds in to the app's declared services; the hub is a
// server, kept here in memory: registrations by hub path, token and tags.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;

namespace Firebase.Messaging
{
	public class RemoteMessage : Java.Lang.Object
	{
		public RemoteMessage(IDictionary<string, string> data) { Data = data; }
		public IDictionary<string, string> Data { get; }
	}

	public class FirebaseMessagingService : Service
	{
		public const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";
		public virtual void OnMessageReceived(RemoteMessage message) { }
		public override Android.OS.IBinder OnBind(Android.Content.Intent intent) => null;

		/// <summary>A message arrives: the app's service for the messaging event gets it.</summary>
		public static int Deliver(IDictionary<string, string> data)
		{
			var services = Declared<FirebaseMessagingService>(MessagingEvent);
			foreach (var s in services) s.OnMessageReceived(new RemoteMessage(data));
			return services.Count;
		}

		internal static List<T> Declared<T>(string action) => Android.Device.Apps.SelectMany(a => a.GetTypes())
			.Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action)))
			.Select(t => (T)Activator.CreateInstance(t)).ToList();
	}
}

namespace Firebase.Iid
{
	public class FirebaseInstanceId : Java.Lang.Object
	{
		public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
		static string TokenFile => System.IO.Path.Combine(Android.Device.FilesDir, "firebase_token");
		/// <summary>The token handed out last, kept in the device's storage between starts.</summary>
		public string Token => System.IO.File.Exists(TokenFile) ? System.IO.File.ReadAllText(TokenFile) : null;

		/// <summary>Firebase hands the device a new token and tells the app's instance-id service.</summary>
		public static int Refresh(string token)
		{
			System.IO.Directory.CreateDirectory(Android.Device.FilesDir);
			System.IO.File.WriteAllText(TokenFile, token);
			var services = Firebase.Messaging.FirebaseMessagingService.Declared<FirebaseInstanceIdService>(FirebaseInstanceIdService.InstanceIdEvent);
			foreach (var s in services) s.OnTokenRefresh();
			return services.Count;
		}
	}

	public class FirebaseInstanceIdService : Service
	{
		public const string InstanceIdEvent = "com.google.firebase.INSTANCE_ID_EVENT";
		public virtual void OnTokenRefresh() { }
		public override Android.OS.IBinder OnBind(Android.Content.Intent intent) => null;
	}
}

namespace WindowsAzure.Messaging
{
	public class Registration : Java.Lang.Object
	{
		public Registration(string token, string[] tags) { Token = token; Tags = tags; }
		public string Token { get; }
		public string[] Tags { get; }
	}

	public class NotificationHub : Java.Lang.Object
	{
		/// <summary>The server's registrations, by hub path.</summary>
		public static Dictionary<string, List<Registration>> Server { get; } = new Dictionary<string, List<Registration>>();
		/// <summary>How many of the next calls the server fails, as when it cannot be reached.</summary>
		public static int FailuresToCome { get; set; }

		readonly string path;

		public NotificationHub(string notificationHubPath, string connectionString, Android.Content.Context context)
		{
			if (!connectionString.Contains("Endpoint=", StringComparison.OrdinalIgnoreCase))
				throw new Java.Lang.IllegalArgumentException("Endpoint was not found in connection string");
			path = notificationHubPath;
		}

		List<Registration> Call(string what)
		{
			lock (Server)
			{
				if (FailuresToCome > 0)
				{
					FailuresToCome--;
					throw new Java.IO.IOException($"{what} failed: hub not reachable");
				}
				return Server.TryGetValue(path, out var list) ? list : Server[path] = new List<Registration>();
			}
		}

		public void UnregisterAll(string pnsHandle)
		{
			if (pnsHandle == null) throw new Java.Lang.IllegalArgumentException("pnsHandle");
			var list = Call("unregister");
			lock (Server) list.RemoveAll(r => r.Token == pnsHandle);
			Android.Device.Log($"hub {path}: registrations of {pnsHandle} removed");
		}

		public Registration Register(string pnsHandle, params string[] tags)
		{
			if (pnsHandle == null) throw new Java.Lang.IllegalArgumentException("pnsHandle");
			var list = Call("register");
			var registration = new Registration(pnsHandle, tags);
			lock (Server) list.Add(registration);
			Android.Device.Log($"hub {path}: registered {pnsHandle} [{string.Join(", ", tags)}]");
			return registration;
		}
	}
}
