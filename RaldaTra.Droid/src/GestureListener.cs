using System;
using Android.Views;

namespace RaldaTra.Droid
{
    /// <summary>
    /// Turns a fling into a swipe in its main direction when it went far and fast enough.
    /// </summary>
    public class GestureListener : GestureDetector.SimpleOnGestureListener
    {
        private const int SwipeThreshold = 100;
        private const int SwipeVelocityThreshold = 100;

        public event EventHandler OnSwipeLeft;
        public event EventHandler OnSwipeRight;
        public event EventHandler OnSwipeUp;
        public event EventHandler OnSwipeDown;

        // A fling is reported only when its down event was taken.
        public override bool OnDown(MotionEvent e)
        {
            return true;
        }

        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            float diffX = e2.GetX() - e1.GetX();
            float diffY = e2.GetY() - e1.GetY();

            if (Math.Abs(diffX) > Math.Abs(diffY))
            {
                if (Math.Abs(diffX) <= SwipeThreshold || Math.Abs(velocityX) <= SwipeVelocityThreshold)
                    return false;

                (diffX > 0 ? OnSwipeRight : OnSwipeLeft)?.Invoke(this, EventArgs.Empty);
                return true;
            }

            if (Math.Abs(diffY) <= SwipeThreshold || Math.Abs(velocityY) <= SwipeVelocityThreshold)
                return false;

            (diffY > 0 ? OnSwipeDown : OnSwipeUp)?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}
