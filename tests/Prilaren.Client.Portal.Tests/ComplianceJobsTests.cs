/*
 * Walks through an admin's compliance review of one customer's application form, using bUnit
 * against the in-process backend. InitializeAsync signs the admin in, assumes the customer with
 * ClnFldId 2007 and renders LoadingTab. Each test then opens the form through Form(), which
 * returns only once the CardDebt debt's reference box has rendered. The tests click
 * VerificationTick icons and call ReferenceBox actions. They check the outcome by reopening the
 * form, by the log lines the backend writes to the captured console (Sent), and by snackbar
 * messages. The "backend" collection runs these tests one at a time because the console capture is
 * process-wide.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Client.Portal.Components.ReferenceBox;
using Prilaren.Client.Portal.Components.Verification;
using Prilaren.Client.Portal.Pages;
using Prilaren.Client.Services;

namespace Prilaren.Client.Portal.Tests;

/// <summary>
/// The compliance review of a customer's form: the admin opens Robin's submitted form, ticks and
/// notes its items and completes the review, through the form page against the backend stand-in.
/// </summary>
[Collection("backend")]
public sealed class ComplianceJobsTests : BackendTests
{
    /// <summary>
    /// Every WaitForAssertion retries its check until it passes or 30 seconds go by. Renders follow
    /// gRPC replies, so a check made straight after an action would usually see the old markup.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Linked entity id of the unsecured debt whose ticks and reference box every test acts on.
    /// Formatted with N, it becomes the 32 hex digits without dashes that end the letter iframe's
    /// src.
    /// </summary>
    private static readonly Guid CardDebt = Guid.Parse("3f9a8b7c-6d5e-4f4a-9b3c-2d1e0f9a8b7c");

    public override async Task InitializeAsync()
    {
        await base.InitializeAsync();
        // Popover host rendered before any page, so the form's MudBlazor popovers have somewhere
        // to render.
        ctx.Render<MudPopoverProvider>();
        // Signing in comes first because AdminAssumeUser is an admin action and runs on the
        // signed-in session.
        await SignInAsAdmin();
        // Run dispatches the call on the renderer, as a page handler would; later pages load this
        // assumed customer's data.
        await Run(() => Get<UserManager>().AdminAssumeUser(new ReviveContactDto { Id = new IdDto { ClnFldId = 2007 } }));
        ctx.Render<LoadingTab>();
    }

    /// <summary>Robin's form as the admin sees it, once the review's ticks are loaded.</summary>
    private IRenderedComponent<Application> Form()
    {
        // Open<T> waits only for the Application component to appear, not for its data.
        var form = Open<Application>("/online-application-form");
        // CardBox throws until exactly one matching box exists, so this wait holds the return back
        // until the review's ticks and boxes have loaded.
        form.WaitForAssertion(() => CardBox(form), Wait);
        return form;
    }

    /// <summary>
    /// Single serves as both the lookup and the readiness check: it throws on zero matches or on
    /// more than one.
    /// </summary>
    private static IRenderedComponent<ReferenceBox> CardBox(IRenderedComponent<Application> form) =>
        form.FindComponents<ReferenceBox>().Single(b => b.Instance.Value.ItemName == ComplianceItem.UnsecuredDebt && b.Instance.Value.LinkedEntityId == CardDebt);

    [Fact]
    public void Admin_opens_the_customers_form_with_a_tick_and_reference_box_on_its_items()
    {
        var form = Form();

        // Value is read null-conditionally because some ticks carry no value.
        var ticks = form.FindComponents<VerificationTick>().Where(t => t.Instance.Value?.LinkedEntityId == CardDebt).ToList();
        // The Parent tick is the section header that stands for the whole debt; the account-number
        // tick is one of its children.
        Assert.Contains(ticks, t => t.Instance.Parent && t.Instance.Value!.ItemName == ComplianceItem.UnsecuredDebt);
        Assert.Contains(ticks, t => t.Instance.Value!.ItemName == ComplianceItem.UnsecuredAccountNumber);
        // A fresh review shows every tick as unconfirmed, through the icon's class.
        Assert.All(ticks, t => Assert.Contains("unconfirmed", t.Find("i").ClassName));
        Assert.Contains("reference-box", CardBox(form).Markup);
        // The navigation button updates after load, so its "Approval Required" text is waited on
        // rather than read once.
        form.WaitForAssertion(() => Assert.Equal("Approval Required", form.Find(".admin-navigation-button").TextContent.Trim()), Wait);
    }

    [Fact]
    public async Task Admin_views_the_customers_letter_of_authority_from_the_send_dialog()
    {
        // The dialog provider is rendered before the form, so the send dialog opened by "All LOA"
        // renders into it; its buttons must be looked up in dialogs, not in form.
        var dialogs = ctx.Render<MudDialogProvider>();
        var form = Form();
        // Clicks go through InvokeAsync, so the handler runs on the renderer's dispatcher.
        await form.InvokeAsync(() => form.FindAll("button").First(b => b.TextContent.Contains("All LOA")).Click());
        // WaitForElements retries until the dialog's buttons have rendered.
        await dialogs.InvokeAsync(() => dialogs.WaitForElements("button").First(b => b.TextContent.Contains("View LOA")).Click());
        dialogs.WaitForAssertion(() => Assert.Contains("Letter of Authority - Robin Walsh", dialogs.FindAll("h3").Select(h => h.TextContent)), Wait);
        // The letter shown is the one for CardDebt, named by its id in N format.
        Assert.EndsWith($"/letters/{CardDebt:N}", dialogs.Find("iframe").GetAttribute("src"));
    }

    [Fact]
    public async Task Admin_verifies_a_debt_and_rejects_its_reference_box_and_finds_both_on_reopening()
    {
        var form = Form();
        // Clicking the header tick of the debt's UnsecuredDebt section, rather than a single child
        // tick.
        form.FindComponents<VerificationTick>().Single(t => t.Instance.Parent && t.Instance.Value?.ItemName == ComplianceItem.UnsecuredDebt && t.Instance.Value.LinkedEntityId == CardDebt)
            .Find("i").Click();
        // One header click sets the whole group: the backend logs 11 ticks set. Sent returns the
        // last matching line, so the wait passes once this click's log line appears.
        form.WaitForAssertion(() => Assert.Contains("SetVerificationStatuses: admin@example.com set 11 ticks of UnsecuredDebt", Sent("(SetVerificationStatuses: .*)")), Wait);
        // The box's Text is set directly and Reject is run on the dispatcher, as the box's own
        // button would do.
        var box = CardBox(form).Instance;
        box.Text = "Statement shows another account number.";
        await Run(box.Reject);

        // Form() renders a new App, so everything asserted after this comes back from the backend,
        // not from the first component's state.
        var reopened = Form();
        // Only the ticks of this debt's UnsecuredDebtFields that IsRequired against the loaded
        // FormData are checked.
        var debtTicks = reopened.Instance.VerificationTicks.Where(t => t.LinkedEntityId == CardDebt && VerificationTickConfigurations.UnsecuredDebtFields.Contains(t.ItemName) && t.IsRequired(reopened.Instance.FormData));
        Assert.All(debtTicks, t => Assert.Equal(VerificationStatus.Approved, t.Status));   // a dwa's tick
        // The newest note holds the rejection, credited to the admin's display name.
        var note = CardBox(reopened).Instance.Value.Notes.Last();
        Assert.Equal((VerificationStatus.Rejected, "Statement shows another account number.", "Alex Admin"), (note.Status!.Value, note.Text, note.MadeBy));
    }

    [Fact]
    public async Task Review_is_refused_with_the_open_items_and_completed_once_every_tick_and_box_is_approved()
    {
        var form = Form();
        // A local function, so each call finds the button again after re-renders replace it.
        IElement Review() => form.Find(".admin-navigation-button");
        Review().Click();
        // The first click is refused, with a snackbar listing at most 10 unapproved ticks,
        // starting with Email and Phone.
        form.WaitForAssertion(() => Assert.Contains(Messages, m => m.StartsWith("The following verification ticks have not been Approved (limited to 10): Email, Phone")), Wait);

        // A dwa's click approves a tick, or every tick a section header stands for, and notes each
        // item Approved, which approves the reference boxes too: headers first, each click waited on.
        while (form.FindComponents<VerificationTick>().OrderByDescending(t => t.Instance.Parent)
                   .FirstOrDefault(t => t.Instance.Value != null && !t.Instance.Disabled && t.Find("i").ClassList.Contains("unconfirmed")) is { } tick)
        {
            // Components are found again on each pass because every click re-renders the form.
            // Ordering descending by Parent picks header ticks before child ticks. The loop ends
            // once no enabled tick with a value is still unconfirmed.
            tick.Find("i").Click();
            // Waiting for this tick's icon to change keeps the next pass from picking the same
            // tick from stale markup.
            form.WaitForAssertion(() => Assert.DoesNotContain("unconfirmed", tick.Find("i").ClassName), Wait);
        }
        // Once everything is approved, the navigation button offers "Complete Review".
        form.WaitForAssertion(() => Assert.Equal("Complete Review", Review().TextContent.Trim()), Wait);

        Review().Click();
        // The second click completes the review; the dashboard summary then carries a
        // ComplianceReviewApproved value.
        form.WaitForAssertion(() => Assert.Equal("Approved", Review().TextContent.Trim()), Wait);
        Assert.NotNull((await Get<IAccountClient>().GetDashboardSummary())!.ComplianceReviewApproved);
        // Every section of the navigation shows its tick.
        Assert.All(form.FindAll(".admin-navigation li i"), i => Assert.DoesNotContain("unconfirmed", i.ClassName));
    }
}
