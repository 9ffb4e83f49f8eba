/*
 * Turns each delivered broadcast into a plain BroadcastReceived event; which intents arrive
 * depends only on the filters it is registered with.
 */
using System;
using Android.App;
using Android.Content;

namespace RaldaTra.Droid
{
    [BroadcastReceiver]
    public class ScreenOnOffBroadcastReceiver : BroadcastReceiver
    {
        public event EventHandler BroadcastReceived;

        public override void OnReceive(Context context, Intent intent)
        {
            BroadcastReceived?.Invoke(this, EventArgs.Empty);
        }
    }
}
