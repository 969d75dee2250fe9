/*
 * Tests letters of authority from three sides on the in-process backend. The customer with
 * ClnFldId 2001 rejects and confirms letters through the page's dialogs, where validation must
 * keep anything from being sent. The admin sends one letter and then all of them, and the admin
 * page's list is paged and sorted. The creditor login sees only its own letter and marks it as the
 * incorrect creditor. Results are read back through ILettersOfAuthorityClient and the backend's
 * log lines from Sent.
 */
using Bunit;
using MudBlazor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Prilaren.Abstractions.Enums;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.Tests;

/// <summary>Letters of authority: the customer answers, the admin sends, the creditor answers; against the stand-in.</summary>
[Collection("backend")]
public sealed class LettersOfAuthorityJobsTests : BackendTests
{
    /// <summary>
    /// Upper bound for each WaitForAssertion on an async render.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);


    /// <summary>Clicks the named button (of the row, if given) once it is there: a dialog's buttons come a render later.</summary>
    private static void Click(IRenderedComponent<App> app, string text, int row = -1)
    {
        // With no row given, the search covers every button, dialog buttons included; otherwise
        // only the buttons in that table row. Matching is on exact trimmed text. As a local
        // function it queries fresh markup on each call.
        AngleSharp.Dom.IElement Button() => (row < 0 ? app.FindAll("button") : app.FindAll("tbody tr")[row].QuerySelectorAll("button"))
            .First(b => b.TextContent.Trim() == text);
        // Retries until First stops throwing, that is, until the button exists.
        app.WaitForAssertion(() => Button(), Wait);
        Button().Click();
    }

