/*
 * Renders a creditor-facing summary page for one debtor from a CreditorsDebtorDto. The data comes
 * from the Context parameter or, when that is null, from the current summary held in the user
 * store. OnParametersSet rebuilds the actual and expected balance series for the payment chart.
 * BuildRenderTree then builds the page by hand with RenderTreeBuilder: a name and solution
 * heading, followed by either a collapsible tree (agreement details, progress figures, chart,
 * explanatory statement) or a DebtorSummaryDivs component, depending on the solution. Static
 * helpers wrap each MudBlazor or ApexCharts component in its own region, and a style block is
 * appended after the container.
 */
using ApexCharts;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Services;
using Jacko1394.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Align = MudBlazor.Align;
using Color = MudBlazor.Color;

namespace Prilaren.Client.Portal.CreditorPages;

/// <summary>
/// With comma-separated roles, ASP.NET Core authorization admits a user who is in at least one of
/// the listed roles, so both creditor and dwa users can open the page.
/// </summary>
[Microsoft.AspNetCore.Authorization.Authorize(Roles = "creditor,dwa")]
[Layout(typeof(Layouts.PartnerLayout))]
[Route("/debtor-summary")]
public class DebtorSummary : ComponentBase
{
    /// <summary>
    /// True when the user read from the JWT store holds the dwa role; it is evaluated afresh on
    /// every read.
    /// </summary>
    private bool Admin => services.JwtStore.GetCurrentUser().IsInRole("dwa");

    #region AccountProfile

    /// <summary>
    /// Both tree items start expanded, and the ExpandedChanged callbacks in RenderTreeItems write
    /// the user's toggles back here so that the next render keeps them.
    /// </summary>
    private bool CustomerLevelExpand { get; set; } = true;
    private bool AccountOverviewExpand { get; set; } = true;
    #endregion
    #region AccountOverview
    #region LineGraph
    /// <summary>
    /// The two series are filled as a pair by BuildBalanceChartSeries, one point per month in each,
    /// and are bound directly as the Items of the chart series.
    /// </summary>
    private List<ChartPoint> actualPayments = [];
    private List<ChartPoint> expectedPayments = [];
    /// <summary>
    /// Passed unchanged as the ApexChart Width and Height in RenderPaymentHistory.
    /// </summary>
    private string width = "100%";
    private string height = "320px";
    /// <summary>
    /// A single options instance is kept for the component's lifetime, and OnParametersSet applies
    /// SetColorOptions(true) to it on every parameter update.
    /// </summary>
    private ApexChartOptions<ChartPoint> lineGraphOptions { get; set; } = new();

