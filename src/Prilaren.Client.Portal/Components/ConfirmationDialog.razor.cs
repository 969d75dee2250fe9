/*
 * Closes the cascaded MudBlazor dialog with Ok(true) from Confirm or Ok(false) from Cancel, so the
 * caller reads the choice as a bool; without a cascaded instance both do nothing.
 */
using System.Collections.Generic;
using MudBlazor;
using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;

namespace Prilaren.Client.Portal.Components;

/// <summary>
/// Code behind for reusable Confirmation Dialog.
/// </summary>
public partial class ConfirmationDialog
{
	[Inject]
	private IDialogService DialogService { get; set; }

	[CascadingParameter]
	public MudDialogInstance DialogRef { get; set; }

	[Parameter]
	public string Title { get; set; }

	[Parameter]
	public string Message { get; set; }

	[Parameter]
	public string YesButtonText { get; set; }

	[Parameter]
	public string NoButtonText { get; set; }

	[Parameter]
	public bool StackButtons { get; set; }

	/// <summary>
	/// Splits on \n only and keeps empty entries, so "a\n\nb" gives three lines; a null Message
	/// gives an empty list.
	/// </summary>
	private List<string> MessageLines => Message?.Split(["\n"], StringSplitOptions.None).ToList() ?? new List<string>();

	private void Confirm()
	{
		if (DialogRef != null)
		{
			DialogRef.Close(DialogResult.Ok(true));
		}
	}

	private void Cancel()
	{
		if (DialogRef != null)
		{
			DialogRef.Close(DialogResult.Ok(false));
		}
	}
}
