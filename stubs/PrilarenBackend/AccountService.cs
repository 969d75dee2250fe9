// Stand-in for the portal's backend server, which is not part of this project: IAccountClient
// (sign-in, 2FA, password reset, phone verification, the customer's dashboard, creditors,
// transactions and PDF statement, one-time payments, password and phone changes), answered from
// the request and the in-memory state. Codes the real server would send by SMS or email are
// written to the console instead.

using System.Text.Json;
using Grpc.Core;
using Microsoft.IdentityModel.Tokens;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Services;
using ProtoBuf.Grpc;
using CallContext = ProtoBuf.Grpc.CallContext;

namespace Prilaren.Backend;

public sealed class AccountService(BackendState state, PartnerState partners, TokenService tokens, IConfiguration config) : IAccountClient
{
    private const string BadLogin = "Incorrect email or password.";
    private const string BadCode = "The code is incorrect or has expired. Please try again or send another code.";

    public Task<ReviveFeatureFlag> GetFeatures(CallContext context = default) => Task.FromResult(state.Features);

    /// <summary>
    /// Unknown email: Roles holds the create-account link. A customer with a confirmed phone and
    /// no password signs in with a code alone (PhoneNumberConfirmed true); anyone else is asked
    /// for the password.
    /// </summary>
    public Task<TwoFADto> CanSkipPassword(TokenDto emailReq, CallContext context = default)
    {
        var user = state.FindByEmail(emailReq?.Token);
        return Task.FromResult(user is null
            ? new TwoFADto { Roles = [config["CreateAccountLink"] ?? "https://solutions.harbourline.example/online-assessment-form"] }
            : new TwoFADto { PhoneNumberConfirmed = CanSkip(user) });
    }

    public Task<TwoFADto> PartialLogin(LoginDto login, CallContext context = default)
    {
        var user = CheckPassword(login?.Email, login?.Password);
        return Task.FromResult(new TwoFADto { PhoneNumberConfirmed = user.PhoneNumberConfirmed, Roles = user.Roles.ToList() });
    }

    /// <summary>
    /// Sends a sign-in code to the user named by Email (after a right password, or none where
    /// CanSkipPassword allows it, or a token of that same user), or to the token's user when Email
    /// is blank.
    /// </summary>
    public async Task StartTwoFactor(UpdateDetailsRequestDto updateDetails, CallContext context = default)
    {
        BackendUser user;
        if (string.IsNullOrWhiteSpace(updateDetails?.Email))
        {
            user = (await tokens.RequireUser(context)).User;
        }
        else if (!string.IsNullOrEmpty(updateDetails.Password))
        {
            user = CheckPassword(updateDetails.Email, updateDetails.Password);
        }
        else
        {
            var byEmail = state.FindByEmail(updateDetails.Email);
            if (byEmail is null || !(CanSkip(byEmail) || (await tokens.TryGetUser(context))?.Id == byEmail.Id))
            {
                throw Rpc.Fail(StatusCode.Unauthenticated, BadLogin);
            }
            user = byEmail;
        }

        var code = state.IssueCode(CodeKind.Login, user.Id);
        Console.WriteLine($"2FA code for {user.Email}: {code}");
    }

    public async Task<TokenDto> Finish2FALogin(UpdateDetailsRequestDto twoFA, CallContext context = default)
    {
        var user = string.IsNullOrWhiteSpace(twoFA?.Email)
            ? (await tokens.RequireUser(context)).User
            : state.FindByEmail(twoFA.Email);
        if (user is null || !state.TryUseCode(CodeKind.Login, user.Id, twoFA?.Number))
        {
            throw Rpc.Fail(StatusCode.Unauthenticated, BadCode);
        }
        return new TokenDto(tokens.Issue(user));
    }

    /// <summary>Signs in with the password alone, for those whom 2FA does not apply to.</summary>
    public Task<TokenDto> Login(LoginDto login, CallContext context = default)
    {
        var user = CheckPassword(login?.Email, login?.Password);
        var isTester = user.Roles.Contains("tester");
        if (!isTester && (user.PhoneNumberConfirmed || user.Roles.Contains("admin") || user.Roles.Contains("creditor")))
        {
            throw Rpc.Fail(StatusCode.FailedPrecondition, "This account signs in with a 2-step verification code.");
        }
        return Task.FromResult(new TokenDto(tokens.Issue(user)));
    }

