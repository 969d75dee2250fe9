/*
 * Renders the calculators page: a heading and card for the calculator chosen in
 * SelectedCalculator, then a set of clickable tiles, one per CalculatorTiles entry. Clicking a
 * tile calls PickCalculator, which stores the choice, and the event callback re-renders the
 * component so BuildContainerContent's switch shows the matching section. On initialisation the
 * page dispatches a route action so shared state records the current page. The render tree is
 * built by hand, so each branch owns a fixed range of sequence numbers that must not overlap any
 * other.
 */
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Prilaren.Client.Portal.Pages;

/// <summary>
/// Only users in the debtor or admin roles can reach this page.
/// </summary>
[Authorize(Roles = "debtor,admin")]
[Layout(typeof(MainLayoutRevised))]
[Route("/calculators")]
public class Calculator : MainLayoutRevised
{
    /// <summary>
    /// Attribute added to the elements and markup emitted here so that styles scoped to this
    /// component match them.
    /// </summary>
    private const string CssScope = "b-1mizmqk4k2";
    /// <summary>
    /// Prefix joined with each tile's relative Image path to form the img src.
    /// </summary>
    private const string ImageBaseUrl = "https://media.example/wp-content/uploads/";

    /// <summary>
    /// Tiles appear in this order, and each tile's Calculator value is what PickCalculator receives
    /// when it is clicked.
    /// </summary>
    private static readonly (SelectCalculator Calculator, string Image, string Label)[] CalculatorTiles =
    {
        (SelectCalculator.DebtConsolidation, "2021/06/Debt-Consolidation-Calc.png", "Debt Consolidation"),
        (SelectCalculator.LoanRepayment, "2021/06/Lending-Calc.png", "Loan Repayment"),
        (SelectCalculator.Budgeting, "2021/06/Budgeting-Calc.png", "Budgeting"),
        (SelectCalculator.HomeLoan, "2021/06/Mortgage-Calc.png", "Home Loans"),
        (SelectCalculator.CreditCard, "2021/07/Credit-Card-Calc.png", "Credit Card Debt"),
        (SelectCalculator.IncomeTax, "2021/06/Tax-Debt-Calc.png", "Income Tax"),
        (SelectCalculator.PersonalLoan, "2021/07/Personal-Loan-Calc.png", "Personal Loans"),
        (SelectCalculator.CarLoan, "2021/07/Car-Loans.png", "Car Loans"),
        (SelectCalculator.BusinessLoan, "2021/07/Business-Loan-Calc.png", "Business Loans"),
    };

    [CascadingParameter]
    private MainLayoutRevised MainLayout { get; set; } = null!;
    /// <summary>
    /// Drives which section BuildContainerContent renders; within this class only PickCalculator
    /// changes it.
    /// </summary>
    public SelectCalculator SelectedCalculator { get; set; }

    protected override void OnInitialized()
    {
        // Records the calculators route through the dispatcher before base initialisation runs.
        Dispatcher.Dispatch(new SetPageRouteAction(PageRoutes.Calculators));
        base.OnInitialized();
    }

    /// <summary>
    /// Returns a completed task without calling the base override, so no inherited after-render
    /// work runs for this page.
    /// </summary>
    protected override Task OnAfterRenderAsync(bool firstRender) => Task.CompletedTask;

    public void PickCalculator(SelectCalculator selectCalculator)
    {
        SelectedCalculator = selectCalculator;
    }

