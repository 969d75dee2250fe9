/*
 * Renders the offer card for a Temporary Hardship Plan. The card shows a headline with the total
 * unsecured debt, the repayment figure, a fixed term, marketing copy, two buttons, and an optional
 * list of the included debts. Figures come from the FormData parameter; feature flags and signed
 * envelopes come from the injected Store. The first button hands ReviveSuggestion.STHA to the
 * parent through Submit. The second button flips ShowDebts, the card's own display state, which
 * decides whether the debt list renders.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Extensions.ZALVORO;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Portal.Extensions;
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Prilaren.Client.Portal.Components.ApplicationForm.SolutionSections;

public partial class TemporaryHardshipPlanSolutionCard : ComponentBase
{
    /// <summary>
    /// Supplies the feature flags and the envelope list. Being injected, it must be registered with
    /// the service provider before the component can be created.
    /// </summary>
    [Inject]
    private ReviveDataStoreDto Store { get; set; }

    /// <summary>
    /// Re-evaluated on each access, so the headline total and the debt list each run the filter
    /// separately over the same FormData.
    /// </summary>
    private IEnumerable<UnsecuredDebtsModel> UnsecuredDebts => FormData.UnsecuredDebts.ExcludeReviveCreditor();
    [Parameter]
    public AppFormDataModel FormData { get; set; }
    [Parameter]
    public EventCallback<ReviveSuggestion> Submit { get; set; }
    /// <summary>
    /// Flipped by ToggleDebts. It is read both for whether to render the debt list and for which
    /// label the second button shows.
    /// </summary>
    public bool ShowDebts { get; set; } = false;

    /// <summary>
    /// Written from its caller: a hardship plan envelope that has been signed.
    /// </summary>
    private static bool IsAgreedEnvelope(EnvelopeDto envelope) => envelope.IsQueenStreet && envelope.Completed is not null;
    /// <summary>
    /// No StateHasChanged call is needed because the click callback is created with this as
    /// receiver, which re-renders the component after it runs.
    /// </summary>
    private void ToggleDebts()
    {
        ShowDebts = !ShowDebts;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "section gap-medium");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "section gap-tiny");
        builder.AddMarkupContent(4, "<h2>Congratulations</h2>\n");
        builder.OpenElement(5, "h3");
        builder.AddMarkupContent(6, "You qualify for a Temporary Hardship Plan, based on your total unsecured debt of ");
        builder.OpenElement(7, "span");
        builder.AddAttribute(8, "class", "highlight");
        // The C0 format prints the total in whole currency units, with no cents.
        builder.AddContent(9, UnsecuredDebts.TotalAmountOwing().ToStringCurrency("$0.00", "C0"));
        builder.CloseElement();
        builder.AddMarkupContent(10, ".");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "figures");
        builder.OpenElement(13, "div");
        builder.AddMarkupContent(14, "<span>Monthly Repayment</span>\n");
        // The figure is the hardship payment computed for Frequency.M, printed with C2 at two
        // decimal places.
        builder.OpenElement(15, "span");
        // The monthly amount depends on the ZALVORORelease2Payments feature flag, so the figure shown
        // can change when that flag is toggled.
        builder.AddContent(16, FormData.CalculateHardshipPayment(Store.Features.ZALVORORelease2Payments, Frequency.M).ToStringCurrency("$0.00", "C2"));
        builder.CloseElement();
        builder.CloseElement();
        // The term is fixed markup, not taken from FormData, and the paragraph below states the
        // same three months; changing one means changing the other.
        builder.AddMarkupContent(17, "<div><span>Term</span>\n<span>3 months</span></div>");
        builder.CloseElement();

        builder.AddMarkupContent(18, "<p>Our Temporary Hardship Plan is a simple 3-month repayment solutions to provide temporary debt relief when you need it most!</p>\n");
        builder.AddMarkupContent(19, "<ul><li>Simple online process to handle all your hardship requests</li>\n<li>One easy to manage payment</li>\n<li>No impact on your credit score</li></ul>\n");

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "option-cta");
        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "button-container");

        builder.OpenComponent<CustomButton>(24);
        builder.AddComponentParameter(25, "Class", "appform-navigate-button medium primary");
        // This button only reports STHA to the parent through Submit and changes no local state.
        builder.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Submit.InvokeAsync(ReviveSuggestion.STHA)));
        builder.AddComponentParameter(27, "ChildContent", (RenderFragment)(content =>
        {
            // Agreed needs STHA as the default solution and at least one envelope passing
            // IsAgreedEnvelope; a null envelope list counts as none. For example, DefaultSolution
            // STHA with Store.AnnatureEnvelopes null still shows Agree and Continue.
            var agreed = FormData.DefaultSolution == ReviveSuggestion.STHA
                && (Store.AnnatureEnvelopes?.Any(IsAgreedEnvelope) ?? false);
            content.OpenElement(28, "span");
            content.AddContent(29, agreed ? "Agreed" : "Agree and Continue");
            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<CustomButton>(30);
        builder.AddComponentParameter(31, "Class", "appform-navigate-button medium outline");
        builder.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleDebts));
        builder.AddComponentParameter(33, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(34, "span");
            content.AddContent(35, ShowDebts ? "Hide Included Debts" : "View Included Debts");
            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.AddMarkupContent(36, "<span class=\"brochure-download\">For more information, <br><a href=\"https://guides.example/Brochures/Temporary%20Hardship%20Plan%20Brochure%20(2024).pdf\" target=\"_blank\">download our guide</a></span>");
        builder.CloseElement();

        // Rendered only after the second button has set ShowDebts to true.
        if (ShowDebts)
        {
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "included-debts");
            builder.AddMarkupContent(39, "<h3>Debts Included:</h3>\n");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "creditor-list");
            // Every item reuses sequences 42–49 and no key is set, so items are matched by
            // position between renders.
            foreach (var debt in UnsecuredDebts)
            {
                builder.OpenElement(42, "div");
                builder.AddAttribute(43, "class", "creditor-item active");
                builder.OpenElement(44, "div");
                builder.AddAttribute(45, "class", "creditor-item-text");
                builder.OpenElement(46, "span");
                builder.AddContent(47, debt.CreditorName);
                builder.CloseElement();
                builder.OpenElement(48, "span");
                // Per-debt amounts use C2, with two decimals, unlike the whole-unit C0 headline
                // total.
                builder.AddContent(49, debt.AmountOwing.ToStringCurrency("", "C2"));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
