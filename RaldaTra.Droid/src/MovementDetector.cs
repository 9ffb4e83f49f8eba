/*
 * Watches the accelerometer and raises MovementDetected when any axis has changed by more than the
 * current Sensitivity's threshold since the last reported movement. Start registers for sensor
 * events and takes a partial wake lock, and Stop undoes both. OnSensorChanged compares each
 * reading with a stored baseline that moves only when movement is reported.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Hardware;
using Android.OS;
using RaldaTra.Core;
using Ninject;

namespace RaldaTra.Droid
{
    public class MovementDetector : Java.Lang.Object, ISensorEventListener, IMovementDetector
    {
        public event EventHandler MovementDetected;

        public MovementDetectorSensitivity Sensitivity { get; set; }

        private double OldX { get; set; }

        private double OldY { get; set; }

        private double OldZ { get; set; }

        private bool IsRunning { get; set; }

        private SensorManager SensorManager { get; set; }

        private PowerManager.WakeLock WakeLock { get; set; }

        private Dictionary<MovementDetectorSensitivity, double> SensitivityValues { get; set; }

        public MovementDetector()
        {
            var context = global::Android.App.Application.Context;
            SensorManager = (SensorManager)context.GetSystemService(Context.SensorService);
            // A partial wake lock keeps the CPU running with the screen off so readings keep
            // arriving. It counts acquisitions, so each Start must be paired with one Stop.
            WakeLock = ((PowerManager)context.GetSystemService(Context.PowerService)).NewWakeLock(WakeLockFlags.Partial, "MovementDetector");
            // The threshold in m/s² that one axis must move: the higher the sensitivity, the smaller it is.
            SensitivityValues = new Dictionary<MovementDetectorSensitivity, double>
            {
                [MovementDetectorSensitivity.Low] = 3.0,
                [MovementDetectorSensitivity.Medium] = 1.5,
                [MovementDetectorSensitivity.High] = 0.75
            };
        }

        public void Start()
        {
            // -99 marks that no baseline exists yet, so the next reading becomes the baseline.
            OldX = -99;
            IsRunning = true;
            SensorManager.RegisterListener(this, SensorManager.GetDefaultSensor(SensorType.Accelerometer), SensorDelay.Ui);
            WakeLock.Acquire();
        }

        public void Stop()
        {
            IsRunning = false;
            SensorManager.UnregisterListener(this);
            WakeLock.Release();
        }

        public void OnAccuracyChanged(Sensor sensor, [Android.Runtime.GeneratedEnum] SensorStatus accuracy)
        {
        }

        public void OnSensorChanged(SensorEvent e)
        {
            // Events that still arrive after Stop are ignored.
            if (!IsRunning)
                return;

            // Accelerometer values are x, y and z in m/s², gravity included.
            double newX = e.Values[0];
            double newY = e.Values[1];
            double newZ = e.Values[2];

            if ((int)OldX == -99)
            {
                OldX = newX;
                OldY = newY;
                OldZ = newZ;
            }

            double deltaX = Math.Abs(newX - OldX);
            double deltaY = Math.Abs(newY - OldY);
            double deltaZ = Math.Abs(newZ - OldZ);
            // A Sensitivity with no entry here throws KeyNotFoundException.
            double threshholdValue = SensitivityValues[Sensitivity];

            // Small changes add up. At Medium (1.5) with an x baseline of 0, a reading of 0.8
            // reports nothing, then 1.6 reports movement and becomes the new baseline.
            if (deltaX > threshholdValue || deltaY > threshholdValue || deltaZ > threshholdValue)
            {
                OldX = newX;
                OldY = newY;
                OldZ = newZ;

                OnMovementDetected();
            }
        }

        private void OnMovementDetected()
        {
            MovementDetected?.Invoke(this, EventArgs.Empty);
        }
    }
}
