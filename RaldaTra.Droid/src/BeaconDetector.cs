using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using AltBeaconOrg.BoundBeacon;
using AltBeaconOrg.BoundBeacon.Powersave;
using AltBeaconOrg.BoundBeacon.Startup;
using RaldaTra.Beacons;
using RaldaTra.Core;
using Java.Util;
using Xamarin.Forms;
using Application = Android.App.Application;
using Beacon = AltBeaconOrg.BoundBeacon.Beacon;
using Region = AltBeaconOrg.BoundBeacon.Region;

namespace RaldaTra.Droid
{
	public partial class BeaconDetector : Java.Lang.Object, IBeaconDetector, IBootstrapNotifier, IMonitorNotifier, IRangeNotifier, IBeaconConsumer
	{
		#region Properties
		private IBeaconEventReporter BeaconEventReporter { get; set; }
		private ILogger Logger { get; set; }
		private BeaconManager BeaconManager { get; set; }
		private BackgroundPowerSaver BackgroundPowerSaver { get; set; }
		private RegionBootstrap RegionBootstrap { get; set; }
		private Region CurrentRegion { get; set; }
		private List<Region> Regions { get; set; } = new List<Region>();
		private Beacon NearestBeacon { get; set; }
		private bool IsInsideRegion { get; set; }
		public Context ApplicationContext => Application.Context;
		#endregion

