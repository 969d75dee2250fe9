// Stand-in for the portal's backend server, which is not part of this project: IAdminClient (the
// admin area: debtor lists and their export, search, SMS replies, new accounts, folder summaries
// and notes, app-form links, PDFs, acting as a customer), answered from the request and the
// in-memory state. What the real server does to other systems (the job dashboard, the review
// survey) is recorded in the stand-in's log instead. Every call needs the admin role in the token.

using System.Globalization;
using Grpc.AspNetCore.Server;
using Grpc.Core;
using Jacko1394.Csv;
using Prilaren.Abstractions;
using Prilaren.Abstractions.Constants;
using Prilaren.Abstractions.Creditor.ZALVORO;
using Prilaren.Abstractions.Dtos;
using Prilaren.Abstractions.Extensions;
using Prilaren.Abstractions.Extensions.ZALVORO;
using Prilaren.Abstractions.Forms;
using Prilaren.Abstractions.Creditor;
using Prilaren.Abstractions.Web;
using Prilaren.Client.Services;
using ProtoBuf.Grpc;
using CallContext = ProtoBuf.Grpc.CallContext;

namespace Prilaren.Backend;

public sealed class AdminService(BackendState state, TokenService tokens, IConfiguration config, PlanState plans) : IAdminClient
{
    private const string Admin = "admin";

    /// <summary>A page on this server listing the stand-in's log: it runs no scheduled jobs.</summary>
    public async Task<TokenDto?> GetHangfireDashboard(CallContext context = default)
    {
        var (user, _) = await tokens.RequireRole(context, Admin);
        state.Record(nameof(GetHangfireDashboard), $"Job dashboard opened by {user.Email}");
        return new TokenDto($"{ServerUrl(context)}/hangfire");
    }

    /// <summary>The tenant's debtors whose plan is active.</summary>
    public async Task<List<ReviveDebtorDto>?> GetActiveContacts(TenantDto tenant, CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        return ActiveDebtors(tenant?.Company ?? default).Select(DebtorView.ToDebtor).ToList();
    }

