/*
 * Renders a modal that shows a single file in an iframe. It uses the same dialog shell as the
 * documents dialog: the built-in header and backdrop click are turned off, and the component draws
 * its own close button and clickable backdrop. Closing is always delegated to the parent through
 * CloseDialog.
 */
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.ZALVOROProposal
{
	public class FileViewerDialog : ComponentBase
	{
		/// <summary>
		/// Added as a bare attribute to every emitted element so this component's scoped stylesheet
		/// rules apply.
		/// </summary>
		private const string Scope = "b-dvjnurkkka";

		[Parameter]
		public bool IsVisible { get; set; } = false;

		[Parameter]
		public FileDto File { get; set; } = new FileDto();

		[Parameter, EditorRequired]
		public required Func<Task> CloseDialog { get; set; }

		[Parameter]
		public ProposalExpandedDto? Proposal { get; set; } = default;

		/// <summary>
		/// Not a [Parameter], so the parent cannot set it through markup; while it stays false,
		/// backdrop clicks close the dialog.
		/// </summary>
		public bool DisableBackdrop { get; set; } = false;

		/// <summary>
		/// Evaluated during rendering, so the handler reflects DisableBackdrop as it was at the
		/// last render.
		/// </summary>
		public Func<Task> OnBackdropClick()
		{
			if (DisableBackdrop == true)
			{
				return () => Task.CompletedTask;
			}
			return this.CloseDialog;
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<MudDialog>(0);
			builder.AddComponentParameter(1, "Class", "revive-base-dialog-container");
			builder.AddComponentParameter(2, "Options", new DialogOptions
			{
				CloseButton = false,
				FullWidth = true,
				MaxWidth = MaxWidth.Medium,
				BackdropClick = false,
				NoHeader = true
			});
			builder.AddComponentParameter(3, "Visible", IsVisible);
			// Changes only the local IsVisible; the parent's value is not updated.
			builder.AddComponentParameter(4, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { IsVisible = value; }));
			builder.AddComponentParameter(5, "DialogContent", (RenderFragment)BuildDialogContent);
			builder.CloseComponent();
		}

		private void BuildDialogContent(RenderTreeBuilder builder)
		{
			builder.OpenElement(6, "div");
			builder.AddAttribute(7, "class", "content-container");
			builder.AddAttribute(8, Scope);

			builder.OpenElement(9, "div");
			builder.AddAttribute(10, "class", "title");
			builder.AddAttribute(11, Scope);
			// The title heading is emitted with no text, so the header area holds only the close
			// button.
			builder.AddMarkupContent(12, $"<h3 style=\"color: var(--mud-palette-tertiary);\" {Scope}></h3>\n                ");
			builder.OpenElement(13, "button");
			builder.AddAttribute(14, "class", "revive-dialog-button-close");
			builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
			builder.AddAttribute(16, Scope);
			builder.AddMarkupContent(17, $"<i class=\"fa-regular fa-circle-xmark\" {Scope}></i>");
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(18, "\n            ");

			builder.OpenElement(19, "div");
			builder.AddAttribute(20, "class", "upload-container");
			builder.AddAttribute(21, Scope);
			builder.OpenElement(22, "iframe");
			builder.AddAttribute(23, "id", "myIFrame");
			// File defaults to an empty FileDto, so a link is requested even when the parent
			// supplies no file.
			builder.AddAttribute(24, "src", File.GetLink(false));
			builder.AddAttribute(25, "width", "100%");
			builder.AddAttribute(26, "height", "100%");
			builder.AddAttribute(27, "style", "display: block;");
			builder.AddAttribute(28, "loading", "lazy");
			builder.AddAttribute(29, Scope);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(30, "\n        ");

			// Sits after the content container; clicks on it run whichever handler OnBackdropClick
			// returned for this render.
			builder.OpenElement(31, "div");
			builder.AddAttribute(32, "class", "custom-backdrop");
			builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropClick()));
			builder.AddAttribute(34, Scope);
			builder.CloseElement();
		}
	}
}
