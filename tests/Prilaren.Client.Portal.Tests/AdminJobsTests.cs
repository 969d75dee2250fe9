/*
 * Drives the admin area's pages and view models with bUnit against the backend shared by the
 * "backend" test collection, each test starting signed in as an admin. Page tests render a
 * component and wait, up to Wait, for its markup or for the snackbar Messages to show the result.
 * View-model tests resolve the model, run its commands through Run, and then read the browser
 * calls that the JS interop recorded. Exports, links and files are checked through what those
 * calls carried: a CSV URL fetched over HTTP, a clipboard link parsed for its invite id, and PDFs
 * decoded from base64.
 */
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.UI;
using Prilaren.Backend;
using Prilaren.Client.Interfaces;
using Prilaren.Client.Portal.AdminControls;
using Prilaren.Client.Portal.AdminPages;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Portal.ViewModels;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The admin area's jobs, through its pages and view models against the backend stand-in.</summary>
[Collection("backend")]
public sealed class AdminJobsTests : BackendTests
{
    /// <summary>
    /// The base setup runs first because it provides ctx; the popover provider is rendered next so
    /// MudBlazor popovers on the pages have somewhere to draw, and only then is the admin signed
    /// in.
    /// </summary>
    public override async Task InitializeAsync()
    {
        await base.InitializeAsync();
        ctx.Render<MudPopoverProvider>();
        await SignInAsAdmin();
    }

    /// <summary>
    /// The longest any assertion waits for a page whose data arrives from the backend
    /// asynchronously.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

    /// <summary>The arguments of each call the page made to the named browser function.</summary>
    private List<IReadOnlyList<object?>> JsCalls(string identifier) =>
        ctx.JSInterop.Invocations.Where(i => i.Identifier == identifier).Select(i => i.Arguments).ToList();


    /// <summary>
    /// The view model is resolved and its Refresh is awaited through Run, so Debtors is filled
    /// before a test reads it. The constraint means each list model passed as T derives from
    /// IasViewModel.
    /// </summary>
    private async Task<T> Loaded<T>() where T : IasViewModel
    {
        var vm = Get<T>();
        await Run(vm.Refresh);
        return vm;
    }

    [Fact]
    public void Admin_searches_by_name_and_by_email()
    {
        var page = ctx.Render<Search>();
        // The term is set directly on the page's request, and then the button whose trimmed text
        // is exactly "Find" is clicked; First throws if there is no such button.
        void Find(string term)
        {
            page.Instance.SearchRequest.SearchTerm = term;
            page.FindAll("button").First(b => b.TextContent.Trim() == "Find").Click();
        }

        // An empty term gives only the prompt message and never reaches the results heading.
        Find("");
        page.WaitForAssertion(() => Assert.Contains(Messages, m => m.Contains("Please enter a name, email, phone or HubSpot ID")), Wait);
        Assert.DoesNotContain("Contacts:", page.Markup);

        // Tags are stripped so that text split across elements, such as the count and "Contacts:",
        // can be matched as one string.
        string Found() => Regex.Replace(page.Markup, "<[^>]*>", string.Empty);
        Find("rivers");
        page.WaitForAssertion(() => Assert.Contains("jamie.rivers@example.com", Found()), Wait);
        Assert.Contains("1 Contacts:", Found());

        // The email search finds a different contact and drops the earlier one, so each search
        // replaces the results.
        Find("customer@example.com");
        page.WaitForAssertion(() => Assert.Contains("Sam Customer", Found()), Wait);
        Assert.Contains("1 Contacts:", Found());
        Assert.DoesNotContain("jamie.rivers@example.com", Found());
    }

    [Fact]
    public async Task Admin_signs_in_as_a_customer_and_comes_back()
    {
        var list = await Loaded<IasViewModel>();
        // Single throws unless exactly one debtor has that email.
        await Run(() => list.AssumeDebtorInNewTabCommand.ExecuteAsync(list.Debtors.Single(d => d.Email == "jamie.rivers@example.com")));

        ctx.Render<LoadingTab>();   // the tab the Login button opens
        // After the tab loads, the app is on the customer summary, and the store holds her contact
        // and her balance of 4500.
        Assert.EndsWith("/summary", Get<NavigationManager>().Uri);
        Assert.Equal("Jamie Rivers", Get<UserManager>().Store.Contact.FullName);
        Assert.Equal(4500m, Get<UserManager>().Store.Summary.BalanceRemaining);

        // What the AssumeIndicator shows, and its Admin Portal button.
        var user = Get<IJwtStore>().GetCurrentUser();
        Assert.True(user.IsInRole("admin"));
        // The token keeps the admin role while carrying the customer's clnFldId and display name
        // in dn.
        Assert.Equal(("2003", "Jamie Rivers"), (user.FindFirst("clnFldId")?.Value, user.FindFirst("dn")?.Value));
        await Run(() => Get<UserManager>().NavigateAdmin(user));
        Assert.EndsWith("/admin/search", Get<NavigationManager>().Uri);
    }

