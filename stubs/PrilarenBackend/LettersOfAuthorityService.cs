// Stand-in for the portal's backend server, which is not part of this project:
// ILettersOfAuthorityClient (the letters of authority to a customer's creditors: the admin's list
// and sending, a creditor partner's list of the letters sent to it, the customer's own letters, and
// the answers), answered from the request and the letters kept in PartnerState. The real server
// emails a letter to the creditor's LOA address; the stand-in writes that to its console.

using System.Security.Claims;
using Grpc.Core;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Dtos.LettersOfAuthority;
using Prilaren.Abstractions.Enums;
using Prilaren.Abstractions.Extensions.Compliance;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Services;
using ProtoBuf.Grpc;
using CallContext = ProtoBuf.Grpc.CallContext;

namespace Prilaren.Backend;

public sealed class LettersOfAuthorityService(BackendState state, PartnerState partners, TokenService tokens) : ILettersOfAuthorityClient
{
    /// <summary>Every customer's letters, sent or not.</summary>
    public async Task<LoaTableData?> GetAdminLettersOfAuthority(GetLoasRequest request, CallContext context = default)
    {
        await tokens.RequireRole(context, "admin");
        lock (state.Sync)
        {
            return Page(partners.Letters, request, context);
        }
    }

    /// <summary>The letters sent to the Prilaren creditor contacts of the user's departments.</summary>
    public async Task<LoaTableData> GetPartnerLettersOfAuthority(GetLoasRequest request, CallContext context = default)
    {
        var (user, claims) = await tokens.RequireUser(context);
        lock (state.Sync)
        {
            return Page(SentTo(user, claims), request, context);
        }
    }

    /// <summary>The letters to the creditors of the customer the request names.</summary>
    public async Task<List<LoaDto>> GetClientLettersOfAuthority(GetClientLoaDto request, CallContext context = default)
    {
        await tokens.RequireUser(context);
        lock (state.Sync)
        {
            return WithLinks(partners.Letters.Where(l => l.ClnFldId == request.ClnFldId), context).ToList();
        }
    }

    public async Task SendLoa(SendLoaRequest request, CallContext context = default)
    {
        await tokens.RequireRole(context, "admin");
        Send(request);
    }

    public async Task SendAllLoa(SendAllLoaRequests requests, CallContext context = default)
    {
        await tokens.RequireRole(context, "admin");
        foreach (var request in requests.LoaRequests ?? [])
        {
            Send(request);
        }
    }

    /// <summary>
    /// Keeps the answer (its status, and the details a creditor confirms or the reason it rejects)
    /// on the letter, for the customer it is to, the creditor it was sent to, or an admin.
    /// </summary>
    public async Task SubmitLOAResponse(LoaDto loa, CallContext context = default)
    {
        var (user, claims) = await tokens.RequireUser(context);
        lock (state.Sync)
        {
            var letter = partners.Letters.FirstOrDefault(l => l.DebtGuid == loa.DebtGuid)
                         ?? throw Rpc.Fail(StatusCode.NotFound, "This letter of authority could not be found.");
            if (!claims.HasClaim("role", "admin") && letter.ClnFldId != user.ClnFldId && !SentTo(user, claims).Contains(letter))
            {
                throw Rpc.Fail(StatusCode.PermissionDenied, "This letter of authority is not yours to answer.");
            }
            letter.Status = loa.Status;
            letter.AccountNumber = loa.AccountNumber;
            letter.AmountOwing = loa.AmountOwing;
            letter.RepaymentAmount = loa.RepaymentAmount;
            letter.RepaymentFrequency = loa.RepaymentFrequency;
            letter.IsJoint = loa.IsJoint;
            letter.IsHardship = loa.IsHardship;
            letter.IsSecurityGuarantor = loa.IsSecurityGuarantor;
            letter.Arrears = loa.Arrears;
            letter.Security = loa.Security;
            letter.Guarantor = loa.Guarantor;
            letter.OpenDate = loa.OpenDate;
            letter.RejectMessage = loa.RejectMessage;
        }
        state.Record("SubmitLOAResponse", $"{user.Email} answered the letter of authority to {loa.CreditorName} for {loa.FullName}: {loa.Status}");
    }

