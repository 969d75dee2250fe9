using System.Text.Json;

namespace Prilaren.Client.Interfaces;

/// <summary>
/// The argument of the browser's navigator.share.
/// </summary>
public class ShareData
{
	public string? Url { get; set; }
	public string? Title { get; set; }
	public string? Text { get; set; }

	/// <summary>
	/// A JavaScript object literal (JSON with camelCase names), so it can be written into a script.
	/// </summary>
	public override string ToString() => JsonSerializer.Serialize(this, new JsonSerializerOptions(JsonSerializerDefaults.Web));
}
