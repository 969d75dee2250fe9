/*
 * Builds the budget calculator's HTML once, as a single static string, from two tables: the
 * payment frequencies and the income and expense groups with their line items. BuildMarkup walks
 * every group through BuildGroup, each item through BuildItem and each frequency through
 * BuildRadio and BuildPeriodButton, then wraps the result in the results panel. Rendering only
 * emits that string. The page's behaviour comes from the script call made after the first render,
 * not from Blazor handlers.
 */
namespace Prilaren.Client.Portal.Pages;

using Prilaren.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq;
using System.Threading.Tasks;


/// <summary>
/// Has no parameters or mutable state, so every render produces identical output.
/// </summary>
public class BudgetCalculator : ComponentBase
{
    /// <summary>
    /// Written as a valueless attribute on every element this class emits, so a rule that matches
    /// it covers the whole calculator.
    /// </summary>
    private const string Scope = "budget-calculator";

    /// <summary>
    /// Array order sets the order of the radio columns and the period buttons. Number only suffixes
    /// radio ids and is independent of position, so "Bi-Yearly" on key "rent" gives id "rent-6".
    /// </summary>
    private static readonly (string Label, int Number)[] frequencies =
    {
        ("Weekly", 1), ("Fortnightly", 2), ("Monthly", 3), ("Quarterly", 4), ("Bi-Yearly", 6), ("Yearly", 5)
    };