		#region Constructors
		public BeaconDetector(IBeaconEventReporter beaconEventReporter, ILogger logger)
		{
			BeaconEventReporter = beaconEventReporter;
			Logger = logger;
			InitializerAltBeaconObjects();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Creates the region(s) from the provided beacons and binds to the beacon service.
		/// </summary>
		/// <param name="beacons"></param>
		public void Start(Core.Beacon[] beacons)
		{
			// Skips the stop/rebind cycle when the configured beacons don't require a restart, so
			// repeated calls with the same list keep current monitoring and ranging state.
			if (!RestartRequired(beacons)) return;

			Stop();

			// Stop has already run, so a null or empty list leaves the detector unbound with no
			// regions.
			if (beacons == null || !beacons.Any()) return;

			CreateRegions(beacons);

			// Monitoring starts only after binding, when OnBeaconServiceConnect calls
			// StartMonitoringRegions.
			BeaconManager.Bind(this);
		}

		/// <summary>
		/// Ends ranging for the current region and stops monitoring all of the regions.
		/// </summary>
		public void Stop()
		{
			// Regions are removed from the bootstrap before the list is rebuilt, because
			// CreateRegions clears Regions and the old ones could no longer be removed.
			StopMonitoringRegions();
			Regions.Clear();

			if (CurrentRegion != null) BeaconManager.StopRangingBeaconsInRegion(CurrentRegion);

			BeaconManager.Unbind(this);

			// Resetting this state lets the next DidEnterRegion start ranging and report again
			// instead of being ignored.
			CurrentRegion = null;
			NearestBeacon = null;
			IsInsideRegion = false;
		}
		#endregion

		#region IBootstrapNotifier, IMonitorNotifier Implmentation
		public void DidEnterRegion(Region region)
		{
			// Only one region is tracked at a time; entering another region while inside one is
			// ignored.
			if (IsInsideRegion)
			{
				return;
			}

			IsInsideRegion = true;
			CurrentRegion = region;

			BeaconManager.StartRangingBeaconsInRegion(region);
			BeaconEventReporter.ReportRegionEntered(region.Id1.ToString());
		}

		public void DidExitRegion(Region region)
		{
			// Exit callbacks are ignored unless they are for the region whose enter was accepted,
			// so exits never get reported without a matching enter.
			if (!IsInsideRegion || region.UniqueId != CurrentRegion.UniqueId)
			{
				return;
			}

			IsInsideRegion = false;
			BeaconManager.StopRangingBeaconsInRegion(region);

			CurrentRegion = null;
			NearestBeacon = null;

			BeaconEventReporter.ReportRegionLeft(region.Id1.ToString());
		}

		public void DidRangeBeaconsInRegion(ICollection<Beacon> beacons, Region region)
		{
			Beacon newNearestBeacon = null;
			foreach (var b in beacons)
			{
				if (newNearestBeacon == null || (b.Distance < newNearestBeacon.Distance))
				{
					newNearestBeacon = b;
				}
			}

			// An empty range result keeps the previous nearest beacon and reports nothing.
			if (newNearestBeacon == null)
			{
				return;
			}

			// Beacons are compared by their string form, so a change in distance alone doesn't
			// report a new nearest beacon.
			if ((NearestBeacon == null) || (newNearestBeacon.ToString() != NearestBeacon.ToString()))
			{
				BeaconEventReporter.ReportNearestBeaconChanged(newNearestBeacon.Id1.ToString(),
															   (ushort)newNearestBeacon.Id2.ToInt(),
															   (ushort)newNearestBeacon.Id3.ToInt());
				NearestBeacon = newNearestBeacon;
			}
		}

		public void DidDetermineStateForRegion(int state, Region region)
		{
			// A state of 1 is handled as entering the region; other states are ignored here, so
			// exits arrive only through DidExitRegion.
			if (state == 1)
			{
				DidEnterRegion(region);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// A restart is needed when the distinct UUIDs asked for differ from the regions created last.
		/// </summary>
		bool RestartRequired(Core.Beacon[] beacons)
		{
			var uuids = (beacons ?? new Core.Beacon[0]).Select(b => b.Uuid).Distinct().OrderBy(u => u);
			return !uuids.SequenceEqual(Regions.Select(r => r.UniqueId).OrderBy(u => u));
		}

		/// <summary>
		/// Creats the beacon object, sets the extra layouts, and creates background object
		/// </summary>
		void InitializerAltBeaconObjects()
		{
			BeaconManager = BeaconManager.GetInstanceForApplication(ApplicationContext);

			// Scanning runs as a foreground service with this notification; 8713 is the
			// notification id passed to it.
			BeaconManager.EnableForegroundServiceScanning(CreateBackgroundServiceNotification(ApplicationContext), 8713);
			BeaconManager.SetEnableScheduledScanJobs(false);
			BeaconManager.BackgroundBetweenScanPeriod = 5000L;
			BeaconManager.BackgroundScanPeriod = 1100L;

			BeaconManager.AddRangeNotifier(this);

			BeaconParser iBeaconParser = new BeaconParser();
			// The layout matches iBeacon frames: a 16-byte UUID, two 2-byte ids and a 1-byte
			// measured power.
			iBeaconParser.SetBeaconLayout("m:2-3=0215,i:4-19,i:20-21,i:22-23,p:24-24");

			BeaconManager.BeaconParsers.Add(iBeaconParser);

			//Method needed to save resources, settings don't work withotu it
			BackgroundPowerSaver = new BackgroundPowerSaver(ApplicationContext);
		}

		/// <summary>
		/// Create the Region(s) for this Notifier.
		/// Can register multiple UUID for listening
		/// </summary>
		void CreateRegions(Core.Beacon[] beacons)
		{
			Regions.Clear();

			var uuids = beacons.Select(b => b.Uuid).Distinct();
			foreach (var uuid in uuids)
			{
				try
				{
					// A malformed UUID is logged and skipped, so the other regions are still
					// created.
					var identifier = Identifier.FromUuid(UUID.FromString(uuid));

					// The Region's unique id is the UUID string, with the major and minor left as
					// wildcards.
					Regions.Add(new Region(uuid, identifier, null, null));
				}
				catch (System.Exception ex)
				{
					Logger.Error("Failed to create beacon region", ex);
				}
			}
		}

		/// <summary>
		/// Start Monitoring for Regions registered previously
		/// </summary>
		void StartMonitoringRegions()
		{
			if (RegionBootstrap == null)
			{
				RegionBootstrap = new RegionBootstrap(this, Regions);
			}
			else
			{
				foreach (var region in Regions)
				{
					RegionBootstrap.AddRegion(region);
				}
			}
		}

		/// <summary>
		/// Stops Monitoring for Regions
		/// </summary>
		void StopMonitoringRegions()
		{
			if (RegionBootstrap == null) return;

			foreach (var region in Regions)
			{
				RegionBootstrap.RemoveRegion(region);
			}
		}

		/// <summary>
		/// We need to create a notification for android background service
		/// </summary>
		Notification CreateBackgroundServiceNotification(Context context)
		{
			string channelId = $"{Application.Context.PackageName}.service";

			// Channel-based builders exist only from API 26 on.
			var builder = (int)Build.VERSION.SdkInt < 26 ?
						  new Notification.Builder(Application.Context) :
						  new Notification.Builder(Application.Context, channelId);

			builder.SetContentTitle("Scanning for Beacons");
			builder.SetContentIntent(PendingIntent.GetActivity(context, 0, new Intent(context, typeof(MainActivity)), PendingIntentFlags.UpdateCurrent));

			builder = (int)Build.VERSION.SdkInt < 21 ?
					  builder.SetSmallIcon(Resource.Drawable.ic_stat_notify_raldatra) :
					  builder.SetSmallIcon(Resource.Mipmap.launcher_foreground);

			return builder.Build();
		}
		#endregion

		#region IBeaconConsumer Impl
		public bool BindService(Intent p0, IServiceConnection p1, int p2)
		{
			return ApplicationContext.BindService(p0, p1, (Bind)p2);
		}

		public void OnBeaconServiceConnect()
		{
			StartMonitoringRegions();
		}

		public void UnbindService(IServiceConnection p0)
		{
			ApplicationContext.UnbindService(p0);
		}
		#endregion
	}
}
