// Stand-in for android.media: audio attributes; players report what they play to the device log.
namespace Android.Media
{
	public class AudioAttributes : Java.Lang.Object
	{
		public AudioUsageKind Usage { get; private set; }

		public class Builder : Java.Lang.Object
		{
			readonly AudioAttributes attributes = new AudioAttributes();
			public Builder SetUsage(AudioUsageKind usage) { attributes.Usage = usage; return this; }
			public AudioAttributes Build() => attributes;
		}
	}
}
