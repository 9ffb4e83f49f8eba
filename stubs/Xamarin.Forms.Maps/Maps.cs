// Stand-in for Xamarin.Forms.Maps (not served by any registry here): the Map element and Position.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xamarin.Forms.Maps
{
	public struct Position
	{
		public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
		public double Latitude { get; }
		public double Longitude { get; }
	}

	public class Pin
	{
		public string Label { get; set; }
		public Position Position { get; set; }
	}

	public class Map : View
	{
		public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();
	}
}
