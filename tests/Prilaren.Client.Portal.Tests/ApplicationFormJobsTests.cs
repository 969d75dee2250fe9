using System.Text.Json;
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using Bunit;
using Bunit.Rendering;
using Fluxor.Blazor.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Backend;
using Prilaren.Client.Portal.Components;
using Prilaren.Client.Portal.FormPages;
using Prilaren.Client.Portal.FormViewModels;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The application form's job, through the form page and its steps against the backend stand-in.</summary>
[Collection("backend")]
public sealed class ApplicationFormJobsTests : BackendTests
{

    /// <summary>The form page inside its layout, with the providers App puts above every page.</summary>
    private IRenderedComponent<ContainerFragment> RenderForm() => ctx.Render(b =>
    {
        b.OpenComponent<StoreInitializer>(0);
        b.CloseComponent();
        b.OpenComponent<MudPopoverProvider>(1);
        b.CloseComponent();
        b.OpenComponent<ApplicationFormLayout>(2);
        b.AddComponentParameter(3, "Body", (RenderFragment)(body =>
        {
            body.OpenComponent<Application>(0);
            body.CloseComponent();
        }));
        b.CloseComponent();
    });

    private static IElement Field(IElement card, string label) =>
        card.QuerySelectorAll(".field").First(f => f.QuerySelector("p")?.TextContent.Trim().StartsWith(label) == true);

    /// <summary>The form as the backend keeps it, once the condition holds (a step saves in the background).</summary>
    private async Task<ReviveDataStoreDto> Saved(Func<ReviveDataStoreDto, bool> arrived)
    {
        var account = ctx.Services.GetRequiredService<IAccountClient>();
        var saved = await account.GetDashboardSummary();
        for (var i = 0; i < 50 && !arrived(saved!); i++)
        {
            await Task.Delay(200);
            saved = await account.GetDashboardSummary();
        }
        return saved!;
    }

    [Fact]
    public async Task Customer_saves_her_details_and_an_edit_of_them_and_a_missing_date_of_birth_stops_the_step()
    {
        await SignInInvitedCustomer();
        var form = RenderForm();
        IElement Card() => form.Find("#YourDetails");
        form.WaitForAssertion(() => Card());

        Field(Card(), "Identification").QuerySelectorAll("label").First(l => l.TextContent.Contains("Licence")).QuerySelector("input")!.Click();
        form.WaitForAssertion(() => Field(Card(), "Licence State"));
        Field(Card(), "Licence State").QuerySelectorAll("label").First(l => l.TextContent.Contains("QLD")).QuerySelector("input")!.Click();
        Field(Card(), "Licence Number").QuerySelector("input")!.Change("12345678");
        Field(Card(), "Licence Card Number").QuerySelector("input")!.Change("AB12345");

        // Job 2: the date of birth is left empty, so the step stops with the validator's message.
        Card().QuerySelectorAll("button").Single(b => b.TextContent.Contains("Next Step")).Click();
        form.WaitForAssertion(() => Assert.Contains("Field empty. Please enter a date.", Card().TextContent));
        Assert.Empty(form.FindAll("#LivingArrangements"));

        // Job 1: with the date given the step is saved, and the backend gives back what was saved.
        // The date picker's masked input types through script, so the date is picked through its binding.
        var birthDate = form.FindComponents<CustomDatePicker>().First();
        await form.InvokeAsync(() => birthDate.Instance.DateChanged.InvokeAsync(new DateTime(1990, 5, 14)));
        Card().QuerySelectorAll("button").Single(b => b.TextContent.Contains("Next Step")).Click();
        form.WaitForAssertion(() => form.Find("#LivingArrangements"), TimeSpan.FromSeconds(30));

        var saved = await Saved(s => s.FormData.BirthDate is not null);
        Assert.Equal(new DateTime(1990, 5, 14), saved.FormData.BirthDate);
        Assert.Equal(RapidIdVerificationType.DriversLicence, saved.FormData.IdVerificationType);
        Assert.Equal("12345678", saved.FormData.DriversLicenceNo);
        Assert.Contains(saved.AppFormProgress, p => p.Id == ProgressAppForm.YourDetails && p.IsCompleted);

        // Job 3: an edit of the finished step marks it updated, so its Next Step saves it again (once
        // the card opened after it is filled in too: Next Step validates every open card).
        var store = Get<UserManager>().Store;
        (store.FormData.MaritalStatus, store.FormData.NoOfDependants) = (MaritalStatus.Single, 0);
        Field(Card(), "Middle Name").QuerySelector("input")!.Change("Jo");
        Card().QuerySelectorAll("button").Single(b => b.TextContent.Contains("Next Step")).Click();
        Assert.Equal("Jo", (await Saved(s => s.FormData.MiddleName is not null)).FormData.MiddleName);
    }

