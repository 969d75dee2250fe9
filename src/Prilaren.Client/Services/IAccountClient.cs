/*
 * Defines a code-first gRPC contract for account work, using ServiceContract with
 * protobuf-net.Grpc's CallContext. It covers feature flags, login with a two-factor path, password
 * reset and change, phone verification and update, contact and dashboard data, creditors,
 * transactions, invoice PDFs, one-time payments and terms acceptance. Several flows come as paired
 * Start and Finish calls, and the token-returning calls give the client a TokenDto to pass on.
 */
using Prilaren.Abstractions;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Web;
using System.ServiceModel;
using ProtoBuf.Grpc;

namespace Prilaren.Client.Services;

/// <summary>
/// protobuf-net.Grpc builds the client proxy and routes from this interface, so renaming a method
/// or changing a parameter type changes the call the server must match.
/// </summary>
[ServiceContract]
public interface IAccountClient
{
	/// <summary>
	/// The CallContext parameters default, so callers may omit them or pass options such as
	/// cancellation.
	/// </summary>
	Task<ReviveFeatureFlag> GetFeatures(CallContext context = default);
	Task<TwoFADto> CanSkipPassword(TokenDto emailReq, CallContext context = default);
	Task<TwoFADto> PartialLogin(LoginDto login, CallContext context = default);
	Task StartTwoFactor(UpdateDetailsRequestDto updateDetails, CallContext context = default);
	Task<TokenDto> Finish2FALogin(UpdateDetailsRequestDto twoFA, CallContext context = default);
	Task<TokenDto> Login(LoginDto login, CallContext context = default);
	Task StartResetPassword(LoginDto reset, CallContext context = default);
	Task FinishResetPassword(ResetPasswordDto request, CallContext context = default);
	Task StartPhoneVerification(TokenDto request, CallContext context = default);
	Task<TokenDto> FinishPhoneNoVerification(ValidateUpdatedDetailsDto confirmDetails, CallContext context = default);
	Task StartUpdatePhone(UpdateDetailsRequestDto updateDetails, CallContext context = default);
	Task FinishUpdatePhone(ValidateUpdatedDetailsDto confirmDetails, CallContext context = default);
	Task ChangePassword(LoginDto update, CallContext context = default);
	Task<ContactDto?> GetContact(CallContext context = default);
	Task<ReviveDataStoreDto?> GetDashboardSummary(CallContext context = default);
	Task<List<CreditorDto>?> GetCreditors(CallContext context = default);
	Task<List<TransactionDto>?> GetTransactions(CallContext context = default);
	Task<ExportDto?> GetPdfInvoice(TransactionPdfRequestDto request, CallContext context = default);
	Task<EziDebitSummaryDto> Setup1TimePayment(SingleScheduledPaymentDto payment, CallContext context = default);
	Task AcceptRAFTerms(CallContext context = default);

	/// <summary>
	/// LoginTest and GetFileAsync return nullable TokenDto, so callers must handle a null result.
	/// </summary>
	Task<TokenDto?> LoginTest(TenantDto tenant, CallContext context = default);
	Task<TokenDto?> GetFileAsync(FileDto file, CallContext context = default);
}
