// Stand-in for the portal's backend server, which is not part of this project: IAppformClient
// (application form, uploads, signing): the invite link that sets up a login, a ZALVORO customer's
// approval of their final payment, the online application form (its save, lookups, the
// living-cost (HEM) estimate, the ID check and the solution calculations), the documents upload,
// the additional (bankruptcy) questions, and the e-signing service behind direct debit.

using Grpc.Core;
using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.DebtorFiles.Interfaces.FileIdentifier;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Content.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Services;
using Humanizer;
using ProtoBuf.Grpc;

namespace Prilaren.Backend;

public sealed class AppformService(BackendState state, TokenService tokens) : IAppformClient
{
    /// <summary>The solution thresholds and fees from the seed data.</summary>
    public Task<SolutionCalcConstants> FetchInformalConstants() => Task.FromResult(state.SolutionConstants);

    /// <summary>
    /// A known invite gives a "setup-login" token for its user (Code) and the phone on file; the
    /// setup-login page then verifies that phone.
    /// </summary>
    public Task<ValidateUpdatedDetailsDto?> InviteLinkSetupAccount(AppFormInviteDto invite, CallContext context = default)
    {
        InviteLink? link;
        lock (state.Sync)
        {
            link = state.Invites.FirstOrDefault(i => i.Id == invite?.Id);
        }
        var user = link is null ? null : state.FindById(link.UserId);
        if (user is null)
        {
            throw Rpc.Fail(StatusCode.NotFound, "This invite link is not valid. Please ask us for a new one.");
        }
        return Task.FromResult<ValidateUpdatedDetailsDto?>(new ValidateUpdatedDetailsDto
        {
            Code = tokens.Issue(user, ["setup-login"]),
            NewPhoneNumber = user.Phone
        });
    }

    /// <summary>
    /// Stands in for the ID-check service: the form's name and date of birth must match the
    /// customer's contact on file.
    /// </summary>
    public async Task<RapidIdStatusDto?> IdVerificationRapidId(AppFormDataModel formData, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        var contact = user.Dashboard?.Contact;
        var name = $"{formData?.FirstName} {formData?.LastName}".Trim();
        var matches = contact is not null
                      && string.Equals(name, contact.FullName?.Trim(), StringComparison.OrdinalIgnoreCase)
                      && formData?.BirthDate?.Date == contact.DateOfBirth?.Date;
        var status = matches ? RapidIdStatus.Verified : RapidIdStatus.NotVerified;
        Console.WriteLine($"[idcheck] {user.Email}: {name}, born {formData?.BirthDate:d}: {status}.");
        return new RapidIdStatusDto { Status = status };
    }

    /// <summary>
    /// Stores the customer's form and progress; GetDashboardSummary then returns them. A submitted
    /// form (its solution step done) moves the case on as the form's submit does in the portal
    /// (Solution.UpdateFolderStatuses): a hardship plan's stage goes in before the creditor
    /// proposal, the application is done and the documents upload starts.
    /// </summary>
    public async Task<LogDto?> UpdateApplicationFormOFE(UpdateApplicationFormDto dto, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        if (user.Dashboard is not { } dashboard || dto?.ApplicationFormData is null)
        {
            throw Rpc.Fail(StatusCode.NotFound, "There is no application form to save.");
        }
        lock (state.Sync)
        {
            dashboard.FormData = dto.ApplicationFormData;
            dashboard.AppFormProgress = dto.ProgressTracker ?? [];
            var statuses = dashboard.Contact?.FolderStatuses ?? [];
            if (dashboard.AppFormProgress.Any(p => p.Id == ProgressAppForm.Solutions && p.IsCompleted)
                && statuses.FirstOrDefault(x => x.Progress == Progress.ApplicationInProgress && x.State == State.Current) is { } application)
            {
                if (dashboard.FormData.DefaultSolution == ReviveSuggestion.STHA && statuses.All(x => x.Progress != Progress.TemporaryHardshipPlan)
                    && statuses.FindIndex(x => x.Progress == Progress.CreditorProposalSubmission) is >= 0 and var index)
                {
                    statuses.Insert(index, new StatusDto { Progress = Progress.TemporaryHardshipPlan, State = State.Upcoming });
                }
                Complete(statuses, application);
                Console.WriteLine($"[appform] {user.Email} submitted the application form.");
            }
        }
        Console.WriteLine($"[appform] {user.Email} saved the application form (page {dto.ApplicationFormData.PageNum}, "
                          + $"{dashboard.AppFormProgress.Count(p => p.IsCompleted)} sections done, solution {dto.ApplicationFormData.SelectedSolution?.ToString() ?? "none"}).");
        return new LogDto { Timestamp = DateTime.UtcNow, Loglevel = LogLevel.Information, Request = nameof(UpdateApplicationFormOFE) };
    }