    /// <summary>
    /// Labels go into the HTML verbatim with no encoding, so characters such as &amp; must already
    /// be escaped, as in "&amp;amp;". Each item's Default must equal a frequency Label exactly,
    /// case included, or none of its radios starts checked. Only the income group is flagged
    /// Active.
    /// </summary>
    private static readonly Group[] groups =
    {
        new("income", "fas fa-dollar-sign", "Income", "incomeChart", true, new Item[]
        {
            new("Net salary / wage", "salary", "Fortnightly"),
            new("Pension / Govt Allowance", "gov-income", "Fortnightly"),
            new("Child support", "child-support", "Weekly"),
            new("Bonuses (net)", "bonuses", "Yearly"),
            new("Investment / Rental", "investment", "Monthly"),
            new("Childcare rebate", "childcare-rebate", "Quarterly"),
            new("Other", "other-income", "Weekly"),
        }),
        new("household", "fas fa-home", "Household", "householdChart", false, new Item[]
        {
            new("Rent", "rent", "Weekly"),
            new("Gas", "gas", "Quarterly"),
            new("Electricity", "electricity", "Quarterly"),
            new("Phone &amp; Mobile", "phone", "Monthly"),
            new("Internet", "internet", "Monthly", KeyOnGroup: true),
            new("Water", "water", "Quarterly"),
            new("Groceries", "groceries", "Weekly"),
            new("Council Rates", "council-rates", "Quarterly"),
            new("Body Corporate", "body-corperate", "Quarterly"),
            new("Furniture", "furniture", "Yearly"),
            new("Appliances", "appliances", "Yearly"),
            new("Cleaner &amp; Gardener", "cleaner", "Monthly"),
            new("Pets", "pets", "Monthly"),
            new("Other", "household-other", "Weekly"),
        }),
        new("personal", "fas fa-shopping-cart", "Personal", "personalChart", false, new Item[]
        {
            new("Clothes &amp; Shoes", "clothes", "Weekly"),
            new("Hairdresser &amp; Beauty", "hairdresser", "Monthly"),
            new("Gym Membership", "gym", "Monthly"),
            new("Dining Out / Cafes", "dining-out", "Weekly"),
            new("Holidays", "holidays", "Yearly"),
            new("Gifts", "gifts", "Yearly"),
            new("Subscriptions", "subscriptions", "Monthly"),
            new("Entertainment / Movies", "entertainment", "Weekly"),
            new("Bookers / Papers / Magazines", "books", "Weekly"),
            new("Alchohol &amp; Cigarettes", "alchohol", "Weekly"),
            new("Other", "other-personal", "Weekly", InputId: "appliances"),
        }),
        new("debts", "far fa-credit-card", "Debts", "debtChart", false, new Item[]
        {
            new("Mortgage", "mortgage", "Monthly"),
            new("Car Loans", "car-loan", "Monthly"),
            new("Personal Loans", "personal-loan", "Monthly"),
            new("Credit Cards", "credit-cards", "Monthly"),
            new("Store Cards", "store-cards", "Monthly"),
            new("HECS / HELP", "hecs", "Yearly"),
            new("Tax Debt", "tax-debt", "Monthly"),
            new("Other", "other-debt", "Yearly"),
        }),
        new("insurance", "fas fa-user-shield", "Insurance", "insuranceChart", false, new Item[]
        {
            new("Health", "health", "Monthly"),
            new("Life", "life", "Monthly"),
            new("Income Protection", "income-protection", "Monthly"),
            new("Car", "car", "Monthly"),
            new("Home &amp; Contents", "home-contents", "Monthly"),
            new("Business", "business", "Monthly"),
            new("Other", "other-insurance", "Monthly"),
        }),
        new("savings", "fas fa-piggy-bank", "Savings", "savingsChart", false, new Item[]
        {
            new("Superannuation", "superannuation", "Monthly"),
            new("Regular Savings", "reg-savings", "Weekly"),
            new("Investments", "investments", "Monthly"),
            new("Other", "other-savings", "Monthly"),
        }),
        new("medical", "fas fa-briefcase-medical", "Medical", "medicalChart", false, new Item[]
        {
            new("Doctor", "doctor", "Monthly"),
            new("Dentist", "dentist", "Yearly"),
            new("Medicine &amp; Chemists", "medicine", "Weekly"),
            new("Natural Therapies", "natural-therapies", "Monthly"),
            new("Physio / Chiro", "physio", "Yearly"),
            new("Other", "other-medical", "Monthly"),
        }),
        new("transport", "fas fa-bus", "Transport", "transportChart", false, new Item[]
        {
            new("Car Registration", "car-rego", "Yearly"),
            new("Parking", "parking", "Weekly"),
            new("Fuel", "fuel", "Weekly"),
            new("Repairs &amp; Maintenance", "repairs", "Yearly"),
            new("Public Transport", "public-trans", "Weekly"),
            new("Fines", "fines", "Yearly"),
            new("Other", "other-transport", "Yearly"),
        }),
        new("education", "fas fa-book", "Education", "educationChart", false, new Item[]
        {
            new("University / TAFE Fees", "university", "Yearly"),
            new("School Fees", "school", "Yearly"),
            new("Tuition", "tuition", "Monthly"),
            new("Books &amp; Stationery ", "stationery", "Yearly"),
            new("Camps &amp; Excursions", "camps", "Yearly"),
            new("Uniforms", "uniforms", "Yearly"),
            new("Other", "other-edu", "Monthly"),
        }),
        new("kids", "fas fa-baby", "Kids", "kidsChart", false, new Item[]
        {
            new("Childcare", "childcare", "Weekly"),
            new("Clothing", "kids-clothes", "Yearly"),
            new("Pocket Money", "pocket-money", "Weekly"),
            new("Baby Sitting", "babysitting", "Monthly"),
            new("Savings Account", "kids-savings", "Monthly"),
            new("Birthdays", "birthdays", "Yearly"),
            new("Other", "kids-other", "Monthly"),
        }),
    };

    /// <summary>
    /// Static initializers run in textual order, and BuildMarkup reads frequencies and groups.
    /// Moving this field above them would make it run against null arrays and throw during type
    /// initialization.
    /// </summary>
    private static readonly string markup = BuildMarkup();

    /// <summary>
    /// Supplies the script interop used once the markup is in the page.
    /// </summary>
    [Inject]
    private AllServices services { get; set; }

