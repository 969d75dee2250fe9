/*
 * Defines the code-first gRPC contract for administrative operations. It covers an admin dashboard
 * token, active-contact listing and export, searches, SMS responses, new-account lists, user
 * summaries and notes, application and bankruptcy form links and PDFs, file merging, and taking on
 * a user's claims. A second group handles plan proposals, paged plan tables, plan payments, plan
 * creation from pre-plan details, and plan file upload and delete. Most lookups return nullable
 * results, so callers must handle null.
 */
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using ProtoBuf.Grpc;
using System.ServiceModel;
using Prilaren.Abstractions.Web;

namespace Prilaren.Client.Services;

/// <summary>
/// Routes and message shapes come from this interface and its DTOs, so member or type changes must
/// be matched by the server.
/// </summary>
[ServiceContract]
public interface IAdminClient
{
	Task<TokenDto?> GetHangfireDashboard(CallContext context = default);
	Task<List<ReviveDebtorDto>?> GetActiveContacts(TenantDto tenant, CallContext context = default);
	Task<TokenDto?> ExportActiveContacts(TenantDto tenant, CallContext context = default);
	Task<List<SearchResultDto>?> SearchPrilaren(SearchRequestDto search, CallContext context = default);
	Task<List<SearchResultDto>?> SearchIdentity(SearchRequestDto search, CallContext context = default);
	Task<List<ReviveDebtorDto>?> LoadSMSResponses(CallContext context = default);
	Task<EngagementLists?> GetNewAccounts(CallContext context = default);
	Task<ClientFolderSummaryDto?> LoadUserSummary(ReviveContactDto debtor, CallContext context = default);
	Task RelinkAccountClientFolder(ReviveDebtorDto debtor, CallContext context = default);
	Task AddPrilarenNote(AddNoteDto addNote, CallContext context = default);
	Task<TokenDto?> CreateAppFormLink(ReviveDebtorDto debtor, CallContext context = default);
	Task ReviewIOLink(ReviveDebtorDto request, CallContext context = default);
	Task<ExportDto?> GetAppFormPdf(ReviveDebtorDto debtor, CallContext context = default);
	Task<ExportDto?> GetBankruptcyFormPdf(ReviveDebtorDto debtor, CallContext context = default);
	Task<FileDto?> MergeFiles(FileSectionDto fileSection, CallContext context = default);
	/// <summary>
	/// Returns a TokenDto for the given contact, which the caller can use in place of its own.
	/// </summary>
	Task<TokenDto?> AdminAssumeUserClaims(ReviveContactDto request, CallContext context = default);

	Task<List<ProposalDto>?> GetPlanProposals(PlanDto planDto, CallContext context = default);
	/// <summary>
	/// Takes a table state and returns matching table data, so paging and sorting travel in the
	/// request DTO.
	/// </summary>
	Task<ProposalPackageTableData?> GetPlans(ProposalPackageTableState table, CallContext context = default);
	Task<List<TransactionDto>?> GetPlanPayments(PlanDto plan, CallContext context = default);
	/// <summary>
	/// Non-nullable, unlike the other lookups, so the caller receives a CreatePlanRequest to fill
	/// in and send to CreatePlanProposals.
	/// </summary>
	Task<CreatePlanRequest> GetPrePlanDetails(ReviveDebtorDto user, CallContext context = default);
	Task CreatePlanProposals(CreatePlanRequest request, CallContext context = default);
	Task<List<DisplayFileDto>?> GetPlanFiles(PlanDto proposalPackage, CallContext context = default);
	/// <summary>
	/// Upload returns the stored FileDto, and delete takes the same upload DTO type to name the
	/// file.
	/// </summary>
	Task<FileDto?> UploadPlanAdditionalFile(ProposalPackageUploadFileDto upload, CallContext context = default);
	Task DeletePlanAdditionalFile(ProposalPackageUploadFileDto upload, CallContext context = default);
}
