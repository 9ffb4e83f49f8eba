using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Ninject;
using RaldaTra.Core;

namespace RaldaTra.Droid
{
    /// <summary>
    /// Loads the Forms app once; a tapped notification reopens this same activity with its type and
    /// extra, which go to the local notification response receiver.
    /// </summary>
    [Activity(Label = "RaldaTra", Icon = "@mipmap/icon_silhouette", Theme = "@style/MainTheme", LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Completed by PhotoPicker.HandleActivityResult with the photo that the camera took.
        /// </summary>
        public TaskCompletionSource<byte[]> PhotoPickerTaskCompletionSource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Platform.Android.Forms.Init(this, savedInstanceState);
            PhotoPicker.Init(this);
            LoadApplication(new App(new DroidModule()));

            ReceiveNotificationResponse(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            ReceiveNotificationResponse(intent);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            ((PhotoPicker)App.Container.Get<IPhotoPicker>()).HandleActivityResult(requestCode, resultCode);
        }

        private void ReceiveNotificationResponse(Intent intent)
        {
            if (intent?.GetStringExtra("type") != null)
            {
                App.Container.Get<LocalNotificationResponseReceiver>().Receive(intent);
            }
        }
    }
}
