/*
 * Renders the frame of a multi-select dropdown. It has a header that shows either HeaderText or a
 * summary of SelectedOptions, and an expansion panel that holds the option children. The whole
 * tree is wrapped in a CascadingValue carrying the group itself, so each child option can read
 * group state such as Disabled. After the first render, the group's id is passed as a CSS selector
 * to the JavaScript service's SelectGroupHandler. Because the id is built from Name, two groups
 * given the same Name end up with the same id.
 */
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Prilaren.Client.Portal.Components;

public class CustomMultiSelectGroup : ComponentBase
{
	[Inject] protected IJavascriptService Javascript { get; set; } = default!;
	
	/// <summary>
	/// The whole Name goes into the id, so each group with its own Name gets its own id;
	/// the default is a fresh Guid string.
	/// </summary>
	private string ComponentId => $"multi-select_{Name}";

    /// <summary>
    /// The caller's Class follows custom-select, and disabled is added only while Disabled is true.
    /// </summary>
    private string Classname => new MudBlazor.Utilities.CssBuilder("custom-select")
		.AddClass(Class)
		.AddClass("disabled", Disabled)
		.Build();

    /// <summary>
    /// Static because it depends on no parameter; it always builds jquery-wrapper multi.
    /// </summary>
    private static string WrapperClassname => new MudBlazor.Utilities.CssBuilder("jquery-wrapper")
        .AddClass("multi")
        .Build();

	/// <summary>
	/// While at least one option is selected, a light blue background is appended to the caller's
	/// Style. With Style null, the result is just " background-color: #ddecff;" with its leading
	/// space.
	/// </summary>
	private string MainStyle => Style + (HasSelectOption ? " background-color: #ddecff;" : string.Empty);

	/// <summary>
	/// A null list and an empty list both count as no selection.
	/// </summary>
	private bool HasSelectOption => SelectedOptions?.Any() ?? false;

    /// <summary>
    /// A non-empty HeaderText wins; otherwise the header shows MultiSelectText of the selected
    /// list. With SelectedOptions null the content is null, because the ! only silences the
    /// compiler warning.
    /// </summary>
    private string HeaderContent => string.IsNullOrEmpty(HeaderText)
	                                ? SelectedOptions?.MultiSelectText()!
	                                : HeaderText;

    [Parameter]
    public List<string>? SelectedOptions { get; set; }
    [Parameter]
    public string? HeaderText { get; set; }
	[Parameter]
	public string? Class { get; set; }
	[Parameter]
	public string? Style { get; set; }
    [Parameter]
    public bool Disabled { get; set; }
	/// <summary>
	/// The initializer runs once per instance, so a group given no Name keeps the same Guid-based
	/// id across renders.
	/// </summary>
	[Parameter]
	public string Name { get; set; } = Guid.NewGuid().ToString();
	[Parameter]
	public RenderFragment? ChildContent { get; set; }

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		// Runs once, when the div with ComponentId first exists in the DOM.
		if (firstRender)
		{
			await Javascript.SelectGroupHandler($"#{ComponentId}");
		}
		await base.OnAfterRenderAsync(firstRender);
	}

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<CascadingValue<CustomMultiSelectGroup>>(0);
        // Cascading this instance is what lets CustomMultiSelectOption receive the group through
        // its Parent parameter.
        __builder.AddAttribute(1, "Value", this);
        __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.OpenElement(3, "div");
            __builder2.AddAttribute(4, "id", ComponentId);
            __builder2.AddAttribute(5, "class", Classname);
            __builder2.AddAttribute(6, "style", MainStyle);
            __builder2.OpenElement(7, "div");
            __builder2.AddAttribute(8, "class", WrapperClassname);
            __builder2.OpenElement(9, "div");
            __builder2.AddAttribute(10, "class", "custom-select-expansion-header");
            // tabindex 0 makes the header reachable by keyboard focus.
            __builder2.AddAttribute(11, "tabindex", "0");
            __builder2.OpenElement(12, "span");
            __builder2.AddContent(13, HeaderContent);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(14, "\n                <i class=\"fas fa-chevron-down\"></i>");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(15, "\n            ");
            __builder2.OpenElement(16, "div");
            __builder2.AddAttribute(17, "class", "custom-select-expansion-content");
            __builder2.AddContent(18, ChildContent);
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
	}
}