    /// <summary>Riley's five steps as she filled them in through the form (each saved as she went), up to the solution.</summary>
    private sealed record FilledForm(AppFormDataModel FormData, List<ProgressModel> Progress);

    /// <summary>Riley signs in with her filled form saved, as the change leaves it, and opens the form page.</summary>
    private async Task<IRenderedComponent<ContainerFragment>> OpenFilledForm(Action<FilledForm>? change = null)
    {
        await SignInInvitedCustomer();
        var filled = JsonSerializer.Deserialize<FilledForm>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "hardship-plan-form.json")))!;
        // The form's contact details are kept out of JSON; they are her own.
        (filled.FormData.Email, filled.FormData.Phone) = (Get<UserManager>().Store.FormData.Email, Get<UserManager>().Store.FormData.Phone);
        change?.Invoke(filled);
        await Get<IAppformClient>().UpdateApplicationFormOFE(new UpdateApplicationFormDto { ApplicationFormData = filled.FormData, ProgressTracker = filled.Progress });
        await Run(Get<UserManager>().RefreshDashboard);
        return RenderForm();
    }

    /// <summary>Presses a card's Next Step, found and clicked in one go on the renderer (the form re-renders often).</summary>
    private static Task NextStep(IRenderedComponent<ContainerFragment> form, string card) =>
        form.InvokeAsync(() => form.Find(card).QuerySelectorAll("button").Single(b => b.TextContent.Contains("Next Step")).Click());

    [Fact]
    public async Task Customer_completes_her_income_and_gets_the_living_cost_estimate_and_her_ticked_extra_expenses_are_kept()
    {
        // Her hardship plan form before its income step, with no wages yet: the form page starts
        // with no income, so with no estimate (and lists the plan's extra living expenses itself).
        var form = await OpenFilledForm(filled =>
        {
            (filled.FormData.NetPay, filled.FormData.WeeklyLivingCostHEM) = (null, 0);
            filled.FormData.Incomes.ForEach(i => i.Amount = null);
            filled.Progress.Where(p => p.Id >= ProgressAppForm.YourIncome).ToList().ForEach(p => p.IsCompleted = false);
        });
        form.WaitForAssertion(() => form.Find("#YourIncome"), TimeSpan.FromSeconds(30));

        // The wages are typed on step one; the income step is completed without a field touched.
        Field(form.Find("#Employment"), "Take Home Pay").QuerySelector("input")!.Change("2400");
        await NextStep(form, "#YourIncome");
        form.WaitForAssertion(() => form.Find("#LivingExpenses"), TimeSpan.FromSeconds(30));
        Assert.True((await Saved(s => s.FormData.WeeklyLivingCostHEM > 0)).FormData.WeeklyLivingCostHEM > 0);

        // An extra expense ticked shows its amount and frequency row, and both are kept.
        IElement Card() => form.Find("#LivingExpenses");
        var option = Card().QuerySelectorAll("label.custom-select-content").First();
        var name = option.TextContent.Trim();
        IElement Row() => Card().QuerySelectorAll(".field.three-quarter").Single(f => f.QuerySelector("p")?.TextContent.Trim() == name && f.QuerySelector(".full") is not null);
        option.QuerySelector("input")!.Change(true);
        form.WaitForAssertion(() => Row());
        Row().QuerySelector("input")!.Change("120");
        Row().QuerySelectorAll("label").First(l => l.TextContent.Trim() == "Monthly").QuerySelector("input")!.Click();
        await NextStep(form, "#LivingExpenses");
        var extra = (await Saved(s => s.FormData.AbnormalExpenses.Any(e => e.IsExtraordinaryExpense))).FormData.AbnormalExpenses.Single(e => e.IsExtraordinaryExpense);
        Assert.Equal(120, extra.Amount);
        Assert.Equal(Frequency.M, extra.Frequency);
    }

    /// <summary>Her form with no suggestion and no solution chosen, at its budget summary, with the hardship reasons the change gives.</summary>
    private async Task<(IRenderedComponent<ContainerFragment> Form, IRenderedComponent<MudDialogProvider> Dialogs)> OpenFormAtTheBudgetSummary(Action<AppFormDataModel> circumstances)
    {
        var dialogs = ctx.Render<MudDialogProvider>();
        var form = await OpenFilledForm(filled =>
        {
            (filled.FormData.SelectedSolution, filled.FormData.SelectedSuggestion) = (null, null);
            circumstances(filled.FormData);
            filled.Progress.Where(p => p.Id >= ProgressAppForm.BudgetSummary).ToList().ForEach(p => p.IsCompleted = false);
        });
        form.WaitForAssertion(() => form.Find("#BudgetSummary"), TimeSpan.FromSeconds(30));
        return (form, dialogs);
    }

    [Fact]
    public async Task Customer_takes_the_hardship_plan_offer_and_its_extra_expenses_need_their_amounts_and_the_plan_stays()
    {
        // Her hours are expected back within six months: the form qualifies for the plan.
        var (form, dialogs) = await OpenFormAtTheBudgetSummary(f => f.IncomeReduction.DateExpectThisToOccur = DateTime.UtcNow.AddMonths(3));
        await NextStep(form, "#BudgetSummary");
        IElement Yes() => dialogs.FindAll("button").First(b => b.TextContent.Contains("Yes - I only need 3 months"));
        dialogs.WaitForAssertion(() => Yes(), TimeSpan.FromSeconds(30));
        await dialogs.InvokeAsync(() => Yes().Click());

        // A ticked extra expense with no amount stops the step; with its amount it is kept.
        IElement Card() => form.Find("#LivingExpenses");
        IElement Option() => Card().QuerySelectorAll("label.custom-select-content").First().QuerySelector("input")!;
        form.WaitForAssertion(() => Option(), TimeSpan.FromSeconds(30));
        await form.InvokeAsync(() => Option().Change(true));
        await NextStep(form, "#LivingExpenses");
        form.WaitForAssertion(() => Assert.Contains("'Amount' must not be empty.", Card().TextContent), TimeSpan.FromSeconds(10));
        await form.InvokeAsync(() => Card().QuerySelectorAll(".field.three-quarter .full input").First().Change("60"));
        await NextStep(form, "#LivingExpenses");
        await Saved(s => s.FormData.AbnormalExpenses.Any(e => e.Amount == 60));

        // The budget summary's Next Step again: the plan stays, with its expense.
        await NextStep(form, "#BudgetSummary");
        form.WaitForAssertion(() => form.Find("#Review"), TimeSpan.FromSeconds(30));
        var saved = (await Saved(s => s.AppFormProgress.Single(p => p.Id == ProgressAppForm.BudgetSummary).IsCompleted)).FormData;
        Assert.True(saved.IsSelectedZALVORO);
        Assert.Equal(60, saved.AbnormalExpenses.Single(e => e.IsExtraordinaryExpense).Amount);
    }

    [Fact]
    public async Task Customer_whose_form_does_not_qualify_gets_no_hardship_plan_offer()
    {
        // Her hours are expected back only in nine months.
        var (form, dialogs) = await OpenFormAtTheBudgetSummary(f => f.IncomeReduction.DateExpectThisToOccur = DateTime.UtcNow.AddMonths(9));
        await NextStep(form, "#BudgetSummary");
        form.WaitForAssertion(() => form.Find("#Review"), TimeSpan.FromSeconds(30));
        Assert.DoesNotContain("Temporary Hardship", dialogs.Markup);
        Assert.False((await Saved(s => s.AppFormProgress.Single(p => p.Id == ProgressAppForm.BudgetSummary).IsCompleted)).FormData.IsSelectedZALVORO);
    }

    [Fact]
    public async Task Customer_submits_her_hardship_plan_form_and_the_documents_upload_starts()
    {
        var form = await OpenFilledForm();
        form.WaitForAssertion(() => form.Find("#Solutions"), TimeSpan.FromSeconds(30));

        form.Find("#Solutions").QuerySelectorAll("button").First(b => b.TextContent.Contains("Agree and Continue")).Click();
        form.WaitForAssertion(() => Assert.EndsWith("/progress", Get<NavigationManager>().Uri), TimeSpan.FromSeconds(30));

        // The progress page's stages, then the backend's after signing in again: the application is
        // done, the upload started, and the plan's own stage comes before the creditor proposal.
        string[] expected = ["Assessment:Past", "ApplicationInProgress:Past", "UploadingDocuments:Current", "AuthorizeConfirm:Upcoming",
            "ComplianceReview:Upcoming", "TemporaryHardshipPlan:Upcoming", "CreditorProposalSubmission:Upcoming", "Active:Upcoming"];
        string[] Stages() => Get<UserManager>().Store.Contact.FolderStatuses.Select(s => $"{s.Progress}:{s.State}").ToArray();
        Assert.Equal(expected, Stages());
        await Run(Get<UserManager>().RefreshDashboard);
        Assert.Equal(expected, Stages());
    }
}
