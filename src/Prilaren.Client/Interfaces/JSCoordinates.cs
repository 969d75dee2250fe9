namespace Prilaren.Client.Interfaces;

/// <summary>
/// The coords of the browser's geolocation position, as read through IJavascriptService.GeoLocation.
/// </summary>
public class JSCoordinates
{
	public double Latitude { get; set; }
	public double Longitude { get; set; }
	public double Accuracy { get; set; }
}