    /// <summary>The tenant's active debtors as a CSV file, for the download link returned in Token.</summary>
    public async Task<TokenDto?> ExportActiveContacts(TenantDto tenant, CallContext context = default)
    {
        var (user, _) = await tokens.RequireRole(context, Admin);
        var company = tenant?.Company ?? default;
        var rows = ActiveDebtors(company).Select(DebtorView.ToDebtor).Select(d => new ActiveContactRow(
            d.FullName(), d.Email, d.PhoneNumber, d.Consultant, d.FolderStatus.Description(company),
            d.DateSetActive.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), d.BalanceRemaining, d.ArrearsAmount)).ToList();
        var id = Guid.NewGuid();
        var export = new ExportDto
        {
            FileName = $"{company.GetNewTenantName()}_ActiveContacts_{DateTime.Now:yyyyMMdd}.csv",
            Data = await rows.ToCsvBytesAsync()
        };
        lock (state.Sync)
        {
            state.Exports[id] = export;
        }
        state.Record(nameof(ExportActiveContacts), $"{rows.Count} {company} active contacts exported by {user.Email}");
        return new TokenDto($"{ServerUrl(context)}/exports/{id:N}");
    }

    /// <summary>The debtors (client folders) whose name, email, phone, HubSpot id or address match.</summary>
    public async Task<List<SearchResultDto>?> SearchPrilaren(SearchRequestDto search, CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        return Search(search, debtors: true).Select(user => new SearchResultDto
        {
            Cnt = DebtorView.ToDebtor(user),
            ClnFlds = user.ClnFldId is { } clnFldId
                ? [new FolderStatusDto
                {
                    ClnFldId = clnFldId,
                    Status = user.Admin!.FolderStatus,
                    When = user.Dashboard?.Contact?.FolderStatuses.Where(s => s.When is not null).Max(s => s.When) ?? default,
                    Notes = user.Dashboard?.Tenant.ToString() ?? string.Empty,
                    DAAcc = user.Dashboard?.Summary ?? new SummaryDto()
                }]
                : []
        }).ToList();
    }

    /// <summary>The logins with no client folder (staff, partners, testers) that match.</summary>
    public async Task<List<SearchResultDto>?> SearchIdentity(SearchRequestDto search, CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        return Search(search, debtors: false).Select(user => new SearchResultDto { Cnt = DebtorView.ToDebtor(user) }).ToList();
    }

    /// <summary>
    /// The debtors who replied by SMS in the last month, the latest reply first; each debtor's
    /// replies oldest first.
    /// </summary>
    public async Task<List<ReviveDebtorDto>?> LoadSMSResponses(CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        var since = DateTime.Now.AddMonths(-1);
        return Debtors()
            .Select(DebtorView.ToDebtor)
            .Select(d => { d.SMSResponses = d.SMSResponses.Where(s => s.When >= since).OrderBy(s => s.When).ToList(); return d; })
            .Where(d => d.SMSResponses.Count > 0)
            .OrderByDescending(d => d.SMSResponses[^1].When)
            .ToList();
    }

    /// <summary>The debtors not yet active: debt agreement tenants in DAs, informal agreements in IAs.</summary>
    public async Task<EngagementLists?> GetNewAccounts(CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        var fresh = Debtors().Where(u => u.Dashboard!.CurrentFolderStatus.IsPreActive()).ToList();
        return new EngagementLists
        {
            DAs = fresh.Where(u => u.Dashboard!.Tenant != GarraVio.DS).Select(DebtorView.ToDebtor).ToList(),
            IAs = fresh.Where(u => u.Dashboard!.Tenant == GarraVio.DS).Select(DebtorView.ToDebtor).ToList()
        };
    }

    public async Task<ClientFolderSummaryDto?> LoadUserSummary(ReviveContactDto debtor, CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        return DebtorView.ToSummary(FindDebtor(debtor?.Id, debtor?.Email));
    }

    /// <summary>Links the login with the debtor's email to the client folder in Id.ClnFldId.</summary>
    public async Task RelinkAccountClientFolder(ReviveDebtorDto debtor, CallContext context = default)
    {
        var (admin, _) = await tokens.RequireRole(context, Admin);
        var user = state.FindByEmail(debtor?.Email) ?? throw Rpc.Fail(StatusCode.NotFound, "No login has this email.");
        lock (state.Sync)
        {
            user.ClnFldId = debtor!.Id.ClnFldId;
        }
        state.Record(nameof(RelinkAccountClientFolder), $"{user.Email} linked to client folder {debtor.Id.ClnFldId} by {admin.Email}");
    }

    /// <summary>Adds the note to the front of the debtor's notes, by the signed-in admin.</summary>
    public async Task AddPrilarenNote(AddNoteDto addNote, CallContext context = default)
    {
        var (_, claims) = await tokens.RequireRole(context, Admin);
        if (string.IsNullOrWhiteSpace(addNote?.NewNote))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "The note is blank.");
        }
        var user = FindDebtor(addNote.PrilarenUser, addNote.PrilarenUser?.Email);
        var by = claims.FindFirst("name")?.Value ?? "Portal Automation";
        lock (state.Sync)
        {
            user.Admin!.Notes.Insert(0, new NoteDto { By = by, When = DateTime.Now, Note = addNote.NewNote.Trim() });
        }
        state.Record(nameof(AddPrilarenNote), $"Note added to {user.Email} by {by}", addNote.NewNote);
    }

    /// <summary>A new invite link (/app-form/{id}) that sets up the debtor's login.</summary>
    public async Task<TokenDto?> CreateAppFormLink(ReviveDebtorDto debtor, CallContext context = default)
    {
        var (admin, _) = await tokens.RequireRole(context, Admin);
        var user = FindDebtor(debtor?.Id, debtor?.Email);
        var invite = new InviteLink(Guid.NewGuid(), user.Id);
        lock (state.Sync)
        {
            state.Invites.Add(invite);
        }
        var link = $"{(config["FrontendUrl"] ?? "http://127.0.0.1:5000").TrimEnd('/')}/app-form/{invite.Id}";
        state.Record(nameof(CreateAppFormLink), $"Invite link for {user.Email} made by {admin.Email}", link);
        return new TokenDto(link);
    }

    /// <summary>The real server emails a REVIEWS.io survey; the stand-in records it.</summary>
    public async Task ReviewIOLink(ReviveDebtorDto request, CallContext context = default)
    {
        var (admin, _) = await tokens.RequireRole(context, Admin);
        var user = FindDebtor(request?.Id, request?.Email);
        state.Record(nameof(ReviewIOLink), $"REVIEWS.io survey email for {user.Email} asked for by {admin.Email}");
    }

    /// <summary>
    /// The debtor's application form as a PDF; ExportCondition asks for the bankruptcy form too
    /// when Bankruptcy is the selected solution.
    /// </summary>
    public async Task<ExportDto?> GetAppFormPdf(ReviveDebtorDto debtor, CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        var user = FindDebtor(debtor?.Id, debtor?.Email);
        var d = DebtorView.ToDebtor(user);
        var form = user.Dashboard?.FormData;
        var lines = new List<string>
        {
            "Application Form",
            "",
            $"Name:            {d.FullName()}",
            $"Email:           {d.Email}",
            $"Phone:           {d.PhoneNumber}",
            // A customer not yet active has the address and debts of the form only.
            $"Address:         {(string.IsNullOrEmpty(d.Address) && form is not null ? form.CurrentResidence.DisplayPropertyModel() : d.Address?.Replace('\n', ','))}",
            $"Tenant:          {d.Id.Tenant.GetNewTenantName()}   Client folder: {d.Id.ClnFldId}",
            $"Folder status:   {d.FolderStatus.Description(d.Id.Tenant)}",
            $"Solution:        {ReviveSuggestions.GetDescription(d.GetDebtorSolution(), "Debt Management Solution")}",
            $"Submitted:       {(form?.IsSubmit == true ? "Yes" : "No")}",
            "",
            "Creditors"
        };
        lines.AddRange(user.Creditors.Count > 0 || form is null
            ? user.Creditors.Select(c => $"  {c.CreditorName,-40} {SimplePdf.Money(c.OwedBeforeDA),14}")
            : form.UnsecuredDebts.Select(c => $"  {c.CreditorName,-40} {SimplePdf.Money((decimal)(c.AmountOwing ?? 0)),14}"));
        return new ExportDto
        {
            FileName = $"{d.LastName}_AppForm_{DateTime.Now:yyyyMMdd}.pdf",
            Data = SimplePdf.Write(lines),
            ExportCondition = form?.SelectedSolution == ReviveSuggestion.Bankruptcy
        };
    }

    public async Task<ExportDto?> GetBankruptcyFormPdf(ReviveDebtorDto debtor, CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        var user = FindDebtor(debtor?.Id, debtor?.Email);
        var d = DebtorView.ToDebtor(user);
        var form = user.Dashboard?.BankruptcyForm;
        return new ExportDto
        {
            FileName = $"{d.LastName}_BankruptcyForm_{DateTime.Now:yyyyMMdd}.pdf",
            Data = SimplePdf.Write(["Bankruptcy Form", "", $"Name: {d.FullName()}", $"Email: {d.Email}", $"Submitted: {(form?.IsSubmit == true ? "Yes" : "No")}"])
        };
    }

    public Task<FileDto?> MergeFiles(FileSectionDto fileSection, CallContext context = default) => throw Rpc.Unimplemented();

    /// <summary>
    /// A token for the signed-in admin acting as the person named (by IdentityId, client folder or
    /// email): the admin's roles, with that person's ids, so the portal shows their pages.
    /// </summary>
    public async Task<TokenDto?> AdminAssumeUserClaims(ReviveContactDto request, CallContext context = default)
    {
        var (admin, _) = await tokens.RequireRole(context, Admin);
        var id = request?.Id;
        var user = (id?.IdentityId is { } identityId && identityId != Guid.Empty ? state.FindById(identityId) : null)
                   ?? (id?.ClnFldId > 0 ? state.FindByClnFldId(id.ClnFldId) : null)
                   ?? state.FindByEmail(request?.Email ?? id?.Email)
                   ?? throw Rpc.Fail(StatusCode.NotFound, "No login has this email.");
        state.Record(nameof(AdminAssumeUserClaims), $"{admin.Email} signed in as {user.Email}");
        return new TokenDto(tokens.IssueAssumed(admin, user));
    }

    /// <summary>The plan's proposals, one per creditor account, with the creditors' responses.</summary>
    public async Task<List<ProposalDto>?> GetPlanProposals(PlanDto planDto, CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        lock (state.Sync)
        {
            return plans.HolderOf(planDto.PlanId).Dashboard!.Proposals.ToList();
        }
    }

    /// <summary>
    /// One page of the plans for the table's statuses and search term (name or email), sorted by
    /// SortField (SortDirection true: descending), else newest first; with the count per status.
    /// </summary>
    public async Task<ProposalPackageTableData?> GetPlans(ProposalPackageTableState table, CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        List<PlanDto> all;
        lock (state.Sync)
        {
            all = plans.Holders().Select(u => u.Dashboard!.Plan).ToList();
        }
        var term = table.SearchTerm?.Trim();
        var rows = all
            .Where(p => table.Statuses.Count == 0 || table.Statuses.Contains(p.Status))
            .Where(p => string.IsNullOrEmpty(term) || p.FullName.Contains(term, StringComparison.OrdinalIgnoreCase)
                                                   || p.Email.Contains(term, StringComparison.OrdinalIgnoreCase))
            .ToList();
        Func<PlanDto, object?> key = table.SortField switch
        {
            ZALVOROField.FullName => p => p.LastName + " " + p.FirstName,
            ZALVOROField.Email => p => p.Email,
            ZALVOROField.ResponseDeadline => p => p.ResponseDeadline,
            ZALVOROField.PlanStatus => p => p.Status,
            ZALVOROField.ExpectedEndDate => p => p.CommencementDate?.AddMonths(p.Term),
            _ => p => p.Created
        };
        var sorted = table.SortDirection || table.SortField is null ? rows.OrderByDescending(key) : rows.OrderBy(key);
        return new ProposalPackageTableData
        {
            Items = sorted.Skip(table.Page * table.PageSize).Take(table.PageSize).ToList(),
            TotalItems = rows.Count,
            TotalByOutcomeGrouping = all.GroupBy(p => p.Status)
                .Select(g => new GroupByCountDto { Key = (int)g.Key, Name = g.Key.ToString(), Count = g.Count() }).ToList()
        };
    }

    /// <summary>The payments in and out of the plan's debtor's account.</summary>
    public async Task<List<TransactionDto>?> GetPlanPayments(PlanDto plan, CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        lock (state.Sync)
        {
            return (plans.HolderOf(plan.PlanId).Dashboard!.Transactions ?? []).OrderBy(t => t.AccountingDate).ToList();
        }
    }

    /// <summary>
    /// The plan to send for the debtor: a proposal to each unsecured creditor, offering its share
    /// of the hardship payment worked out from the customer's form (TemporaryHardshipPlanCalcExtensions).
    /// </summary>
    public async Task<CreatePlanRequest> GetPrePlanDetails(ReviveDebtorDto user, CallContext context = default)
    {
        await tokens.RequireRole(context, Admin);
        var debtor = FindDebtor(user?.Id, user?.Email);
        lock (state.Sync)
        {
            var form = debtor.Dashboard!.FormData;
            var release2 = state.Features.ZALVORORelease2Payments;
            var payment = form.CalculateHardshipPayment(release2);
            var offers = TemporaryHardshipPlanCalcExtensions.CalculateProposalOffers(form.UnsecuredDebts, payment, release2).ToList();
            return new CreatePlanRequest
            {
                Debtor = DebtorView.ToDebtor(debtor),
                Proposals = form.UnsecuredDebts.Select(debt =>
                {
                    var contact = plans.ContactOf(debtor, debt.AccountNumber);
                    return new CreateProposalRequest
                    {
                        AccountNumber = debt.AccountNumber,
                        OfferAmount = offers.First(o => o.Id == debt.Id).OfferAmount,
                        UnsecuredDebt = (decimal)(debt.AmountOwing ?? 0),
                        CreditorEntityName = contact?.BusinessName ?? debt.CreditorName,
                        CreditorEmail = contact?.Email ?? string.Empty,
                        CreditorDepartmentId = plans.DepartmentOf(contact)
                    };
                }).ToList()
            };
        }
    }

    /// <summary>
    /// Makes the debtor's plan with a proposal to each creditor (the real server emails them) and
    /// the plan's proposal document; the creditors' voting starts.
    /// </summary>
    public async Task CreatePlanProposals(CreatePlanRequest request, CallContext context = default)
    {
        var (admin, _) = await tokens.RequireRole(context, Admin);
        var debtor = FindDebtor(request?.Debtor?.Id, request?.Debtor?.Email);
        var fileId = Guid.NewGuid();
        lock (state.Sync)
        {
            var dashboard = debtor.Dashboard!;
            if (dashboard.Plan is not null)
            {
                throw Rpc.Fail(StatusCode.AlreadyExists, "This customer already has a hardship plan.");
            }
            var proposals = request!.Proposals.Select(p => new ProposalDto
            {
                Id = Guid.NewGuid(),
                CreditorName = p.CreditorEntityName,
                AccountNumber = p.AccountNumber,
                OfferAmount = p.OfferAmount,
                UnsecuredDebt = p.UnsecuredDebt,
                CreditorDepartmentId = p.CreditorDepartmentId,
                Response = ProposalResponseType.None
            }).ToList();
            var plan = plans.NewPlan(debtor, proposals);
            dashboard.Plan = plan;
            dashboard.Proposals = proposals;
            debtor.Admin!.FolderStatus = StatusLstId.ZALVOROCreditorsVoting631;

            List<string> lines = [$"Temporary Hardship Plan - {plan.FullName}", "",
                $"Monthly payment {SimplePdf.Money(plan.OriginalPayment)} for {plan.Term} months from {SimplePdf.Date(plan.CommencementDate!.Value)}", ""];
            lines.AddRange(proposals.Select(p => $"  {p.CreditorName,-32} {p.AccountNumber,-18} {SimplePdf.Money(p.UnsecuredDebt),12} {SimplePdf.Money(p.OfferAmount),10}"));
            state.UploadedFiles[fileId] = new ExportDto { FileName = "Hardship Proposal.pdf", Data = SimplePdf.Write(lines) };
            plans.Files[plan.PlanId] =
            [
                new DisplayFileDto
                {
                    SharePointId = fileId.ToString("N"), FileName = "Hardship Proposal.pdf", DisplayFileName = "Hardship Proposal.pdf",
                    Title = "Hardship Proposal", Category = FileTypeCategory.Proposal, Link = $"{ServerUrl(context)}/files/{fileId:N}"
                }
            ];
        }
        state.Record(nameof(CreatePlanProposals), $"{admin.Email} sent {request.Proposals.Count} hardship proposals for {debtor.Email}: "
            + string.Join(", ", request.Proposals.Select(p => $"{p.CreditorEntityName} ({p.CreditorEmail}) {p.OfferAmount:0.00}")));
    }

    /// <summary>The plan's documents: its proposal and the files the admin added.</summary>
    public async Task<List<DisplayFileDto>?> GetPlanFiles(PlanDto proposalPackage, CallContext context = default)
    {
        await tokens.RequireUser(context);
        lock (state.Sync)
        {
            return plans.Files.TryGetValue(proposalPackage.PlanId, out var files) ? files.ToList() : [];
        }
    }

    public async Task<FileDto?> UploadPlanAdditionalFile(ProposalPackageUploadFileDto upload, CallContext context = default)
    {
        var (admin, _) = await tokens.RequireRole(context, Admin);
        var id = Guid.NewGuid();
        var file = new DisplayFileDto
        {
            SharePointId = id.ToString("N"), FileName = upload.DisplayFileName, DisplayFileName = upload.DisplayFileName,
            Title = upload.DisplayFileName, Category = upload.Category, Link = $"{ServerUrl(context)}/files/{id:N}", IsActive = true
        };
        lock (state.Sync)
        {
            var plan = plans.HolderOf(upload.ProposalPackageId).Dashboard!.Plan;
            plans.Files[plan.PlanId].Add(file);
            state.UploadedFiles[id] = new ExportDto { FileName = upload.DisplayFileName, Data = upload.Data };
        }
        state.Record(nameof(UploadPlanAdditionalFile), $"{admin.Email} added {upload.DisplayFileName} ({upload.Data.Length} bytes) to plan {upload.ProposalPackageId:N}");
        return new FileDto { SharePointId = file.SharePointId, FileName = file.FileName, DisplayFileName = file.DisplayFileName, Link = file.Link, IsActive = true };
    }

    public async Task DeletePlanAdditionalFile(ProposalPackageUploadFileDto upload, CallContext context = default)
    {
        var (admin, _) = await tokens.RequireRole(context, Admin);
        lock (state.Sync)
        {
            plans.HolderOf(upload.ProposalPackageId);
            plans.Files[upload.ProposalPackageId].RemoveAll(f => f.SharePointId == upload.SharePointReference);
            state.UploadedFiles.Remove(Guid.ParseExact(upload.SharePointReference, "N"));
        }
        state.Record(nameof(DeletePlanAdditionalFile), $"{admin.Email} removed {upload.FileName} from plan {upload.ProposalPackageId:N}");
    }

    private sealed record ActiveContactRow(string Name, string Email, string Phone, string Consultant, string Status,
        string DateSetActive, float Balance, float Arrears);

    private List<BackendUser> Debtors()
    {
        lock (state.Sync)
        {
            return state.Users.Where(u => u.IsDebtor).ToList();
        }
    }

    private List<BackendUser> ActiveDebtors(GarraVio tenant) =>
        Debtors().Where(u => u.Dashboard!.Tenant == tenant && DebtorView.IsActive(u)).ToList();

    /// <summary>A blank term is refused; otherwise the debtors, or the other logins, that match.</summary>
    private List<BackendUser> Search(SearchRequestDto? search, bool debtors)
    {
        var term = search?.SearchTerm?.Trim();
        if (string.IsNullOrEmpty(term))
        {
            throw Rpc.Fail(StatusCode.InvalidArgument, "Please enter a name, email, phone or HubSpot ID to search for.");
        }
        lock (state.Sync)
        {
            return state.Users.Where(u => u.IsDebtor == debtors && DebtorView.Matches(u, term)).ToList();
        }
    }

    /// <summary>The debtor with the client folder in id, else the one with the email.</summary>
    private BackendUser FindDebtor(IdDto? id, string? email)
    {
        var user = (id?.ClnFldId > 0 ? state.FindByClnFldId(id.ClnFldId) : null) ?? state.FindByEmail(email ?? id?.Email);
        return user is { IsDebtor: true } ? user : throw Rpc.Fail(StatusCode.NotFound, "This customer could not be found.");
    }

    /// <summary>This server's own address, as the call reached it.</summary>
    private static string ServerUrl(CallContext context)
    {
        var request = context.ServerCallContext!.GetHttpContext().Request;
        return $"{request.Scheme}://{request.Host}";
    }
}
