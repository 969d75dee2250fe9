// Stand-in for the portal's backend server, which is not part of this project: IAppformClient
// (application form, uploads, signing). So far only the invite link that sets up a login and a
// ZALVORO customer's approval of their final payment.

using Grpc.Core;
using Prilaren.Abstractions;
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Services;
using ProtoBuf.Grpc;

namespace Prilaren.Backend;

public sealed class AppformService(BackendState state, TokenService tokens) : IAppformClient
{
    public Task<SolutionCalcConstants> FetchInformalConstants() => throw Rpc.Unimplemented();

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

    public Task<RapidIdStatusDto?> IdVerificationRapidId(AppFormDataModel formData, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<LogDto?> UpdateApplicationFormOFE(UpdateApplicationFormDto dto, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<AppFormDataModel?> GetSolutionCalcs(AppFormDataModel formData, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<CalcAffordPaymentDto> GetLivingCostHEMCalculation(GetCalcAffordPaymentDto calcAffordPayment, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<List<CountryDto>?> GetCountries(CallContext context = default) => throw Rpc.Unimplemented();
    public Task<List<OccupationCodeDto>?> GetOccupationCodes(CallContext context = default) => throw Rpc.Unimplemented();
    public Task<List<ValidCreditorDto>?> GetCreditorPrefill(CallContext context = default) => throw Rpc.Unimplemented();
    public Task<List<ValidCreditorDto>?> GetIACreditorPrefill(CallContext context = default) => throw Rpc.Unimplemented();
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
    public Task<FileCategoryCollectionDto?> GetUploadDocuments(CallContext context = default) => throw Rpc.Unimplemented();
    public Task<FileDto?> UploadFile(UploadFileDto upload, CallContext context = default) => throw Rpc.Unimplemented();
    public Task DeleteFile(FileDto upload, CallContext context = default) => throw Rpc.Unimplemented();
    public Task SubmitDocuments(CallContext context = default) => throw Rpc.Unimplemented();
    public Task<BankruptcyFormModel?> GetBankruptcyForm(CallContext context = default) => throw Rpc.Unimplemented();
    public Task UpdateBankruptcyForm(BankruptcyFormModel bankruptcyForm, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeDto?> CreateAnnatureEnvelope(CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeDto?> SubmitDirectDebitDetails(DirectDebitDetailsDto directDebitDetails, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeDto?> GetAnnatureSigningToken(EnvelopeDto envelope, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeDto?> ClearRecipientDeclinedStatus(EnvelopeDto declinedRecipient, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeCompletionCheck?> AnnatureLongPollingCheck(EnvelopeDto envelope, CallContext context = default) => throw Rpc.Unimplemented();
    public Task<EnvelopeCompletionCheck?> AnnatureCheckCompleteOnDialogClosed(EnvelopeDto envelope, CallContext context = default) => throw Rpc.Unimplemented();
}
