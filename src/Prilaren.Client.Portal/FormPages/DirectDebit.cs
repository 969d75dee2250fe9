/*
 * Renders the direct debit details page from code. The page shows a hardship plan summary, bank
 * detail inputs and a Confirm button inside an EditForm bound to DirectDebitDetails. On
 * initialisation it records this page's route through a dispatched action. Confirm runs
 * NextTabValidate, which uses the validator captured during rendering. If the details are valid,
 * it creates an envelope from them and moves to the progress route; otherwise it calls the
 * JavaScript error navigation. IsLoading shows a loading overlay while this runs, and IsBusy is
 * passed through to the cascading layout.
 */
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions.ZALVORO;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using Prilaren.Client.Services;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Prilaren.Client.Portal.FormPages;

[Authorize(Roles = "debtor,admin")]
[Layout(typeof(MainLayoutRevised))]
[Route("/direct-debit-details")]
public class DirectDebit : MainLayoutRevised
{
	/// <summary>
	/// Supplied by the enclosing layout. IsBusy reads and writes through this reference, so it
	/// throws a NullReferenceException if no MainLayoutRevised is cascaded.
	/// </summary>
	[CascadingParameter] MainLayoutRevised MainLayout { get; set; }

    /// <summary>
    /// The busy state is stored on the surrounding layout instance rather than on this page's own
    /// inherited state.
    /// </summary>
    public override bool IsBusy
    {
		get => this.MainLayout.IsBusy;
		set { this.MainLayout.IsBusy = value; }
	}
	/// <summary>
	/// The form model. The EditForm and every field's ValueChanged callback write straight into
	/// this instance, so it holds the user's input when NextTabValidate runs.
	/// </summary>
	public DirectDebitDetailsDto DirectDebitDetails { get; set; } = new DirectDebitDetailsDto();
	/// <summary>
	/// Controls the overlay's Visible parameter and is true only while NextTabValidate is running.
	/// </summary>
	public bool IsLoading { get; set; }

	protected override void OnInitialized()
	{
		this.Dispatcher.Dispatch(new SetPageRouteAction(PageRoutes.DirectDebitDetails));

		base.OnInitialized();
	}

	/// <summary>
	/// The field is static, so it is shared by every instance of the page. The reference capture in
	/// BuildDetailsForm overwrites it on each render, so it holds whichever validator component
	/// rendered last.
	/// </summary>
	public static FluentValidator<DirectDebitDetailsModelValidator> Validation { get; [param: AllowNull] set; } = new ();

	private async Task NextTabValidate()
    {
		this.IsLoading = true;
		try
		{
			// Valid input takes the envelope-and-navigate path. Invalid input skips envelope
			// creation entirely.
			if (Validation.Validate())
			{
				await CreateEnvelope(DirectDebitDetails);

				// We don't need to POST on the next page so no OnNextTab method needed.
				await PageRouteTabChanged(PageRoutes.Progress);
			}
			else
			{
				// The 10 ms pause yields to the renderer before the JavaScript error navigation
				// call runs.
				await Task.Delay(10);
				await Services.Javascript.ErrorNavigation();
			}
		}
		catch (Exception ex)
		{
			// Any exception from validation, envelope creation or navigation is shown as an error
			// message. The finally block still clears IsLoading, so the overlay never stays stuck.
			await Services.App.DisplayMessage(ex, null, OkayLevel.Error);
		}
		finally
		{
			this.IsLoading = false;
		}
	}

	/// <summary>
	/// Sequence numbers are fixed literals per call site, which Blazor's diffing relies on. Keep
	/// them constant and distinct within each builder scope when editing.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<PageTitle>(0);
		builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Direct Debit Details | Northgate Lending")));
		builder.CloseComponent();

