/*
 * Pins the portal's display rules with xUnit theories. Each row builds a small input, calls one
 * PortalModelExtensions method and compares the whole result in one assert. The rows cover which
 * tabs a signed-in debtor gets for a folder progress and payments flag, and which MudBlazor
 * colours and icon go with each outcome and status state. They also cover what text and colour a
 * proposal response shows for a given number of days to its deadline, so a changed rule fails as a
 * named row.
 */
using System.Security.Claims;
using MudBlazor;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;

namespace Prilaren.Client.Portal.Tests;

/// <summary>The rules the customer's tab bar and status colours rest on (PortalModelExtensions).</summary>
public class PortalRulesTests
{
    /// <summary>
    /// The rows differ in both progress and the payments flag. The two pre-active rows share
    /// ApplicationForm and PreAccount but end in Upload or DirectDebitDetails. The Active row gets
    /// a different set entirely.
    /// </summary>
    [Theory]
    [InlineData(Progress.ApplicationInProgress, false, new[] { PageRoutes.ApplicationForm, PageRoutes.PreAccount, PageRoutes.Upload })]
    [InlineData(Progress.AuthorizeConfirm, true, new[] { PageRoutes.ApplicationForm, PageRoutes.PreAccount, PageRoutes.DirectDebitDetails })]
    [InlineData(Progress.Active, true, new[] { PageRoutes.Summary, PageRoutes.Messages, PageRoutes.Account })]
    public void Tab_bar_for_pre_active_and_active_customers(Progress status, bool payments, PageRoutes[] tabs)
    {
        // Passing "role" as the role claim type lets IsInRole see the "debtor" claim. A non-empty
        // authentication type ("jwt") makes the identity count as authenticated.
        var user = new ClaimsPrincipal(new ClaimsIdentity([new Claim("role", "debtor")], "jwt", "name", "role"));
        // A single folder status marked Current carries the progress under test. The solution and
        // tenant stay the same in every row, and only the payments feature flag varies.
        var store = new ReviveDataStoreDto
        {
            Contact = new ContactDto { FolderStatuses = [new StatusDto { State = State.Current, Progress = status }] },
            FormData = new() { SelectedSolution = ReviveSuggestion.DebtAgreement },
            Tenant = GarraVio.ADA,
            Features = new() { ZALVORORelease2Payments = payments },
        };

        // xUnit compares the arrays element by element, so the tab order matters as well as which
        // tabs appear.
        Assert.Equal(tabs, user.GetTabBarList(store));
    }

    /// <summary>
    /// GetColor is called straight on the enum value, with one expected MudBlazor Color per
    /// outcome.
    /// </summary>
    [Theory]
    [InlineData(Outcome.Accepted, Color.Warning)]
    [InlineData(Outcome.Incorrect, Color.Secondary)]
    [InlineData(Outcome.NA, Color.Primary)]
    public void Outcome_colours(Outcome outcome, Color colour) => Assert.Equal(colour, outcome.GetColor());

    /// <summary>
    /// Past is the only state whose dot colour differs from its text colour. Upcoming expects an
    /// empty icon class rather than null.
    /// </summary>
    [Theory]
    [InlineData(State.Current, "fa-duotone fa-circle-exclamation", Color.Info, Color.Info)]
    [InlineData(State.Past, "fa-duotone fa-check", Color.Secondary, Color.Primary)]
    [InlineData(State.Upcoming, "", Color.Secondary, Color.Secondary)]
    public void Status_icon_and_colours(State state, string icon, Color text, Color dot)
    {
        // Only State is set, so all three getters are expected to give these values from the state
        // alone.
        var status = new StatusDto { State = state };
        Assert.Equal((icon, text, dot), (status.GetIcon(), status.GetTextColour(), status.GetDotColour()));
    }

    /// <summary>
    /// In these rows, Accepted, Rejected and WrongCreditor show their own text whatever the
    /// deadline. A missing vote shows Pending when days remain and No Response when the deadline is
    /// today or absent. WrongCreditor reads Incorrect but uses the rejected colour.
    /// </summary>
    [Theory]
    [InlineData(ProposalResponseType.Accepted, null, "Accepted", "accepted outcome")]
    [InlineData(ProposalResponseType.DidntVote, 1, "Pending", "pending outcome")]
    [InlineData(ProposalResponseType.DidntVote, 0, "No Response", "no-response outcome")]
    [InlineData(ProposalResponseType.None, 14, "Pending", "pending outcome")]
    [InlineData(ProposalResponseType.None, null, "No Response", "no-response outcome")]
    [InlineData(ProposalResponseType.Rejected, 14, "Rejected", "rejected outcome")]
    [InlineData(ProposalResponseType.WrongCreditor, null, "Incorrect", "rejected outcome")]
    public void Outcome_status_shown(ProposalResponseType response, int? daysToDeadline, string text, string colour)
    {
        // The deadline is local now plus the row's days, so 1 gives a deadline about a day ahead
        // and 0 gives roughly now. A null row passes no deadline.
        var shown = response.DisplayOutcomeStatus(daysToDeadline is { } days ? DateTime.Now.AddDays(days) : null);
        Assert.Equal((text, colour), (shown.ResponseText, shown.Colour));
    }
}