    /// <summary>
    /// Builds the two monthly chart series: the balance expected under an even repayment rate and
    /// the balance left after actual payments. Points are appended to the lists, which
    /// OnParametersSet empties first.
    /// </summary>
    private void BuildBalanceChartSeries(decimal expectedDue, DateTime startDate, DateTime endDate, List<TransactionDto> payments)
    {
        // Whole days divided by the average month length (365 / 12 ≈ 30.4167) gives the number of
        // months. For example, 365 days gives about 12.0 months. This spans from the first payment
        // to completion, before endDate is clamped below.
        decimal totalMonths = (int)(endDate - startDate).TotalDays / (decimal)ReviveConstants.DaysInAMonth;
        // Even share of the original total for each month. For example, 12000 over about 12.0
        // months gives about 1000 per month. Because this is computed before endDate is clamped,
        // the expected line keeps the full agreement's slope even when the chart stops at today.
        decimal monthlyAmount = expectedDue / totalMonths;
        if (endDate > DateTime.Today.Date)
        {
            // Months after today are not plotted, so an agreement due to finish in the future
            // shows only its elapsed months.
            endDate = DateTime.Today.Date;
        }
        // Starting on the first of the month makes the loop test include the month containing
        // endDate. For example, a start of 15 Mar and an end of 10 Jun give points for Mar, Apr,
        // May and Jun.
        DateTime currentDate = new DateTime(startDate.Year, startDate.Month, 1);
        // The actual balance starts from the same total as the expected one and is reduced only by
        // payments booked inside the plotted months.
        decimal actualDue = expectedDue;
        while (currentDate <= endDate)
        {
            // Every payment is checked against the current month and year, so the payment list
            // needs no ordering. Payments outside the plotted months are never subtracted.
            foreach (var item in payments)
            {
                if (item.AccountingDate.Month == currentDate.Month)
                {
                    if (item.AccountingDate.Year == currentDate.Year)
                    {
                        actualDue -= item.CreditAmount;
                    }
                }
            }
            // The expected balance is reduced before the first point is added, so the first point
            // already shows one month's share taken off. With 12000 and about 1000 a month, the
            // first point is 11000.
            expectedDue -= monthlyAmount;
            if (expectedDue < 0)
            {
                expectedDue = 0;
            }
            // Clamping at zero means overpayments cannot push the line below the axis. Once the
            // balance reaches zero, later payments keep it there.
            if (actualDue < 0)
            {
                actualDue = 0;
            }
        // Both points share the "MMM yy" label and are rounded to whole currency units, so the two
        // lines plot against the same category axis.
        expectedPayments.Add(new ChartPoint() { X = currentDate.ToString("MMM yy"), Y = Math.Round(expectedDue, 0) });
        actualPayments.Add(new ChartPoint() { X = currentDate.ToString("MMM yy"), Y = Math.Round(actualDue, 0) });
        currentDate = currentDate.AddMonths(1);
        }
    }
    #endregion
    #endregion
    #region
    /// <summary>
    /// Set by a parent when given. Otherwise OnParametersSet fills it from the user store.
    /// </summary>
    [Parameter] public CreditorsDebtorDto? Context { get; set; }
    protected override void OnParametersSet()
    {

        lineGraphOptions.SetColorOptions(true);
        // The ??= assigns only when Context is null. A summary taken from the store therefore
        // stays on this instance across later parameter updates unless a non-null value is passed
        // in.
        Context ??= services.Users.Store.CP?.CurrentSummary;
        // The series are rebuilt from the current Context each time the parameters are set.
        actualPayments.Clear();
        expectedPayments.Clear();
        var debtorSummary = Context?.DebtorSummary;
        var summaryCalculated = Context?.SummaryCalculated;

        // No chart is built for a DebtManagementSolution. For solutions other than DebtAgreement
        // the series may be built, but they are not rendered, because the chart lives only inside
        // the DebtAgreement tree.
        if (debtorSummary is not null && summaryCalculated is not null && Context.Solution != ReviveSuggestion.DebtManagementSolution)
        {
            // DateTime.MinValue is the default of an unset DateTime, so these checks skip the
            // chart when either date was never filled or when there are no payments.
            if (debtorSummary.DebtorPayments.Count > 0 && summaryCalculated.DateToComplete > DateTime.MinValue && summaryCalculated.DateFirstPayment > DateTime.MinValue)
            {
                BuildBalanceChartSeries(summaryCalculated.OriginalTotalDue, summaryCalculated.DateFirstPayment, summaryCalculated.DateToComplete, debtorSummary.DebtorPayments);
            }
        }


    }
    #endregion