    /// <summary>
    /// Runs the Abstractions' solution checks on the form it gets. The figures the real service
    /// works out first are made here plainly: the weekly payment of a debt management plan repays
    /// the unsecured debts over five years, the affordable payment is that or the weekly surplus if
    /// less, and a bankruptcy's weekly contribution is half the income over the income threshold.
    /// </summary>
    public Task<AppFormDataModel?> GetSolutionCalcs(AppFormDataModel formData, CallContext context = default)
    {
        var constants = state.SolutionConstants;
        formData.AvailableSolutions = [];
        formData.CalculationDescriptions = [];

        var unsecured = formData.UnsecuredDebts.ExcludeReviveCreditor().ExcludeContingent().TotalAmountOwing();
        var weeklyDmpPayment = unsecured / (5 * 52);
        formData.AffordablePayment = Math.Max(0, Math.Min(weeklyDmpPayment, formData.AmountPerFrequencySurplusPersonalDMP(Frequency.W)));

        var weeklyContribution = Math.Max(0, formData.AnnualTotalIncome() - constants.IncomeThreshold) / 2 / 52;
        var equity = Math.Max(0, formData.GetTotalPropertiesValue() - formData.GetTotalMortgages());
        var estimatedPayable = equity + weeklyContribution * 52 * 3;

        SolutionCalcExtensions.CheckDebtAgreementAvailableSolution(formData, weeklyDmpPayment,
            constants.AssetThreshold, constants.DebtThreshold, constants.IncomeThreshold);
        SolutionCalcExtensions.CheckInformalAvailableSolution(formData, weeklyDmpPayment);
        SolutionCalcExtensions.CheckRefinanceAvailableSolution(formData);
        SolutionCalcExtensions.CheckBankruptcyAvailableSolution(formData, weeklyDmpPayment, weeklyContribution, estimatedPayable);
        SolutionCalcExtensions.ZALVOROAvailableSolution(formData);
        return Task.FromResult<AppFormDataModel?>(formData);
    }

    /// <summary>
    /// Stands in for the household expenditure measure (HEM) table: a base for a single person or
    /// a couple, a sum per dependant and a tenth of the household's income, at the frequency asked.
    /// </summary>
    public Task<CalcAffordPaymentDto> GetLivingCostHEMCalculation(GetCalcAffordPaymentDto calcAffordPayment, CallContext context = default)
    {
        var request = calcAffordPayment ?? new GetCalcAffordPaymentDto();
        var weeklyIncome = request.IncomeTotal / (int)Frequency.W;
        var weekly = (request.IsCouple ? 650 : 420) + 140 * Math.Max(0, request.NoOfDependants) + weeklyIncome / 10;
        var frequency = request.Frequency.ToFrequency(Frequency.W);
        return Task.FromResult(new CalcAffordPaymentDto { LivingCostHem = Math.Round(weekly * (int)Frequency.W / (int)frequency, 2) });
    }

