/*
 * Renders one solution card inside the carousel and keeps the parent carousel's card count in step
 * with its own lifetime. It registers with the cascaded carousel when initialized and unregisters
 * when disposed. Each card shows a title, a description, an optional guide link and an optional
 * bullet list. It then shows one of three endings: a primary "Call Us" button when active, a
 * "Select" button that hands Solution to SubmitFunctionality, or no button when the solution is
 * unavailable.
 */
using Prilaren.Abstractions;
using Prilaren.Client.Portal.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public class AlternateSolutionCard : ComponentBase, IDisposable
{
	[Parameter] public List<string> DescriptionList { get; set; } = new List<string>();
	[Parameter] public string? Title { get; set; }
	[Parameter] public required Func<ReviveSuggestion, Task> SubmitFunctionality { get; set; }
	[Parameter] public ReviveSuggestion Solution { get; set; }
	[Parameter] public bool IsActive { get; set; }
	[Parameter] public string Image { get; set; } = string.Empty;
	[Parameter] public string Description { get; set; } = string.Empty;
	[Parameter] public string? BrochureLink { get; set; }

	/// <summary>
	/// Supplied by the CascadingValue that AlternateSolutionCarousel wraps around its content; it
	/// is null outside a carousel, and the null-conditional calls then skip registration.
	/// </summary>
	[CascadingParameter] public AlternateSolutionCarousel? Parent { get; set; }

	protected override void OnInitialized()
	{
		// Counting each card lets the carousel decide whether to show its next arrow;
		// RegisterChild also re-renders the carousel.
		Parent?.RegisterChild();
	}
	public void Dispose()
	{
		// Mirrors the registration so a removed card lowers the parent's count again.
		Parent?.UnregisterChild();
		GC.SuppressFinalize(this);
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		bool unavailable = Solution == ReviveSuggestion.Unavailable;

		builder.OpenElement(0, "div");
		// When the solution is available the class string keeps a trailing space, e.g.
		// "solution-card alternative gap-medium ".
		builder.AddAttribute(1, "class", "solution-card alternative gap-medium " + (unavailable ? "unavailable" : ""));

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "details");

		builder.OpenElement(4, "h3");
		builder.AddContent(5, Title);
		builder.CloseElement();

		builder.OpenElement(6, "span");
		builder.AddContent(7, Description);
		// Only null suppresses the sentence; an empty string still renders a link with an empty
		// href.
		if (BrochureLink != null)
		{
			builder.AddContent(8, " For more information, ");
			builder.OpenElement(9, "a");
			builder.AddAttribute(10, "href", BrochureLink);
			builder.AddAttribute(11, "target", "_blank");
			builder.AddContent(12, "download our guide");
			builder.CloseElement();
			builder.AddContent(13, ".");
		}
		builder.CloseElement();

		// An empty list renders no ul element at all.
		if (DescriptionList.Count > 0)
		{
			builder.OpenElement(14, "ul");
			foreach (string item in DescriptionList)
			{
				builder.OpenElement(15, "li");
				builder.OpenElement(16, "span");
				builder.AddContent(17, item);
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
		}

		builder.CloseElement();

		// IsActive is checked first, so an active card shows "Call Us" even when its solution is
		// Unavailable.
		if (IsActive)
		{
			builder.OpenComponent<CustomButton>(18);
			builder.AddComponentParameter(19, "Class", "select-solution primary");
			builder.AddComponentParameter(20, "Href", "");
			builder.AddComponentParameter(21, "ChildContent", (RenderFragment)(content =>
			{
				content.AddMarkupContent(22, "<span>Call Us</span>");
			}));
			builder.CloseComponent();
		}
		else if (!unavailable)
		{
			builder.OpenComponent<CustomButton>(23);
			builder.AddComponentParameter(24, "Class", "select-solution secondary");
			// The lambda reads Solution when clicked, not when rendered; with this card as
			// receiver, it re-renders after the returned task completes.
			builder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SubmitFunctionality(Solution)));
			builder.AddComponentParameter(26, "ChildContent", (RenderFragment)(content =>
			{
				content.AddMarkupContent(27, "<span>Select</span>");
			}));
			builder.CloseComponent();
		}

		builder.CloseElement();
	}
}
