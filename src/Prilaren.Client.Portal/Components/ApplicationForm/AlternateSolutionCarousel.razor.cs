/*
 * Shows alternate solution cards in a horizontally moved strip with left and right arrows. It
 * cascades itself to its children, which register and unregister to keep ChildCount.
 * CarouselPosition is an index that each arrow changes by one. After each change it re-renders,
 * then asks the JavaScript service to move the element whose id is "AltSolutionsCarousel". The
 * arrows appear only when the position can still move, which keeps the index between 0 and
 * ChildCount - 1 through them.
 */
using Prilaren.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public class AlternateSolutionCarousel : ComponentBase
{
	[Parameter] public RenderFragment? ChildContent { get; set; }
	[Inject] public IJavascriptService Javascript { get; set; } = null!;
	private int ChildCount { get; set; }
	private int CarouselPosition { get; set; }

	/// <summary>
	/// Cards register during their own initialization, after the carousel has already rendered, so
	/// StateHasChanged is needed for the next arrow to appear; unregistering does not re-render.
	/// </summary>
	public void RegisterChild() { ChildCount++; StateHasChanged(); }
	public void UnregisterChild() { ChildCount--; }
	public int GetChildCount() { return ChildCount; }

	public void NextPosition()
	{
		CarouselPosition++;
		MoveCarousel();
	}
	public void PreviousPosition()
	{
		CarouselPosition--;
		MoveCarousel();
	}

	protected override void OnInitialized()
	{
		ChildCount = 0;
		CarouselPosition = 0;
	}

	public async void MoveCarousel()
	{
		StateHasChanged();
		await Javascript.MoveCarousel(CarouselPosition, "AltSolutionsCarousel");
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<CascadingValue<AlternateSolutionCarousel>>(0);
		builder.AddComponentParameter(1, "Value", this);
		builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content =>
		{
			content.OpenElement(3, "div");
			content.AddAttribute(4, "class", "carousel");

			content.OpenElement(5, "div");
			content.AddAttribute(6, "class", "carousel-wrapper");

			// With 3 cards, position 0 shows only the right arrow, position 1 shows both, and
			// position 2 shows only the left one.
			if (CarouselPosition > 0)
			{
				content.OpenElement(7, "i");
				content.AddAttribute(8, "id", "prevSolution");
				content.AddAttribute(9, "class", "fa-solid fa-chevron-left left");
				content.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PreviousPosition));
				content.CloseElement();
			}

			content.OpenElement(11, "div");
			content.AddAttribute(12, "class", "carousel-content");
			content.AddAttribute(13, "id", "AltSolutionsCarousel");
			content.AddContent(14, ChildContent);
			content.CloseElement();

			// With 0 or 1 registered cards, ChildCount - 1 is at most 0, so no next arrow is shown
			// at position 0.
			if (CarouselPosition < ChildCount - 1)
			{
				content.OpenElement(15, "i");
				content.AddAttribute(16, "id", "nextSolution");
				content.AddAttribute(17, "class", "fa-solid fa-chevron-right right");
				content.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NextPosition));
				content.CloseElement();
			}

			content.CloseElement();
			content.CloseElement();
		}));
		builder.CloseComponent();
	}
}