    public Task<List<CountryDto>?> GetCountries(CallContext context = default) => Task.FromResult<List<CountryDto>?>(state.Countries);
    public Task<List<OccupationCodeDto>?> GetOccupationCodes(CallContext context = default) => Task.FromResult<List<OccupationCodeDto>?>(state.OccupationCodes);
    /// <summary>The creditors a formal (debt agreement) solution can name.</summary>
    public Task<List<ValidCreditorDto>?> GetCreditorPrefill(CallContext context = default) => Task.FromResult<List<ValidCreditorDto>?>(state.CreditorRegister.ToList());
    /// <summary>The creditors an informal arrangement can name.</summary>
    public Task<List<ValidCreditorDto>?> GetIACreditorPrefill(CallContext context = default) => Task.FromResult<List<ValidCreditorDto>?>(state.IACreditorRegister.ToList());
    /// <summary>
    /// The customer (or an admin acting as them) approves the (reduced) final payment of their own
    /// ZALVORO plan.
    /// </summary>
    public async Task<PlanDto?> UpdateFinalPaymentApproved(PlanDto planDto, CallContext context = default)
    {
        var user = await tokens.RequireSubject(context);
        lock (state.Sync)
        {
            if (user.Dashboard?.Plan is not { } plan || plan.PlanId != planDto?.PlanId)
            {
                throw Rpc.Fail(StatusCode.NotFound, "Your ZALVORO could not be found.");
            }
            plan.FinalPaymentApproved = DateTime.UtcNow;
            plan.Status = StatusLstId.ZALVOROCustomerApproved6331;
            return plan;
        }
    }
    /// <summary>
    /// The sections the customer's form asks documents for (the Abstractions' file identifier
    /// providers: the application form's, and the bankruptcy form's for a bankruptcy), each with the
    /// files uploaded into it so far.
    /// </summary>
    public async Task<FileCategoryCollectionDto?> GetUploadDocuments(CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        if (user.Dashboard is not { } d)
        {
            return new FileCategoryCollectionDto();
        }
        lock (state.Sync)
        {
            return FillSections(d);
        }
    }

    /// <summary>
    /// The sections the form asks for now, with the stored ones that hold files (the dashboard
    /// carries them too): an empty section the form no longer asks for, such as the photo ID's
    /// before the ID check passed, goes.
    /// </summary>
    public static FileCategoryCollectionDto FillSections(ReviveDataStoreDto d)
    {
        var manager = new CustomerFileIdentifierManager();
        var wanted = d.FormData.DefaultSolution == ReviveSuggestion.Bankruptcy && d.BankruptcyForm is not null
            ? manager.GetCustomerBankruptcyFormFileIdentifiers(d.FormData, d.BankruptcyForm)
            : manager.GetCustomerAppFormFileIdentifiers(d.FormData);
        d.Files.FileSections.RemoveAll(s => s.Files.Count == 0 && !(wanted.TryGetValue(s.Category, out var ids) && ids.Contains(s.CategoryIdentifier!)));
        foreach (var (category, identifiers) in wanted)
        {
            foreach (var identifier in identifiers)
            {
                Section(d.Files, category, identifier);
            }
        }
        return d.Files;
    }

    /// <summary>Keeps the file in memory in its section; its link downloads it again.</summary>
    public async Task<FileDto?> UploadFile(UploadFileDto upload, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        var id = Guid.NewGuid();
        var file = new FileDto
        {
            SharePointId = id.ToString("N"),
            FileName = upload.DisplayFileName,
            DisplayFileName = upload.DisplayFileName,
            Link = $"{ServerUrl(context)}/files/{id:N}",
            IsActive = true
        };
        lock (state.Sync)
        {
            var files = (user.Dashboard ?? throw Rpc.Fail(StatusCode.NotFound, "There is no case to upload to.")).Files;
            Section(files, upload.Category, upload.CategoryIdentifier).Files.Add(file);
            state.UploadedFiles[id] = new ExportDto { FileName = upload.DisplayFileName, Data = upload.Data };
        }
        Console.WriteLine($"[upload] {user.Email} uploaded {upload.DisplayFileName} ({upload.Data.Length} bytes) to {upload.Category}.");
        return file;
    }