		// A light overlay over the form that is shown only while IsLoading is true. It carries the
		// wait message for agreement generation.
		builder.OpenComponent<MudOverlay>(4);
		builder.AddComponentParameter(5, "LightBackground", true);
		builder.AddComponentParameter(6, "Visible", IsLoading);
		builder.AddComponentParameter(7, "Absolute", true);
		builder.AddAttribute(8, "ChildContent", (RenderFragment)(overlay =>
		{
			overlay.OpenComponent<Loading>(9);
			overlay.AddComponentParameter(10, "Style", "position: fixed; right: 50%; bottom: 50%; transform: translate(50%, 50%);");
			overlay.AddComponentParameter(11, "Message", "Your agreement is being generated for you to sign. Please wait...");
			overlay.CloseComponent();
		}));
		builder.CloseComponent();

		builder.OpenComponent<EditForm>(13);
		builder.AddComponentParameter(14, "Model", DirectDebitDetails);
		// The lambda ignores the EditContext and returns BuildDetailsForm as the form's child
		// content.
		builder.AddAttribute(15, "ChildContent", (RenderFragment<EditContext>)(context => BuildDetailsForm));
		builder.CloseComponent();

		builder.OpenComponent<MudText>(122);
		builder.AddAttribute(123, "id", "window size");
		builder.CloseComponent();
	}

	private void BuildDetailsForm(RenderTreeBuilder builder)
	{
		builder.OpenComponent<FluentValidator<DirectDebitDetailsModelValidator>>(16);
		// Each render assigns the live validator component to the static Validation property,
		// which is the instance NextTabValidate later calls.
		builder.AddComponentReferenceCapture(17, value => Validation = (FluentValidator<DirectDebitDetailsModelValidator>)value);
		builder.CloseComponent();

		builder.OpenElement(19, "div");
		builder.AddAttribute(20, "class", "appform-container gap-large light-theme");

		builder.OpenElement(22, "h2");
		builder.AddContent(24, "Direct Debit Details");
		builder.CloseElement();

		builder.OpenComponent<CustomCard>(26);
		builder.AddAttribute(27, "ChildContent", (RenderFragment)BuildPlanSummary);
		builder.CloseComponent();

		builder.OpenComponent<CustomCard>(51);
		builder.AddAttribute(52, "ChildContent", (RenderFragment)BuildBankDetails);
		builder.CloseComponent();

		builder.OpenElement(113, "div");
		builder.AddAttribute(114, "class", "navigate-button-group");
		builder.OpenComponent<CustomButton>(116);
		builder.AddComponentParameter(117, "Class", "appform-navigate-button primary right");
		// Confirm is the only trigger for validation and submission on this page.
		builder.AddComponentParameter(118, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, NextTabValidate));
		builder.AddAttribute(119, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(120, "<span>Confirm</span>")));
		builder.CloseComponent();
		builder.CloseElement();

		builder.CloseElement();
	}

	private void BuildPlanSummary(RenderTreeBuilder builder)
	{
		builder.AddMarkupContent(28, "<h3>Submit Your Hardship Plan Now!</h3>\n\n");
		builder.AddMarkupContent(29, "<span><strong>Great Progress!</strong> Ready to finalize your payment for the temporary hardship plan? It's designed to support you in tough times.</span>\n\n");
		builder.AddMarkupContent(30, "<h3>Next Steps:</h3>\n");

		builder.OpenElement(31, "ul");
		builder.AddAttribute(32, "class", "no-form");
		builder.AddMarkupContent(34, "<li><strong>Enter Bank Details:</strong> Add your bank info for payment. Your data is safe with our financial institution-grade security.</li>\n");

		builder.OpenElement(35, "li");
		builder.AddMarkupContent(37, "<strong>Payment Details:</strong>\n");
		builder.OpenElement(38, "ul");
		builder.AddMarkupContent(40, "<li><s>1 time Application Fee of $20</s> - $0.00 while in beta testing!</li>\n");
		builder.OpenElement(41, "li");
		builder.AddContent(43, "3 Hardship Payments: ");
		// The per-payment amount is computed from the store's form data and the Release 2 payments
		// feature flag at monthly frequency, then formatted with the "C2" currency format.
		builder.AddContent(44, ClientModelExtensions.ToStringCurrency(
			TemporaryHardshipPlanCalcExtensions.CalculateHardshipPayment(Store.FormData, Store.Features.ZALVORORelease2Payments, Frequency.M),
			"",
			"C2"));
		builder.AddContent(45, " each | First due 28 days post-submission");
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.AddMarkupContent(47, "<li><strong>Sign the Authorities:</strong> Read and sign to agree to the plan terms.</li>");
		builder.CloseElement();

		builder.AddMarkupContent(49, "<span><strong>Secure Relief Now:</strong> Complete your hardship plan and take a step towards financial ease. Your path to stability is just a click away!</span>");
	}

	private void BuildBankDetails(RenderTreeBuilder builder)
	{
		builder.OpenElement(53, "div");
		builder.OpenElement(55, "p");
		builder.AddAttribute(56, "style", "margin-bottom:12.5px;");
		builder.AddContent(58, "Bank Name");
		builder.CloseElement();
		// AddTextField wraps each field in its own region, so its inner sequence numbers 0 to 5
		// can repeat across the three calls without colliding.
		AddTextField(builder, 60, () => DirectDebitDetails.BankName, DirectDebitDetails.BankName, value => DirectDebitDetails.BankName = value);
		builder.CloseElement();

		builder.OpenElement(67, "div");
		builder.OpenElement(69, "p");
		builder.AddAttribute(70, "style", "margin-bottom:12.5px;");
		builder.AddContent(72, "Account Name");
		builder.CloseElement();
		AddTextField(builder, 74, () => DirectDebitDetails.AccountName, DirectDebitDetails.AccountName, value => DirectDebitDetails.AccountName = value);
		builder.CloseElement();

		builder.OpenElement(81, "ul");
		builder.AddAttribute(82, "class", "revive-split-container full-mobile");

		builder.OpenElement(84, "li");
		builder.AddAttribute(85, "class", "revive-split-medium");
		builder.OpenElement(87, "p");
		builder.AddContent(89, "Account Number");
		builder.CloseElement();
		AddTextField(builder, 91, () => DirectDebitDetails.AccountNumber, DirectDebitDetails.AccountNumber, value => DirectDebitDetails.AccountNumber = value);
		builder.CloseElement();

		builder.OpenElement(98, "li");
		builder.AddAttribute(99, "class", "revive-split-medium");
		builder.OpenElement(101, "p");
		builder.AddContent(103, "BSB");
		builder.CloseElement();
		// BSB uses a numeric field but a string value, with input capped at 6 characters. A string
		// keeps leading zeros that a numeric type would drop.
		builder.OpenComponent<CustomNumericField<string>>(105);
		builder.AddComponentParameter(106, "Immediate", true);
		builder.AddComponentParameter(107, "MaxLength", 6);
		builder.AddComponentParameter(108, "For", (Expression<Func<string>>)(() => DirectDebitDetails.BSB));
		builder.AddComponentParameter(109, "Variant", Variant.Outlined);
		builder.AddComponentParameter(110, "Value", DirectDebitDetails.BSB);
		// The callback writes straight into the model, matching the text fields. Together with
		// Immediate, the model updates as the user types.
		builder.AddComponentParameter(111, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DirectDebitDetails.BSB = value));
		builder.CloseComponent();
		builder.CloseElement();

		builder.CloseElement();
	}

	/// <summary>
	/// Renders an outlined, immediate CustomTextField bound to one model property. The field
	/// expression feeds validation messages, while value and setValue give the two-way binding.
	/// </summary>
	private void AddTextField(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field, string value, Action<string> setValue)
	{
		// The region scopes the fixed inner sequence numbers under the caller's sequence value.
		builder.OpenRegion(sequence);
		builder.OpenComponent<CustomTextField<string>>(0);
		builder.AddComponentParameter(1, "For", field);
		builder.AddComponentParameter(2, "Variant", Variant.Outlined);
		builder.AddComponentParameter(3, "Immediate", true);
		builder.AddComponentParameter(4, "Value", value);
		builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
		builder.CloseComponent();
		builder.CloseRegion();
	}
}
