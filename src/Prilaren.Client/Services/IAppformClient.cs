/*
 * Defines the code-first gRPC contract for the application form. It covers calculation constants,
 * account setup from an invite link, identity verification, form updates and solution
 * calculations, living-cost calculations, and lookup lists for countries, occupations and
 * creditors. It also handles final payment approval, document upload, delete and submit, the
 * bankruptcy form, and a signing-envelope flow. In that flow an envelope is created or built from
 * direct debit details, a signing token is fetched, a declined status can be cleared, and
 * completion is checked by polling or when the dialog closes.
 */
using Prilaren.Abstractions.AppFormModels;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Web;
using ProtoBuf.Grpc;
using System.ServiceModel;

namespace Prilaren.Client.Services;

[ServiceContract]
public interface IAppformClient
{
	/// <summary>
	/// The only member with no CallContext parameter, so callers cannot pass cancellation or
	/// headers to it.
	/// </summary>
	Task<SolutionCalcConstants> FetchInformalConstants();
	Task<ValidateUpdatedDetailsDto?> InviteLinkSetupAccount(AppFormInviteDto invite, CallContext context = default);
	/// <summary>
	/// Sends the whole form model and returns a nullable status, so a null result must be handled.
	/// </summary>
	Task<RapidIdStatusDto?> IdVerificationRapidId(AppFormDataModel formData, CallContext context = default);
	Task<LogDto?> UpdateApplicationFormOFE(UpdateApplicationFormDto dto, CallContext context = default);
	Task<AppFormDataModel?> GetSolutionCalcs(AppFormDataModel formData, CallContext context = default);
	Task<CalcAffordPaymentDto> GetLivingCostHEMCalculation(GetCalcAffordPaymentDto calcAffordPayment, CallContext context = default);
	Task<List<CountryDto>?> GetCountries(CallContext context = default);
	Task<List<OccupationCodeDto>?> GetOccupationCodes(CallContext context = default);
	Task<List<ValidCreditorDto>?> GetCreditorPrefill(CallContext context = default);
	Task<List<ValidCreditorDto>?> GetIACreditorPrefill(CallContext context = default);
	Task<PlanDto?> UpdateFinalPaymentApproved(PlanDto planDto, CallContext context = default);
	Task<FileCategoryCollectionDto?> GetUploadDocuments(CallContext context = default);
	/// <summary>
	/// UploadFile returns the stored FileDto, and DeleteFile takes a FileDto rather than the upload
	/// DTO.
	/// </summary>
	Task<FileDto?> UploadFile(UploadFileDto upload, CallContext context = default);
	Task DeleteFile(FileDto upload, CallContext context = default);
	Task SubmitDocuments(CallContext context = default);
	Task<BankruptcyFormModel?> GetBankruptcyForm(CallContext context = default);
	Task UpdateBankruptcyForm(BankruptcyFormModel bankruptcyForm, CallContext context = default);
	Task<EnvelopeDto?> CreateAnnatureEnvelope(CallContext context = default);
	/// <summary>
	/// Returns an envelope like CreateAnnatureEnvelope, so the signing steps can continue from the
	/// direct debit details.
	/// </summary>
	Task<EnvelopeDto?> SubmitDirectDebitDetails(DirectDebitDetailsDto directDebitDetails, CallContext context = default);
	Task<EnvelopeDto?> GetAnnatureSigningToken(EnvelopeDto envelope, CallContext context = default);
	Task<EnvelopeDto?> ClearRecipientDeclinedStatus(EnvelopeDto declinedRecipient, CallContext context = default);
	/// <summary>
	/// Both completion checks take the current envelope and return a nullable
	/// EnvelopeCompletionCheck, one for repeated polling and one for when the dialog closes.
	/// </summary>
	Task<EnvelopeCompletionCheck?> AnnatureLongPollingCheck(EnvelopeDto envelope, CallContext context = default);
	Task<EnvelopeCompletionCheck?> AnnatureCheckCompleteOnDialogClosed(EnvelopeDto envelope, CallContext context = default);
}
