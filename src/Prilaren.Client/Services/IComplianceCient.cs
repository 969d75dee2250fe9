using Prilaren.Abstractions.Dtos;
using ProtoBuf.Grpc;
using System.ServiceModel;

namespace Prilaren.Client.Services;

/// <summary>
/// Code-first gRPC contract for the compliance review of an application form: verification
/// ticks, their notes, reference-box notes and the final approval. The name is spelled as its
/// callers spell it.
/// </summary>
[ServiceContract]
public interface IComplianceCient
{
	Task<List<ComplianceReferenceBoxModel>> GetComplianceFormData(CallContext context = default);
	Task AddComplianceNote(AddComplianceNoteDto note, CallContext context = default);
	/// <summary>
	/// The caller discards this result.
	/// </summary>
	Task<ComplianceBatchResponseDto?> SetVerificationStatus(ComplianceVerificationDto request, CallContext context = default);
	/// <summary>
	/// Sets a whole group of ticks; Items names the ticks that were set, and may be empty.
	/// </summary>
	Task<ComplianceBatchResponseDto?> SetVerificationStatuses(ComplianceVerificationDto request, CallContext context = default);
	/// <summary>
	/// Items names the ticks that were given a note, and may be empty.
	/// </summary>
	Task<ComplianceBatchResponseDto?> AddVerificationComplianceNotesAsync(ComplianceVerificationDto request, CallContext context = default);
	Task<ComplianceBatchResponseDto?> AddVerificationGroupComplianceNotesAsync(ComplianceVerificationDto request, CallContext context = default);
	/// <summary>
	/// Only Status is read from the request; the result carries the approval time in UTC.
	/// </summary>
	Task<ApproveComplianceCheckResponseDto> ApproveComplianceCheckList(ComplianceReferenceBoxModel request, CallContext context = default);
	/// <summary>
	/// Removes every check linked to the request's LinkedEntityId.
	/// </summary>
	Task RemoveEntitiesComplianceChecks(ComplianceVerificationDto request, CallContext context = default);
	Task RemoveEntitiesRangeComplianceChecks(IEnumerable<ComplianceVerificationDto> requests, CallContext context = default);
}