    /// <summary>
    /// Emits the prebuilt string as one raw markup frame at sequence 0. Elements inside it carry no
    /// Blazor event bindings.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, markup);
    }

    /// <summary>
    /// Runs the script only on the first render, once the elements it can work with exist in the
    /// page.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await services.Javascript.BudgetCalculator();
            await base.OnAfterRenderAsync(firstRender);
        }
    }

    /// <summary>
    /// Lays out the group sections, a separator, the period buttons, the total chart canvas and the
    /// totals rows. Amounts show as "$0.00" and the outcome heading is empty until the page's
    /// script changes them.
    /// </summary>
    private static string BuildMarkup()
    {
        // Blank lines between groups only space out the HTML; they do not affect layout.
        var groupMarkup = string.Join("\n\n", groups.Select(BuildGroup));
        // Gives one period button per frequency, in the same order as the radios.
        var periods = string.Join("\n", frequencies.Select(f => BuildPeriodButton(f.Label)));

        return $"<div class=\"calculator\" {Scope}><div class=\"calc-container\" {Scope}><div class=\"calc-section\" {Scope}>" +
            groupMarkup + "\n\n" +
            $"<div class=\"serperator\" {Scope}></div>\n" +
            $"<div id=\"results\" {Scope}><h2 style=\"margin-bottom: 24px;\" {Scope}>Results</h2>\n" +
            $"<div class=\"calc-row total-period\" {Scope}>{periods}</div>\n" +
            $"<div class=\"calc-row total\" {Scope}><div class=\"calc-col graph-size\" {Scope}><div class=\"graph-chart total\" {Scope}><canvas id=\"totalChart\" height=\"400px\" {Scope}></canvas></div></div>\n" +
            $"<div class=\"calc-col\" {Scope}>" +
            $"<div class=\"calc-row\" {Scope}><div class=\"calc-col\" {Scope}><h3 {Scope}>Total Income</h3></div>\n" +
            $"<div class=\"calc-col\" {Scope}><h3 class=\"total-income\" {Scope}>$0.00</h3></div></div>\n" +
            $"<div class=\"calc-row\" {Scope}><div class=\"calc-col\" {Scope}><h3 {Scope}>Total Expenses</h3></div>\n" +
            $"<div class=\"calc-col\" {Scope}><h3 class=\"total-expenses\" {Scope}>$0.00</h3></div></div>\n" +
            $"<div class=\"serperator\" style=\"margin-top:0;\" {Scope}></div>\n" +
            $"<div class=\"calc-row\" {Scope}><div class=\"calc-col\" {Scope}><h3 class=\"final-outcome\" style=\"margin-bottom:0;\" {Scope}></h3></div>\n" +
            $"<div class=\"calc-col\" {Scope}><h3 class=\"final-result\" style=\"margin-bottom:0;\" {Scope}>$0.00</h3></div></div>\n" +
            $"<div class=\"calc-row\" {Scope}><div class=\"calc-col\" {Scope}><button class=\"download\" {Scope}><i class=\"far fa-file-pdf\" {Scope}></i> Download</button></div></div>" +
            "</div></div></div>" +
            "</div></div></div>";
    }

    /// <summary>
    /// Builds a collapsible section: a header row with plus and minus toggles, the icon, the title
    /// and a "$0.00" yearly total, then the item rows and the group's chart canvas.
    /// </summary>
    private static string BuildGroup(Group group)
    {
        // Applies the active class to both the section and its header row, so an Active group is
        // marked on both elements.
        var active = group.Active ? " active" : "";
        var items = string.Join("\n", group.Items.Select(BuildItem));

        return $"<div class=\"calc-group{active}\" id=\"{group.Id}\" {Scope}><div class=\"group-item group-total{active}\" {Scope}><i class=\"fas fa-plus toggle\" {Scope}></i>\n" +
            $"<i class=\"fas fa-minus toggle\" {Scope}></i>\n" +
            $"<div class=\"icon-container\" {Scope}><i class=\"{group.Icon} icon\" {Scope}></i></div>\n" +
            $"<h3 class=\"calc-label\" {Scope}>{group.Title}</h3>\n" +
            $"<span class=\"dots\" {Scope}></span>\n" +
            $"<span class=\"yearly-total\" {Scope}>$0.00</span></div>\n" +
            items + "\n" +
            $"<div class=\"graph-chart\" {Scope}><canvas id=\"{group.Chart}\" {Scope}></canvas></div></div>";
    }

    /// <summary>
    /// Builds one row: label, a radio set covering every frequency, and a dollar number input.
    /// </summary>
    private static string BuildItem(Item item)
    {
        // With KeyOnGroup the item key is placed on the outer row div; otherwise it goes on the
        // radio container. Either way it appears exactly once in the row's classes.
        var itemClass = item.KeyOnGroup ? $"three-col {item.Key}" : "three-col";
        var radiosClass = item.KeyOnGroup ? "calc-row" : $"{item.Key} calc-row";
        // A radio is pre-selected only where its frequency label equals the item's Default. "Rent"
        // with Default "Weekly" checks the "rent-1" radio.
        var columns = string.Join("\n", frequencies.Select(f => BuildRadio(item.Key, f.Label, f.Number, f.Label == item.Default)));

        return $"<div class=\"group-item {itemClass}\" {Scope}><h3 class=\"calc-label\" {Scope}>{item.Label}</h3>\n" +
            $"<div class=\"calc-field calc-radios stacked {radiosClass} no-gap three-col\" {Scope}>{columns}</div>\n" +
            $"<div class=\"calc-field\" {Scope}><span class=\"calc-symbol\" {Scope}>$</span>\n" +
            $"<input class=\"calc-input\" id=\"{item.InputId ?? item.Key}\" type=\"number\" {Scope}></div></div>";
    }

    /// <summary>
    /// Radios that share a key form one group through their name, so only one frequency per item
    /// can be checked. The value is the frequency label, not its number.
    /// </summary>
    private static string BuildRadio(string key, string frequency, int number, bool selected)
    {
        // Joining the key and the number gives an id that is unique within a key, because the
        // frequency numbers are distinct. The label's for attribute points at it.
        var id = $"{key}-{number}";
        // Both the column and the label get the selected class, alongside the checked attribute on
        // the input.
        var selectedClass = selected ? " selected" : "";
        var isChecked = selected ? " checked=\"checked\"" : "";

        return $"<div class=\"calc-col{selectedClass}\" {Scope}><input type=\"radio\" name=\"{key}\" value=\"{frequency}\" id=\"{id}\"{isChecked} {Scope}>\n" +
            $"<label class=\"calc-radio{selectedClass}\" for=\"{id}\" {Scope}>{frequency}</label></div>";
    }

    /// <summary>
    /// The lower-cased label becomes a class, so "Bi-Yearly" yields the class "bi-yearly".
    /// </summary>
    private static string BuildPeriodButton(string label)
    {
        // "Yearly" is the only period that starts selected.
        var selected = label == "Yearly" ? " selected" : "";
        return $"<div class=\"calc-col\" {Scope}><button class=\"set-period {label.ToLowerInvariant()}{selected}\" {Scope}>{label}</button></div>";
    }

    /// <summary>
    /// Id becomes the section's element id and Chart becomes its canvas id. Icon holds the icon
    /// classes placed before "icon".
    /// </summary>
    private sealed record Group(string Id, string Icon, string Title, string Chart, bool Active, Item[] Items);

    /// <summary>
    /// Key names the radio set and is the default input id. InputId, when given, replaces it for
    /// the input only.
    /// </summary>
    private sealed record Item(string Label, string Key, string Default, string InputId = null, bool KeyOnGroup = false);
}