    [Fact]
    public async Task Each_debtor_list_shows_and_exports_its_tenants_active_debtors()
    {
        // Names are compared as sequences, so each list must return its debtors in exactly this
        // order.
        var lists = new (IasViewModel List, string[] Debtors)[]
        {
            (await Loaded<IasViewModel>(), ["Jamie Rivers"]),
            (await Loaded<AdaViewModel>(), ["Sam Customer", "Morgan Lee", "Robin Hart"]),
            (await Loaded<AdaisViewModel>(), ["Taylor Brooks"]),
            (await Loaded<DsViewModel>(), ["Casey Nguyen", "Chris Wong"])
        };
        using var http = new HttpClient();
        foreach (var (list, debtors) in lists)
        {
            Assert.Equal(debtors, list.Debtors.Select(d => d.FullName()));

            await Run(list.ExportCsv);
            // The export makes the page call "open" with a URL as its first argument; the last
            // such call belongs to the list just exported.
            var csv = await http.GetStringAsync((string)JsCalls("open").Last()[0]!);
            // Trim drops the trailing newline, so the lines number one more than the debtors; for
            // example, three debtors give four lines.
            Assert.Equal(debtors.Length + 1, csv.Trim().Split('\n').Length);
            Assert.All(debtors, debtor => Assert.Contains(debtor, csv));
        }
    }

