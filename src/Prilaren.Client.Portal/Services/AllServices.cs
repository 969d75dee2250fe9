using Blazor.Analytics;
using Prilaren.Abstractions;
using Prilaren.Client.Interfaces;

namespace Prilaren.Client.Services;

/// <summary>
/// The services a page or view model needs, injected as one: UI, user, logging, script, token and
/// the backend's gRPC clients.
/// </summary>
public class AllServices(IApplicationService app, UserManager users, ILogger<AllServices> logger,
    IJavascriptService javascript, IJwtStore jwtStore, IAnalytics analytics,
    IAccountClient accountClient, IAppformClient appFormClient, IAdminClient adminClient,
    ICreditorClient creditorClient, IComplianceCient complianceClient,
    ILettersOfAuthorityClient lettersOfAuthorityClient)
{
    public IApplicationService App { get; } = app;
    public UserManager Users { get; } = users;
    public ILogger Logger { get; } = logger;
    public IJavascriptService Javascript { get; } = javascript;
    public IJwtStore JwtStore { get; } = jwtStore;
    public IAccountClient AccountClient { get; } = accountClient;
    public IAppformClient AppFormClient { get; } = appFormClient;
    public IAdminClient AdminClient { get; } = adminClient;
    public ICreditorClient CreditorClient { get; } = creditorClient;
    public IComplianceCient ComplianceClient { get; } = complianceClient;
    public ILettersOfAuthorityClient LettersOfAuthorityClient { get; } = lettersOfAuthorityClient;

    public Task SendGAEvent(ReviveEvents reviveEvent) => analytics.TrackEvent(reviveEvent.ToString());

    /// <summary>
    /// Puts the text on the clipboard and says so.
    /// </summary>
    public async Task CopyJson(string? json)
    {
        await Javascript.SetClipboard(json ?? string.Empty);
        await App.DisplayMessage("Copied to clipboard.");
    }
}
