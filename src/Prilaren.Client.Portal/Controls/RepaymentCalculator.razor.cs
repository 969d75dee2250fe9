/*
 * Renders the repayment calculator as a MudGrid bound to a RepaymentCalculatorViewModel. The grid
 * holds a payment-amount field, a finish-date picker, an amount slider and a status alert. The
 * numeric field and the slider both read and write RepaymentAmountAdjuster, so a change made in
 * one appears in the other on the next render. Date picks go through the view model's
 * ChangeCalendar, and the alert is chosen by the view model's Overdue flag. Each section is built
 * by its own private method and passed to a MudItem as a RenderFragment.
 */
using System.Globalization;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Prilaren.Client.Portal.Controls;

public class RepaymentCalculator : BaseBlazorPage<RepaymentCalculatorViewModel> {
    /// <summary>
    /// The whole calculator is one grid with spacing 2. Its items come from BuildGridContent.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "Spacing", 2);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildGridContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// xs=12 makes each item full width on the smallest breakpoint, and sm=6 puts the amount and
    /// date side by side from sm upward. The slider and alert always span the full row. Sequence
    /// numbers run on across the helper methods (3–6 here, 7–22 in BuildAmountContent, 23 here
    /// again), which keeps each call site's number unique and fixed.
    /// </summary>
    private void BuildGridContent(RenderTreeBuilder builder) {
        builder.OpenComponent<MudItem>(3);
        builder.AddComponentParameter(4, "xs", 12);
        builder.AddComponentParameter(5, "sm", 6);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildAmountContent);
        builder.CloseComponent();
        builder.AddMarkupContent(23, "\n\n    ");

        builder.OpenComponent<MudItem>(24);
        builder.AddComponentParameter(25, "xs", 12);
        builder.AddComponentParameter(26, "sm", 6);
        builder.AddAttribute(27, "ChildContent", (RenderFragment)BuildFinishDateContent);
        builder.CloseComponent();
        builder.AddMarkupContent(45, "\n\n    ");

        builder.OpenComponent<MudItem>(46);
        builder.AddComponentParameter(47, "xs", 12);
        builder.AddAttribute(48, "ChildContent", (RenderFragment)BuildSliderContent);
        builder.CloseComponent();
        builder.AddMarkupContent(63, "\n\n    ");

