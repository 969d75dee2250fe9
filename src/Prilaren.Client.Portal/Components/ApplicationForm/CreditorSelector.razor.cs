/*
 * Lets the user pick a creditor by name for one debt and writes the choice straight onto the
 * IHasCreditor passed in. It resolves the matching CreditorCntId from AvailableCreditors. An
 * autocomplete is bound to SelectedCreditor, whose setter updates the shown value, the debt's name
 * and the debt's id in that order. Admin users also see a check icon, with the id as its tooltip,
 * or a cross icon, depending on whether an id was found. The optional verification tick and the
 * validation message both target ForDebt.CreditorName, so validation reads the same field the
 * selector writes.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Portal.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Linq.Expressions;


namespace Prilaren.Client.Portal.Components.ApplicationForm;

public class CreditorSelector : ComponentBase
{
	/// <summary>
	/// All writes to the creditor name and id go through this reference rather than through a copy
	/// held by the component.
	/// </summary>
	private IHasCreditor _forDebt = null!;
	[Parameter]
	public ComplianceReferenceBoxModel VerificationTick { get; set; } = null!;
	[Parameter]
	public required IHasCreditor ForDebt
	{
		get => _forDebt;
		set
		{
			_forDebt = value;
			// Runs each time the parent supplies parameters and re-syncs the shown name from the
			// debt; the null-forgiving operator only silences a warning, and a null name clears
			// the selection.
			UpdateSelectedCreditor(_forDebt.CreditorName!);
		}
	}

	[Parameter]
	public required IEnumerable<ValidCreditorDto> AvailableCreditors { get; set; }

	[Parameter]
	public bool Disabled { get; set; }

	// backing field for SelectedCreditor
	private string? _selectedCreditor;
	[Inject]
	private IJwtStore jwt { get; set; } = null!;

	protected override void OnInitialized()
	{
		base.OnInitialized();
		_selectedCreditor = ForDebt.CreditorName;
	}

	private string? SelectedCreditor
	{
		get => _selectedCreditor;
		set
		{
			// Name and id are both derived from the same value, so the debt never keeps a name
			// from one creditor with the id of another.
			UpdateSelectedCreditor(value);
			UpdateDebtSelectedCreditor(value);
			UpdateCreditorCntId(value);
		}
	}

	private void UpdateSelectedCreditor(string? value)
	{
		if (_selectedCreditor != value)
		{
			_selectedCreditor = value;
		}
	}

	private void UpdateDebtSelectedCreditor(string? value)
	{
		if (_forDebt.CreditorName != value)
		{
			_forDebt.CreditorName = value;
		}
	}

	private void UpdateCreditorCntId(string? value)
	{
		if (value is null)
		{
			_forDebt.CreditorCntId = null;
			return;
		}

		string creditorName = value;
		// The match is exact and case-sensitive on DisplayName: typing "acme bank" when the list
		// holds "Acme Bank" leaves CreditorCntId null. Free text that matches no creditor also
		// leaves it null.
		_forDebt.CreditorCntId = AvailableCreditors.FirstOrDefault(c => c.DisplayName == creditorName)?.CreditorCntId;
	}

	private Task<IEnumerable<string?>> AutoCompleteSearch(string? value)
	{
		// A case-insensitive substring match, so "ban" finds "Acme Bank"; the autocomplete below
		// caps results at 5.
		return Task.FromResult(AvailableCreditors.Where(x => x.DisplayName.Contains(value!, StringComparison.OrdinalIgnoreCase)).Select(x => x.DisplayName));
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "appform-info-container");

		builder.OpenElement(2, "p");
		builder.AddContent(3, "Creditor Name");
		builder.CloseElement();

		// The resolved or unresolved indicator is shown only to users in the admin role.
		if (jwt.GetCurrentUser().IsInRole("admin"))
		{
			if (ForDebt?.CreditorCntId is not null)
			{
				builder.OpenElement(4, "i");
				builder.AddAttribute(5, "class", "fa-solid fa-square-check");
				builder.AddAttribute(6, "style", "font-size: 24px; color: var(--mud-palette-primary); margin-left: 8px;");
				builder.AddAttribute(7, "title", ForDebt.CreditorCntId);
				builder.CloseElement();
			}
			else
			{
				builder.AddMarkupContent(8, "<i class=\"fa-solid fa-square-xmark\" style=\"font-size: 24px; color: var(--mud-palette-error); margin-left: 8px;\"></i>");
			}
		}

		builder.CloseElement();

		builder.OpenElement(9, "div");
		builder.AddAttribute(10, "class", "verification-container");

		builder.OpenComponent<CustomAutocomplete<string>>(11);
		// Adapts to the autocomplete's two-argument search signature and ignores the cancellation
		// token.
		builder.AddComponentParameter(12, "SearchFunc", new Func<string?, CancellationToken, Task<IEnumerable<string?>>>((value, _) => AutoCompleteSearch(value)));
		// Clearing the text resets the value, which goes through the SelectedCreditor setter and
		// clears both the debt's name and its id.
		builder.AddComponentParameter(13, "ResetValueOnEmptyText", true);
		builder.AddComponentParameter(14, "Class", "appform-autocomplete");
		builder.AddComponentParameter(15, "Adornment", Adornment.None);
		builder.AddComponentParameter(16, "Variant", Variant.Outlined);
		builder.AddComponentParameter(17, "CoerceText", true);
		builder.AddComponentParameter(18, "CoerceValue", false);
		builder.AddComponentParameter(19, "MinCharacters", 2);
		builder.AddComponentParameter(20, "Strict", false);
		builder.AddComponentParameter(21, "MaxItems", (int?)5);
		builder.AddComponentParameter(22, "Disabled", Disabled);
		builder.AddComponentParameter(23, "Value", SelectedCreditor);
		// Every value the autocomplete commits goes through the SelectedCreditor setter, so the
		// debt is updated as the user chooses.
		builder.AddComponentParameter(24, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SelectedCreditor = value));
		builder.CloseComponent();

		ComplianceReferenceBoxModel tick = VerificationTick;
		if (tick is not null)
		{
			builder.OpenComponent<Prilaren.Client.Portal.Components.Verification.VerificationTick>(25);
			builder.AddComponentParameter(26, "Value", (IComplianceVerification)tick);
			// The cast fits the tick's object-typed For parameter while it points at the same
			// field as the validation message.
			builder.AddComponentParameter(27, "For", (Expression<Func<object>>)(() => ForDebt.CreditorName!));
			builder.CloseComponent();
		}

		builder.CloseElement();

		builder.OpenComponent<ValidationMessage<string>>(28);
		// ValidationMessage needs an EditContext cascaded from an enclosing form to find messages
		// for this field.
		builder.AddComponentParameter(29, "For", (Expression<Func<string>>)(() => ForDebt.CreditorName!));
		builder.CloseComponent();
	}
}
