namespace Prilaren.Client.Interfaces;

/// <summary>
/// The browser's window.location, as read through IJavascriptService.Window.
/// </summary>
public class JSLocation
{
	public string? Href { get; set; }
	public string? Origin { get; set; }
	public string? Host { get; set; }
	public string? Pathname { get; set; }
	public string? Search { get; set; }
}
