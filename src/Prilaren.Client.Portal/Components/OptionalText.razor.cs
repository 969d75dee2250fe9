using Microsoft.AspNetCore.Components;
using MudBlazor;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components;

/// <summary>
/// Used when generic text needs to be used and should have a paragraph tag (p)
/// </summary>
public partial class OptionalText : MudComponentBase
{
	[Parameter]
	public bool Optional { get; set; }

	[Parameter]
	public string Text { get; set; }

	[Parameter]
	public RenderFragment ChildContent { get; set; }

	/// <summary>
	/// The optional-text class is added only when Optional is true, on top of any caller-supplied
	/// Class.
	/// </summary>
	private string Classname =>
		new CssBuilder(Class)
		.AddClass("revive-optional-text", (Optional))
		.Build();
}
