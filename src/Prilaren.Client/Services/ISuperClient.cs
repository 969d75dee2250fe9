using Prilaren.Abstractions.Dtos;
using ProtoBuf.Grpc;
using System.ServiceModel;

namespace Prilaren.Client.Services;

/// <summary>
/// Code-first gRPC contract for the superuser pages (/admin/super and /admin/log).
/// </summary>
[ServiceContract]
public interface ISuperClient
{
	Task<List<LogDto>?> GetDatabaseLogs(CallContext context = default);
	Task<SuperInfoDto> GetSystemInfo(CallContext context = default);
	Task AddNewAdminUser(LoginDto admin, CallContext context = default);
	/// <summary>
	/// LoginDto.AdminRole set to true removes the role instead of adding it.
	/// </summary>
	Task AddRoleToUser(LoginDto role, CallContext context = default);
	Task<MigrationsDto> MigrateIdentity(TokenDto request, CallContext context = default);
	/// <summary>
	/// Returns the new contact; its AbsoluteUri is the link the caller copies.
	/// </summary>
	Task<AddContactResponseDto> SeedTestContacts(ContactDto contact, CallContext context = default);
	/// <summary>
	/// Uploads the public holiday file and returns a TokenDto holding the redirect address.
	/// </summary>
	Task<TokenDto> PublicHolidayComms(UploadDto upload, CallContext context = default);
}