    public async Task DeleteFile(FileDto upload, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        lock (state.Sync)
        {
            user.Dashboard?.Files.FileSections.ForEach(s => s.Files.RemoveAll(f => f.SharePointId == upload.SharePointId));
            state.UploadedFiles.Remove(Guid.ParseExact(upload.SharePointId, "N"));
        }
    }

    /// <summary>The documents are in: the upload stage is done and the next one starts.</summary>
    public async Task SubmitDocuments(CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        lock (state.Sync)
        {
            var statuses = user.Dashboard?.Contact?.FolderStatuses ?? [];
            var upload = statuses.FirstOrDefault(x => x.Progress == Progress.UploadingDocuments);
            if (upload is null)
            {
                return;
            }
            Complete(statuses, upload);
        }
        Console.WriteLine($"[upload] {user.Email} submitted their documents.");
    }

    /// <summary>The stage is done and the next upcoming stage after it starts. Call under the state's lock.</summary>
    private static void Complete(List<StatusDto> statuses, StatusDto stage)
    {
        stage.State = State.Past;
        stage.When = DateTime.Now;
        if (statuses.Skip(statuses.IndexOf(stage)).FirstOrDefault(x => x.State == State.Upcoming) is { } next)
        {
            next.State = State.Current;
            next.When = DateTime.Now;
        }
    }

    /// <summary>The customer's bankruptcy form as stored (the form asks for it once bankruptcy is chosen).</summary>
    public async Task<BankruptcyFormModel?> GetBankruptcyForm(CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        return user.Dashboard?.BankruptcyForm ?? new BankruptcyFormModel();
    }

    public async Task UpdateBankruptcyForm(BankruptcyFormModel bankruptcyForm, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        lock (state.Sync)
        {
            (user.Dashboard ?? throw Rpc.Fail(StatusCode.NotFound, "There is no case to save to.")).BankruptcyForm = bankruptcyForm;
        }
        Console.WriteLine($"[appform] {user.Email} saved the additional questions (submitted: {bankruptcyForm.IsSubmit}).");
    }

    /// <summary>
    /// Stands in for the e-signing service: an envelope for the customer's solution, signed at the
    /// stand-in's own page (/sign/{envelopeId}, the signing token the portal opens).
    /// </summary>
    public async Task<EnvelopeDto?> CreateAnnatureEnvelope(CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        var envelope = new EnvelopeDto
        {
            EnvelopeId = Guid.NewGuid(),
            RecipientId = user.Id,
            Solution = user.Dashboard?.FormData.SelectedSolution ?? ReviveSuggestion.NoSolutionSelected
        };
        envelope.SigningToken = $"{ServerUrl(context)}/sign/{envelope.EnvelopeId:N}";
        envelope.SigningTokenExpiration = DateTime.UtcNow.AddDays(1);
        lock (state.Sync)
        {
            var envelopes = (user.Dashboard ?? throw Rpc.Fail(StatusCode.NotFound, "There is no case to sign for.")).AnnatureEnvelopes ??= [];
            envelopes.RemoveAll(x => x.RecipientId == envelope.RecipientId);
            envelopes.Add(envelope);
        }
        Console.WriteLine($"[sign] Envelope for {user.Email}: {envelope.SigningToken}");
        return envelope;
    }

    /// <summary>Stands in for the direct debit service: the details are kept and the envelope made.</summary>
    public async Task<EnvelopeDto?> SubmitDirectDebitDetails(DirectDebitDetailsDto directDebitDetails, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        Console.WriteLine($"[directdebit] {user.Email}: {directDebitDetails.BankName}, BSB {directDebitDetails.BSB}, account {directDebitDetails.AccountNumber}.");
        return await CreateAnnatureEnvelope(context);
    }

    public async Task<EnvelopeDto?> GetAnnatureSigningToken(EnvelopeDto envelope, CallContext context = default)
    {
        await tokens.RequireUser(context);
        return Envelope(envelope);
    }

