/*
 * Renders one clickable menu row: a div with the menu-item classes, an icon element tinted from
 * the MudBlazor palette when IconColor is set, and a span showing Text. Clicking the row runs
 * OnClickHandler through an EventCallback bound to this component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;

namespace Prilaren.Client.Portal.Components;

public class CustomMenuItem : ComponentBase
{
		public string Classname => new CssBuilder("menu-item mud-ripple")
			.AddClass(Class ?? string.Empty)
			.Build();

		/// <summary>
		/// With IconColor set to Color.Primary, whose description string is primary, the style
		/// becomes color:var(--mud-palette-primary); with no IconColor the style is empty.
		/// </summary>
		public string IconStyle => IconColor is { } color
		                           ? $"color:var(--mud-palette-{color.ToDescriptionString()});"
		                           : string.Empty;

        [Parameter]
        public Color? IconColor { get; set; }
        [Parameter]
        public string? Icon { get; set; }
        [Parameter]
        public string? Text { get; set; }
		[Parameter]
		public Func<Task>? OnClickHandler { get; set; }
		[Parameter]
		public string? Class { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder __builder)
		{
			__builder.OpenElement(0, "div");
			__builder.AddAttribute(1, "class", Classname);
			// The callback is created with this component as receiver, so Blazor re-renders it
			// once the handler's task finishes.
			__builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickHandler!));
			__builder.OpenElement(3, "i");
			__builder.AddAttribute(4, "class", Icon);
			__builder.AddAttribute(5, "style", IconStyle);
			__builder.CloseElement();
			__builder.AddMarkupContent(6, "\n    ");
			__builder.OpenElement(7, "span");
			__builder.AddContent(8, Text);
			__builder.CloseElement();
			__builder.CloseElement();
		}
}
