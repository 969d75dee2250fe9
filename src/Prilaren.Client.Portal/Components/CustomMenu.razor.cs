/*
 * Renders a menu shell inside a div with a per-instance id: a toggle button, a content panel that
 * holds the child content, and a backdrop. After the first render, the id is handed as a CSS
 * selector to the injected JavaScript service's CustomMenuHandler, which works on that markup.
 */
using Prilaren.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal.Components;

public class CustomMenu : ComponentBase
{
	[Inject] protected IJavascriptService Javascript { get; set; } = default!;

	[Parameter]
	public RenderFragment? ChildContent { get; set; }

	/// <summary>
	/// Substring(8) keeps the Guid text from index 8 on, which is 28 of its 36 characters and
	/// starts at the first hyphen, so the id reads menu_- followed by the rest.
	/// </summary>
	private readonly string _componentId = $"menu_{Guid.NewGuid().ToString().Substring(8)}";

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		// The handler is attached once, after the div carrying this id first exists in the DOM.
		if (firstRender)
		{
			await Javascript.CustomMenuHandler($"#{_componentId}");
		}

		await base.OnAfterRenderAsync(firstRender);
	}

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "custom-menu");
		__builder.AddAttribute(2, "id", _componentId);
		__builder.AddMarkupContent(3, "<button class=\"custom-menu-button mud-ripple\"><i class=\"fa-solid fa-bars\"></i></button>\n    ");
		__builder.OpenElement(4, "div");
		__builder.AddAttribute(5, "class", "custom-menu-content");
		__builder.AddContent(6, ChildContent);
		__builder.CloseElement();
		__builder.AddMarkupContent(7, "\n    <div class=\"custom-backdrop\"></div>");
		__builder.CloseElement();
	}
}
