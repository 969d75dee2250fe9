// Stand-in for the portal's backend server, which is not part of this project: IAppformClient
// (application form, uploads, signing): the invite link that sets up a login, a ZALVORO customer's
// approval of their final payment, and the online application form (its save, lookups, the
// living-cost (HEM) estimate, the ID check and the solution calculations).

using Grpc.Core;
using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Constants.ApplicationForm;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ApplicationForm;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Services;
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
        return new RapidIdStatusDto { Status = matches ? RapidIdStatus.Verified : RapidIdStatus.NotVerified };
    }

    /// <summary>Stores the customer's form and progress; GetDashboardSummary then returns them.</summary>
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
        SolutionCalcExtensions.CheckRefinaceAvailableSolution(formData);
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
    /// <summary>The customer approves the (reduced) final payment of their own ZALVORO plan.</summary>
    public async Task<PlanDto?> UpdateFinalPaymentApproved(PlanDto planDto, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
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
    /// <summary>The customer's documents as stored (the form asks for them once a solution is chosen).</summary>
    public async Task<FileCategoryCollectionDto?> GetUploadDocuments(CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        return user.Dashboard?.Files ?? new FileCategoryCollectionDto();
    }
    public Task<FileDto?> UploadFile(UploadFileDto upload, CallContext context = default) => throw Rpc.Unimplemented();
    public Task DeleteFile(FileDto upload, CallContext context = default) => throw Rpc.Unimplemented();
    public Task SubmitDocuments(CallContext context = default) => throw Rpc.Unimplemented();
    /// <summary>The customer's bankruptcy form as stored (the form asks for it once bankruptcy is chosen).</summary>
    public async Task<BankruptcyFormModel?> GetBankruptcyForm(CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        return user.Dashboard?.BankruptcyForm ?? new BankruptcyFormModel();
    }
    public Task UpdateBankruptcyForm(BankruptcyFormModel bankruptcyForm, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeDto?> CreateAnnatureEnvelope(CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeDto?> SubmitDirectDebitDetails(DirectDebitDetailsDto directDebitDetails, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeDto?> GetAnnatureSigningToken(EnvelopeDto envelope, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeDto?> ClearRecipientDeclinedStatus(EnvelopeDto declinedRecipient, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeCompletionCheck?> AnnatureLongPollingCheck(EnvelopeDto envelope, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeCompletionCheck?> AnnatureCheckCompleteOnDialogClosed(EnvelopeDto envelope, CallContext context = default) => throw Rpc.Unimplemented();
}
