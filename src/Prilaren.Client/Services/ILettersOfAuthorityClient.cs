using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using ProtoBuf.Grpc;
using System.ServiceModel;

namespace Prilaren.Client.Services;

/// <summary>
/// Code-first gRPC contract for letters of authority, as seen by admins, creditor partners and
/// customers.
/// </summary>
[ServiceContract]
public interface ILettersOfAuthorityClient
{
	Task<LoaTableData?> GetAdminLettersOfAuthority(GetLoasRequest request, CallContext context = default);
	Task<LoaTableData> GetPartnerLettersOfAuthority(GetLoasRequest request, CallContext context = default);
	Task<List<LoaDto>> GetClientLettersOfAuthority(GetClientLoaDto request, CallContext context = default);
	Task SendLoa(SendLoaRequest request, CallContext context = default);
	Task SendAllLoa(SendAllLoaRequests requests, CallContext context = default);
	/// <summary>
	/// Sends the LOA with its new Status (confirmed, rejected or revoked).
	/// </summary>
	Task SubmitLOAResponse(LoaDto loa, CallContext context = default);
}