    [Fact]
    public async Task Folder_summary_opens_with_notes_and_makes_the_link_and_pdfs()
    {
        var list = Get<EngagementViewModel>();
        // The engagement list is loaded through InitSetup before a debtor is picked from it.
        await Run(() => list.InitSetup);
        var robin = list.Debtors.Single(d => d.Email == "robin.walsh@example.com");

        await Run(() => list.LoadNotesCommand.ExecuteAsync(robin));
        Assert.Contains(robin.ClientFolderSummary.Notes, n => n.Note.StartsWith("Documents signed"));
        // The notes control is given the loaded notes, with the debtor's id as its user, and the
        // new note is added through its input and adornment button.
        var notes = ctx.Render<PrilarenNotes>(p => p.Add(x => x.Notes, robin.ClientFolderSummary.Notes).Add(x => x.PrilarenUser, robin.Id));
        notes.Find("input").Change("Called about the compliance review.");
        notes.Find(".mud-input-adornment button").Click();
        notes.WaitForAssertion(() => Assert.Equal(3, notes.FindAll(".mud-timeline-item").Count), Wait);   // the input, then two notes
        await Run(() => list.LoadNotesCommand.ExecuteAsync(robin));   // closes the summary
        await Run(() => list.LoadNotesCommand.ExecuteAsync(robin));   // and loads it again
        // After the reload, the new note comes first.
        Assert.Equal("Called about the compliance review.", robin.ClientFolderSummary.Notes[0].Note);

        await Run(() => list.GenerateLinkCommand.ExecuteAsync(robin));
        var link = (string)JsCalls("navigator.clipboard.writeText").Single()[0]!;
        // The link's last path segment must parse as a Guid, and Guid.Parse throws otherwise; the
        // backend then has to accept that id as an invite.
        var invite = new AppFormInviteDto { Id = Guid.Parse(link[(link.LastIndexOf('/') + 1)..]) };
        Assert.NotNull(await Get<IAppformClient>().InviteLinkSetupAccount(invite));

        await Run(() => list.PDFCommand.ExecuteAsync(list.Debtors.Single(d => d.Email == "jesse.cole@example.com")));
        var pdfs = JsCalls("saveAsFile");
        // The last 13 characters of each file name are cut, so only the fixed prefixes and their
        // order are compared.
        Assert.Equal(["Cole_AppForm", "Cole_BankruptcyForm"], pdfs.Select(p => ((string)p[0]!)[..^13]));
        // The second argument of each save call is base64, and the decoded bytes must begin with
        // the PDF header.
        Assert.All(pdfs, p => Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(Convert.FromBase64String((string)p[1]!))));
    }

    [Fact]
    public void Engagement_and_sms_pages_list_their_rows()
    {
        var engagement = ctx.Render<Engagement>();
        // The engagement page lists six rows, and the customer from the IAS list is not among
        // them.
        engagement.WaitForAssertion(() => Assert.Equal(6, engagement.FindAll(".debtor-list tbody tr").Count), Wait);
        Assert.Contains("Quinn Harper", engagement.Markup);
        Assert.DoesNotContain("Jamie Rivers", engagement.Markup);

        var sms = ctx.Render<Sms>();
        sms.WaitForAssertion(() => Assert.Contains("4 SMS in Last Month", sms.Markup), Wait);
        Assert.Contains("Called and updated my details", sms.Markup);
        Assert.Contains("Last Response was 3 hours ago.", sms.Markup);
    }

    [Fact]
    public void Engagement_table_sorts_by_name_and_follows_the_filters()
    {
        var page = ctx.Render<EngagementPage>();
        // Names reads the second cell of each row, and Pager reads MudTable's "first-last of
        // total" text.
        string[] Names() => page.FindAll(".debtor-list tbody tr").Select(r => r.Children[1].TextContent.Trim()).ToArray();
        string Pager() => page.Find(".mud-table-page-number-information").TextContent.Trim();
        page.WaitForAssertion(() => Assert.Equal(6, Names().Length), Wait);
        Assert.Equal("1-6 of 6", Pager());

        page.FindAll(".mud-table-sort-label").First(l => l.TextContent.Trim() == "Name").Click();
        // Sorting by Name orders the rows by last name: Cole, Hardy, Harper, Invited, Patel,
        // Walsh.
        page.WaitForAssertion(() => Assert.Equal(["Jesse Cole", "Jules Hardy", "Quinn Harper", "Riley Invited", "Drew Patel", "Robin Walsh"], Names()), Wait);
        // Status sorts by when the stage last changed.
        page.FindAll(".mud-table-sort-label").First(l => l.TextContent.Trim() == "Status").Click();
        page.WaitForAssertion(() => Assert.Equal(["Riley Invited", "Jules Hardy", "Jesse Cole", "Drew Patel", "Quinn Harper", "Robin Walsh"], Names()), Wait);

        // The filter is set on the view model outside any UI event, so Render is called to redraw
        // the table.
        page.Instance.Vm.SelectedSolutions = [new SolutionsCount(ReviveSuggestion.DebtAgreement, 2)];
        page.Render();
        page.WaitForAssertion(() => Assert.Equal(["Drew Patel", "Robin Walsh"], Names()), Wait);
        // The pager total shrinks too, so the filter applies to the count and not only to the rows
        // shown.
        Assert.Equal("1-2 of 2", Pager());

        // The uppercase term still matches Walsh, and the solution filter stays applied, so one
        // row is left.
        page.Instance.Vm.SearchTerm = "WALSH";
        page.Render();
        page.WaitForAssertion(() => Assert.Equal(["Robin Walsh"], Names()), Wait);
        Assert.Equal("1-1 of 1", Pager());
    }

    [Fact]
    public async Task Superuser_adds_an_admin_and_a_role_and_reads_the_log()
    {
        var page = ctx.Render<Super>();
        // Each input is found through the control whose text contains its label; Enter sends a
        // key-up of Enter, which submits that form.
        void Type(string label, string value) =>
            page.FindAll(".mud-input-control").First(c => c.TextContent.Contains(label)).QuerySelector("input")!.Change(value);
        void Enter(string label) =>
            page.FindAll(".mud-input-control").First(c => c.TextContent.Contains(label)).QuerySelector("input")!.KeyUp(new KeyboardEventArgs { Key = "Enter" });

        Type("Admin Name", "Pat Newadmin");
        Type("Admin Email", "pat.newadmin@example.com");
        Enter("Admin Email");
        page.WaitForAssertion(() => Assert.Contains("Added pat.newadmin@example.com as admin", Messages), Wait);
        Type("Role Name", "cst");
        Type("User Email", "pat.newadmin@example.com");
        Enter("User Email");
        page.WaitForAssertion(() => Assert.Contains("Role cst added to pat.newadmin@example.com", Messages), Wait);

        var admins = (await Get<ISuperClient>().GetSystemInfo()).Admins;
        // The new admin's roles come back comma-separated, with the added role after admin.
        Assert.Equal("admin, cst", admins.Single(a => a.Email == "pat.newadmin@example.com").Consultant);
        var log = ctx.Render<Log>();
        log.WaitForAssertion(() => Assert.Contains("Role cst added to pat.newadmin@example.com", log.Markup), Wait);
        // The log page shows both the admin grant and the role grant.
        Assert.Contains("pat.newadmin@example.com made an admin", log.Markup);
    }

    [Fact]
    public async Task Admin_changes_their_password()
    {
        // The dialog provider is rendered before the Account page, so the dialog its icon button
        // opens appears in it.
        var dialogs = ctx.Render<MudDialogProvider>();
        ctx.Render<AdminPages.Account>().Find(".mud-icon-button").Click();
        IElement Field(int i) => dialogs.FindAll(".mud-dialog input[type=password]")[i];
        // Field(2) throws until the dialog has three password inputs, so this waits for the dialog
        // to open.
        dialogs.WaitForAssertion(() => Field(2), Wait);
        // The inputs are filled in this order: the current password, the new one, and its
        // confirmation.
        Field(0).Change("Admin1234");
        Field(1).Change("NewAdmin5678");
        Field(2).Change("NewAdmin5678");
        dialogs.FindAll(".mud-dialog button").First(b => b.TextContent.Trim() == "Update").Click();

        dialogs.WaitForAssertion(() => Assert.Contains("Password successfully updated.", Messages), Wait);
        // A login with the new password must succeed against the backend.
        Assert.NotNull(await Get<IAccountClient>().PartialLogin(new LoginDto("admin@example.com", "NewAdmin5678")));
    }
}

/// <summary>The engagement page, with its view model in reach (its filters are set there).</summary>
public class EngagementPage : Engagement { public EngagementViewModel Vm => BindingContext; }
