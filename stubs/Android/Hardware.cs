// Stand-in for android.hardware sensors, android.telephony and the vibrator: the host feeds in
// accelerometer readings and signal strengths, which reach the registered listeners.
using System.Collections.Generic;
using System.Linq;

namespace Android.Hardware
{
	public enum SensorType { Accelerometer = 1 }
	public enum SensorDelay { Fastest = 0, Game = 1, Ui = 2, Normal = 3 }
	public enum SensorStatus { Unreliable = 0, AccuracyLow = 1, AccuracyMedium = 2, AccuracyHigh = 3 }

	public class Sensor : Java.Lang.Object
	{
		internal Sensor(SensorType type) { Type = type; }
		public SensorType Type { get; }
	}

	public class SensorEvent : Java.Lang.Object
	{
		internal SensorEvent(Sensor sensor, float[] values) { Sensor = sensor; Values = values; }
		public Sensor Sensor { get; }
		public IList<float> Values { get; }
	}

	public interface ISensorEventListener : Android.Runtime.IJavaObject
	{
		void OnAccuracyChanged(Sensor sensor, [Android.Runtime.GeneratedEnum] SensorStatus accuracy);
		void OnSensorChanged(SensorEvent e);
	}

	public class SensorManager : Java.Lang.Object
	{
		readonly Dictionary<SensorType, Sensor> sensors = new Dictionary<SensorType, Sensor> { [SensorType.Accelerometer] = new Sensor(SensorType.Accelerometer) };
		readonly List<(ISensorEventListener Listener, Sensor Sensor)> listeners = new List<(ISensorEventListener, Sensor)>();

		public Sensor GetDefaultSensor(SensorType type) => sensors.TryGetValue(type, out var s) ? s : null;

		/// <summary>
		/// Ignores the delay and always returns true in this stub, even for a null sensor;
		/// Android's registerListener returns false when the sensor is unsupported or cannot be
		/// enabled.
		/// </summary>
		public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay delay)
		{
			lock (listeners) listeners.Add((listener, sensor));
			return true;
		}

		public void UnregisterListener(ISensorEventListener listener)
		{
			lock (listeners) listeners.RemoveAll(l => l.Listener == listener);
		}

		/// <summary>A reading of the sensor of this type reaches its listeners.</summary>
		public int Feed(SensorType type, params float[] values)
		{
			List<(ISensorEventListener Listener, Sensor Sensor)> now;
			lock (listeners) now = listeners.Where(l => l.Sensor?.Type == type).ToList();
			foreach (var l in now) l.Listener.OnSensorChanged(new SensorEvent(l.Sensor, values));
			return now.Count;
		}
	}
}

namespace Android.Telephony
{
	[System.Flags]
	public enum PhoneStateListenerFlags { None = 0, SignalStrengths = 256 }

	public class SignalStrength : Java.Lang.Object
	{
		public SignalStrength(bool isGsm, int gsmSignalStrength) { IsGsm = isGsm; GsmSignalStrength = gsmSignalStrength; }
		public bool IsGsm { get; }
		public int GsmSignalStrength { get; }
	}

	public class PhoneStateListener : Java.Lang.Object
	{
		public virtual void OnSignalStrengthsChanged(SignalStrength signalStrength) { }
	}

	public class TelephonyManager : Java.Lang.Object
	{
		readonly List<PhoneStateListener> listeners = new List<PhoneStateListener>();

		public void Listen(PhoneStateListener listener, PhoneStateListenerFlags events)
		{
			lock (listeners)
			{
				listeners.Remove(listener);
				if (events.HasFlag(PhoneStateListenerFlags.SignalStrengths)) listeners.Add(listener);
			}
		}

		/// <summary>The radio reports a new signal strength.</summary>
		public void Feed(SignalStrength strength)
		{
			List<PhoneStateListener> now;
			lock (listeners) now = listeners.ToList();
			foreach (var l in now) l.OnSignalStrengthsChanged(strength);
		}
	}
}

namespace Android.OS
{
	public class Vibrator : Java.Lang.Object
	{
		/// <summary>
		/// Only writes a log line in this stub; the Android Vibrator drives the device's motor for
		/// the given time.
		/// </summary>
		public void Vibrate(long milliseconds) => Device.Log($"vibrate {milliseconds} ms");
	}
}