    /// <summary>Writes a reset link (/reset/{Base64Url JSON of Email and Token}) to the console.</summary>
    public Task StartResetPassword(LoginDto reset, CallContext context = default)
    {
        var user = state.FindByEmail(reset?.Email);
        if (user is null)
        {
            Console.WriteLine($"Password reset asked for unknown email {reset?.Email}: no link sent");
            return Task.CompletedTask;
        }

        var code = state.IssueCode(CodeKind.Reset, user.Id);
        var payload = JsonSerializer.Serialize(new ResetPasswordDto { Email = user.Email, Token = code });
        var frontend = (config["FrontendUrl"] ?? "http://127.0.0.1:5000").TrimEnd('/');
        Console.WriteLine($"Password reset link for {user.Email}: {frontend}/reset/{Base64UrlEncoder.Encode(payload)}");
        return Task.CompletedTask;
    }

    public Task FinishResetPassword(ResetPasswordDto request, CallContext context = default)
    {
        if (string.IsNullOrEmpty(request?.NewPassword) || request.NewPassword.Length < 8)
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "The new password must be at least 8 characters long.");
        }
        var user = state.FindByEmail(request.Email);
        if (user is null || !state.TryUseCode(CodeKind.Reset, user.Id, request.Token))
        {
            throw Rpc.Fail(StatusCode.PermissionDenied, "This reset link is not valid or has expired. Please ask for a new one.");
        }
        lock (state.Sync)
        {
            user.Password = request.NewPassword;
        }
        return Task.CompletedTask;
    }

    /// <summary>Sends a code to the given phone number for the signed-in (or invited) user.</summary>
    public async Task StartPhoneVerification(TokenDto request, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        if (string.IsNullOrWhiteSpace(request?.Token))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "Phone number is blank.");
        }
        var code = state.IssueCode(CodeKind.Login, user.Id);
        Console.WriteLine($"Phone verification code for {request.Token} ({user.Email}): {code}");
    }

    /// <summary>
    /// Checks the code, records the phone as confirmed (and the ID consent), and returns a full
    /// sign-in token for the user.
    /// </summary>
    public async Task<TokenDto> FinishPhoneNoVerification(ValidateUpdatedDetailsDto confirmDetails, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        if (!state.TryUseCode(CodeKind.Login, user.Id, confirmDetails?.Code))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, BadCode);
        }
        lock (state.Sync)
        {
            if (!string.IsNullOrWhiteSpace(confirmDetails.NewPhoneNumber))
            {
                user.Phone = confirmDetails.NewPhoneNumber;
                if (user.Dashboard?.Contact is { } contact)
                {
                    contact.Phone = confirmDetails.NewPhoneNumber;
                }
            }
            user.PhoneNumberConfirmed = true;
            if (user.Dashboard is { } dashboard)
            {
                dashboard.IsPhoneNumberConfirmed = true;
                dashboard.IdConsentGranted |= confirmDetails.IdConsentGranted;
            }
        }
        return new TokenDto(tokens.Issue(user));
    }

    /// <summary>Sends a code for changing the signed-in user's phone to Number.</summary>
    public async Task StartUpdatePhone(UpdateDetailsRequestDto updateDetails, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        var phone = CleanPhone(updateDetails?.Number);
        lock (state.Sync)
        {
            user.PendingPhone = phone;
        }
        var code = state.IssueCode(CodeKind.Phone, user.Id);
        Console.WriteLine($"Phone change code for {phone} ({user.Email}): {code}");
    }

    /// <summary>
    /// Checks the code sent to the new number (NewPhoneNumber, when given, must be that number) and
    /// makes it the user's and their contact's phone.
    /// </summary>
    public async Task FinishUpdatePhone(ValidateUpdatedDetailsDto confirmDetails, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        string? pending;
        lock (state.Sync)
        {
            pending = user.PendingPhone;
        }
        if (pending is null)
        {
            throw Rpc.Fail(StatusCode.FailedPrecondition, "Please send a code to the new number first.");
        }
        if (!string.IsNullOrWhiteSpace(confirmDetails?.NewPhoneNumber) && CleanPhone(confirmDetails.NewPhoneNumber) != pending)
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "The code was sent to a different number. Please send a code to the new number.");
        }
        if (!state.TryUseCode(CodeKind.Phone, user.Id, confirmDetails?.Code))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, BadCode);
        }
        lock (state.Sync)
        {
            user.Phone = pending;
            user.PendingPhone = null;
            user.PhoneNumberConfirmed = true;
            if (user.Dashboard is { } dashboard)
            {
                dashboard.Contact.Phone = pending;
                dashboard.IsPhoneNumberConfirmed = true;
            }
        }
    }

    /// <summary>The portal sends the old password in Email and the new one in Password.</summary>
    public async Task ChangePassword(LoginDto update, CallContext context = default)
    {
        var (user, _) = await tokens.RequireUser(context);
        if (!user.HasPassword || user.Password != update?.Email)
        {
            throw Rpc.Fail(StatusCode.PermissionDenied, "The old password is incorrect.");
        }
        if (string.IsNullOrEmpty(update.Password) || update.Password.Length < 8)
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "The new password must be at least 8 characters long.");
        }
        lock (state.Sync)
        {
            user.Password = update.Password;
        }
    }

    public async Task<ContactDto?> GetContact(CallContext context = default)
    {
        var user = await tokens.RequireSubject(context);
        return user.Dashboard?.Contact ?? new ContactDto { FullName = user.DisplayName, Email = user.Email, Phone = user.Phone };
    }

    /// <summary>
    /// A customer's own dashboard; for staff and partners an empty one that still has the parts
    /// the portal's DoAllCalculations needs, and for a partner login its creditor data (CP) and
    /// whether it has accepted the disclaimer.
    /// </summary>
    public async Task<ReviveDataStoreDto?> GetDashboardSummary(CallContext context = default)
    {
        var user = await tokens.RequireSubject(context);
        if (user.Dashboard is { } dashboard)
        {
            lock (state.Sync)
            {
                AppformService.FillSections(dashboard);
                // A copy: the answer is written after the lock is left, while a save may change the form.
                return ProtoBuf.Serializer.DeepClone(dashboard);
            }
        }
        return user.Dashboard ?? new ReviveDataStoreDto
        {
            Contact = new ContactDto { FullName = user.DisplayName, Email = user.Email, Phone = user.Phone },
            Summary = new SummaryDto(),
            CreditorSummary = new CreditorSummaryDto(),
            FormData = new(),
            IsPhoneNumberConfirmed = user.PhoneNumberConfirmed,
            CP = PartnerData(user)!,
            AcceptedDisclaimer = PartnerData(user)?.AcceptedDisclaimer ?? false
        };
    }

    public async Task<List<CreditorDto>?> GetCreditors(CallContext context = default)
    {
        var user = await tokens.RequireSubject(context);
        lock (state.Sync)
        {
            return user.Creditors.ToList();
        }
    }

    public async Task<List<TransactionDto>?> GetTransactions(CallContext context = default)
    {
        var user = await tokens.RequireSubject(context);
        lock (state.Sync)
        {
            return (user.Dashboard?.Transactions ?? []).OrderBy(t => t.AccountingDate).ToList();
        }
    }

    /// <summary>A PDF statement of the transactions in the request.</summary>
    public async Task<ExportDto?> GetPdfInvoice(TransactionPdfRequestDto request, CallContext context = default)
    {
        await tokens.RequireUser(context);
        request ??= new TransactionPdfRequestDto();
        var lastName = request.Contact?.FullName?.Split(' ', StringSplitOptions.RemoveEmptyEntries).LastOrDefault() ?? "Account";
        return new ExportDto
        {
            FileName = $"{lastName}_Statement_{DateTime.Now:yyyyMMdd}.pdf",
            Data = SimplePdf.Statement(request),
            ExportCondition = true
        };
    }

    /// <summary>
    /// Adds a one-time payment to the active customer's scheduled payments (on a weekday, from
    /// today up to 3 months ahead, no more than the balance remaining) and returns the schedule.
    /// </summary>
    public async Task<EziDebitSummaryDto> Setup1TimePayment(SingleScheduledPaymentDto payment, CallContext context = default)
    {
        var user = await tokens.RequireSubject(context);
        if (user.Dashboard is not { } dashboard || dashboard.IsPreActive)
        {
            throw Rpc.Fail(StatusCode.FailedPrecondition, "Additional payments can be made once your agreement is active.");
        }
        var date = payment?.PaymentDate.Date ?? default;
        var today = DateTime.UtcNow.Date;
        if (payment is null || payment.PaymentAmount <= 0)
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "Please enter a payment amount.");
        }
        if (date < today || date > today.AddMonths(3))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "The payment date must be from today up to 3 months ahead.");
        }
        if (date.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday)
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "Date cannot be on the weekend.");
        }

        lock (state.Sync)
        {
            if (payment.PaymentAmount > dashboard.Summary.BalanceRemaining)
            {
                throw Rpc.Fail(StatusCode.InvalidArgument,
                    $"The payment cannot be more than your balance remaining of {SimplePdf.Money(dashboard.Summary.BalanceRemaining)}.");
            }
            var ezi = dashboard.EziDebitSummary;
            ezi.ScheduledPayments.Add(new ScheduledPaymentDto { PaymentAmount = payment.PaymentAmount, PaymentDate = date, IsOneTimePayment = true });
            ezi.ScheduledPayments = ezi.ScheduledPayments.OrderBy(p => p.PaymentDate).ToList();
            Console.WriteLine($"One-time payment of {SimplePdf.Money(payment.PaymentAmount)} on {SimplePdf.Date(date)} scheduled for {user.Email}");
            return new EziDebitSummaryDto { StatusCode = ezi.StatusCode, ScheduledPayments = ezi.ScheduledPayments.ToList() };
        }
    }

    public async Task AcceptRAFTerms(CallContext context = default)
    {
        var user = await tokens.RequireSubject(context);
        lock (state.Sync)
        {
            if (user.Dashboard is { } dashboard)
            {
                dashboard.AcceptedRAF = true;
            }
        }
    }

    /// <summary>For a tester: a token for the test customer of the tenant (made on first use).</summary>
    public async Task<TokenDto?> LoginTest(TenantDto tenant, CallContext context = default)
    {
        var (_, claims) = await tokens.RequireUser(context);
        if (!claims.HasClaim("role", "tester"))
        {
            throw Rpc.Fail(StatusCode.PermissionDenied, "Only testers can use the test login.");
        }

        var company = tenant?.Company ?? default;
        BackendUser customer;
        lock (state.Sync)
        {
            customer = state.Users.FirstOrDefault(u => u.IsTestCustomer && u.Dashboard?.Tenant == company)
                       ?? NewTestCustomer(company);
        }
        return new TokenDto(tokens.Issue(customer));
    }

    /// <summary>
    /// One of the user's files (by SharePointId, else FileName) as base64 PDF in Token. The
    /// stand-in keeps no document contents, so the PDF is a page naming the file.
    /// </summary>
    public async Task<TokenDto?> GetFileAsync(FileDto file, CallContext context = default)
    {
        var user = await tokens.RequireSubject(context);
        FileDto? found;
        lock (state.Sync)
        {
            var files = (user.Dashboard?.Files?.FileSections ?? []).SelectMany(s => s.Files ?? []).ToList();
            found = !string.IsNullOrEmpty(file?.SharePointId)
                ? files.FirstOrDefault(f => f.SharePointId == file.SharePointId)
                : files.FirstOrDefault(f => string.Equals(f.FileName, file?.FileName, StringComparison.OrdinalIgnoreCase));
        }
        if (found is null)
        {
            throw Rpc.Fail(StatusCode.NotFound, "This file could not be found.");
        }
        var pdf = SimplePdf.Write([found.DisplayFileName ?? found.FileName, "", "A stand-in for this document: the stand-in backend keeps no file contents."]);
        return new TokenDto(Convert.ToBase64String(pdf));
    }

    /// <summary>A copy of the first seeded customer, under the given tenant. Call under state.Sync.</summary>
    private BackendUser NewTestCustomer(GarraVio company)
    {
        var template = state.Users.First(u => u.IsDebtor && !u.IsTestCustomer);
        var dashboard = ProtoBuf.Serializer.DeepClone(template.Dashboard!);
        var name = $"Test Customer {company}";
        var email = $"test.{company.ToString().ToLowerInvariant()}@example.com";
        dashboard.Tenant = company;
        dashboard.Contact.FullName = name;
        dashboard.Contact.Email = email;

        var customer = new BackendUser
        {
            Id = Guid.NewGuid(),
            Email = email,
            Roles = ["debtor"],
            Name = name,
            Phone = template.Phone,
            CntId = 90000 + (int)company,
            ClnFldId = 90000 + (int)company,
            IsTestCustomer = true,
            Dashboard = dashboard,
            Creditors = template.Creditors.Select(c => ProtoBuf.Serializer.DeepClone(c)).ToList()
        };
        BackendState.Normalise(customer);
        state.Users.Add(customer);
        return customer;
    }

    /// <summary>The number without spaces, dashes or brackets; refused unless 8 to 15 digits, with an optional leading +.</summary>
    private static string CleanPhone(string? number)
    {
        var phone = new string((number ?? string.Empty).Where(c => c is not (' ' or '-' or '(' or ')')).ToArray());
        var digits = phone.StartsWith('+') ? phone[1..] : phone;
        if (digits.Length is < 8 or > 15 || !digits.All(char.IsAsciiDigit))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "Please enter a valid phone number.");
        }
        return phone;
    }

    /// <summary>A customer whose phone is confirmed and who has no password signs in by code alone.</summary>
    private static bool CanSkip(BackendUser user) => user.IsDebtor && user.PhoneNumberConfirmed && !user.HasPassword;

    /// <summary>A partner login's creditor data; null for anyone else.</summary>
    private CreditorLoginDataDto? PartnerData(BackendUser user)
    {
        lock (state.Sync)
        {
            return user.Roles.Contains("creditor") ? partners.LoginData(user) : null;
        }
    }

    private BackendUser CheckPassword(string? email, string? password)
    {
        var user = state.FindByEmail(email);
        if (user is null || !user.HasPassword || user.Password != password)
        {
            throw Rpc.Fail(StatusCode.Unauthenticated, BadLogin);
        }
        return user;
    }
}
