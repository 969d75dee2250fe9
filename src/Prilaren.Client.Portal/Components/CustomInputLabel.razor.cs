/*
 * Renders a single label element whose CSS classes follow its parameters and whose for attribute
 * points at ForId, wrapping whatever child content it is given.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components;

public class CustomInputLabel : MudComponentBase
{
	/// <summary>
	/// The revive-label-over class is added whenever Text is non-empty; Text is never rendered and
	/// only switches that class. The caller's Class is appended last.
	/// </summary>
	protected string Classname =>
		new CssBuilder("revive-label")
			.AddClass("revive-label-over", !string.IsNullOrEmpty(Text))
			.AddClass("mud-disabled", Disabled)
			.AddClass("mud-input-error", Error)
			.AddClass(Class)
			.Build();

	[Parameter]
	public string? Text { get; set; }
	[Parameter]
	public RenderFragment? ChildContent { get; set; }
	[Parameter]
	public bool Disabled { get; set; }
	[Parameter]
	public bool Error { get; set; }
	[Parameter]
	public Variant Variant { get; set; }
	[Parameter]
	public Margin Margin { get; set; }
	[Parameter]
	public string ForId { get; set; } = string.Empty;

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "label");
		// User attributes go in before class, style and for, so any of those three passed through
		// UserAttributes is overridden by the values set below.
		__builder.AddMultipleAttributes(1, UserAttributes);
		__builder.AddAttribute(2, "class", Classname);
		__builder.AddAttribute(3, "style", Style);
		__builder.AddAttribute(4, "for", ForId);
		__builder.AddContent(5, ChildContent);
		__builder.CloseElement();
	}
}
