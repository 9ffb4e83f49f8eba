// Stand-in for android.media: audio attributes; players report what they play to the device log.
namespace Android.Media
{
	public class AudioAttributes : Java.Lang.Object { }
}
