/*
 * Renders one editable repeating-payment row: an amount input, an optional read-only suggested
 * amount, and a frequency select. Both inputs bind directly to the Payment object passed in, so
 * edits land in Payment.Amount and Payment.Frequency without a change callback to the parent. Both
 * inputs call FocusOutCallback when focus leaves them, which gives the parent one hook for either
 * field. When DisplaySuggestedAmount is on, the row switches to three equal columns. The
 * suggestion is then recomputed from FormData and the current frequency on every render.
 */
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Extensions;
using Prilaren.Client.Portal.Components.Verification;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Linq.Expressions;

namespace Prilaren.Client.Portal.Components.ApplicationForm;

public class RepeatingPaymentField : ComponentBase
{
    [Parameter]
    public required IRepeatingPayment Payment { get; set; }
    [Parameter]
    public ComplianceReferenceBoxModel VerificationTick { get; set; }
    [Parameter]
    public EventCallback FocusOutCallback { get; set; }
    [Parameter]
    public bool ReadOnlyAmount { get; set; }
    [Parameter]
    public bool DisplaySuggestedAmount { get; set; } = false;
    [Parameter] 
    public string ClnFldExpHdrLstId { get; set; }
    [Parameter]
    public AppFormDataModel FormData { get; set; }
    [Parameter]
    public bool Disabled { get; set; } = false;

    /// <summary>
    /// Every sequence number is a fixed literal tied to its source position so the renderer can
    /// diff one render against the next. The conditional blocks own their ranges (20–21 and 22–33),
    /// so showing or hiding them never shifts later numbers. New calls need numbers not yet used,
    /// which means 56 or above.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "revive-split-container grid");

        builder.OpenElement(2, "div");
        // With the suggestion shown, the row holds three thirds: amount, suggestion and frequency.
        // Without it, the amount takes two thirds beside the frequency third.
        builder.AddAttribute(3, "class", "field " + (DisplaySuggestedAmount ? "revive-split-third" : "revive-split-two-third"));
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "verification-container");

        builder.OpenComponent<CustomNumericField<double?>>(6);
        builder.AddComponentParameter(7, "Disabled", Disabled);
        // The focus event arguments are dropped, so the parent only learns that focus left the
        // amount field.
        builder.AddComponentParameter(8, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, () => FocusOutCallback.InvokeAsync()));
        // For points at Payment.Amount so the field's validation is tied to that model property.
        builder.AddComponentParameter(9, "For", (Expression<Func<double?>>)(() => Payment.Amount));
        builder.AddComponentParameter(10, "Format", "N2");
        builder.AddComponentParameter(11, "HideSpinButtons", true);
        builder.AddComponentParameter(12, "Variant", Variant.Outlined);
        builder.AddComponentParameter(13, "Adornment", Adornment.Start);
        builder.AddComponentParameter(14, "AdornmentIcon", "fa-solid fa-dollar-sign");
        builder.AddComponentParameter(15, "AdornmentColor", Color.Info);
        builder.AddComponentParameter(16, "Placeholder", "0.00");
        builder.AddComponentParameter(17, "ReadOnly", ReadOnlyAmount);
        builder.AddComponentParameter(18, "Value", Payment.Amount);
        // Value and ValueChanged form a manual two-way binding that writes into the shared Payment
        // object. Because the callback is created with this as receiver, this component re-renders
        // after each change.
        builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<double?>(this, value => Payment.Amount = value));
        builder.CloseComponent();

        // Without a VerificationTick model, no tick is rendered and sequences 20–21 are skipped.
        if (VerificationTick != null)
        {
            builder.OpenComponent<Verification.VerificationTick>(20);
            builder.AddComponentParameter(21, "Value", (IComplianceVerification)VerificationTick);
            builder.CloseComponent();
        }

        // Closes verification-container and then the amount column, so the following columns
        // become siblings inside the grid.
        builder.CloseElement();
        builder.CloseElement();

        if (DisplaySuggestedAmount)
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "field revive-split-third");
            // Display only: no ValueChanged is wired and ReadOnly is fixed to true.
            builder.OpenComponent<CustomNumericField<double?>>(24);
            // Recomputed on every render from FormData, ClnFldExpHdrLstId and the current
            // Payment.Frequency, so choosing another frequency changes the suggestion on the next
            // render. FormData is read only on this branch.
            builder.AddComponentParameter(25, "Value", FormData.AmountPerFrequencyExpenseReviveSuggested(ClnFldExpHdrLstId, Payment.Frequency));
            builder.AddComponentParameter(26, "Format", "N2");
            builder.AddComponentParameter(27, "HideSpinButtons", true);
            builder.AddComponentParameter(28, "Variant", Variant.Outlined);
            builder.AddComponentParameter(29, "Adornment", Adornment.Start);
            builder.AddComponentParameter(30, "AdornmentIcon", "fa-solid fa-dollar-sign");
            builder.AddComponentParameter(31, "AdornmentColor", Color.Info);
            builder.AddComponentParameter(32, "Placeholder", "0.00");
            builder.AddComponentParameter(33, "ReadOnly", true);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "field revive-split-third");
        builder.OpenComponent<CustomSelectGroup<Frequency>>(36);
        builder.AddComponentParameter(37, "Disabled", Disabled);
        builder.AddComponentParameter(38, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, () => FocusOutCallback.InvokeAsync()));
        builder.AddComponentParameter(39, "For", (Expression<Func<Frequency>>)(() => Payment.Frequency));
        builder.AddComponentParameter(40, "TextConverter", (Func<Frequency, string>)FrequencyExtensions.GetDescription);
        // Frequency.None is passed as BadOption and is not among the options listed below.
        builder.AddComponentParameter(41, "BadOption", Frequency.None);
        builder.AddComponentParameter(42, "Class", "small");
        builder.AddComponentParameter(43, "SelectedOption", Payment.Frequency);
        // Writing Payment.Frequency here also changes the input to the suggested amount above.
        builder.AddComponentParameter(44, "SelectedOptionChanged", EventCallback.Factory.Create<Frequency>(this, value => Payment.Frequency = value));
        builder.AddComponentParameter(45, "ChildContent", (RenderFragment)(options =>
        {
            // Each option uses two sequence numbers, one for the component and one for its Option.
            // That is why these numbers step by 2.
            AddFrequencyOption(options, 46, Frequency.W);
            AddFrequencyOption(options, 48, Frequency.F);
            AddFrequencyOption(options, 50, Frequency.M);
            AddFrequencyOption(options, 52, Frequency.Q);
            AddFrequencyOption(options, 54, Frequency.Y);
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Uses sequence for the component and sequence + 1 for its Option. Callers must leave that next
    /// number free.
    /// </summary>
    private static void AddFrequencyOption(RenderTreeBuilder builder, int sequence, Frequency frequency)
    {
        // Static, so it works purely on the nested builder handed in by the ChildContent fragment
        // rather than on the outer one.
        builder.OpenComponent<CustomSelectOption<Frequency>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Option", frequency);
        builder.CloseComponent();
    }
}