    #region Layout
    /// <summary>
    /// Frames use fixed literal sequence numbers so that Blazor's diffing can match them between
    /// renders. The style markup is emitted after the container as a sibling.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudContainer>(0);
        builder.AddComponentParameter(1, "Class", "payment-details");
        builder.AddComponentParameter(2, "MaxWidth", MaxWidth.Large);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)RenderPage);
        builder.CloseComponent();
        builder.AddMarkupContent(4, PageStyles);
    }

    /// <summary>
    /// The heading is rendered for every solution. Only DebtAgreement, DebtManagementSolution and
    /// PaymentArrangement add content beneath it.
    /// </summary>
    private void RenderPage(RenderTreeBuilder builder)
    {
        // Without a Context, passed in or held in the user store, the page stays empty.
        if (Context is null)
        {
            return;
        }
        AddText(builder, 0, Context.FullName(), Typo.h4, Color.Tertiary);
        AddText(builder, 1, ReviveSuggestions.GetDescription(Context.Solution, "Debt Management Solution"), Typo.h6, style: "color: white;");

        if (Context.Solution == ReviveSuggestion.DebtAgreement)
        {
            // Only the DebtAgreement path reaches the tree, and with it the agreement details,
            // progress figures, chart and statement.
            builder.OpenComponent<MudTreeView<string>>(2);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)RenderTreeItems);
            builder.CloseComponent();
        }
        else if (Context.Solution is ReviveSuggestion.DebtManagementSolution or ReviveSuggestion.PaymentArrangement)
        {
            builder.OpenComponent<DebtorSummaryDivs>(4);
            builder.AddComponentParameter(5, "Context", Context);
            builder.CloseComponent();
        }
    }

    private void RenderTreeItems(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTreeViewItem<string>>(0);
        builder.AddComponentParameter(1, "Style", "padding-bottom: 8px;");
        builder.AddComponentParameter(2, "Text", "Customer Summary");
        builder.AddComponentParameter(3, "Expanded", CustomerLevelExpand);
        // The callback is created with this component as receiver, so Blazor re-renders this
        // component after the toggle is stored. Without the write-back, the next render would pass
        // the old Expanded value again.
        builder.AddComponentParameter(4, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => CustomerLevelExpand = value));
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)RenderCustomerSummary);
        builder.CloseComponent();

        builder.OpenComponent<MudTreeViewItem<string>>(6);
        builder.AddComponentParameter(7, "Text", "Accounts Overview");
        builder.AddComponentParameter(8, "Expanded", AccountOverviewExpand);
        builder.AddComponentParameter(9, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => AccountOverviewExpand = value));
        // The accounts overview reuses DebtorSummaryDivs, the same component rendered directly for
        // the other two solutions.
        builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(overview =>
        {
            overview.OpenComponent<DebtorSummaryDivs>(0);
            overview.AddComponentParameter(1, "Context", Context);
            overview.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderCustomerSummary(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(grid =>
        {
            // MudBlazor grids span 12 columns, so xs values of 3 and 9 place the agreement details
            // and the account details side by side in one row.
            AddItem(grid, 0, 3, item => AddPaper(item, 0, "max-width: 900px; padding: 12px; margin: auto; height:100%;", RenderAgreementDetails));
            AddItem(grid, 1, 9, item =>
            {
                item.OpenComponent<MudGrid>(0);
                item.AddComponentParameter(1, "ChildContent", (RenderFragment)RenderAccountDetails);
                item.CloseComponent();
            });
        }));
        builder.CloseComponent();
    }

    private void RenderAgreementDetails(RenderTreeBuilder builder)
    {
        AddText(builder, 0, "Agreement Details", Typo.h6, Color.Secondary, "margin-bottom: 12px;", Align.Center);
        // When no calculated summary exists, only the heading is shown. Nullable values such as
        // AFSADateApproved pass a null Value through to UnderOver.
        if (Context.SummaryCalculated is { } summary)
        {
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "style", "padding: 8px;");
            AddUnderOver(builder, 3, "Current Status", Context.Status.GetDescriptionShort());
            AddUnderOver(builder, 4, "AFSA Admin Number", summary.AFSANumber);
            AddUnderOver(builder, 5, "AFSA Approval Date", Context.AFSADateApproved?.ToString("d MMM yyyy"));
            AddUnderOver(builder, 6, "Customer First Payment", summary.DateFirstPayment.ToString("d MMM yyyy"));
            AddUnderOver(builder, 7, "Expected Completion Date", summary.DateToComplete.ToString("d MMM yyyy"));
            builder.OpenComponent<MudDivider>(8);
            builder.CloseComponent();
            // The P2 format multiplies by 100, so a DebtPercent of 0.25 is shown as 25.00 with the
            // culture's percent sign.
            AddUnderOver(builder, 9, "Dividend Return %", summary.DebtPercent?.ToString("P2"));
            AddUnderOver(builder, 10, "Dividend Frequency", FrequencyExtensions.GetDescription(Context.DividendFrequency));
            AddUnderOver(builder, 11, "Previous Dividend Date", Context.DatePreviousDividend?.ToString("d MMM yyyy"));
            AddUnderOver(builder, 12, "Next Dividend Date", Context.DateNextDividend?.ToString("d MMM yyyy"));
            // Joins the payment amount and the frequency description with a space; the amount is
            // formatted by ToStringMoney with the " - " and "C2" arguments.
            AddUnderOver(builder, 13, "Customer Payments", summary.PaymentFrequencyAmount.ToStringMoney(" - ", "C2") + " " + FrequencyExtensions.GetDescription(summary.PaymentFrequency));
            builder.CloseElement();
        }
    }

    private void RenderAccountDetails(RenderTreeBuilder builder)
    {
        // Each item spans all 12 columns, so progress, history and statement stack vertically.
        AddItem(builder, 0, 12, RenderProgress);
        AddItem(builder, 1, 12, RenderPaymentHistory);
        AddItem(builder, 2, 12, RenderStatement);
    }

    private void RenderProgress(RenderTreeBuilder builder)
    {
        // The payment-progress class ties this paper to the centring rules in PageStyles.
        AddPaper(builder, 0, "background-color: #00ab90; padding: 12px; margin: auto;", paper =>
        {
            AddText(paper, 0, "Customer Agreement Progress", Typo.h6, Color.Tertiary);
            paper.OpenComponent<MudGrid>(1);
            paper.AddComponentParameter(2, "ChildContent", (RenderFragment)RenderProgressFigures);
            paper.CloseComponent();
        }, "payment-progress");
    }

    private void RenderProgressFigures(RenderTreeBuilder builder)
    {
        // As in the agreement details, the figures are rendered only when a calculated summary
        // exists.
        if (Context.SummaryCalculated is not { } summary)
        {
            return;
        }
        // The balance spans the full width above the bar. The three xs=4 figures below share one
        // row.
        AddItem(builder, 0, 12, Figure("Balance Remaining", summary.BalanceRemaining.ToStringMoney(" - ", "C2"), Typo.h4), "margin-top: 12px;");
        AddItem(builder, 1, 12, item =>
        {
            item.OpenComponent<MudProgressLinear>(0);
            item.AddComponentParameter(1, "Style", "height: 30px; border-radius: 12px; overflow: hidden;");
            item.AddComponentParameter(2, "Color", Color.Secondary);
            // With Min 0 and Max 1, PercentagePaid is read as a fraction, so 0.4 fills 40% of the
            // bar. The same value is formatted with P1 below as 40.0 with the culture's percent
            // sign.
            item.AddComponentParameter(3, "Value", summary.PercentagePaid);
            // The d suffix passes Min and Max as double values rather than ints.
            item.AddComponentParameter(4, "Min", 0d);
            item.AddComponentParameter(5, "Max", 1d);
            item.CloseComponent();
        });
        AddItem(builder, 2, 4, Figure("Payments Made", summary.PaymentsMade.ToStringMoney(" - ", "C2"), Typo.h5));
        AddItem(builder, 3, 4, Figure("Paid Off", summary.PercentagePaid.ToString("P1"), Typo.h5));
        AddItem(builder, 4, 4, Figure("Total Due", summary.OriginalTotalDue.ToStringMoney(" - ", "C2"), Typo.h5));
    }

    private void RenderPaymentHistory(RenderTreeBuilder builder)
    {
        AddPaper(builder, 0, "padding: 12px; margin: auto;", paper =>
        {
            AddText(paper, 0, "Customer Payment History", Typo.h6, Color.Secondary, align: Align.Center);
            paper.OpenComponent<ApexChart<ChartPoint>>(1);
            paper.AddComponentParameter(2, "Width", width);
            paper.AddComponentParameter(3, "Height", height);
            paper.AddComponentParameter(4, "Options", lineGraphOptions);
            paper.AddComponentParameter(5, "ChildContent", (RenderFragment)(chart =>
            {
                // Both series share the same month labels, because BuildBalanceChartSeries adds one
                // point to each list per month.
                AddSeries(chart, 0, actualPayments, "Actual");
                AddSeries(chart, 1, expectedPayments, "Expected");
            }));
            paper.CloseComponent();
        });
    }

    private void RenderStatement(RenderTreeBuilder builder)
    {
        // A single panel holds the explanatory statement text from
        // Context.DebtorSummary.Circumstances.
        builder.OpenComponent<MudExpansionPanels>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(panels =>
        {
            panels.OpenComponent<MudExpansionPanel>(0);
            // The panel is passed Expanded false, so it starts collapsed.
            panels.AddComponentParameter(1, "Expanded", false);
            panels.AddComponentParameter(2, "TitleContent", (RenderFragment)(title => AddText(title, 0, "Explanatory Statement", Typo.h6, Color.Secondary)));
            panels.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => AddText(content, 0, Context.DebtorSummary.Circumstances, Typo.body1, style: "font-weight: 400;")));
            panels.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns a fragment that closes over the title and value, so it can be handed to AddItem as
    /// item content: a tertiary subtitle above a white value in the given typography.
    /// </summary>
    private static RenderFragment Figure(string title, string? value, Typo typo) => builder =>
    {
        AddText(builder, 0, title, Typo.subtitle1, Color.Tertiary);
        AddText(builder, 1, value, typo, style: "color: white;");
    };

    /// <summary>
    /// Opening a region gives the component its own sequence-number space, so the numbers inside
    /// can start at 0 wherever the helper is called. Optional parameters that are null are left
    /// unset, and the gaps they leave in the sequence are allowed.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, string? text, Typo typo, Color? color = null, string? style = null, Align? align = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        if (color is not null)
        {
            builder.AddComponentParameter(1, "Color", color.Value);
        }
        if (align is not null)
        {
            builder.AddComponentParameter(2, "Align", align.Value);
        }
        builder.AddComponentParameter(3, "Typo", typo);
        if (style is not null)
        {
            builder.AddComponentParameter(4, "Style", style);
        }
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// xs is the number of the grid's 12 columns this item spans, and style is applied only when
    /// given.
    /// </summary>
    private static void AddItem(RenderTreeBuilder builder, int sequence, int xs, RenderFragment content, string? style = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", xs);
        if (style is not null)
        {
            builder.AddComponentParameter(2, "Style", style);
        }
        builder.AddComponentParameter(3, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Every paper gets elevation 5, and a CSS class is added only when one is supplied.
    /// </summary>
    private static void AddPaper(RenderTreeBuilder builder, int sequence, string style, RenderFragment content, string? cssClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudPaper>(0);
        if (cssClass is not null)
        {
            builder.AddComponentParameter(1, "Class", cssClass);
        }
        builder.AddComponentParameter(2, "Elevation", 5);
        builder.AddComponentParameter(3, "Style", style);
        builder.AddComponentParameter(4, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Passes a title and a possibly null value to UnderOver in body1 typography, inside its own
    /// region.
    /// </summary>
    private static void AddUnderOver(RenderTreeBuilder builder, int sequence, string title, string? value)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<UnderOver>(0);
        builder.AddComponentParameter(1, "Typo", Typo.body1);
        builder.AddComponentParameter(2, "Title", title);
        builder.AddComponentParameter(3, "Value", value);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The casts give each lambda a delegate type, because AddComponentParameter takes an object
    /// and a lambda has no type of its own. Labels come from X and heights from the nullable
    /// decimal Y.
    /// </summary>
    private static void AddSeries(RenderTreeBuilder builder, int sequence, List<ChartPoint> points, string name)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<ApexPointSeries<ChartPoint>>(0);
        builder.AddComponentParameter(1, "Items", points);
        builder.AddComponentParameter(2, "Name", name);
        builder.AddComponentParameter(3, "SeriesType", SeriesType.Line);
        builder.AddComponentParameter(4, "XValue", (Func<ChartPoint, object>)(e => e.X));
        builder.AddComponentParameter(5, "YValue", (Func<ChartPoint, decimal?>)(e => e.Y));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Because this style block is inserted as raw markup, its rules apply to the whole document
    /// rather than being scoped to this component.
    /// </summary>
    private const string PageStyles = """
        <style>
            .mud-treeview {
                overflow: visible;
            }

            .mud-treeview-item-label {
                color: var(--mud-palette-tertiary);
                font-size: 20px;
            }
            .mud-treeview-item-content {
                padding: 12px;
            }

            .payment-details {
                height: 100%;
            }

                .payment-details > .mud-grid {
                    align-items: stretch;
                }

            .payment-progress {
                text-align: center;
                height: 100%;
            }

                .payment-progress > .mud-grid {
                    align-content: center !important;
                }

            .contact-detail {
                display: flex;
                width: 100%;
                color: #27387d;
                flex-direction: column;
                margin-bottom: 20px;
            }

                .contact-detail .detail-heading {
                    font-size: 14px;
                    font-weight: 600;
                }

                .contact-detail .detail-data {
                    font-size: 16px;
                    font-weight: 400;
                }

            .activity-details {
                display: flex;
                width: 100%;
                color: #27387d;
                flex-direction: column;
                gap: 20px;
                max-height: 200px;
                overflow: scroll;
            }

                .activity-details .activity {
                    display: flex;
                    flex-direction: row;
                    gap: 20px;
                    font-size: 16px;
                }

                    .activity-details .activity > div {
                        display: flex;
                        flex-direction: column;
                        flex: 1 0 25%;
                    }

                    .activity-details .activity .activity-info {
                        flex: 1 1 75%;
                    }
        </style>
        """;
    #endregion

    /// <summary>
    /// Filled by Blazor's property injection when the component is created, before OnParametersSet
    /// runs, which is why the default! placeholder is never read.
    /// </summary>
    [Inject] private AllServices services { get; set; } = default!;
}
