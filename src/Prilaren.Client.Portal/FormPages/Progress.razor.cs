/*
 * Shows the signed-in user's application progress as a timeline and drives the e-signing step for
 * the selected solution. On load it copies the contact's folder statuses into ProgressTracker, may
 * create a signing envelope, and opens the signing viewer when an envelope is still unfinished.
 * Opening the viewer marks one envelope active, ensures it has a signing token, saves the store
 * and starts a long-polling loop. That loop, closing the dialog and the decline handler share the
 * _isPollingActive flag and the envelopes held in Store. Rendering reads ProgressTracker and the
 * active envelope, so each state change is followed by StateHasChanged or a re-render.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Exceptions;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Forms;
using Prilaren.Client.Models;
using Prilaren.Client.Portal.Components.ZALVOROProposal;
using Prilaren.Client.Portal.Controls;
using Prilaren.Client.Portal.Layouts;
using Prilaren.Client.Portal.Models.PageRouteFlux;
using Jacko1394.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Logging;
using MudBlazor;
using MvvmHelpers;

namespace Prilaren.Client.Portal.FormPages;

/// <summary>
/// Served at /progress to users in the debtor or admin role, inside the MainLayoutRevised layout.
/// </summary>
[Layout(typeof(MainLayoutRevised)), Authorize(Roles = "debtor,admin"), Route("/progress")]
public class Progress : MainLayoutRevised
{
    /// <summary>
    /// Rows shown on the timeline; filled from Store.Contact.FolderStatuses, with some rows dropped
    /// for the debt management suggestion.
    /// </summary>
    public ObservableRangeCollection<StatusDto> ProgressTracker { get; } = [];
    /// <summary>
    /// Upper bound on how long one polling loop runs, measured from its start in StartPolling.
    /// </summary>
    private readonly TimeSpan _totalDuration = TimeSpan.FromMinutes(20);
    /// <summary>
    /// Set while a polling loop is running; a second StartPolling returns at once while it is set,
    /// and clearing it ends the running loop after its current check returns.
    /// </summary>
    private bool _isPollingActive;

    /// <summary>
    /// Drives the overlay's Visible parameter, which shows the "agreement is being generated"
    /// message during envelope creation.
    /// </summary>
    public bool IsLoading { get; set; }

    /// <summary>
    /// The enclosing layout instance; IsBusy is forwarded to it so the busy indicator belongs to
    /// the layout, not to this component's own base state.
    /// </summary>
    [CascadingParameter]
    private MainLayoutRevised MainLayout { get; set; }

    /// <summary>
    /// Reads and writes go to MainLayout, so this throws if the cascading value has not been
    /// supplied.
    /// </summary>
    public override bool IsBusy
    {
        get => MainLayout.IsBusy;
        set => MainLayout.IsBusy = value;
    }

    /// <summary>
    /// Bound to the proposal dialog's IsVisible; set true when signing opens and false when the
    /// dialog closes.
    /// </summary>
    public bool ShowAnnatureDocuments { get; set; }

    /// <summary>
    /// Records this page as the current route before the base initialization runs.
    /// </summary>
    protected override void OnInitialized()
    {
        Dispatcher.Dispatch(new SetPageRouteAction(PageRoutes.Progress));
        base.OnInitialized();
    }

    /// <summary>
    /// Runs the load sequence under the busy indicator; any exception is logged and shown to the
    /// user, and IsBusy is cleared in every case.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        IsBusy = true;
        try
        {
            // Diagnostic logging only, done when no credentials are set up: admins get a fixed
            // marker, others have both the contact email and the form email written out.
            if (Store.CredentialsSetup is CredentialsSetup.None)
            {
                if (this.Services.JwtStore.GetCurrentUser().IsInRole("admin"))
                {
                    this.Services.Logger.LogInformation("INTERNAL APP FORM v2 - Admin");
                }
                else
                {
                    this.Services.Logger.LogInformation($"::{Store.Contact?.Email}::");
                    this.Services.Logger.LogInformation($"::{Store.FormData.Email}::");
                }
            }

            // Must run before the envelope test below, which looks in ProgressTracker for a
            // completed UploadingDocuments row.
            ProgressTrackerInitialize();

            // Create the envelope only when the older payment flow is active, the ZALVORO
            // expense-analyst solution is selected, documents are recorded as completed, and no
            // envelope exists yet for that solution. The "is false or null" test counts a null
            // envelope list as having none.
            if (!Store.Features.ZALVORORelease2Payments && Store.FormData.SelectedSolution is ReviveSuggestion.STHA && ProgressTracker.Any(x => x.Progress is Prilaren.Abstractions.Progress.UploadingDocuments && x.When is not null && x.State is State.Past) && Store.AnnatureEnvelopes?.Any(x => x.Solution == Store.FormData.SelectedSolution) is false or null)
            {
                try
                {
                    // Switches from the busy indicator to the loading overlay so the user sees the
                    // agreement-generation message while CreateEnvelope runs.
                    IsBusy = false;
                    IsLoading = true;
                    await CreateEnvelope();
                }
                finally
                {
                    IsLoading = false;
                }
            }

            // Any envelope with no Completed value triggers AnnatureInitialization, which may open
            // the signing viewer straight away on page load.
            if (Store.AnnatureEnvelopes?.Any(x => x.Completed == null) == true)
            {
                await AnnatureInitialization();
            }
        }
        catch (Exception ex)
        {
            this.Services.Logger.LogError(ex, "Progress Tracker OnIntializedAsync Error");
            await this.Services.App.DisplayMessage(ex, severity: OkayLevel.Error);
        }
        finally
        {
            IsBusy = false;
        }

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Logs an error and leaves ProgressTracker unchanged when there is no contact.
    /// </summary>
    private void ProgressTrackerInitialize()
    {
        if (Store.Contact is not null)
        {
            // Replaces the whole collection, so earlier rows are discarded on each call.
            ProgressTracker.ReplaceRange(Store.Contact.FolderStatuses);
            // For this suggestion the ApplicationSent and ComplianceReview rows are removed; only
            // the first match of each is removed.
            if (Store.FormData.SelectedSuggestion == ReviveSuggestion.DebtManagementSolution)
            {
                var annatureInProgress = ProgressTracker.FirstOrDefault(x => x.Progress == Prilaren.Abstractions.Progress.ApplicationSent);
                if (annatureInProgress is not null)
                {
                    _ = ProgressTracker.Remove(annatureInProgress);
                }

                var underReview = ProgressTracker.FirstOrDefault(x => x.Progress == Prilaren.Abstractions.Progress.ComplianceReview);
                if (underReview is not null)
                {
                    _ = ProgressTracker.Remove(underReview);
                }
            }
        }
        else
        {
            this.Services.Logger.LogError("Prilaren contact is null");
        }
    }

    /// <summary>
    /// Builds the upload subtitle as completed/required sections plus the UploadingDocuments row's
    /// subtitle. Example: four sections, three required, two of those holding files, gives "2/3 "
    /// followed by the subtitle text.
    /// </summary>
    private string GetUploadDocumentsCount()
    {
        var max = 0;
        var count = 0;
        foreach (var section in Store.Files.FileSections)
        {
            // A null IsRequired counts as not required, so that section adds to neither number.
            if (section.IsRequired == true)
            {
                ++max;
                if (section.Files.Count > 0)
                {
                    ++count;
                }
            }
        }

        var check = ProgressTracker.FirstOrDefault(x => x.Progress == Prilaren.Abstractions.Progress.UploadingDocuments);
        // With no UploadingDocuments row the null-conditional leaves the text as just the counts
        // and a trailing space.
        return $"{count}/{max} {check?.SubtitleDescription()}";
    }

    /// <summary>
    /// Hides the viewer and ends polling first, then asks the server whether signing finished and,
    /// if it did, shows the completion dialog.
    /// </summary>
    private async Task CloseDialog(EnvelopeDto envelope)
    {
        if (envelope is null)
        {
            this.Services.Logger.LogWarning("CloseDialog: Envelope is null");
            return;
        }

        // Rendered before the server round trip so the dialog closes at once.
        ShowAnnatureDocuments = false;
        StopPolling();

        StateHasChanged();

        var isCompletedData = await this.Services.AppFormClient.AnnatureCheckCompleteOnDialogClosed(envelope);
        if (isCompletedData.IsCompleted)
        {
            this.Services.Logger.LogInformation($"CloseDialog: Envelope {envelope.EnvelopeId:N} is completed.");
            await EnvelopeCompletedHandler();
        }
    }

    /// <summary>
    /// Entry point for both page load and the AuthorizeConfirm Continue button; it decides between
    /// a "no signature needed" message, the decline flow and opening the signing viewer.
    /// </summary>
    private async Task AnnatureInitialization()
    {
        try
        {
            // A null selected solution is treated as NoSolutionSelected, which then goes through
            // the signing-requirement check.
            var selectedSolution = Store.FormData.SelectedSolution ?? ReviveSuggestion.NoSolutionSelected;

            // Returns with an OK message when GetByOrder reports the folder past AuthorizeConfirm
            // or the solution needs no signing.
            if (Store.CurrentFolderStatus.GetByOrder(Prilaren.Abstractions.Progress.AuthorizeConfirm, isGreaterThan: true) || !selectedSolution.CheckSolutionRequiresAnnatureSigning())
            {
                await this.Services.App.DisplayMessage($"{Store.CurrentFolderStatus} does not require signature.", severity: OkayLevel.OK);
                return;
            }

            // Throws if no envelope matches the solution. The exception is logged and shown to the
            // user here, as the Continue button calls this without a handler of its own.
            var envelope = Store.AnnatureEnvelopes?.FirstOrDefault(x => x.Solution == selectedSolution) ?? throw new ReviveException("Envelope not created yet.");

            // If envelope exists, check if there's a decline reason
            if (Store.AnnatureEnvelopes!.Where(x => x.Solution == selectedSolution).Any(x => x.Declined != null))
            {
                // The decline check covers every envelope for the solution, but the handler is
                // given the first one found.
                await AnnatureRecipientDeclinedHandler(envelope);
                return;
            }

            await OpenEnvelopeSigningToken(envelope);
        }
        catch (Exception ex)
        {
            this.Services.Logger.LogError(ex, "Annature Check Me Error");
            await this.Services.App.DisplayMessage(ex, severity: OkayLevel.Error);
        }
    }

    /// <summary>
    /// Does nothing for an admin in production. Otherwise it makes this envelope the only active
    /// one, so the dialog reads its token, fetches a token when none is held, saves the store and
    /// starts polling.
    /// </summary>
    public async Task OpenEnvelopeSigningToken(EnvelopeDto envelope)
    {
        try
        {
            if (Environment.IsProduction() && this.Services.JwtStore.GetCurrentUser().IsInRole("admin"))
            {
                await this.Services.App.DisplayMessage("Admin user detected, not opening signing token.", severity: OkayLevel.Warning);
                return;
            }

            ShowAnnatureDocuments = true;
            // Clears the flag on every stored envelope so exactly one is active after the next
            // line.
            Store.AnnatureEnvelopes?.ForEach(x => x.IsActive = false);

            envelope.IsActive = true;
            // A token is requested only when none is stored; an existing token is reused as is.
            if (string.IsNullOrEmpty(envelope.SigningToken))
            {
                var envelopeDto = await this.Services.AppFormClient.GetAnnatureSigningToken(envelope);
                envelope.SigningToken = envelopeDto.SigningToken;
                envelope.SigningTokenExpiration = envelopeDto.SigningTokenExpiration;
            }

            // Persists the active flag and any new token so they survive a reload.
            await this.Services.Users.UpdateStoreToLocalStorage();

            StateHasChanged();

            // Start polling for status updates after opening the document viewer
            StartPolling(envelope);
        }
        catch (Exception ex)
        {
            this.Services.Logger.LogError(ex, "Open Signing Documents Error");
            await this.Services.App.DisplayMessage(ex, severity: OkayLevel.Error);
        }
    }

    /// <summary>
    /// Repeatedly awaits the server's long-polling check until an update arrives, polling is
    /// stopped, or _totalDuration has passed since the loop began.
    /// </summary>
    private async Task StartPolling(EnvelopeDto envelope)
    {
        try
        {
            // Guards against two loops for the same page running at once.
            if (_isPollingActive)
            {
                return;
            }

            _isPollingActive = true;
            var startTime = DateTime.UtcNow;

            // Both conditions are checked only between calls, so a stop or time-out takes effect
            // after the pending check returns.
            while (_isPollingActive && DateTime.UtcNow - startTime < _totalDuration)
            {
                var checkForUpdate = await this.Services.AppFormClient.AnnatureLongPollingCheck(envelope);

                if (checkForUpdate.IsUpdated)
                {
                    this.Services.Logger.LogInformation($"Successfully passed polling check. IsUpdated: {checkForUpdate.IsUpdated}; IsCompleted: {checkForUpdate.IsCompleted}");
                    // Envelope has been updated, notify the component to refresh; CloseDialog
                    // already shows the completion, so only a decline is handled here.
                    await CloseDialog(envelope);

                    // CloseDialog has cleared _isPollingActive by this point, so the loop ends
                    // after this pass.
                    if (!checkForUpdate.IsCompleted)
                    {
                        await AnnatureRecipientDeclinedHandler(envelope);
                    }
                }
            }

            return;
        }
        catch (Exception ex)
        {
            // Errors are only logged here, the user is not shown a message.
            this.Services.Logger.LogError(ex, "Trigger Annature Long Polling Error");
        }
        finally
        {
            // Clears the flag on every exit path, including a normal end and an exception.
            StopPolling();
        }
    }

    private void StopPolling()
    {
        _isPollingActive = false;
    }

    /// <summary>
    /// Stops any running poll loop when the component is disposed, so it ends after its current
    /// call instead of running on.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            StopPolling();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Refreshes the dashboard data first, then shows the completion dialog whose callback
    /// navigates to the summary page when the user dismisses it.
    /// </summary>
    private async Task EnvelopeCompletedHandler()
    {
        await this.Services.Users.RefreshDashboard();
        var callback = EventCallback.Factory.Create(this, () => this.Services.App.NavigateToPageAsync("summary"));
        await this.Services.App.NotificationDialog("Congratulations", "Thank you for choosing us to prepare your Temporary Hardship Plan. We'll keep you updated, and you can check your Customer Account anytime for progress.", eventCallback: callback);
    }

    /// <summary>
    /// Asks whether the user wants to continue after declining. Yes clears the decline on the
    /// server and reopens signing with fresh details; no records the decline locally and stops
    /// polling. Errors are shown, and IsBusy is cleared in every case.
    /// </summary>
    private async Task AnnatureRecipientDeclinedHandler(EnvelopeDto envelope)
    {
        try
        {
            #region "You have declined to sign the documents provided, if you wish to continue with our services, we require these documents to be signed."

            // An empty recipient id cannot be cleared on the server, so this stops here and the
            // catch shows the message.
            if (envelope.RecipientId == Guid.Empty)
            {
                throw new ReviveException("Recipient Id does not exist.");
            }

            if (await this.Services.App.AskYesNoQuestion("Please Confirm", "You have declined to sign the documents provided, if you wish to continue with our services, we require these documents to be signed. Would you like to continue?"))
            {
                IsBusy = true;
                // The server returns a new recipient id and token, which replace the stored ones
                // before the viewer reopens.
                var envelopeDto = await this.Services.AppFormClient.ClearRecipientDeclinedStatus(envelope);
                envelope.RecipientId = envelopeDto.RecipientId;
                envelope.Declined = null;
                envelope.DeclinedReason = null;
                envelope.SigningToken = envelopeDto.SigningToken;
                envelope.SigningTokenExpiration = envelopeDto.SigningTokenExpiration;
                await this.Services.Users.UpdateStoreToLocalStorage();

                await OpenEnvelopeSigningToken(envelope);
            }
            else
            {
                // Keeps an existing decline time and only stamps the current UTC time when none
                // was recorded.
                envelope.Declined = envelope.Declined ?? (envelope.Declined = DateTime.UtcNow);
                await this.Services.Users.UpdateStoreToLocalStorage();
                StopPolling();
            }

            #endregion
        }
        catch (Exception ex)
        {
            await this.Services.App.DisplayMessage(ex, severity: OkayLevel.Error);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Builds the page in code: style block, title, loading overlay, the signing dialog when
    /// envelopes exist, and a card holding the timeline. Sequence numbers are fixed per position so
    /// the renderer can match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<style>\n    .fa-check {\n        font-size: 20px;\n    }\n</style>\n\n");

        builder.OpenComponent<PageTitle>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(title => title.AddContent(0, "Progress Tracker | Brightpath Lending")));
        builder.CloseComponent();

        // The overlay is always built; its Visible parameter follows IsLoading.
        builder.OpenComponent<MudOverlay>(3);
        builder.AddComponentParameter(4, "LightBackground", true);
        builder.AddComponentParameter(5, "Visible", IsLoading);
        builder.AddComponentParameter(6, "Absolute", true);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(overlay =>
        {
            overlay.OpenComponent<Loading>(0);
            overlay.AddComponentParameter(1, "Style", "position: fixed; right: 50%; bottom: 50%; transform: translate(50%, 50%);");
            overlay.AddComponentParameter(2, "Message", "Your agreement is being generated for you to sign. Please wait...");
            overlay.CloseComponent();
        }));
        builder.CloseComponent();

        // The dialog exists only once an envelope list is present; it is then shown or hidden
        // through ShowAnnatureDocuments.
        if (Store.AnnatureEnvelopes is not null)
        {
            builder.OpenComponent<ProposalReviewPanelDialog>(8);
            // The document link is the active envelope's signing token, or null when no envelope
            // is active.
            builder.AddComponentParameter(9, "ProposalDocument", new ZALVORODocument { Link = Store.AnnatureEnvelopes.FirstOrDefault(x => x.IsActive)?.SigningToken });
            builder.AddComponentParameter(10, "IsVisible", ShowAnnatureDocuments);
            // The active envelope is looked up when the dialog closes, not when it renders; if
            // none is active, CloseDialog gets null and only logs a warning.
            builder.AddComponentParameter(11, "CloseDialog", (Func<Task>)(() => CloseDialog(Store.AnnatureEnvelopes.FirstOrDefault(x => x.IsActive))));
            builder.CloseComponent();
        }

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "appform-container light-theme");
        builder.OpenComponent<MudCard>(14);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(0);
            card.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(0, "<h2>Progress Tracker</h2>\n            ");
                content.OpenComponent<MudTimeline>(1);
                content.AddComponentParameter(2, "TimelineAlign", TimelineAlign.Start);
                content.AddComponentParameter(3, "Class", "appform-tracker");
                content.AddAttribute(4, "ChildContent", (RenderFragment)BuildTimelineItems);
                content.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// One timeline item per ProgressTracker row, in collection order; the same sequence numbers
    /// repeat on each pass of the loop.
    /// </summary>
    private void BuildTimelineItems(RenderTreeBuilder builder)
    {
        foreach (var item in ProgressTracker)
        {
            // Withdrawn rows stay in the collection but are never drawn.
            if (item.Progress == Prilaren.Abstractions.Progress.Withdrawn)
            {
                continue;
            }

            builder.OpenComponent<MudTimelineItem>(0);
            builder.AddComponentParameter(1, "Color", PortalModelExtensions.GetDotColour(item));
            builder.AddComponentParameter(2, "Size", Size.Medium);
            builder.AddComponentParameter(3, "Elevation", 25);
            builder.AddComponentParameter(4, "TimelineAlign", TimelineAlign.End);
            // Rows that carry a step label get the heading class, matching the heading text in the
            // opposite column.
            builder.AddComponentParameter(5, "Class", GetStepLabel(item.Progress) is not null ? "heading" : string.Empty);
            builder.AddAttribute(6, "ItemDot", (RenderFragment)(dot =>
            {
                dot.OpenComponent<MudIcon>(0);
                dot.AddComponentParameter(1, "Icon", PortalModelExtensions.GetIcon(item));
                dot.CloseComponent();
            }));
            builder.AddAttribute(7, "ItemOpposite", TimelineItemOpposite(item));
            builder.AddAttribute(8, "ItemContent", TimelineItemContent(item));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Only Enquiry, Assessment and ComplianceReview carry a step label; every other stage returns
    /// null and is drawn without a heading.
    /// </summary>
    private static string? GetStepLabel(Prilaren.Abstractions.Progress progress) => progress switch
    {
        Prilaren.Abstractions.Progress.Enquiry => "Step 1",
        Prilaren.Abstractions.Progress.Assessment => "Step 2",
        Prilaren.Abstractions.Progress.ComplianceReview => "Step 3",
        _ => null,
    };

    /// <summary>
    /// Left-hand column: the row's date with an optional step heading, plus a duration note only
    /// for the current ApplicationSent row.
    /// </summary>
    private static RenderFragment TimelineItemOpposite(StatusDto item) => builder =>
    {
        var step = GetStepLabel(item.Progress);

        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Color", PortalModelExtensions.GetTextColour(item));
        builder.AddComponentParameter(2, "Typo", Typo.h6);
        if (step is not null)
        {
            builder.AddComponentParameter(3, "Class", "heading");
        }

        builder.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
        {
            text.AddContent(0, ClientModelExtensions.GetDate(item));
            if (step is not null)
            {
                text.AddMarkupContent(1, $"<h2>{step}</h2>");
            }
        }));
        builder.CloseComponent();

        if (item.State == State.Current && item.Progress == Prilaren.Abstractions.Progress.ApplicationSent)
        {
            builder.OpenComponent<MudText>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Typically takes 21 - 35 Days")));
            builder.CloseComponent();
        }
    };

    /// <summary>
    /// Right-hand column: the stage title, then a plain subtitle for rows that are not current, or
    /// stage-specific text and a Continue button for the current row.
    /// </summary>
    private RenderFragment TimelineItemContent(StatusDto item) => builder =>
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Color", PortalModelExtensions.GetTextColour(item));
        builder.AddComponentParameter(2, "Typo", Typo.h6);
        builder.AddComponentParameter(3, "GutterBottom", true);
        // The title text depends on both the stage and the form's default solution.
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(0, ModelEnumExtensions.DescriptionUI(item.Progress, Store.FormData.DefaultSolution))));
        builder.CloseComponent();

        // Non-current rows return after the subtitle, so only the current row can get a button.
        if (item.State != State.Current)
        {
            AddSubtitle(builder, 10, item.SubtitleDescription(), gutterBottom: false);
            return;
        }

        // Each case uses its own sequence block (20s, 30s, 40s, 50s) so switching stages gives the
        // renderer distinct frames; stages not listed show the title only.
        switch (item.Progress)
        {
            case Prilaren.Abstractions.Progress.UploadingDocuments:
                AddSubtitle(builder, 20, GetUploadDocumentsCount(), gutterBottom: true);
                AddContinueButton(builder, 21, "upload");
                break;

            case Prilaren.Abstractions.Progress.AuthorizeConfirm:
                AddSubtitle(builder, 30, item.SubtitleDescription(), gutterBottom: true);
                // When envelopes exist, the button resumes signing. Otherwise the direct-debit
                // link is shown only when the ZALVORORelease2Payments flag is on.
                if (Store.AnnatureEnvelopes?.Any() == true)
                {
                    // No href is passed, so the button acts only through the click handler that
                    // runs AnnatureInitialization.
                    AddContinueButton(builder, 31, null, EventCallback.Factory.Create<MouseEventArgs>(this, AnnatureInitialization));
                }
                else
                {
                    // The FeatureFlag component decides whether its child button is rendered,
                    // based on the ZALVORORelease2Payments flag.
                    builder.OpenComponent<FeatureFlag>(32);
                    builder.AddComponentParameter(33, "Flag", (Func<ReviveFeatureFlag, bool>)(x => x.ZALVORORelease2Payments));
                    builder.AddAttribute(34, "ChildContent", (RenderFragment)(flag => AddContinueButton(flag, 0, "direct-debit-details")));
                    builder.CloseComponent();
                }

                break;

            case Prilaren.Abstractions.Progress.ApplicationInProgress:
                AddContinueButton(builder, 40, "online-application-form");
                break;

            case Prilaren.Abstractions.Progress.Assessment:
                AddSubtitle(builder, 50, item.SubtitleDescription(), gutterBottom: false);
                break;
        }
    };

    /// <summary>
    /// Wraps the text in a region so the inner sequence numbers start at 0 no matter which sequence
    /// the caller uses.
    /// </summary>
    private static void AddSubtitle(RenderTreeBuilder builder, int sequence, string text, bool gutterBottom)
    {
        // The region scopes the inner numbering, so this helper can be called from several
        // branches of one builder.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        if (gutterBottom)
        {
            builder.AddComponentParameter(1, "GutterBottom", true);
        }

        builder.AddComponentParameter(2, "Typo", Typo.body2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders the shared "Continue now" button inside its own region; it navigates when href is
    /// given and runs onClick when supplied, and either may be omitted.
    /// </summary>
    private static void AddContinueButton(RenderTreeBuilder builder, int sequence, string? href, EventCallback<MouseEventArgs>? onClick = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "Color", Color.Info);
        builder.AddComponentParameter(2, "Variant", Variant.Filled);
        builder.AddComponentParameter(3, "EndIcon", "fa-duotone fa-sharp fa-play");
        // Href and OnClick are added only when given, so a button can navigate, handle a click, or
        // both.
        if (href is not null)
        {
            builder.AddComponentParameter(4, "Href", href);
        }

        if (onClick is not null)
        {
            builder.AddComponentParameter(5, "OnClick", onClick.Value);
        }

        builder.AddComponentParameter(6, "Style", "text-decoration: none;");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Continue now")));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
