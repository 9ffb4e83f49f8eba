/*
 * Turns Android touch input on a GestureCapableContentView into calls on that element. Raw touch
 * and generic motion events feed a GestureDetector driven by a GestureListener, whose swipe events
 * are forwarded to the element's swipe methods. Press and release call OnTouchStart and
 * OnTouchEnd. Listener and detector live as long as the renderer, and OnElementChanged only
 * attaches and detaches the handlers.
 */
using System;
using Android.Content;
using Android.Views;
using RaldaTra.Core.Controls;
using Xamarin.Forms.Platform.Android;

namespace RaldaTra.Droid
{
    public class GestureCapableContentViewRenderer : ViewRenderer
    {
        private GestureListener GestureListener { get; set; }

        private GestureDetector GestureDetector { get; set; }

        public GestureCapableContentViewRenderer(Context context) : base(context)
        {
            GestureListener = new GestureListener();
            GestureDetector = new GestureDetector(GestureListener);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            // Detaching when the element goes away keeps the listener from calling into a removed
            // element.
            if (e.NewElement == null)
            {
                GenericMotion -= HandleGenericMotion;
                Touch -= HandleTouch;
                GestureListener.OnSwipeLeft -= HandleOnSwipeLeft;
                GestureListener.OnSwipeRight -= HandleOnSwipeRight;
                GestureListener.OnSwipeUp -= HandleOnSwipeUp;
                GestureListener.OnSwipeDown -= HandleOnSwipeDown;
            }

            // Handlers are added only when there was no previous element. When one element
            // replaces another, both checks fail, so the handlers stay attached once and act on
            // the new Element.
            if (e.OldElement == null)
            {
                GenericMotion += HandleGenericMotion;
                Touch += HandleTouch;
                GestureListener.OnSwipeLeft += HandleOnSwipeLeft;
                GestureListener.OnSwipeRight += HandleOnSwipeRight;
                GestureListener.OnSwipeUp += HandleOnSwipeUp;
                GestureListener.OnSwipeDown += HandleOnSwipeDown;
            }
        }

        private void HandleTouch(object sender, TouchEventArgs e)
        {
            // The detector sees every touch first, so swipes are recognised even though this
            // handler also reacts to down and up.
            GestureDetector.OnTouchEvent(e.Event);

            // The cast throws if the renderer is attached to a view that is not a
            // GestureCapableContentView.
            var view = (GestureCapableContentView)Element;

            if (e.Event.Action == MotionEventActions.Down)
                view.OnTouchStart();
            else if (e.Event.Action == MotionEventActions.Up)
                view.OnTouchEnd();
        }

        private void HandleGenericMotion(object sender, GenericMotionEventArgs e)
        {
            GestureDetector.OnTouchEvent(e.Event);
        }

        private void HandleOnSwipeLeft(object sender, EventArgs e)
        {
            var view = (GestureCapableContentView)Element;
            view.OnSwipeLeft();
        }

        private void HandleOnSwipeRight(object sender, EventArgs e)
        {
            var view = (GestureCapableContentView)Element;
            view.OnSwipeRight();
        }

        private void HandleOnSwipeUp(object sender, EventArgs e)
        {
            var view = (GestureCapableContentView)Element;
            view.OnSwipeUp();
        }

        private void HandleOnSwipeDown(object sender, EventArgs e)
        {
            var view = (GestureCapableContentView)Element;
            view.OnSwipeDown();
        }
    }
}
