/*
 * Shows a modal call prompt built on MudDialog, with IsVisible bound both ways to the parent. The
 * IsVisible setter raises IsVisibleChanged only on a real change. The parent's binding, the
 * dialog's own VisibleChanged and the two close targets all pass through that setter. The dialog
 * offers a "Book a call" link, which uses MeetingLink or a fixed fallback, and a phone link. The
 * phone button shows different text through "mobile" and "desktop" classes.
 */
using MudBlazor;
using Prilaren.Client.Portal.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public class CallDialogue : ComponentBase
{
	[Parameter] public bool IsBusy { get; set; } = false;
	private bool _isVisible;
	[Parameter]
	public bool IsVisible
	{
		get => _isVisible;
		set
		{
			// The guard stops the callback from firing when the parent passes back the same value
			// on each render, so the two-way binding does not re-enter.
			if (_isVisible != value)
			{
				_isVisible = value;
				// The callback fires from the setter, so it runs both for parent-supplied values
				// and for closes made inside this component.
				IsVisibleChanged.InvokeAsync(value);
			}
		}
	}
	[Parameter]
	public EventCallback<bool> IsVisibleChanged { get; set; }
	[Parameter]
	public string? MeetingLink { get; set; }
	public bool DisableBackdrop { get; set; } = false;

	/// <summary>
	/// Going through the setter notifies the parent; StateHasChanged then re-renders so MudDialog
	/// receives Visible as false.
	/// </summary>
	public void CloseDialog()
	{
		IsVisible = false;
		StateHasChanged();
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<MudDialog>(0);
		builder.AddComponentParameter(1, "Class", "revive-base-dialog-container");
		// The built-in header and close button are hidden, which leaves the X icon as the
		// in-content close control; BackdropClick lets an outside click close through
		// VisibleChanged.
		builder.AddComponentParameter(2, "Options", new DialogOptions
		{
			CloseButton = false,
			FullWidth = true,
			MaxWidth = MaxWidth.ExtraLarge,
			BackdropClick = true,
			NoHeader = true
		});
		builder.AddComponentParameter(3, "Visible", IsVisible);
		// MudDialog reports its own closing here, and routing it through the setter keeps the
		// parent's binding in sync.
		builder.AddComponentParameter(4, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsVisible = value));
		builder.AddComponentParameter(5, "DialogContent", (RenderFragment)(content =>
		{
			content.OpenElement(6, "div");
			content.AddAttribute(7, "class", "content-container");

			content.OpenElement(8, "i");
			content.AddAttribute(9, "class", "fa-regular fa-circle-xmark");
			content.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
			content.CloseElement();

			content.AddMarkupContent(11, "<h2>Ready to chat or need immediate assistance?</h2>");
			content.AddMarkupContent(12, "<p>Book a call or call us now to discuss your debt solution options with our Customer Success Team.</p>");

			content.OpenElement(13, "div");
			content.AddAttribute(14, "class", "button-container");

			content.OpenElement(15, "a");
			// A null or empty MeetingLink falls back to a fixed booking address.
			content.AddAttribute(16, "href", !string.IsNullOrEmpty(MeetingLink) ? MeetingLink : "https://meetings.hubspot.com/example-team");
			content.AddAttribute(17, "target", "_blank");
			content.OpenComponent<CustomButton>(18);
			content.AddComponentParameter(19, "ChildContent", (RenderFragment)(button =>
			{
				button.AddContent(20, "Book a call");
			}));
			content.CloseComponent();
			content.CloseElement();

			content.OpenElement(21, "a");
			content.AddAttribute(22, "href", "tel:1800 555 555");
			content.OpenComponent<CustomButton>(23);
			content.AddComponentParameter(24, "ChildContent", (RenderFragment)(button =>
			{
				// Both spans are always rendered; which one is visible depends on the stylesheet's
				// mobile and desktop classes.
				button.AddMarkupContent(25, "<span class=\"mobile\">Call us now</span>");
				button.OpenElement(26, "span");
				button.AddAttribute(27, "class", "desktop");
				button.AddContent(28, "1800 555 555");
				button.CloseElement();
			}));
			content.CloseComponent();
			content.CloseElement();

			content.CloseElement();
			content.CloseElement();

			// A second close target: a backdrop element drawn inside the dialog content that also
			// calls CloseDialog.
			content.OpenElement(29, "div");
			content.AddAttribute(30, "class", "custom-backdrop");
			content.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
			content.CloseElement();
		}));
		builder.CloseComponent();
	}
}
