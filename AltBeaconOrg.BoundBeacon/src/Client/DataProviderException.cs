using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Client
{
	/// <summary>
	/// Raised on the Java side when a beacon data provider cannot answer.
	/// </summary>
	[Register ("org/altbeacon/beacon/client/DataProviderException", DoNotGenerateAcw=true)]
	public class DataProviderException : global::Java.Lang.Exception
	{
		public DataProviderException (string msg) : base (msg) {}
	}
}