    [Fact]
    public async Task Customer_sees_a_letter_per_creditor_and_rejects_one_only_with_a_reason()
    {
        await SignIn();
        var app = Open("letters-of-authority");
        // The customer has three letters, one row each.
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll("table.loa-table tbody tr").Count), Wait);
        Assert.Contains("Bright Energy", app.Markup);

        // Opens the reject dialog for the third row.
        Click(app, "Reject", row: 2);
        // The first "Reject Authority" click comes with no reason entered.
        Click(app, "Reject Authority");
        app.WaitForAssertion(() => Assert.Contains("A reason must be provided for the rejection.", app.Markup), Wait);
        // The validation message appears and the stored status stays None, so nothing was sent.
        Assert.Equal(LoaStatus.None, (await Get<ILettersOfAuthorityClient>().GetClientLettersOfAuthority(new GetClientLoaDto { ClnFldId = 2001 }))[2].Status);

        // Input raises the textarea's input event, which binds the reason.
        app.Find(".mud-dialog textarea").Input("Paid out last year.");
        Click(app, "Reject Authority");
        app.WaitForAssertion(() => Assert.Contains("Rejected", app.FindAll("table.loa-table tbody tr")[2].TextContent), Wait);
        var kept = await Get<ILettersOfAuthorityClient>().GetClientLettersOfAuthority(new GetClientLoaDto { ClnFldId = 2001 });
        // The letter is found by creditor name rather than by index, and both status and message
        // must have been stored.
        Assert.Equal((LoaStatus.Rejected, "Paid out last year."), kept.Where(l => l.CreditorName == "Bright Energy").Select(l => (l.Status, l.RejectMessage)).Single());
    }

    [Fact]
    public async Task Customer_confirms_a_letter_only_once_its_details_are_filled()
    {
        await SignIn();
        var app = Open("letters-of-authority");
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll("table.loa-table tbody tr").Count), Wait);
        Click(app, "Confirm", row: 0);
        // The confirm dialog's inputs render a beat after the click.
        app.WaitForAssertion(() => app.Find(".mud-dialog input"), Wait);

        // With its details missing the dialog stays open with their messages, and nothing is sent.
        Click(app, "Confirm Details");
        // The missing-details messages include the one for Arrears.
        app.WaitForAssertion(() => Assert.Contains("Arrears is not specified", app.Find(".mud-dialog").TextContent), Wait);
        Assert.Equal(LoaStatus.None, (await Get<ILettersOfAuthorityClient>().GetClientLettersOfAuthority(new GetClientLoaDto { ClnFldId = 2001 }))[0].Status);

        // Finds the .field block whose label text equals the given label exactly.
        AngleSharp.Dom.IElement Field(string label) => app.FindAll(".mud-dialog .field").First(f => f.QuerySelector("label")?.TextContent.Trim() == label);
        Field("Minimum Payment").QuerySelector("input")!.Change("50");
        // Arrears of 0 is entered, and confirmation then goes through.
        Field("Arrears").QuerySelector("input")!.Change("0");
        foreach (var question in new[] { "Hardship", "Security / Guarantor" })
        {
            // For each yes/no question, clicks the radio input inside the label reading "No".
            Field(question).QuerySelectorAll("label").Single(l => l.TextContent.Trim() == "No").QuerySelector("input")!.Click();
        }
        var openDate = app.FindComponents<Components.CustomDatePicker>().Single();
        // The date picker is set by invoking its DateChanged callback on the dispatcher instead of
        // through its markup.
        await app.InvokeAsync(() => openDate.Instance.DateChanged.InvokeAsync(new DateTime(2019, 2, 3)));
        Click(app, "Confirm Details");
        // The confirmation is logged, and the dialog then closes.
        app.WaitForAssertion(() => Assert.Contains(": Confirmed", Sent("(SubmitLOAResponse: .*)")), Wait);
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".mud-dialog")), Wait);
    }

    [Fact]
    public async Task Admin_lists_the_letters_and_sends_one_then_all_and_only_the_creditors_letters_reach_it()
    {
        await SignIn("admin@example.com", "Admin1234");
        ctx.Render<MudPopoverProvider>();
        var client = Get<ILettersOfAuthorityClient>();
        var sams = await client.GetClientLettersOfAuthority(new GetClientLoaDto { ClnFldId = 2001 });

        // As the LOA dialog sends them: one, then all.
        await client.SendLoa(new SendLoaRequest { DebtGuid = sams[0].DebtGuid, Tenant = sams[0].Tenant, IsSecured = false });
        var app = Open("admin/letters-of-authority");
        // The rows and the pager text update separately, so each is waited on.
        app.WaitForAssertion(() => Assert.Equal(13, app.FindAll("tbody tr").Count), Wait);
        app.WaitForAssertion(() => Assert.Equal("1-13 of 13", app.Find(".mud-table-page-number-information").TextContent), Wait);
        // Exactly one row is Pending: the letter just sent.
        Assert.Single(app.FindAll("tbody tr"), r => r.TextContent.Contains("Pending"));
        // The expected names are sorted ascending; after the sort click, the first and last rows
        // must hold the first and last of them.
        var creditors = (await client.GetAdminLettersOfAuthority(new GetLoasRequest { PageSize = 25, FilterStatuses = [] }))!.Items.Select(l => l.CreditorName).Order().ToList();
        app.FindAll(".mud-table-sort-label").Single(l => l.TextContent.Contains("Creditor Name")).Click();
        app.WaitForAssertion(() => Assert.Contains(creditors[^1], app.FindAll("tbody tr")[^1].TextContent), Wait);
        Assert.Contains(creditors[0], app.Find("tbody tr").TextContent);
        await client.SendAllLoa(new SendAllLoaRequests { LoaRequests = sams.Select(l => new SendLoaRequest { DebtGuid = l.DebtGuid, Tenant = l.Tenant, IsSecured = false }).ToList() });
        // After SendAllLoa for all three of the customer's letters, three are Pending in total,
        // the one sent earlier included.
        Assert.Equal(3, (await client.GetAdminLettersOfAuthority(new GetLoasRequest { PageSize = 25, FilterStatuses = [LoaStatus.Pending] }))!.TotalItems);
        // The send is logged as an email to that creditor's address.
        Assert.Contains("emailed to Southern Cross Personal Loans at loans+loa@southerncross.example", Sent("(SendLoa: .*Southern Cross.*)"));

        // The creditor (Harbour Bank's collections) sees Sam's Harbour letter only, and rejects it.
        await SignIn("creditor@example.com", "Creditor123");
        var partner = Open("accounts/letters-of-authority");
        // The creditor login sees a single row, this customer's letter.
        partner.WaitForAssertion(() => Assert.Single(partner.FindAll("tbody tr")), Wait);
        Assert.Contains("4564123412345678", partner.Markup);
        partner.FindAll("tbody tr button").First(b => b.TextContent.Trim() == "Reject").Click();
        partner.WaitForAssertion(() => partner.Find(".mud-dialog textarea"), Wait);
        partner.Find(".mud-dialog textarea").Input("Not our customer.");
        // The "Incorrect Customer" button records LoaStatus.IncorrectCreditor, as the log line and
        // the admin's read-back show.
        partner.FindAll("button").First(b => b.TextContent.Trim() == "Incorrect Customer").Click();
        partner.WaitForAssertion(() => Assert.Contains("answered the letter of authority to Harbour Bank Credit Card for Sam Customer: IncorrectCreditor", Sent("(SubmitLOAResponse: .*)")), Wait);

        await SignIn("admin@example.com", "Admin1234");
        // Back as admin, searching by account number finds just that letter, with the creditor's
        // status and message.
        var answered = (await client.GetAdminLettersOfAuthority(new GetLoasRequest { PageSize = 25, SearchTerm = "4564123412345678", FilterStatuses = [] }))!.Items.Single();
        Assert.Equal((LoaStatus.IncorrectCreditor, "Not our customer."), (answered.Status, answered.RejectMessage));
    }
}
