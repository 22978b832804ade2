/*
 * Holds a polygon as an array of GeoPoints; the array is stored and returned as given, not copied.
 */
using Braravex.Engine.Map;
namespace Braravex.Engine.Map {
	public class WorldPolygon {
		
		private readonly GeoPoint[] coordinates;
		
		public WorldPolygon(GeoPoint[] coordinates) {
			this.coordinates = coordinates;
		}
		
		public GeoPoint[] Coordinates { get {
			return coordinates;
		} }
	}
}