        builder.OpenComponent<MudItem>(64);
        builder.AddComponentParameter(65, "xs", 12);
        builder.AddAttribute(66, "ChildContent", (RenderFragment)BuildAlertContent);
        builder.CloseComponent();
    }

    private void BuildAmountContent(RenderTreeBuilder builder) {
        builder.OpenComponent<MudText>(7);
        builder.AddComponentParameter(8, "Typo", Typo.subtitle1);
        builder.AddComponentParameter(9, "Color", Color.Primary);
        // The frequency description from the summary is spliced into the heading, giving "New " +
        // description + " Payment".
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(text =>
            text.AddContent(11, "New " + FrequencyExtensions.GetDescription(BindingContext.Store.Summary.PaymentFrequency) + " Payment")));
        builder.CloseComponent();
        builder.AddMarkupContent(12, "\n        ");

        // A nullable double lets the field be empty, and the "N2" format shows two decimals.
        // ValueChanged assigns straight to the view model, so the slider's position follows on the
        // next render.
        builder.OpenComponent<MudNumericField<double?>>(13);
        builder.AddComponentParameter(14, "Style", "font-size: 26px;");
        builder.AddComponentParameter(15, "HideSpinButtons", true);
        builder.AddComponentParameter(16, "Format", "N2");
        builder.AddComponentParameter(17, "Variant", Variant.Outlined);
        builder.AddComponentParameter(18, "Adornment", Adornment.Start);
        builder.AddComponentParameter(19, "AdornmentIcon", "fa-regular fa-dollar-sign");
        builder.AddComponentParameter(20, "AdornmentColor", Color.Info);
        builder.AddComponentParameter(21, "Value", BindingContext.RepaymentAmountAdjuster);
        builder.AddComponentParameter(22, "ValueChanged",
            EventCallback.Factory.Create<double?>(this, value => BindingContext.RepaymentAmountAdjuster = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// The date picker itself receives no Label. The MudText written above it serves as its
    /// caption.
    /// </summary>
    private void BuildFinishDateContent(RenderTreeBuilder builder) {
        builder.OpenComponent<MudText>(28);
        builder.AddComponentParameter(29, "Typo", Typo.subtitle1);
        builder.AddComponentParameter(30, "Color", Color.Primary);
        builder.AddAttribute(31, "ChildContent", (RenderFragment)(text => text.AddContent(32, "Calculated Finish Date")));
        builder.CloseComponent();
        builder.AddMarkupContent(33, "\n        ");

        builder.OpenComponent<MudDatePicker>(34);
        builder.AddComponentParameter(35, "Date", BindingContext.RepaymentDateAdjuster);
        // Picked dates are not assigned directly but go to the view model's ChangeCalendar, which
        // decides what else changes.
        builder.AddComponentParameter(36, "DateChanged",
            EventCallback.Factory.Create<DateTime?>(this, BindingContext.ChangeCalendar));
        // PickerMonth sets the month the calendar opens on, taken from the view model rather than
        // from the selected date.
        builder.AddComponentParameter(37, "PickerMonth", BindingContext.RepaymentMonth);
        builder.AddComponentParameter(38, "AdornmentColor", Color.Info);
        builder.AddComponentParameter(39, "DateFormat", "d MMMM yyyy");
        builder.AddComponentParameter(40, "Style", "font-size: 26px;");
        builder.AddComponentParameter(41, "Color", Color.Primary);
        // With InvariantCulture and "d MMMM yyyy", the date shows as the day number, the full
        // English month name and a four-digit year, whatever the browser's culture.
        builder.AddComponentParameter(42, "Culture", CultureInfo.InvariantCulture);
        builder.AddComponentParameter(43, "Variant", Variant.Outlined);
        builder.AddComponentParameter(44, "Elevation", 15);
        builder.CloseComponent();
    }

    private void BuildSliderContent(RenderTreeBuilder builder) {
        builder.OpenComponent<MudText>(49);
        builder.AddComponentParameter(50, "Typo", Typo.subtitle1);
        builder.AddComponentParameter(51, "Color", Color.Primary);
        builder.AddAttribute(52, "ChildContent", (RenderFragment)(text => {
            text.AddContent(53, "New ");
            text.AddContent(54, FrequencyExtensions.GetDescription(BindingContext.Store.Summary.PaymentFrequency));
            text.AddContent(55, " Payment Amount");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(56, "\n        ");

        // The slider needs a non-nullable double, and its range comes from the view model's
        // SliderMin and SliderMax.
        builder.OpenComponent<MudSlider<double>>(57);
        builder.AddComponentParameter(58, "Min", BindingContext.SliderMin);
        builder.AddComponentParameter(59, "Max", BindingContext.SliderMax);
        builder.AddComponentParameter(60, "Color", Color.Primary);
        // A null adjuster is shown as 0. For example, when the numeric field is cleared the slider
        // sits at 0 while the field stays empty, until either control writes a value back.
        builder.AddComponentParameter(61, "Value", BindingContext.RepaymentAmountAdjuster ?? 0);
        builder.AddComponentParameter(62, "ValueChanged",
            EventCallback.Factory.Create<double>(this, value => BindingContext.RepaymentAmountAdjuster = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// Exactly one alert is rendered: the early return stops the success alert after the overdue
    /// one. Both texts humanise RelativeFrequencyDistance in units of the summary's payment
    /// frequency. The two branches use separate sequence ranges, 67–75 and 76–83.
    /// </summary>
    private void BuildAlertContent(RenderTreeBuilder builder) {
        if (BindingContext.Overdue) {
            // The overdue case is a warning with a triangle icon, telling the user the expected
            // finish date will be exceeded.
            builder.OpenComponent<MudAlert>(67);
            builder.AddComponentParameter(68, "Style", "max-width: none;");
            builder.AddComponentParameter(69, "Severity", Severity.Warning);
            builder.AddComponentParameter(70, "Icon", "fa-duotone fa-triangle-exclamation");
            builder.AddComponentParameter(71, "Elevation", 5);
            builder.AddComponentParameter(72, "Variant", Variant.Text);
            builder.AddAttribute(73, "ChildContent", (RenderFragment)(alert => {
                alert.AddContent(74, "You will exceed your expected finish date by ");
                alert.AddContent(75, FrequencyExtensions.HumaniseFrequency(BindingContext.RelativeFrequencyDistance, BindingContext.Store.Summary.PaymentFrequency));
            }));
            builder.CloseComponent();
            return;
        }

        // The non-overdue case is a success alert with the default icon, reporting how far ahead
        // of time the user will finish.
        builder.OpenComponent<MudAlert>(76);
        builder.AddComponentParameter(77, "Style", "max-width: none;");
        builder.AddComponentParameter(78, "Severity", Severity.Success);
        builder.AddComponentParameter(79, "Elevation", 5);
        builder.AddComponentParameter(80, "Variant", Variant.Text);
        builder.AddAttribute(81, "ChildContent", (RenderFragment)(alert => {
            alert.AddContent(82, "You will finish ahead of time by ");
            alert.AddContent(83, FrequencyExtensions.HumaniseFrequency(BindingContext.RelativeFrequencyDistance, BindingContext.Store.Summary.PaymentFrequency));
        }));
        builder.CloseComponent();
    }
}
