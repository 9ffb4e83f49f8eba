// Stand-in for the Java beacon library (org/altbeacon/bluetooth): the crash resolver that watches
// for the Bluetooth stack failing after too many distinct devices and counts its recoveries.
using System.Collections.Generic;
using Java.Interop;

namespace Org.Altbeacon.Library.Bluetooth
{
	[JavaClass("org/altbeacon/bluetooth/BluetoothCrashResolver")]
	public class BluetoothCrashResolver
	{
		/// <summary>The stack is known to fail at this many distinct addresses; recovery starts before it.</summary>
		public const int MaxDistinctDevices = 1990, PredictiveThreshold = MaxDistinctDevices - 100;
		readonly Android.Content.Context context;
		readonly HashSet<string> distinctDevices = new HashSet<string>();
		readonly Receiver receiver;
		object updateNotifier;
		int detectedCrashCount, recoveryAttemptCount;
		bool recoveryInProgress, lastRecoverySucceeded;
		long lastBluetoothCrashDetectionTime;

		public BluetoothCrashResolver(Android.Content.Context context)
		{
			this.context = context;
			receiver = new Receiver(this);
		}

		public void start() => context.RegisterReceiver(receiver, new Android.Content.IntentFilter(Android.Bluetooth.BluetoothAdapter.ActionDiscoveryFinished));
		public void stop() => context.UnregisterReceiver(receiver);
		public void enableDebug() { }
		public void disableDebug() { }
		public void setUpdateNotifier(object notifier) => updateNotifier = notifier;
		public int getDetectedCrashCount() => detectedCrashCount;
		public int getRecoveryAttemptCount() => recoveryAttemptCount;
		public bool isRecoveryInProgress() => recoveryInProgress;
		public bool isLastRecoverySucceeded() => lastRecoverySucceeded;
		public long getLastBluetoothCrashDetectionTime() => lastBluetoothCrashDetectionTime;

		public void notifyScannedDevice(Android.Bluetooth.BluetoothDevice device, object scanner)
		{
			if (device == null || !distinctDevices.Add(device.Address)) return;
			if (distinctDevices.Count >= PredictiveThreshold && !recoveryInProgress) startRecovery();
			processStateChange();
		}

		public void crashDetected()
		{
			detectedCrashCount++;
			lastBluetoothCrashDetectionTime = Android.OS.SystemClock.ElapsedRealtime();
			if (!recoveryInProgress) startRecovery();
			processStateChange();
		}

		/// <summary>Saves the counts to the app's files.</summary>
		public void forceFlush()
		{
			System.IO.Directory.CreateDirectory(Android.Device.FilesDir);
			System.IO.File.WriteAllLines(System.IO.Path.Combine(Android.Device.FilesDir, "BluetoothCrashResolverState.txt"),
				new[] { lastBluetoothCrashDetectionTime.ToString(), detectedCrashCount.ToString(), recoveryAttemptCount.ToString(), lastRecoverySucceeded ? "1" : "0" });
		}

		/// <summary>Discovery clears the stack's device cache; its end finishes the recovery.</summary>
		void startRecovery()
		{
			recoveryAttemptCount++;
			recoveryInProgress = true;
			lastRecoverySucceeded = false;
			// This stub only logs, where the library starts Bluetooth discovery. A recovery here
			// ends only when a discovery started elsewhere finishes while start has the receiver
			// registered.
			Android.Device.Log("Bluetooth crash recovery: discovery started to clear the device cache");
		}

		void finishRecovery()
		{
			if (!recoveryInProgress) return;
			recoveryInProgress = false;
			lastRecoverySucceeded = true;
			distinctDevices.Clear();
			processStateChange();
		}

		void processStateChange()
		{
			if (updateNotifier != null) Jvm.Call(updateNotifier, "dataUpdated", "()V");
		}

		sealed class Receiver : Android.Content.BroadcastReceiver
		{
			readonly BluetoothCrashResolver owner;
			public Receiver(BluetoothCrashResolver owner) { this.owner = owner; }
			public override void OnReceive(Android.Content.Context context, Android.Content.Intent intent) => owner.finishRecovery();
		}
	}
}
