/*
 * Renders a modal document viewer for one proposal: a left column of tab buttons, one per file
 * except additional-document files, plus an optional upload tab. The main area shows either the
 * active file in an iframe or an upload section. The dialog also has a close button, an optional
 * approve/reject pair and a clickable backdrop. Tab clicks change the IsActive flags on the shared
 * Files list and the IsUpload field, and the next render reads them to pick the highlighted tab
 * and the content area. Uploading, deleting, closing and responding are all passed up through
 * delegate parameters supplied by the parent.
 */
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.Components.ZALVOROProposal
{
	public class DocumentsDialog : ComponentBase
	{
		/// <summary>
		/// Added as a bare attribute to every element this component emits, so the component's
		/// scoped stylesheet rules match these elements.
		/// </summary>
		private const string Scope = "b-8uocy1is45";

		[Parameter]
		public bool IsAdmin { get; set; } = false;

		[Parameter]
		public List<DisplayFileDto> Files { get; set; } = new List<DisplayFileDto>();

		[Parameter]
		public bool IsVisible { get; set; }

		[Parameter]
		public bool? IsUpload { get; set; }

		[Parameter, EditorRequired]
		public required Func<Task> CloseDialog { get; set; }

		[Parameter]
		public ProposalExpandedDto? Proposal { get; set; } = default;

		[Parameter]
		public Func<ProposalExpandedDto, ProposalResponseType, Task>? SelectProposalResponse { get; set; } = default;

		[Parameter]
		public Func<InputFileChangeEventArgs, FileSectionDto, Task>? UploadFile { get; set; }

		[Parameter]
		public Func<FileDto, Task>? DeleteFile { get; set; }

		[Parameter]
		public FileSectionDto UploadFileSection { get; set; } = new FileSectionDto();

		/// <summary>
		/// Not a [Parameter], so only code holding a reference to the component can set it; left
		/// false, a backdrop click closes the dialog.
		/// </summary>
		public bool DisableBackdrop { get; set; } = false;

		/// <summary>
		/// Called while rendering, so the handler is chosen once per render: a no-op task when
		/// DisableBackdrop is true, otherwise the parent's CloseDialog delegate.
		/// </summary>
		public Func<Task> OnBackdropClick()
		{
			if (DisableBackdrop == true)
			{
				return () => Task.CompletedTask;
			}
			return this.CloseDialog;
		}

		/// <summary>
		/// Marks every file whose SharePointId equals id as active and clears the rest, so the
		/// iframe shows the first matching file; an unknown id leaves no file active and the iframe
		/// gets no source.
		/// </summary>
		public Task SelectActiveTabHere(string id)
		{
			foreach (var file in Files)
			{
				file.IsActive = file.SharePointId == id;
			}
			// A null IsUpload means the upload tab is not offered, so it stays null; otherwise
			// choosing a file tab leaves upload mode.
			if(IsUpload is not null)
			{
				IsUpload = false;
			}
			StateHasChanged();
			return Task.CompletedTask;
		}

		/// <summary>
		/// Clears every file's active flag and switches the content area to the upload section; the
		/// file tabs lose their highlight.
		/// </summary>
		public Task SelectUploadTabHere()
		{
			Files.ForEach(x => x.IsActive = false);
			IsUpload = true;
			StateHasChanged();
			return Task.CompletedTask;
		}

		/// <summary>
		/// Sequence numbers are fixed literals so Blazor's diff can match each frame to the same
		/// source position across renders. The dialog's own header, close button and backdrop click
		/// are turned off, and BuildDialogContent draws its own instead.
		/// </summary>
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
			// Only updates this component's field; the parent is not told about the change.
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
			builder.OpenElement(12, "h3");
			builder.AddAttribute(13, "style", "color: var(--mud-palette-tertiary);");
			builder.AddAttribute(14, Scope);
			builder.AddContent(15, "Documents - ");
			builder.AddContent(16, Proposal?.FullName);
			builder.CloseElement();
			builder.AddMarkupContent(17, "\n                ");
			builder.OpenElement(18, "button");
			builder.AddAttribute(19, "class", "revive-dialog-button-close");
			// The button invokes the parent's CloseDialog directly; this component never hides
			// itself.
			builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
			builder.AddAttribute(21, Scope);
			builder.AddMarkupContent(22, $"<i class=\"fa-regular fa-circle-xmark\" {Scope}></i>");
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(23, "\n            ");

			builder.OpenElement(24, "div");
			builder.AddAttribute(25, "class", "upload-container");
			builder.AddAttribute(26, Scope);

			builder.OpenElement(27, "div");
			builder.AddAttribute(28, "class", "page-tabs left");
			builder.AddAttribute(29, Scope);
			// Files in the additional-documents category get no tab; they remain in Files, so the
			// active-file lookup below can still see them.
			foreach (var file in Files.Where(x => x.Category != FileTypeCategory.ZALVOROAdditionalDocuments))
			{
				// Proposal and RevisedProposal files are styled "secondary", all others "primary";
				// for example, an active RevisedProposal yields the class "secondary active".
				var isSecondary = file.Category is FileTypeCategory.Proposal or FileTypeCategory.RevisedProposal;
				builder.OpenComponent<CustomButton>(30);
				builder.AddComponentParameter(31, "Class", (isSecondary ? "secondary" : "primary") + (file.IsActive ? " active" : string.Empty));
				// Each loop iteration has its own file variable, so each button's lambda passes
				// that button's SharePointId.
				builder.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectActiveTabHere(file.SharePointId)));
				builder.AddComponentParameter(33, "DisableRipple", true);
				builder.AddComponentParameter(34, "title", file.Title);
				builder.AddComponentParameter(35, "ChildContent", (RenderFragment)(content =>
				{
					content.AddMarkupContent(36, $"<i class=\"fa-duotone fa-file\" {Scope}></i>\n                            ");
					content.OpenElement(37, "span");
					content.AddAttribute(38, Scope);
					content.AddContent(39, file.Title);
					content.CloseElement();
				}));
				builder.CloseComponent();
			}
			// Null hides the upload tab; true highlights it and false shows it unhighlighted.
			if (IsUpload is not null)
			{
				builder.OpenComponent<CustomButton>(40);
				builder.AddComponentParameter(41, "Class", "primary" + (IsUpload == true ? " active" : string.Empty));
				builder.AddComponentParameter(42, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectUploadTabHere));
				builder.AddComponentParameter(43, "DisableRipple", true);
				builder.AddComponentParameter(44, "ChildContent", (RenderFragment)(content =>
				{
					content.AddMarkupContent(45, $"<i class=\"fa-duotone fa-file\" {Scope}></i>\n                            ");
					content.AddMarkupContent(46, $"<span {Scope}>Upload Documents</span>");
				}));
				builder.CloseComponent();
			}
			builder.CloseElement();

			// Both callbacks must be present. If upload mode is on but one is missing, the iframe
			// branch renders instead, and because SelectUploadTabHere cleared every active flag it
			// has no source.
			if (IsUpload == true && UploadFile is not null && DeleteFile is not null)
			{
				builder.OpenComponent<UploadSection>(47);
				builder.AddComponentParameter(48, "Category", UploadFileSection);
				builder.AddComponentParameter(49, "IsAdmin", IsAdmin);
				builder.AddComponentParameter(50, "Description", "Please upload any additional supporting documents that have been requested.");
				builder.AddComponentParameter(51, "UploadFileFunction", UploadFile);
				builder.AddComponentParameter(52, "DeleteFileFunction", DeleteFile);
				builder.CloseComponent();
			}
			else
			{
				builder.OpenElement(53, "iframe");
				builder.AddAttribute(54, "id", "myIFrame");
				// Uses the first active file in the unfiltered list; with no active file the src
				// value is null.
				builder.AddAttribute(55, "src", Files.FirstOrDefault(x => x.IsActive)?.GetLink(false));
				builder.AddAttribute(56, "width", "100%");
				builder.AddAttribute(57, "height", "100%");
				builder.AddAttribute(58, "style", "display: block;");
				builder.AddAttribute(59, "loading", "lazy");
				builder.AddAttribute(60, Scope);
				builder.CloseElement();
			}

			// Shown only when a response callback and a proposal exist and no response has been
			// recorded yet; each button passes the proposal with Accepted or Rejected.
			if (SelectProposalResponse is not null && Proposal is not null && Proposal.Response == ProposalResponseType.None)
			{
				builder.OpenElement(61, "div");
				builder.AddAttribute(62, "class", "page-tabs right");
				builder.AddAttribute(63, Scope);

				builder.OpenComponent<CustomButton>(64);
				builder.AddComponentParameter(65, "Class", "primary");
				builder.AddComponentParameter(66, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectProposalResponse(Proposal, ProposalResponseType.Accepted)));
				builder.AddComponentParameter(67, "DisableRipple", true);
				builder.AddComponentParameter(68, "ChildContent", (RenderFragment)(content =>
				{
					content.AddMarkupContent(69, $"<span {Scope}>Approve Proposal</span>");
				}));
				builder.CloseComponent();
				builder.AddMarkupContent(70, "\n                        ");

				builder.OpenComponent<CustomButton>(71);
				builder.AddComponentParameter(72, "Class", "secondary");
				builder.AddComponentParameter(73, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectProposalResponse(Proposal, ProposalResponseType.Rejected)));
				builder.AddComponentParameter(74, "DisableRipple", true);
				builder.AddComponentParameter(75, "ChildContent", (RenderFragment)(content =>
				{
					content.AddMarkupContent(76, $"<span {Scope}>Reject Proposal</span>");
				}));
				builder.CloseComponent();

				builder.CloseElement();
			}
			// The first close ends the upload-container div and the second ends the
			// content-container div.
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(77, "\n        ");

			// A separate backdrop element sits outside the content container; its click handler
			// comes from OnBackdropClick at render time.
			builder.OpenElement(78, "div");
			builder.AddAttribute(79, "class", "custom-backdrop");
			builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropClick()));
			builder.AddAttribute(81, Scope);
			builder.CloseElement();
		}
	}
}