    /// <summary>
    /// The page title uses sequences 0 to 2 and the container uses 4 to 6; everything inside the
    /// container comes from BuildContainerContent.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Calculators | Harbourline Money")));
        builder.CloseComponent();
        builder.OpenComponent<MudContainer>(4);
        builder.AddComponentParameter(5, "MaxWidth", MaxWidth.Large);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildContainerContent);
        builder.CloseComponent();
    }

    private void BuildContainerContent(RenderTreeBuilder builder)
    {
        // Each case owns a separate sequence range: debt consolidation uses 7 to 15, and the other
        // sections start every 9 numbers from 16 up to 79, ending at 87. The fallback heading uses
        // 88 and the tiles start at 89. Several calculator kinds reuse RepaymentCalculators with
        // different text.
        switch (SelectedCalculator)
        {
            case SelectCalculator.DebtConsolidation:
                BuildDebtConsolidationSection(builder);
                break;
            case SelectCalculator.LoanRepayment:
                BuildCalculatorSection(builder, 16, "Loan Repayment Calculator",
                    "Use our Loan Repayment Calculator to help you decide what amount you want to borrow by calculating monthly, fortnightly or weekly repayments depending on your budget and preference.",
                    typeof(RepaymentCalculators));
                break;
            case SelectCalculator.Budgeting:
                BuildCalculatorSection(builder, 25, "Budgeting Calculator",
                    "Breakdown your budget in detail with our calculator to understand how you can better manage your money and make positive steps towards financial freedom. We’ll even provide you with a downloadable summary so you can keep it close by and stay on track.",
                    typeof(BudgetCalculator));
                break;
            case SelectCalculator.HomeLoan:
                BuildCalculatorSection(builder, 34, "Home Loan Calculator",
                    "Sinking into mortgage debt? Unsure how much interest you’re paying on your home loan? If you are thinking about refinancing your mortgage for a better interest rate, our Home Loan Calculator can help.",
                    typeof(RepaymentCalculators));
                break;
            case SelectCalculator.CreditCard:
                BuildCalculatorSection(builder, 43, "Credit Card Calculator",
                    "Making minimum repayments on your credit card means you’re just paying off the interest which doesn’t make a dent in your actual balance. Use our Credit Card Calculator to see how much your credit card debt is costing you in interest.",
                    typeof(CreditCardCalculator));
                break;
            case SelectCalculator.IncomeTax:
                BuildCalculatorSection(builder, 52, "Income Tax Calculator",
                    "Input your income details into our income tax calculator to understand how much tax you will need to pay on your earnings. This calculator has been built in accordance with the official Australian Tax Office rates and formulas.",
                    typeof(IncomeTaxCalculator));
                break;
            case SelectCalculator.PersonalLoan:
                BuildCalculatorSection(builder, 61, "Personal Loan Calculator",
                    "Our personal loan calculator can help you understand what your monthly, fortnightly or weekly personal loan repayments could be. Simply enter the amount, loan term, interest rate, repayment frequency and type.",
                    typeof(RepaymentCalculators));
                break;
            case SelectCalculator.CarLoan:
                BuildCalculatorSection(builder, 70, "Car Loan Calculator",
                    "Want to find out how long it could take to pay off that car you’ve always wanted? Use our Car Loan Repayment Calculator by adjusting the amount, loan term and interest rate to estimate what your repayments might be.",
                    typeof(RepaymentCalculators));
                break;
            case SelectCalculator.BusinessLoan:
                BuildCalculatorSection(builder, 79, "Business Loan Calculator",
                    "Use our Business Loan Calculator to work out the total cost of your business loan including monthly, fortnightly or weekly repayments.",
                    typeof(RepaymentCalculators));
                break;
            // Any value not matched above shows only the general heading, with no calculator.
            default:
                builder.AddMarkupContent(88, Heading("Online Calculators"));
                break;
        }

        // Tiles render under every choice, so the user can switch calculators without leaving the
        // page.
        BuildCalculatorTiles(builder);
    }

    /// <summary>
    /// The title is inserted into raw markup, so it is emitted exactly as given.
    /// </summary>
    private static string Heading(string title) =>
        $"<h2 style=\"color: var(--mud-palette-tertiary); text-align: center; margin: 18px 0 24px;\" {CssScope}>{title}</h2>";

    private static string Description(string text) =>
        $"<p class=\"calc-text\" {CssScope}>{text}</p>";

    /// <summary>
    /// Unlike BuildCalculatorSection, this places the description directly in the card above a
    /// padded MudCardContent, and it uses the fixed sequences 7 to 15.
    /// </summary>
    private static void BuildDebtConsolidationSection(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(7, Heading("Debt Consolidation Calculator"));
        builder.OpenComponent<MudCard>(8);
        builder.AddComponentParameter(9, "Style", "margin-bottom: 30px");
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(card =>
        {
            card.AddMarkupContent(11, Description("When debts start piling up, they become a lot harder to manage and it can be quite stressful. Use our Debt Consolidation Calculator to help work out how you could combine your unsecured debts into one, affordable payment, reduce stress and get your finances back on track."));
            card.OpenComponent<MudCardContent>(12);
            card.AddComponentParameter(13, "Style", "padding:1px 0px 0px;");
            card.AddAttribute(14, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<DebtConsolidationCalculator>(15);
                content.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Consumes nine sequence numbers, sequence through sequence + 8, which is why callers space
    /// their starting values by 9. For LoanRepayment, 16 gives heading 16, card 17, style 18, child
    /// content 19, card content 20 to 22, description 23 and calculator component 24.
    /// </summary>
    private static void BuildCalculatorSection(RenderTreeBuilder builder, int sequence, string title, string description, Type calculatorType)
    {
        builder.AddMarkupContent(sequence, Heading(title));
        builder.OpenComponent<MudCard>(sequence + 1);
        builder.AddComponentParameter(sequence + 2, "Style", "margin-bottom: 30px");
        builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(sequence + 4);
            card.AddComponentParameter(sequence + 5, "Style", "padding:0px;");
            card.AddAttribute(sequence + 6, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(sequence + 7, Description(description));
                // Opens the calculator by its runtime type, so calculatorType must be a component
                // type; no parameters are passed to it.
                content.OpenComponent(sequence + 8, calculatorType);
                content.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds one clickable div per CalculatorTiles entry inside a card whose content wraps as a
    /// flex row.
    /// </summary>
    private void BuildCalculatorTiles(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(89);
        builder.AddAttribute(90, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(91);
            card.AddComponentParameter(92, "Style", "margin-top: 24px; padding: 30px; display: flex; flex-wrap: wrap;");
            card.AddAttribute(93, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(94, $"<h2 style=\"text-align: center; margin-bottom: 24px; width: 100%;\" {CssScope}>Check Out Our Debt Calculators</h2>");
                for (var index = 0; index < CalculatorTiles.Length; index++)
                {
                    // Copying the entry inside the loop gives each click closure its own tile.
                    // Capturing index instead would make every closure see the loop variable's
                    // final value.
                    var tile = CalculatorTiles[index];
                    // Each tile uses six sequence numbers in a stride of seven: index 0 uses 95 to
                    // 100, and index 8 uses 151 to 156.
                    var sequence = 95 + index * 7;
                    content.OpenElement(sequence, "div");
                    content.AddAttribute(sequence + 1, "class", "calc-paper");
                    // Created with this as the receiver, so after PickCalculator sets
                    // SelectedCalculator the component re-renders and the switch shows the chosen
                    // section.
                    content.AddAttribute(sequence + 2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PickCalculator(tile.Calculator)));
                    // Adds the scope attribute with no value so scoped styles match this div.
                    content.AddAttribute(sequence + 3, CssScope);
                    content.AddMarkupContent(sequence + 4, $"<div {CssScope}><img src=\"{ImageBaseUrl}{tile.Image}\" {CssScope}></div>");
                    content.AddMarkupContent(sequence + 5, $"<p {CssScope}>{tile.Label}</p>");
                    content.CloseElement();
                }
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
