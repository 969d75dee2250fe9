using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using ProtoBuf.Grpc;
using System.ServiceModel;

namespace Prilaren.Client.Services;

/// <summary>
/// Code-first gRPC contract for creditor partners: partner entities, departments and logins, the
/// debtor accounts table, column presets and temporary hardship plan proposals.
/// </summary>
[ServiceContract]
public interface ICreditorClient
{
	Task AcceptDisclaimerTerms(CallContext context = default);
	Task<CreditorLoginDataDto> GetCreditorLoginData(CallContext context = default);

	Task<CreditorTableData> GetDAContacts(CreditorTableState table, CallContext context = default);
	Task<List<GroupByCountDto>> GetCreditorGroupings(CreditorTableState table, CallContext context = default);
	Task<DebtorSummaryDto> LoadDebtorSummary(LoadDebtorDto loadDebtor, CallContext context = default);
	/// <summary>
	/// Returns a TokenDto holding the address of the export, which the caller opens in a new tab.
	/// </summary>
	Task<TokenDto> ExportAll(CreditorTableState table, CallContext context = default);
	Task SaveColumnPreset(ColumnPresetDto preset, CallContext context = default);

	Task<ProposalTableData> GetProposals(ProposalTableState table, CallContext context = default);
	Task UpdateProposalStatus(ProposalExpandedDto proposal, CallContext context = default);

	Task<List<ReviveCreditorEntityDto>> GetCreditorEntities(CallContext context = default);
	/// <summary>
	/// Creates a partner entity from the name in the TokenDto and returns it.
	/// </summary>
	Task<ReviveCreditorEntityDto> AddReviveCreditorEntity(TokenDto creditorName, CallContext context = default);
	/// <summary>
	/// The returned IdDto carries the new department's id in IdentityId.
	/// </summary>
	Task<IdDto> AddCreditorDepartment(AddToCreditorDto request, CallContext context = default);
	Task RemoveDepartmentFromCreditor(AddToCreditorDto request, CallContext context = default);
	/// <summary>
	/// Returns the master login that was added.
	/// </summary>
	Task<IdDto> AddMasterLoginToCreditor(AddToCreditorDto request, CallContext context = default);
	Task RemoveMasterLoginFromCreditor(IdDto master, CallContext context = default);
	Task AddLoginToCreditorDepartment(AddToCreditorDto request, CallContext context = default);
	Task RemoveLoginFromDepartment(IdDto login, CallContext context = default);
	Task AddDWContactToCreditorDepartment(AddToCreditorDto request, CallContext context = default);
	Task RemoveDWContactFromDepartment(AddToCreditorDto request, CallContext context = default);
	Task AddDWCreditorToPrilaren(AddCreditorDto creditor, CallContext context = default);
	/// <summary>
	/// IEnumerable rather than List, because the caller hands this Task straight to an
	/// autocomplete search function typed Task&lt;IEnumerable&lt;CreditorContactDto&gt;&gt;.
	/// </summary>
	Task<IEnumerable<CreditorContactDto>> GetPrilarenCreditorContacts(IdDto search, CallContext context = default);
	Task<List<CreditorsDebtorDto>> GetReassignAccounts(CreditorContactDto creditor, CallContext context = default);
	/// <summary>
	/// Returns how many accounts were moved.
	/// </summary>
	Task<CountDto> ReassignAccounts(ReassignCreditorDto request, CallContext context = default);
}