    /// <summary>Marks the debt's letter sent (pending an answer) and "emails" it to the creditor.</summary>
    private void Send(SendLoaRequest request)
    {
        string to;
        LoaDto letter;
        lock (state.Sync)
        {
            letter = partners.Letters.FirstOrDefault(l => request.DebtGuid is { } id ? l.DebtGuid == id : l.DebtId == request.DebtId)
                     ?? throw Rpc.Fail(StatusCode.NotFound, "There is no creditor on file for this debt.");
            letter.IsSent = true;
            letter.Status = LoaStatus.Pending;
            letter.StartDate = DateTime.Today;
            to = partners.Contacts.FirstOrDefault(c => c.CntId == letter.CreditorCntId)?.LoaEmail ?? "(no LOA email)";
        }
        state.Record("SendLoa", $"Letter of authority for {letter.FullName} ({letter.AccountNumber}) emailed to {letter.CreditorName} at {to}");
    }

    /// <summary>The sent letters to the user's departments' contacts. Call under the state's lock.</summary>
    private List<LoaDto> SentTo(BackendUser user, ClaimsIdentity claims)
    {
        var contacts = partners.DepartmentsOf(user, claims).SelectMany(d => d.PrilarenContacts).Select(c => c.CntId).ToHashSet();
        return partners.Letters.Where(l => l.IsSent && contacts.Contains(l.CreditorCntId ?? 0)).ToList();
    }

    /// <summary>
    /// One page of the letters for the search term (name, account or creditor) and statuses,
    /// sorted by the request's field (else by name); counts by status before the status filter.
    /// Call under the state's lock.
    /// </summary>
    private static LoaTableData Page(IEnumerable<LoaDto> letters, GetLoasRequest request, CallContext context)
    {
        var term = request.SearchTerm?.Trim();
        var found = letters.Where(l => string.IsNullOrEmpty(term)
                                       || l.FullName.Contains(term, StringComparison.OrdinalIgnoreCase)
                                       || (l.AccountNumber ?? string.Empty).Contains(term, StringComparison.OrdinalIgnoreCase)
                                       || (l.CreditorName ?? string.Empty).Contains(term, StringComparison.OrdinalIgnoreCase))
            .ToList();
        var rows = request.FilterStatuses is { Count: > 0 } statuses ? found.Where(l => statuses.Contains(l.Status)).ToList() : found;
        Func<LoaDto, object?> key = request.SortLabel switch
        {
            LoaField.AccountNumber => l => l.AccountNumber,
            LoaField.StartDate or LoaField.Duration => l => l.StartDate,
            LoaField.Status or LoaField.ConfirmationDate => l => l.Status,
            LoaField.CreditorName => l => l.CreditorName,
            _ => l => l.LastName + " " + l.FirstName
        };
        var sorted = request.SortLabel is null || request.SortAscending ? rows.OrderBy(key) : rows.OrderByDescending(key);
        var size = request.PageSize > 0 ? request.PageSize : 25;
        return new LoaTableData
        {
            Items = WithLinks(sorted.Skip(request.Page * size).Take(size), context).ToList(),
            TotalItems = rows.Count,
            TotalByOutcomeGrouping = found.GroupBy(l => l.Status)
                .Select(g => new GroupByCountDto { Key = (int)g.Key, Name = g.Key == LoaStatus.None ? "Not Sent" : g.Key.GetLoaStatusDescription(), Count = g.Count() })
                .ToList()
        };
    }

    /// <summary>The letters with the link to their PDF on this server (/letters/{debt}).</summary>
    private static IEnumerable<LoaDto> WithLinks(IEnumerable<LoaDto> letters, CallContext context)
    {
        var request = context.ServerCallContext!.GetHttpContext().Request;
        foreach (var letter in letters)
        {
            letter.LoaPDF = new FileDto { FileName = $"LOA {letter.FullName} {letter.CreditorName}.pdf", Link = $"{request.Scheme}://{request.Host}/letters/{letter.DebtGuid:N}", IsActive = true };
            yield return letter;
        }
    }

    /// <summary>The letter as the PDF a creditor receives.</summary>
    public static byte[] Pdf(LoaDto letter) => SimplePdf.Write(
    [
        "Letter of Authority",
        "",
        $"To: {letter.CreditorName}",
        $"Customer: {letter.FullName}",
        $"Account: {letter.AccountNumber}",
        "",
        "The customer authorises Prilaren to deal with you about this account on their behalf."
    ]);
}