    /// <summary>A declined envelope is offered again: the decline is cleared.</summary>
    public async Task<EnvelopeDto?> ClearRecipientDeclinedStatus(EnvelopeDto declinedRecipient, CallContext context = default)
    {
        await tokens.RequireUser(context);
        var stored = Envelope(declinedRecipient);
        lock (state.Sync)
        {
            stored.Declined = null;
            stored.DeclinedReason = null;
        }
        return stored;
    }

    /// <summary>Holds the call up to 20 seconds until the envelope is signed or declined.</summary>
    public async Task<EnvelopeCompletionCheck?> AnnatureLongPollingCheck(EnvelopeDto envelope, CallContext context = default)
    {
        await tokens.RequireUser(context);
        var stored = Envelope(envelope);
        for (var i = 0; i < 80 && stored.Completed is null && stored.Declined is null && !context.CancellationToken.IsCancellationRequested; i++)
        {
            await Task.Delay(250);
        }
        return Check(stored);
    }

    public async Task<EnvelopeCompletionCheck?> AnnatureCheckCompleteOnDialogClosed(EnvelopeDto envelope, CallContext context = default)
    {
        await tokens.RequireUser(context);
        return Check(Envelope(envelope));
    }

    /// <summary>
    /// The stand-in's signing page: the recipient signs, the envelope completes and the signing
    /// stage of the case is done.
    /// </summary>
    public static bool Sign(BackendState state, Guid envelopeId)
    {
        lock (state.Sync)
        {
            var user = state.Users.FirstOrDefault(u => u.Dashboard?.AnnatureEnvelopes?.Any(e => e.EnvelopeId == envelopeId) == true);
            var envelope = user?.Dashboard!.AnnatureEnvelopes.First(e => e.EnvelopeId == envelopeId);
            if (envelope is null)
            {
                return false;
            }
            envelope.Completed ??= DateTime.UtcNow;
            var statuses = user!.Dashboard!.Contact?.FolderStatuses ?? [];
            if (statuses.FirstOrDefault(x => x.Progress == Progress.AuthorizeConfirm && x.State == State.Current) is { } signing)
            {
                Complete(statuses, signing);
            }
            Console.WriteLine($"[sign] {user.Email} signed envelope {envelopeId:N}.");
            return true;
        }
    }

    private EnvelopeDto Envelope(EnvelopeDto envelope)
    {
        lock (state.Sync)
        {
            return state.Users.SelectMany(u => u.Dashboard?.AnnatureEnvelopes ?? []).FirstOrDefault(e => e.EnvelopeId == envelope?.EnvelopeId)
                   ?? throw Rpc.Fail(StatusCode.NotFound, "This envelope could not be found.");
        }
    }

    private static EnvelopeCompletionCheck Check(EnvelopeDto envelope)
        => new() { IsUpdated = envelope.Completed is not null || envelope.Declined is not null, IsCompleted = envelope.Completed is not null };

    /// <summary>The files the backend makes for the customer to download; the others are theirs to upload.</summary>
    private static readonly FileTypeCategory[] Downloads =
    [
        FileTypeCategory.AppFormPdf, FileTypeCategory.RapidIdReport, FileTypeCategory.BankruptcyFormPdf, FileTypeCategory.Proposal,
        FileTypeCategory.CreditorProposal, FileTypeCategory.ZALVOROAdditionalDocuments, FileTypeCategory.Loa
    ];

    private static FileSectionDto Section(FileCategoryCollectionDto files, FileTypeCategory category, string? identifier)
    {
        if (files.FileSections.FirstOrDefault(s => s.Category == category && s.CategoryIdentifier == identifier) is not { } section)
        {
            section = new FileSectionDto { Title = category.ToString().Humanize(LetterCasing.Title), Category = category, CategoryIdentifier = identifier, IsRequired = !Downloads.Contains(category) };
            files.FileSections.Add(section);
        }
        return section;
    }

    private static string ServerUrl(CallContext context)
    {
        var request = context.ServerCallContext!.GetHttpContext().Request;
        return $"{request.Scheme}://{request.Host}";
    }
}
