namespace Prilaren.Client.Interfaces;

/// <summary>
/// The browser's user agent details, as read through IJavascriptService.GetUserAgent. Blank when the
/// browser gives none.
/// </summary>
public class UserAgentData
{
	public string? Platform { get; set; }
	public bool Mobile { get; set; }
	public string? UserAgent { get; set; }
}
